/*
 * Shows one product named by the productid query value, caching its data set for 15 minutes after
 * the last access. Page_Load fills the labels, builds the price markup and shows either the
 * add-to-cart button or an out-of-stock label. Adding to cart first evicts the cached entry and
 * reloads it so stock is current. It then adds one unit and redirects back with the origin URL.
 * Hidden fields keep the product ID and the return URL across postbacks, while the product field
 * is refilled on each request by LoadProductInfo.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using CartAppCode;
using AspNetDating.Classes;
using AspNetDating;
using System.Data.SqlClient;
using System.Web.Util;
using System.Web.Profile;
using System.Web.Configuration;
using System.Web.Caching;

public partial class ProductPage : System.Web.UI.Page
{
    /// <summary>
    /// This field does not survive postbacks, so any handler that needs it must call
    /// LoadProductInfo first.
    /// </summary>
    DataSet product;

    private void Page_Load(object sender, EventArgs e)
    {

        if (!Page.IsPostBack)
        {

            // The ID defaults to "0". Without a productid query value nothing is loaded and the
            // labels keep their markup defaults.
            hdnReturnUrl.Value = "";
            hdnProductID.Value = "0";
            if (Request.QueryString["productid"] != null)
            {
                hdnProductID.Value = Request.QueryString["productid"].ToString();
                // The hidden field holds the raw query text, and GetProductId turns any
                // non-numeric value into 0.
                LoadProductInfo(GetProductId());
            }

            // This runs whether or not a product was loaded.
            SetReturnUrl();
        }

    }

    protected int GetProductId()
    {
        int productid = 0;
        try
        {
            // Any parse failure, such as an empty string or "abc", returns 0.
            productid = int.Parse(hdnProductID.Value);
        }
        catch { }
        return productid;
    }

    private void LoadProductInfo(int productid)
    {
        // Use cache object if present on server.
        object oProduct = null;
        // The cache key is the prefix plus the numeric ID, for example 42 becomes "PRODUCT42".
        // DateTime.MaxValue means no absolute expiry, so only the 15-minute sliding window removes
        // the entry.
        if ((oProduct = Cache.Get("PRODUCT" + productid)) == null)
        {
            product = WebUtils.GetProductInfo(productid, true);
            // Put product into cache.
            Cache.Insert("PRODUCT" + productid, product, null, DateTime.MaxValue, TimeSpan.FromMinutes(15));
        }
        else
        {
            product = (DataSet)oProduct;
        }

        // Exactly one row is required. Zero or several rows fall through to the error message.
        if (product.Tables[0].Rows.Count == 1)
        {

            lblProductName.Text = product.Tables[0].Rows[0]["Name"].ToString();

            // Product Code
            string productcode = product.Tables[0].Rows[0]["ProductCode"].ToString();
            string model = product.Tables[0].Rows[0]["Model"].ToString();
            string files = product.Tables[0].Rows[0]["Files"].ToString();
            
            // Empty optional fields leave their labels at the markup's visibility.
            if (productcode != "")
            {
                lblProductCode.Text = "(" + productcode + ")";
                lblProductCode.Visible = true;                
            }

            if (model != "")
            {
                // A trailing break is appended so the next detail starts on a new line.
                lblProductModel.Text = "Model: " + model + "<BR>";
                lblProductModel.Visible = true;
            }

            if (files != "")
            {
                lblFiles.Text = "Files: " + files + "<BR>";
                lblFiles.Visible = true;
            }
            lblDescription.Text = product.Tables[0].Rows[0]["Description"].ToString();
            imgProduct.ImageUrl = "Images/Products/Full/" + product.Tables[0].Rows[0]["PictureFileName"].ToString();

            // Price and Discount Price. Discount price - 0 means no active discount.
            double unitcost = double.Parse(product.Tables[0].Rows[0]["UnitCost"].ToString());

            // Weight. Exclude 0 weight.
            double dweight = double.Parse(product.Tables[0].Rows[0]["Weight"].ToString());
            // A weight of zero or less is not shown.
            if (dweight > 0)
            {
                lblWeight.Text = "Weight: " + dweight + " " + NopConfiguration.WEIGHT_UNIT + "";
                lblWeight.Visible = true;
                
            }

            double unitCost;

            unitCost = unitcost;

            // Format price.

            double discountPrice = double.Parse(product.Tables[0].Rows[0]["DiscountPrice"].ToString());

            // The format "#.00#" always shows two decimals and at most three: 19.5 gives "19.50"
            // and 1.2345 gives "1.235". A positive discount shows the unit cost struck through,
            // followed by the discount price.
            if (discountPrice > 0)
            {
                lblUnitCost.Text = "<br>" + "<br><span class='normal-price' style='text-decoration:line-through;'>" + NopConfiguration.CURRENCY_SYMBOL + unitCost.ToString("#.00#") + "</span><span class='current-price'>" +
                                 NopConfiguration.CURRENCY_SYMBOL + discountPrice.ToString("#.00#") + "</span></br>";
                               
            }
            else
            {


                lblUnitCost.Text = "<br><span class='current-price'>" + NopConfiguration.CURRENCY_SYMBOL + unitCost.ToString("#.00#") + "</span><br>";
            }

            // Set page title with product name.
            Page.Title = "Nop Commerce | " + product.Tables[0].Rows[0]["Name"].ToString();

            // Check if product is out of stock, hide add to cart button if so.
            int qty = int.Parse(product.Tables[0].Rows[0]["Quantity"].ToString());
            // The button's visibility doubles as the in-stock flag that lnkAddToCart_Click checks.
            if (qty <= 0)
            {
                lblOutOfStock.Visible = true;
                btnAddToCart.Visible = false;
            }
            else
            {
                btnAddToCart.Visible = true; ;
            }
        }
        else
        {
            // The image is hidden because no picture file name is available.
            lblProductName.Text = "Unable to retrieve information for this product.";
            imgProduct.Visible = false;
        }
    }



    /// <summary>
    /// Evicting the entry forces a fresh database read, so the stock check below sees the current
    /// quantity and not a copy up to 15 minutes old.
    /// </summary>
    protected void lnkAddToCart_Click(object sender, EventArgs e)
    {
        //refresh the product information from the cache
        Cache.Remove("PRODUCT" + hdnProductID.Value);
        LoadProductInfo(GetProductId());

        // Ony add if item is in stock.
        if (btnAddToCart.Visible)
        {
            // Exactly one unit is added, using the freshly loaded data set.
            ShoppingCart.AddItemToCart(product, 1);
        }
        
        // Each branch redirects, so a browser refresh repeats a GET rather than the add. Cart page
        // URLs are reloaded as they are, and the other two branches build the same URL with
        // productid and the encoded origin.
        if (Request.Url.ToString().Contains("CartPage.aspx")) {
            Response.Redirect(Request.Url.ToString());
        } else if (Request.Url.ToString().Contains("ProductsList.aspx")) {
            Response.Redirect(Request.Url.AbsolutePath + "?productid=" + GetProductId() + "&origin=" + HttpUtility.UrlEncode(hdnReturnUrl.Value));
        } else {
            Response.Redirect(Request.Url.AbsolutePath + "?productid=" + GetProductId() + "&origin=" + HttpUtility.UrlEncode(hdnReturnUrl.Value));
        }

    }



    protected void btnReturn_Click(object sender, EventArgs e)
    {
        // The stored URL is used only when Root.IsLocalUrl accepts it; otherwise the browser goes
        // to the site root.
        Response.Redirect(Root.IsLocalUrl(hdnReturnUrl.Value) ? hdnReturnUrl.Value : Root.GetSiteRoot());
    }


    #region Utility Methods
    /// <summary>
    /// An explicit origin query value takes precedence over the referrer. If neither exists, the
    /// value set in Page_Load stays.
    /// </summary>
    protected void SetReturnUrl()
    {
        // Set the return url for navigation.
        if (Request.QueryString["origin"] != null)
        {
            // If origin url is provided, use it.
            hdnReturnUrl.Value = Request.QueryString["origin"].ToString();
        }
        else if (Request.UrlReferrer != null)
        {
            // Otherwise, use requesting page.
            hdnReturnUrl.Value = Request.UrlReferrer.ToString();
        }
    }
    #endregion

}
