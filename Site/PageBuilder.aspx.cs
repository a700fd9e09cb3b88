/*
 * Admin-only editor that loads HTML into a WYSIWYG control and saves it back. The query string
 * chooses the target: pagename selects a dynamic page, and productid with desc=short or
 * desc=detail selects one of a product's two description columns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class PageBuilderMy : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The check runs before the postback test, so saves are refused too, by throwing an
        // exception rather than redirecting.
        if (!UsersProvider.IsCartAdmin)
        {
            throw new Exception("You are not an Administrator");
        }

        if (!Page.IsPostBack)
        {
            string pageName = GetQueryValue("pagename");
            if (pageName != "")
            {
                WysiwygEditor.Value = DynamicPagesProvider.GetPageHtml(pageName);
                Page.Title = "Editing " + pageName;
            }


            string productId = GetQueryValue("productid");
            if (productId != "")
            {
                Page.Title = "Editing product " + productId;

                string desc = GetQueryValue("desc");
                if (desc == "short")
                {
                    // int.Parse throws on a non-numeric productid, and any desc other than short
                    // or detail loads nothing for the product.
                    int itemId = int.Parse(productId);
                    DataSet ds = ProductsProvider.GetProduct(itemId);
                    WysiwygEditor.Value = ds.Tables[0].Rows[0]["Description"].ToString();
                }
                else if (desc == "detail")
                {
                    int itemId = int.Parse(productId);
                    DataSet ds = ProductsProvider.GetProduct(itemId);
                    WysiwygEditor.Value = ds.Tables[0].Rows[0]["DetailedDescription"].ToString();
                }
            }

        }
    }

    /// <summary>
    /// Returns an empty string for a missing key, so callers test against "" rather than null.
    /// </summary>
    private string GetQueryValue(string key)
    {
        string results = "";
        if (Request.QueryString.Get(key) != null)
        {
            results = Request.QueryString.Get(key);
        }
        else
        {
            results = "";
        }
        return results;

    }
    protected void WysiwygEditor_ValueChanged(object sender, EventArgs e)
    {
        string wysiwygValue = WysiwygEditor.Value;
        string pageName = GetQueryValue("pagename");

        if (pageName != "")
        {
            DataSet ds = DynamicPagesProvider.GetPages(pageName);
            // Exactly one matching row means the page exists and is updated; zero rows, or more
            // than one, creates a new page.
            if (ds.Tables[0].Rows.Count == 1)
            {
                DynamicPagesProvider.UpdatePage(pageName, wysiwygValue);
            }
            else
            {
                DynamicPagesProvider.CreateDynamicPage(pageName, wysiwygValue);
            }

        }

        string productId = GetQueryValue("productid");
        if (productId != "")
        {
            string desc = GetQueryValue("desc");
            if (desc == "short")
            {
                int itemId = int.Parse(productId);
                ProductsProvider.UpdateProductDescription(itemId, wysiwygValue);
            }
            else if (desc == "detail")
            {
                int itemId = int.Parse(productId);
                ProductsProvider.UpdateProductDetailDescription(itemId, wysiwygValue);
            }
        }

        // Root.CleanCache runs before the redirect, which reloads the same URL as a fresh GET so
        // that Page_Load refills the editor from storage.
        Root.CleanCache();

        Response.Redirect(Request.Url.ToString());

    }
}
