/*
 * Lists products for a category or a search term given in the query string, filling one grid on
 * the first request. Cart editors see the editing buttons and script and get every product in the
 * category, including disabled ones, read fresh each time. Other users get the category list from
 * a 30-minute cache. Search results are never cached. The button handlers open the edit or product
 * page, add a placeholder product, or delete checked rows. Both changes clean the cache and reload
 * the same URL.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using CartAppCode;
using AspNetDating.Classes;
using AspNetDating;
using System.Data.SqlClient;


public partial class ProductsList : System.Web.UI.Page
{
    /// <summary>
    /// This is set only inside the first-request branch. On postbacks it stays false, so
    /// IsEditingOn returns false while postback bindings run.
    /// </summary>
    private bool bIsCartEditor;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            DataSet products = null;

            bIsCartEditor = CartUser.CartEditor;
            // The chained assignment gives both controls the same visibility.
            tblButtons.Visible = divscript.Visible = bIsCartEditor;

            string sCategory = GetCategoryName();
            string sSearch = GetSearchString();

            object oProducts = null;
            // Determine what data to load on page.
            if (sCategory != "")
            {
                // The category name comes from the query string and is HTML-encoded before it is
                // shown.
                lblCategory.Text = HttpUtility.HtmlEncode(sCategory);
                if (bIsCartEditor)
                {
                    // Get all products in category, including disabled.
                    products = WebUtils.GetProductsByCategory(sCategory);
                }
                else
                {
                    // Use cached product if available on server for better performance.
                    if ((oProducts = Cache.Get("CATEGORY" + sCategory)) == null)
                    {
                        products = WebUtils.GetProductsByCategory(sCategory, true);
                        // The expiry is absolute, 30 minutes after insertion, with no sliding. The
                        // key is the prefix plus the category name as given.
                        Cache.Insert("CATEGORY" + sCategory, products, null, DateTime.Now.AddMinutes(30), TimeSpan.Zero);
                    }
                    else
                    {
                        products = (DataSet)oProducts;
                    }
                }

                GridView1.DataSource = products;
                GridView1.DataBind();
                // A category takes precedence, so a search value sent with it is ignored.
                return;
            }
            // With neither value the grid is not bound and the label keeps its markup text.
            if (sSearch != "")
            {
                DataSet dsSearch = WebUtils.SearchProducts(sSearch, true);
                GridView1.DataSource = dsSearch;
                GridView1.DataBind();
                if (dsSearch.Tables[0].Rows.Count > 0)
                {
                    lblCategory.Text = "Search Results";
                }
                else
                {
                    lblCategory.Text = "No Matching Products";
                }
            }
        }
    }

    protected bool IsEditingOn()
    {
        return bIsCartEditor;
    }

    /// <summary>
    /// Called with a row's raw price values. For unit cost 10 and discount 7.5, "10.00" is shown
    /// struck through, followed by "7.50", each with the currency symbol.
    /// </summary>
    protected string GetPrice(object oUnitCost, object oDiscountPrice)
    {       
        // Get baase price.
        double unitcost = double.Parse(oUnitCost.ToString());

        // Discount / Sale price.
        string price = "";

        
        // A DBNull value gives an empty string, which double.Parse rejects with a FormatException.
        double discountprice = double.Parse(oDiscountPrice.ToString());
        if (discountprice > 0)
        {
            // Show sale price.            
            price = "<br><span class='normal-price' style='text-decoration:line-through;'>" + NopConfiguration.CURRENCY_SYMBOL + unitcost.ToString("#.00#") + "</span>" +
                    "<span class='current-price'>" + NopConfiguration.CURRENCY_SYMBOL + discountprice.ToString("#.00#") + "</span>";
        }
        else
        {
            // No sale price.
            price = "<br><span class='current-price'>" + NopConfiguration.CURRENCY_SYMBOL + unitcost.ToString("#.00#") + "</span><br>";
        }

        return price;
    }

    /// <summary>
    /// Returns "" when the value is absent, which Page_Load treats as no category.
    /// </summary>
    protected string GetCategoryName()
    {
        // Get the selected category.
        if (Request.QueryString["category"] != null)
        {
            return Request.QueryString["category"].ToString();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Returns "" when the value is absent, so Page_Load skips the search.
    /// </summary>
    protected string GetSearchString()
    {
        // Get the search text.
        if (Request.QueryString["search"] != null)
        {
            return Request.QueryString["search"].ToString();
        }
        else
        {
            return "";
        }
    }

    #region Button Event Handlers
    protected void OnBtnEditClick(object sender, EventArgs e)
    {
        // The button's CommandArgument carries the product ID, and the current URL is passed
        // encoded in url.
        Response.Redirect(Root.GetSiteRoot() + "/CartAddEditProductPage.aspx?productid=" + ((Button)sender).CommandArgument + "&url=" + HttpUtility.UrlEncode(Request.Url.ToString()));
    }

    protected void OnBtnNewProduct(object sender, EventArgs e)
    {

        // Nothing happens without a category, because the new product needs one.
        if (GetCategoryName() != "")
        {
            // Create sentinel product.
            WebUtils.CreateSentinelProduct(GetCategoryName());

            // The cache cleanup runs before the redirect, which reloads the list as a GET.
            Root.CleanCache();
            Response.Redirect(Request.Url.ToString());
        }
    }

    protected void OnMoreInfo(object sender, EventArgs e)
    {
        Response.Redirect(Root.GetSiteRoot() + "/ProductPage.aspx?productid=" + ((Button)sender).CommandArgument);
    }

    #endregion

    protected void btnDeleteSelected_Click(object sender, EventArgs e)
    {
        // Check for confirmation.
        if (HiddenField1.Value == "True")
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("ItemIsSelected")).Checked == true)
                {
                    // Each checked row's product ID is read from its delete button's
                    // CommandArgument.
                    int pid = int.Parse(((Button)GridView1.Rows[i].FindControl("btnDelete")).CommandArgument);
                    WebUtils.DeleteProduct(pid);
                }
            }
        }

        Root.CleanCache();
        Response.Redirect(Request.Url.ToString());
    }
}
