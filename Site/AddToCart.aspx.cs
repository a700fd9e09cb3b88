using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// Add product to cart and refresh calling page.
/// Calling page may be product detail, shoppingCart or product list.
/// After product is added, we are redirected to calling page. To do this 
/// we use the ReturnUrl query string or the referral page (Request.UrlReferrer)
/// </summary>
public partial class AddToCart : System.Web.UI.Page
{
    /// <summary>
    /// Query-string reads run only on the first GET, not on postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            int productId = GetProductId();
            // The redirect below runs whether or not a product was added.
            if (productId != 0)
            {
                DataSet ds = ProductsProvider.GetProductFromDbOrCache(productId);
                if (IsProductAvailable(ds))
                {
                    ShoppingCartProvider.AddProductToShoppingCart(ds, 1);
                    // Drops the cached copy so the next lookup reads the product again, not the
                    // copy used for this add.
                    ProductsProvider.RemoveProductFromCache(productId);
                }
            }

            string url = "";
            //check is query string was sent
            if (Request.QueryString["ReturnUrl"] != null && Root.IsLocalUrl(Request.QueryString["ReturnUrl"]))
            {
                url = Request.QueryString["ReturnUrl"];
            }
            else if (Request.UrlReferrer != null)
            {
                url = Request.UrlReferrer.ToString();
            }
            else
            {
                url = Root.GetSiteRoot();
            }
            Response.Redirect(url);
        }
    }

    private bool IsProductAvailable(DataSet product)
    {
        //issue with unitesInStock fields; it could be null !!!
        int unitesInStock = 0;
        bool isActive = false;
        try
        {
            // A missing row or DBNull makes a cast throw; the empty catch keeps the defaults, so
            // the product counts as unavailable.
            unitesInStock = (int)product.Tables[0].Rows[0]["UnitsInStock"];
            isActive = (bool)product.Tables[0].Rows[0]["IsActive"];
        }
        catch { }
        if (unitesInStock > 0)
        {
            if (isActive) { return true; }
        }
        return false;
    }

    private int GetProductId()
    {
        if (Request.QueryString["pid"] != null)
        {

            string productId = Request.QueryString["pid"].ToString();
            int param = 0;
            try
            {
                // A non-numeric or out-of-range pid leaves 0, which Page_Load treats as no
                // product.
                param = int.Parse(productId);
            }
            catch { }
            return param;

        }
        return 0;
    }
}
