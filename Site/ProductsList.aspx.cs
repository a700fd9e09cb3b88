/*
 * Supports the product listing. Page_Load shows the category from the "cat" query value,
 * HTML-encoded, and the other methods turn row values into price markup and add-to-cart
 * visibility, read the "cat" and "search" query values, and redirect the two buttons to the
 * product or add-to-cart page.
 */
using System;
using System.Web.UI.WebControls;

public partial class ProductsList : System.Web.UI.Page
{
    //////////////////////////////////////////////////////////////////////
    // PAGE EVENTS
    //////////////////////////////////////////////////////////////////////
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            string cat = GetCategoryName();
            if (cat != "")
            {
                // Encoding keeps markup characters in the query value from being rendered as HTML
                // in the label.
                lblCategory.Text = Server.HtmlEncode(cat);
            }
        }
    }

    //////////////////////////////////////////////////////////////////////
    // GETTERS
    //////////////////////////////////////////////////////////////////////
    protected string GetPrice(object oSalePrice, object oOldPrice)
    {
        // Example: a sale price of 0 gives an empty string. Old 20 with sale 15 gives an old-price
        // span followed by a sale-price span. An old price of 0 gives only the sale-price span.
        Double SalePrice = Double.Parse(oSalePrice.ToString());
        string txtPrice = "";
        double OldPrice = Double.Parse(oOldPrice.ToString());
        //==========================================
        if (SalePrice == 0)
        {
            txtPrice = "";
        }
        else
        {
            if (OldPrice > 0)
            {
                //there's a previous price
                txtPrice = "<span class=oldprice>" + AppSettingsProvider.CurrencySign
                            + OldPrice.ToString("n2") + "</span>&nbsp&nbsp;<span class=saleprice>" +
                            AppSettingsProvider.CurrencySign + SalePrice.ToString("n2") + "</span>";
            }
            else
            {
                txtPrice = "<span class=saleprice>" + AppSettingsProvider.CurrencySign + SalePrice.ToString("n2") + "</span>";
            }
        }

        return txtPrice;
    }
    protected string GetCategoryName()
    {
        if (Request.QueryString["cat"] != null)
            return (Request.QueryString["cat"]).ToString();
        else
            return "";
    }
    /// <summary>
    /// Returns the raw "search" value, or an empty string when the parameter is absent.
    /// </summary>
    protected string GetSearchString()
    {
        if (Request.QueryString["search"] != null)
            return (Request.QueryString["search"]).ToString();
        else
            return "";
    }

    //////////////////////////////////////////////////////////////////////
    // OTHERS
    //////////////////////////////////////////////////////////////////////
    protected void OnMoreInfo(object sender, EventArgs e)
    {
        // The button's CommandArgument carries the product id that is passed as pid.
        Response.Redirect(Root.GetSiteRoot() + "/ProductPage.aspx?pid=" + ((Button)sender).CommandArgument);
    }
    protected void OnToCart(object sender, EventArgs e)
    {
        Response.Redirect(Root.GetSiteRoot() + "/AddToCart.aspx?pid=" + ((Button)sender).CommandArgument);
    }

    protected bool SetAddToCartVisible(object oUnitsInStock)
    {
        // A null or DBNull stock value becomes an empty string here, and int.Parse throws for it.
        int iUnitsInStock = int.Parse(oUnitsInStock.ToString());
        
        //If the inventory is greater than 0 then there are units in stock and the user 
        //can add to the cart. If it's 0 or less then the item is sold out and add
        //button is not visible
        if(iUnitsInStock > 0)
            return true;
        return false;
    }
}
