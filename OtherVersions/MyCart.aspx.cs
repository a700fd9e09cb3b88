/*
 * Shows the shopping cart in a grid and lets a row's delete command lower that item's quantity by
 * one. The first request takes the cart DataSet from the cache under "ShoppingCart" plus the cart
 * id, or from ShoppingCart.GetCartDetails when nothing is cached. GetCurrencySign and GetPrice
 * format values for display.
 */
#region Using Directives

using System;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.SessionState;

#endregion

public class MyCart : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected GridView GridView1;

    #region Private Methods
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            DataSet obj = null;
            object dataObj = null;
            // A fetched result is not put back into the cache here, so each uncached load reads
            // the cart again.
            if ((dataObj = Cache.Get("ShoppingCart" + CartAppCode.CartUtility.GetCartId())) == null)
            {
                obj = CartAppCode.ShoppingCart.GetCartDetails(CartAppCode.CartUtility.GetCartId());
            }
            else
            {
                obj = (DataSet)dataObj;
            }
            GridView1.DataSource = obj;
            GridView1.DataBind();
        }
    }

    /// <summary>
    /// Click on delete button lowers the quantity of the selected cart item by one
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "DeleteCart" && e.CommandArgument.ToString() != "")
        {
            int cartId = int.Parse(e.CommandArgument.ToString());
            // The current quantity comes from the ItemQuantity hidden field in the clicked
            // button's row container; a quantity of 3 sends 2 to UpdateCartItem.
            int oldQuantity = int.Parse(((HiddenField)(((Button)e.CommandSource).Parent.FindControl("ItemQuantity"))).Value);
            int quantity = (oldQuantity) - 1;
            CartAppCode.ShoppingCart.UpdateCartItem(cartId, quantity);
            // The grid is bound only on the first request, so a redirect to a fresh GET is what
            // shows the new quantity.
            Response.Redirect(Request.Url.ToString());
        }
    }

    /// <summary>
    /// Get Currency Sign
    /// </summary>
    protected string GetCurrencySign()
    {
        return CartAppCode.CartSettings.CurrencySign;
    }

    /// <summary>
    /// Returns Formated Price
    /// </summary>
    protected string GetPrice(object oUnitCost, object oDiscountPrice)
    {
        double unitCost = double.Parse(oUnitCost.ToString());
        string price = "";
        double discountPrice = double.Parse(oDiscountPrice.ToString());
        // A discount wins only when above zero: unit cost 12.5 with discount 0 yields "12.50",
        // with discount 9 yields "9.00".
        if (discountPrice > 0)
        {
            price = discountPrice.ToString("N2");
        }
        else
        {
            price = unitCost.ToString("N2");
        }
        return price;
    }
    #endregion
}
