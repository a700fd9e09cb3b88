/*
 * Master page shared by site pages. On first load it fills the header, footer and side columns
 * from stored dynamic pages, shows admin panels only to cart admins, and binds the category menu
 * from an application cache entry. Most of its event handlers end by redirecting to the current
 * URL so the page reloads as a GET.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class users : System.Web.UI.MasterPage
{
    /// <summary>
    /// Evaluated when each instance is constructed, before Page_Load.
    /// </summary>
    protected string strSiteRoot = Root.GetSiteRoot();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            ltrBottom.Text = DynamicPagesProvider.GetPageHtml("master.bottom");
            ltrTop.Text = DynamicPagesProvider.GetPageHtml("master.top");

            ltrLeftColumn.Text = DynamicPagesProvider.GetPageHtml("left.column");
            ltrRightColumn.Text = DynamicPagesProvider.GetPageHtml("right.column");

            pnlAdmin.Visible = UsersProvider.IsCartAdmin;
            pnlJScript.Visible = UsersProvider.IsCartAdmin;
            BindCategories();
        }
    }

    private void BindCategories()
    {
        DataSet ds = null;
        object cacheDs = null;
        // The DataSet of active categories is stored under the ActiveCategories key with no expiry
        // arguments and is reused by later requests until it is evicted.
        if ((cacheDs = Cache.Get("ActiveCategories")) == null)
        {
            //get all categories
            ds = CategoriesProvider.GetCategories(true);
            Cache.Insert("ActiveCategories", ds);
        }
        else
        {
            ds = (DataSet)cacheDs;
        }

        repMenu.DataSource = ds;
        repMenu.DataBind();
    }

    protected string GetPageName()
    {
        string pageName = "";
        // A missing page parameter means home, and the name is lower-cased so that Home and HOME
        // give the same result.
        if (Request.QueryString.Get("page") == null)
        {
            pageName = "home";
        }
        else
        {
            pageName = Request.QueryString.Get("page").ToString();
        }
        pageName = pageName.ToLower();
        return pageName;
    }

    protected void lnkClick(object sender, EventArgs e)
    {
        string id = ((LinkButton)sender).CommandArgument;
        // An empty CommandArgument routes by link text; for example, text About gives
        // /Default.aspx?page=About. Otherwise the argument is a path under the site root.
        if (id == "")
        {
            Response.Redirect(Root.GetSiteRoot() + "/Default.aspx?page=" + ((LinkButton)sender).Text);
        }
        else
        {
            Response.Redirect(Root.GetSiteRoot() + "/" + ((LinkButton)sender).CommandArgument);
        }
    }

    protected void OnLogOut(Object sender, EventArgs e)
    {
        FormsAuthentication.SignOut();
        Response.Redirect(Request.Url.ToString());
    }
    protected void btnEditCategories_Click1(object sender, EventArgs e)
    {
        // The current URL is URL-encoded so that its own query string survives as the single
        // return parameter.
        Response.Redirect(Root.GetSiteRoot() + "/Admin/CategoriesEdit.aspx?return=" + HttpUtility.UrlEncode(Request.Url.ToString()));
    }
    protected void TextBox55_TextChanged(object sender, EventArgs e)
    {
        Response.Redirect(Request.Url.ToString());
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
    }
    protected void HiddenField1_ValueChanged(object sender, EventArgs e)
    {
        Response.Redirect(Request.Url.ToString());
    }
    protected void bgColorChanged(object sender, EventArgs e)
    {
        DynamicPagesProvider.GetPages("back_color");

        Root.CleanCache();

        Response.Redirect(Request.Url.ToString());
    }
    protected string GetLoggedUser()
    {
        return UsersProvider.GetCurrentUserName();
    }
    protected void hdnLogout_ValueChanged(object sender, EventArgs e)
    {
        // Signs out only when the hidden field was set to exactly Logout.
        if (hdnLogout.Value == "Logout")
        {
            FormsAuthentication.SignOut();
            Response.Redirect(Request.Url.ToString());
        }
    }
    protected string GetCurrentPage()
    {
        return Page.Request.Url.ToString();
    }
}
