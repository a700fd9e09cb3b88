/*
 * Runs checkout for a signed-in user. On first load it fills the shipping form from the user's
 * record, lists each active shipping rate priced for the cart's weight, and shows cart, shipping
 * and grand totals. Hidden fields carry the cart total, weight, chosen shipping id and cost, grand
 * total and later the order id across postbacks, and CalculateTotalToPay rewrites them whenever
 * the shipping choice changes. On submit, btnSaveContinue_Click recomputes the totals from the
 * stored cart and rate table, saves the address, inserts the order and its lines, deletes the cart
 * and redirects to the URL that BuildTransactionUrl builds from those hidden fields, stopping
 * without a message if a step reports failure.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

public partial class Checkout : System.Web.UI.Page
{
    //////////////////////////////////////////////////////////////////////
    // PAGE EVENTS
    //////////////////////////////////////////////////////////////////////
    protected void Page_Load(object sender, EventArgs e)
    {
        // The setup runs only on the first request. On postbacks the controls keep their values
        // through view state, so adding the dropdown items again would list every rate twice.
        if (!Page.IsPostBack)
        {
            // Anonymous users go to the login page with a ReturnUrl that points back here.
            // LoginPage stores that value and returns to it after sign-in if Root.IsLocalUrl
            // accepts it.
            if (Page.User.Identity.IsAuthenticated == false)
            {
                //User is not logged in. Redirect to loginpage
                Response.Redirect(Root.GetSiteRoot()
                            + "/LoginPage.aspx?ReturnUrl=" + Root.GetSiteRoot()
                            + "/CheckOut.aspx");
                return;
            }

            //Make multiview set on the first panel
            MultiView1.SetActiveView(View1);

            DataSet dsLoggedUserData = UsersProvider.GetUserByUsername(Page.User.Identity.Name);
            // Stays null when the lookup does not return exactly one row.
            DataRow oDataRow = null;

            //Get the cart totals
            //#############################
            string[] cartTotals = ShoppingCartProvider.GetCartTotals(ShoppingCartProvider.GetShoppingCartForUser(Page.User.Identity.Name));
            // GetCartTotals returns strings: index 0 is the money total and index 1 is the total
            // weight. Both are parsed with the current culture.
            double CartTotal = double.Parse(cartTotals[0]);
            double TotalWeight = double.Parse(cartTotals[1]);
            // The "n2" format adds group separators. For example, 1234.5 is stored as "1,234.50",
            // which double.Parse in CalculateTotalToPay reads back, and BuildTransactionUrl strips
            // the commas.
            hdnCartTotal.Value = CartTotal.ToString("n2");
            hdnTotalWeight.Value = TotalWeight.ToString();
            // Shipping and the grand total start at zero and stay there until a shipping method
            // with a value is selected.
            hdnShipping.Value = "0.00";
            hdnShippingID.Value = "0";
            hdnTotalToPay.Value = "0.00";

            // Only a single matching user row fills the form. Zero rows or several rows switch to
            // emptyView instead.
            if (dsLoggedUserData.Tables[0].Rows.Count == 1)
            {
                oDataRow = dsLoggedUserData.Tables[0].Rows[0];
                txtShipFirst.Text = oDataRow["FirstName"].ToString();
                txtShipLast.Text = oDataRow["LastName"].ToString();
                txtShipEmail.Text = oDataRow["Email"].ToString();
                txtShipAddress.Text = oDataRow["Address"].ToString();
                txtShipAddress2.Text = oDataRow["Address2"].ToString();
                txtShipCity.Text = oDataRow["City"].ToString();
                txtShipZip.Text = oDataRow["Zip"].ToString();
                txtShipPhone.Text = oDataRow["Phone"].ToString();
                string sCountry = oDataRow["Country"].ToString();
                string sState = oDataRow["State"].ToString();

                // Country and state are passed by position as a two-element array, the same order
                // GetCountryAndState returns them in on submit.
                LocationSelector1.SetCountryAndState(new string[] {sCountry, sState});
                
                //Fill shipping stuff
                DataSet dsShipMethods = ShippingRatesProvider.GetActiveShippingRatesFromCacheOrDb();
                int iTotalRates = dsShipMethods.Tables[0].Rows.Count;
                DataTable dt = dsShipMethods.Tables[0];
                // The blank first item stands for "no method chosen". CalculateTotalToPay and
                // btnSaveContinue_Click test for its empty value and charge no shipping.
                ddlShipMethod.Items.Add("");
                //============================
                for (int i = 0; i < iTotalRates; i++)
                {
                    string sShipMethod = dt.Rows[i]["RateName"].ToString();
                    string sShipMethodID = dt.Rows[i]["ShippingID"].ToString();
                    double dStartPrice = (double)dt.Rows[i]["StartPrice"];
                    double dWeightPrice = (double)dt.Rows[i]["WeightPrice"];
                    // Each rate costs its start price plus a price per weight unit. For example,
                    // StartPrice 5, WeightPrice 1.5 and a cart weight of 4 give 11.00.
                    double TotalToPay = dStartPrice + dWeightPrice * TotalWeight;
                    string sTotalToPay = TotalToPay.ToString("n2");
                    string sAuxDdlText = sShipMethod + "  ( " + AppSettingsProvider.CurrencySign + sTotalToPay + " )";
                    // The item value packs "ShippingID;cost", for example "3;11.00". It is split
                    // on ';' later, so the cost text may contain commas but never a semicolon.
                    ddlShipMethod.Items.Add(new ListItem(sAuxDdlText, sShipMethodID + ";" + sTotalToPay));
                }
                // The blank item is selected at this point, so the labels first show the cart
                // total with zero shipping.
                CalculateTotalToPay();
            //end if total rows == 1
            }
            else
            {
                MultiView1.SetActiveView(emptyView);
            }
        }
    }

    /// <summary>
    /// Recomputes the grand total from the hidden cart total plus the cost packed into the selected
    /// dropdown value. It writes the shipping id, the shipping cost and the total back to the
    /// hidden fields and refreshes the three labels from them.
    /// </summary>
    protected void CalculateTotalToPay()
    {
        double dShipTotalToPay = 0;
        double dCartTotal = double.Parse(hdnCartTotal.Value);
        double dTotalWeight = double.Parse(hdnTotalWeight.Value);
        if (ddlShipMethod.SelectedValue != "")
        {
            string ddlVal = ddlShipMethod.SelectedValue;
            string[] rowData = ddlVal.Split(';');
            int iddlShipID = int.Parse(rowData[0]);//ids come as 1;295.00 : shippingid;totalpay
            hdnShippingID.Value = iddlShipID.ToString();
            dShipTotalToPay = double.Parse(rowData[1]);
            hdnShipping.Value = dShipTotalToPay.ToString("n2");
        }
        // Example: a cart of 100.00 with the "3;11.00" method gives 111.00. With the blank item it
        // gives 100.00.
        double dTotal = dCartTotal + dShipTotalToPay;
        string sTotal = dTotal.ToString("n2");
        hdnTotalToPay.Value = sTotal;
     
        // The labels are built from the formatted hidden-field strings, so they show the same
        // two-decimal, grouped text that was stored.
        lblCartTotal.Text = AppSettingsProvider.CurrencySign + hdnCartTotal.Value;
        lblShipping.Text = AppSettingsProvider.CurrencySign + hdnShipping.Value;
        lblTotalToPay.Text = AppSettingsProvider.CurrencySign + hdnTotalToPay.Value;
    }

    protected string GetCurrencySign()
    {
        return AppSettingsProvider.CurrencySign;
    }

    //////////////////////////////////////////////////////////////////////
    // BUTTONS
    //////////////////////////////////////////////////////////////////////
    protected void btnSaveContinue_Click(object sender, EventArgs e)
    {
        // Page.IsValid reflects the page's validators. If any fails, nothing is saved or
        // redirected.
        if (Page.IsValid)
        {
            //////////////////////////////////////////////////////////////////////
            // GET INFO
            //////////////////////////////////////////////////////////////////////
            string[] locations = LocationSelector1.GetCountryAndState();
            string Country = locations[0];
            string State = locations[1];
            string UserName = UsersProvider.GetCurrentUserName();
            string ShipFirst = txtShipFirst.Text;
            string ShipLast = txtShipLast.Text;
            string ShipEmail = txtShipEmail.Text;
            string ShipAddress = txtShipAddress.Text;
            string ShipAddress2 = txtShipAddress2.Text;
            string ShipCity = txtShipCity.Text;
            string ShipZip = txtShipZip.Text;
            string ShipPhone = txtShipPhone.Text;
            string[] cartTotals = ShoppingCartProvider.GetCartTotals(ShoppingCartProvider.GetShoppingCartForUser(UserName));
            // Rounds the subtotal to two decimals by formatting and re-parsing it. For example,
            // 19.996 becomes "20.00" and then 20.
            double dOrderSubtotal = double.Parse(double.Parse(cartTotals[0]).ToString("n2"));
            double dTotalWeight = double.Parse(cartTotals[1]);
            int iShippingID = 0;
            double dShipping = 0;
            if (ddlShipMethod.SelectedValue != "")
            {
                // Only the shipping id is taken from the dropdown value. The cost is recomputed
                // from the rate table and the freshly read cart weight rather than from the price
                // packed in the value.
                iShippingID = int.Parse(ddlShipMethod.SelectedValue.Split(';')[0]);
                dShipping = GetShippingCost(iShippingID, dTotalWeight);
                // -1 from GetShippingCost means the id matched no active rate. Checkout then stops
                // before anything is saved.
                if (dShipping < 0)
                    return;
            }
            // Rounded the same way as the subtotal, so the stored total equals the two-decimal
            // sum.
            double dTotalToPay = double.Parse((dOrderSubtotal + dShipping).ToString("n2"));
            // The hidden fields are overwritten with the server-side figures, because
            // BuildTransactionUrl reads the total from hdnTotalToPay.
            hdnCartTotal.Value = dOrderSubtotal.ToString("n2");
            hdnTotalWeight.Value = dTotalWeight.ToString();
            hdnShippingID.Value = iShippingID.ToString();
            hdnShipping.Value = dShipping.ToString("n2");
            hdnTotalToPay.Value = dTotalToPay.ToString("n2");

            //////////////////////////////////////////////////////////////////////
            // UPDATE USER INFO
            //////////////////////////////////////////////////////////////////////
            int iRowsUpdated = UsersProvider.UpdateUserData(new string[] 
                                                                    { ShipFirst,
                                                                      ShipLast,
                                                                      ShipEmail,
                                                                      ShipAddress,
                                                                      ShipAddress2,
                                                                      ShipCity,
                                                                      ShipZip,
                                                                      Country,
                                                                      State,
                                                                      ShipPhone,
                                                                      UserName }
                                                            );
            //Check that the user was updated
            if (iRowsUpdated != 1)
                return;
            //////////////////////////////////////////////////////////////////////
            // INSERT ORDER AND ORDER DETAILS
            //////////////////////////////////////////////////////////////////////
            int OrderID = OrdersProvider.InsertOrder
                                                (UserName, dOrderSubtotal, dTotalWeight,
                                                iShippingID, dShipping, dTotalToPay, DateTime.Now, "", "");
            // By this point the user update changed exactly one row. The id is stored before the
            // zero check because BuildTransactionUrl sends it as cart_order_id. Zero means the
            // order insert failed, and the checkout stops before any lines are copied or the cart
            // is deleted.
            hdnOrderID.Value = OrderID.ToString();
            //Check that the order was inserted
            if (OrderID == 0)
                return;

            // Adds one order-detail row per cart row, using its ProductID and Quantity. The cart
            // is deleted only after every line has been inserted, and the redirect comes last.
            DataTable dtCart = ShoppingCartProvider.GetShoppingCartForUserFromCacheOrDb(UserName).Tables[0];
            for (int i = 0; i < dtCart.Rows.Count; i++)
            {
                OrdersProvider.InsertOrderDetails(OrderID, int.Parse(dtCart.Rows[i]["ProductID"].ToString()),
                    int.Parse(dtCart.Rows[i]["Quantity"].ToString()));
            }
            
            //Delete user's cart in the database
            ShoppingCartProvider.DeleteCartFromDb(UserName);

            //Redirect to 3rd party
            string redirectTo = BuildTransactionUrl();
            // Response.Redirect with one argument ends the current response, so nothing after it
            // runs for this request.
            Response.Redirect(redirectTo);
        }
    }//end go to payment

    //////////////////////////////////////////////////////////////////////
    // OTHER EVENTS
    //////////////////////////////////////////////////////////////////////
    protected void ddlShipMethod_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Changing the shipping method recomputes the displayed totals. No order data is touched
        // until the submit button is used.
        CalculateTotalToPay();
    }

    /// <summary>
    /// Scans the active rates for a row whose ShippingID text equals the given id and applies the
    /// same start-plus-weight formula as Page_Load. The result is rounded to two decimals, for
    /// example 5 + 1.5 × 4 = 11.00. Returns -1 when no row matches.
    /// </summary>
    private double GetShippingCost(int iShippingID, double dTotalWeight)
    {
        DataTable dt = ShippingRatesProvider.GetActiveShippingRatesFromCacheOrDb().Tables[0];
        foreach (DataRow row in dt.Rows)
        {
            if (row["ShippingID"].ToString() == iShippingID.ToString())
            {
                double dCost = (double)row["StartPrice"] + (double)row["WeightPrice"] * dTotalWeight;
                return double.Parse(dCost.ToString("n2"));
            }
        }
        return -1;
    }

    //////////////////////////////////////////////////////////////////////
    // OTHER FUNCTIONS
    //////////////////////////////////////////////////////////////////////
    protected string BuildTransactionUrl()
    {
        // Builds the payment redirect as TransactionUrl followed by a query string in fixed order:
        // sid, total without commas, cart_order_id, an optional demo=Y, fixed=Y and
        // merchant_web_site. For example, a total of "1,234.50" is sent as total=1234.50.
        string sTransactionUrl = "";

        //Get the transaction end url
        sTransactionUrl += AppSettingsProvider.ReadFromDbOrCache("TransactionUrl");
       
        sTransactionUrl += "?";
  
        //If the app is in app demo or online demo mode then build a generic transaction url
        if ((AppDemo.AppTrialMode) || (AppDemo.AppOnlineDemo))
        {
            // In trial or online-demo mode a fixed sid is sent in place of the configured
            // VendorID.
            sTransactionUrl += "sid=123";
            sTransactionUrl += "&";
        }
        else
        {
            sTransactionUrl += "sid=" + AppSettingsProvider.ReadFromDbOrCache("VendorID");
            sTransactionUrl += "&";
        }
        
        //Set the total
        sTransactionUrl += "total=" + hdnTotalToPay.Value.Replace(",", "");
        sTransactionUrl += "&";

        //Set the order id order id
        sTransactionUrl += "cart_order_id=" + hdnOrderID.Value;

        //Set the demo mode value
        if (AppSettingsProvider.ReadFromDbOrCache("DemoMode") == "Y")
        {
            // demo=Y depends only on the DemoMode setting being exactly "Y". It is independent of
            // the AppDemo flags that choose the sid.
            sTransactionUrl += "&";
            sTransactionUrl += "demo=Y";
        }

        //Enforce fixed transaction by default
        sTransactionUrl += "&";
        // fixed=Y is always appended, whatever the mode.
        sTransactionUrl += "fixed=Y";

        //Website url
        sTransactionUrl += "&";
        sTransactionUrl += "merchant_web_site=" + Root.GetSiteRoot();

        return sTransactionUrl;
    }
}
