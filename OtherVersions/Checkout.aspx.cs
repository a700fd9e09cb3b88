/*
 * Runs the checkout for a signed-in user. On first load it fills the shipping form from the stored
 * customer record and lists the shipping methods, each priced from the cart weight. Hidden fields
 * carry the cart total, weight, shipping cost, shipping ID and total between postbacks, and
 * CalculateTotalToPay reads them with the chosen method to update the labels. On save, the totals
 * are worked out again from the cart, the customer record is updated, and the order and its detail
 * rows are inserted. The cart is then emptied and the user is sent to a transaction URL built from
 * store settings.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class Checkout : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (!Page.User.Identity.IsAuthenticated)
            {
                // The current URL is passed, encoded, as the from parameter so the login page can
                // send the user back here after sign-in.
                Response.Redirect("loginpage.aspx?from=" + HttpUtility.UrlEncode(Request.Url.ToString()));
                return;
            }

            MultiView1.SetActiveView(View1);

            DataSet dsOrders = CheckoutProvider.GetCustomerDetails(Page.User.Identity.Name);
            DataRow row = null;

            // Index 0 holds the cart total and index 1 the total weight, both as strings and
            // parsed with the current culture.
            string[] strTotalCartAndWeight = Cart.GetTotalCartAndWeight(Cart.GetCartId(Page.User.Identity.Name));
            double dblCartTotal = double.Parse(strTotalCartAndWeight[0]);
            double dblTotalWeight = double.Parse(strTotalCartAndWeight[1]);

            // The total is stored with two decimals, and every later sum reads this rounded text
            // back.
            hdnCartTotal.Value = dblCartTotal.ToString("f2");
            hdnTotalWeight.Value = dblTotalWeight.ToString();
            // Shipping starts at zero, because CalculateTotalToPay only overwrites these two
            // fields when a method is selected.
            hdnShipping.Value = "0.00";
            hdnShippingID.Value = "0";
            hdnTotalToPay.Value = "0.00";

            // The form and prices are shown only when exactly one customer row exists. Zero or
            // several rows fall through to emptyView.
            if (dsOrders.Tables[0].Rows.Count == 1)
            {
                row = dsOrders.Tables[0].Rows[0];

                txtShipFirst.Text = row["ShipFirstName"].ToString();
                txtShipLast.Text = row["ShipLastName"].ToString();
                txtShipEmail.Text = row["ShipEmail"].ToString();
                txtShipAddress.Text = row["ShipAddress"].ToString();
                txtShipAddress2.Text = row["ShipAddress2"].ToString();
                txtShipCity.Text = row["ShipCity"].ToString();
                txtShipZip.Text = row["ShipZip"].ToString();
                txtShipPhone.Text = row["ShipPhone"].ToString();
                string strShipCountry = row["ShipCountry"].ToString();
                string strShipState = row["ShipState"].ToString();

                LocationSelector1.SetCountryAndState(new string[] { strShipCountry, strShipState });

                //load shipping methods data
                DataSet dsShip = ShippingMethodsProvider.GetShippingMethods();
                int count = dsShip.Tables[0].Rows.Count;
                DataTable dtShip = dsShip.Tables[0];

                // The blank first item gives an empty SelectedValue, which CalculateTotalToPay
                // treats as no shipping.
                ddlShipMethod.Items.Add("");

                for (int i = 0; i < count; i++)
                {
                    string strShipName = dtShip.Rows[i]["ShippingMethod"].ToString();
                    string strShipID = dtShip.Rows[i]["ShippingID"].ToString();
                    double dblShipCost = (double)dtShip.Rows[i]["ShippingCost"];
                    double dblExtraCost = (double)dtShip.Rows[i]["ShippingCostPerItem"];
                    // A flat cost plus a per-unit cost times the cart weight. For example, cost 5,
                    // per item 0.5 and weight 4 give 5 + 0.5 * 4 = 7.00.
                    double dblTotal = dblShipCost + dblExtraCost * dblTotalWeight;
                    string curTotal = dblTotal.ToString("f2");
                    string strShipDetails = strShipName + " - (" + Stores.CurrencySign + " " + curTotal + ")";
                    // The item value packs ID and price as "ID;price", for example "3;7.00", and
                    // CalculateTotalToPay splits it on ';'.
                    ddlShipMethod.Items.Add(new ListItem(strShipDetails, strShipID + ";" + curTotal));
                }
                CalculateTotalToPay();
                return;
            }
            MultiView1.SetActiveView(emptyView);
        }
    }

    protected void CalculateTotalToPay()
    {
        double dblCartTotal = 0;
        double dblShippingCost = 0;
        double dblTotalToPay = 0;
        double dblTotalWeight = 0;
        int intShipID = 0;

        dblCartTotal = double.Parse(hdnCartTotal.Value);

        dblTotalWeight = double.Parse(hdnTotalWeight.Value);

        // With no selection the shipping cost stays 0, and hdnShipping and hdnShippingID keep
        // whatever they already held.
        if (ddlShipMethod.SelectedValue != "")
        {
            string[] shippings = ddlShipMethod.SelectedValue.Split(';');
            intShipID = int.Parse(shippings[0]);
            hdnShippingID.Value = intShipID.ToString();
            dblShippingCost = double.Parse(shippings[1]);
            hdnShipping.Value = dblShippingCost.ToString("f2");
        }

        // For example, a cart total of 20.00 with shipping "3;7.00" selected gives 27.00.
        dblTotalToPay = dblCartTotal + dblShippingCost;

        string curTotalToPay = dblTotalToPay.ToString("f2");
        hdnTotalToPay.Value = curTotalToPay;

        // The labels show the hidden-field text, so they display the same rounded values that are
        // saved with the order.
        lblCartTotal.Text = GetCurrencySign() + " " + hdnCartTotal.Value;
        lblShipping.Text = GetCurrencySign() + " " + hdnShipping.Value;
        lblTotalToPay.Text = GetCurrencySign() + " " + hdnTotalToPay.Value;
    }

    protected string GetCurrencySign()
    {
        return Stores.CurrencySign;
    }

    protected void btnSaveContinue_Click(object sender, EventArgs e)
    {
        if (!Page.IsValid)
        {
            return;
        }

        string[] countryStateList = LocationSelector1.GetCountryAndState();
        string strShipState = countryStateList[0];
        // The second entry returned by the location selector is kept as strS and is saved after
        // strShipState.
        string strS = countryStateList[1];
        string strUsername = CheckoutProvider.GetCurrentUserName();

        //extract data from various form fields
        string strShipFirst = txtShipFirst.Text;
        string strShipLast = txtShipLast.Text;
        string strShipEmail = txtShipEmail.Text;
        string strShipAddress = txtShipAddress.Text;
        string strShipAddress2 = txtShipAddress2.Text;
        string strShipCity = txtShipCity.Text;
        string strShipZip = txtShipZip.Text;
        string strShipPhone = txtShipPhone.Text;

        //total to pay and shipping info, worked out again from the cart and the chosen shipping method
        string[] strTotalCartAndWeight = Cart.GetTotalCartAndWeight(Cart.GetCartId(Page.User.Identity.Name));
        hdnCartTotal.Value = double.Parse(strTotalCartAndWeight[0]).ToString("f2");
        hdnTotalWeight.Value = double.Parse(strTotalCartAndWeight[1]).ToString();
        // Resetting shipping to zero before recalculating means only the method selected now is
        // applied to the order.
        hdnShipping.Value = "0.00";
        hdnShippingID.Value = "0";
        CalculateTotalToPay();
        // The values are read back from the hidden fields after CalculateTotalToPay has rounded
        // cart total, shipping and total to two decimals. The weight is not rounded.
        double dblCartTotal = double.Parse(hdnCartTotal.Value);
        double dblTotalWeight = double.Parse(hdnTotalWeight.Value);
        int intShipID = int.Parse(hdnShippingID.Value);
        double dblShipping = double.Parse(hdnShipping.Value);
        double dblTotalToPay = double.Parse(hdnTotalToPay.Value);

        //save customer info, update username
        int intSaveCustomerInfo = CheckoutProvider.UpdateCustomerInfo(
            new string[] { strShipFirst, strShipLast, strShipEmail, strShipAddress, strShipAddress2, strShipCity,
            strShipZip, strShipState, strS, strShipPhone, strUsername});

        // Any result other than 1 stops here, before an order is created, so nothing is inserted
        // and the cart stays as it is.
        if (intSaveCustomerInfo != 1)
        {
            return;
        }

        //create the order and order detail
        int intOrderID = OrdersProvider.InsertOrder(strUsername, dblCartTotal, dblTotalWeight, intShipID, dblShipping, dblTotalToPay, DateTime.Now, "", "");
        // This is stored before the zero check, because BuildTransactionUrl reads the order ID
        // from this hidden field.
        hdnOrderID.Value = intOrderID.ToString();

        // An ID of 0 means the insert failed. The method returns with the cart intact and no
        // redirect.
        if (intOrderID == 0)
        {
            //there has been and database error, please notify the site administrator
            return;
        }

        DataTable cart = Cart.GetCart(strUsername).Tables[0];
        for (int i = 0; i < cart.Rows.Count; i++)
        {
            // Each cart row becomes one detail row. ProductID and Quantity go through ToString, so
            // any numeric column type parses.
            OrdersProvider.InsertOrderDetails(intOrderID, int.Parse(cart.Rows[i]["ProductID"].ToString()), int.Parse(cart.Rows[i]["Quantity"].ToString()));
        }

        // The cart is emptied only after every detail row has been inserted.
        Cart.EmptyCart(strUsername);

        //if reached this point, redirect to transaction url
        string strUrl = BuildTransactionUrl();
        Response.Redirect(strUrl);
    }

    protected void ddlShipMethod_SelectedIndexChanged(object sender, EventArgs e)
    {
        CalculateTotalToPay();
    }

    #region UrlBuilder

    /// <summary>
    /// Builds the query string step by step, with no URL encoding. A typical result is
    /// TransactUrl?sendpaypal=false&amp;TotalToPay=27.00&amp;identifier=42&amp;IReferer=...&amp;OriginalUrl=root.
    /// </summary>
    protected string BuildTransactionUrl()
    {        
        string strUrl = "";

        //basic data
        strUrl += Stores.GetStoreSetting("TransactUrl");
        strUrl += "?";

        // If either flag is set, sendpaypal=false is sent with no business account. Otherwise the
        // PaypalAccount setting is sent as business.
        if (PaymentSettings.PaypalPayment || PaymentSettings.BankPayment)
        {
            strUrl += "sendpaypal=false";
            strUrl += "&";
        }
        else
        {
            strUrl = strUrl + "sendpaypal=true&business=" + Stores.GetStoreSetting("PaypalAccount");
            strUrl += "&";
        }
        // Any comma in the total is removed before it goes into the URL.
        strUrl = strUrl + "TotalToPay=" + hdnTotalToPay.Value.Replace(",", "");
        strUrl += "&";

        //order ID
        strUrl = strUrl + "identifier=" + hdnOrderID.Value;

        // The comparison is exact and case-sensitive, so only the lowercase value "spanish" adds
        // the lang parameter.
        if (Stores.GetStoreSetting("ITRANSACT_LANG") == "spanish")
        {
            strUrl += "&";
            strUrl += "lang=spanish";
        }

        //only valid for paypal
        strUrl += "&";
        strUrl += "IReferer=IxriRexPaypalDemo";
        strUrl += "&";
        
        //original url
        strUrl = strUrl + "OriginalUrl=" + Root.GetSiteRoot();

        return strUrl;
    }
    #endregion
}
