/*
 * Shows the current user's cart in GridView1 with per-row totals and weights, the cart total and,
 * when present, the total weight. The checkout button is hidden when the cart is empty. A
 * RemoveOneItem command saves the row's quantity minus one and redirects to the same URL, so the
 * page reloads as a first request and rebinds from the provider.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class MyCart : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            string sUserName = UsersProvider.GetCurrentUserName();
            DataSet ds = ShoppingCartProvider.GetShoppingCartForUserFromCacheOrDb(sUserName);
            
            //================
            GridView1.DataSource = ds;
            GridView1.DataBind();

            // Checking the bound grid rather than the data set hides checkout whenever no rows
            // were rendered.
            if (GridView1.Rows.Count == 0)
                spnCheckOutButton.Visible = false;

            SetCartTotals(ds);
        }
    }

    //////////////////////////////////////////////////////////////////////
    // CART FUNCTIONS
    //////////////////////////////////////////////////////////////////////
    protected void SetCartTotals(DataSet dsCart)
    {
        string[] args = ShoppingCartProvider.GetCartTotals(dsCart);
        lblTotals.Text = "<strong><div>Cart Total:</div>" +
                         "<div>" + AppSettingsProvider.CurrencySign + args[0] + "</div></strong>";
        // The weight line appears unless the weight string is exactly "0". A value such as "0.0"
        // would still be shown.
        if (args[1] != "0")
        {
            lblTotals.Text = lblTotals.Text + "<strong><div>" + args[1] + AppSettingsProvider.WeightUnits + "</div></strong>";
        }
    }

    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if ((e.CommandName == "RemoveOneItem") && (e.CommandArgument.ToString() != ""))
        {
            int intProductID = int.Parse(e.CommandArgument.ToString());
            // The quantity comes from the hidden field in the same container as the clicked
            // button, so it belongs to that row.
            HiddenField hdnQuantityField = (HiddenField)((Button)e.CommandSource).Parent.FindControl("hdnQuantityField");
            int iOldQuantity = int.Parse(hdnQuantityField.Value);
            // Example: a row with quantity 3 is saved as 2.
            int iNewQuantity = iOldQuantity - 1;

            ShoppingCartProvider.RemoveOneFromMyCart(intProductID, iNewQuantity);
            // Redirecting turns the postback into a fresh GET, so Page_Load's first-load branch
            // rebinds the grid and totals with the new quantity.
            Response.Redirect(Request.Url.ToString());
        }
    }

    //////////////////////////////////////////////////////////////////////
    //GETTERS
    //////////////////////////////////////////////////////////////////////
    protected string GetCurrencySign()
    {
        return AppSettingsProvider.CurrencySign;
    }
    protected string GetRowTotal(object oSalePrice, object oQuantity)
    {
        double dSalePrice = double.Parse(oSalePrice.ToString());
        int iQuantity = int.Parse(oQuantity.ToString());
        // Example: a sale price of 2.50 and quantity 3 give the currency sign followed by "7.50".
        double dRowTotal = dSalePrice * iQuantity;
        return AppSettingsProvider.CurrencySign + dRowTotal.ToString("n2");
    }
    protected string GetRowWeight(object oWeight, object oQuantity)
    {
        double dWeight = double.Parse(oWeight.ToString());
        int iQuantity = int.Parse(oQuantity.ToString());
        double dRowWeight = dWeight * iQuantity;
        // Unlike the money values, the weight uses default ToString with no fixed number of
        // decimals.
        return dRowWeight.ToString() + AppSettingsProvider.WeightUnits;
    }
}
