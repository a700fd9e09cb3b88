/*
 * Master page for user-facing pages. On first load it fills the literals and a hidden color field,
 * shows the admin panel and script only to administrators, and sets the checkbox from the current
 * edit mode. Its handlers redirect to catalog, search or builder pages, sign the user out, toggle
 * edit mode, and save the header background color to ContentStore. Most of them end by redirecting
 * to the current URL, so the page reloads in its new state.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class users : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!Page.IsPostBack)
        {
            Literal2.Text = ContentStore.Decode("");
            Literal1.Text = ContentStore.Decode("");
            HiddenField_submit_back_color.Value = ContentStore.Decode("");
            chkEditOn.Checked = SiteContext.IsEditMode;
            pnlAdmin.Visible = pnlJScript.Visible = SiteContext.IsAdmin;
            btnEditCategories.Visible = false;
            // Literal3 copies the color field, so this line must stay after that field is
            // assigned.
            Literal3.Text = "" + HiddenField_submit_back_color.Value + "";
            Literal4.Text = "" + Root.GetSiteRoot() + "";
            Literal5.Text = "" + Root.GetSiteRoot() + "";
        }

    }

    /// <summary>
    /// Returns the lowercased "page" query value, or "catalog" when it is absent; for example,
    /// ?page=Cart gives "cart".
    /// </summary>
    protected string GetPageName()
    {
        string pagename = "";
        if (this.Request.QueryString.Get("page") == null)
        {
            pagename = "catalog";
        }
        else
        {
            pagename = this.Request.QueryString.Get("page").ToString();

        }
        pagename = pagename.ToLower();
        return pagename;
    }

    protected void lnkClick(object sender, EventArgs e)
    {
        // An empty CommandArgument redirects to a path built from the link's text; any other value
        // is appended under the catalog path.
        string lblValue = ((LinkButton)sender).CommandArgument;
        if (lblValue == "")
        {
            this.Response.Redirect(Root.GetSiteRoot() + "/ComponentArt/" + ((LinkButton)sender).Text);
        }
        else
            this.Response.Redirect(Root.GetSiteRoot() + "/ComponentArt/catalog/" + ((LinkButton)sender).CommandArgument);
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Empty search text does nothing; other text is URL-encoded into SearchTerms, so "a b"
        // becomes "a+b".
        if (txtSearch.Text != "")
            this.Response.Redirect(Root.GetSiteRoot() + "/Store/default.aspx?SearchTerms=" + HttpUtility.UrlEncode(txtSearch.Text));
    }

    protected void OnLogOut(Object sender, EventArgs e)
    {
        // Signing out before the redirect means the reloaded page is requested without the forms
        // authentication ticket.
        FormsAuthentication.SignOut();
        this.Response.Redirect(this.Request.Url.ToString());
    }
    protected void chkEditOn_CheckedChanged(object sender, EventArgs e)
    {
        if (chkEditOn.Checked)
            SiteContext.IsEditMode = true;
        else
            SiteContext.IsEditMode = false;

        // Asking caches to revalidate helps the reload show the page in the new edit mode instead
        // of a cached copy.
        this.Response.Cache.SetRevalidation(HttpCacheRevalidation.AllCaches);
        this.Response.Redirect(this.Request.Url.ToString());

    }
    /// <summary>
    /// Page_Load hides this button on every first load.
    /// </summary>
    protected void btnEditCategories_Click1(object sender, EventArgs e)
    {
        this.Response.Redirect(Root.GetSiteRoot() + "/ComponentArt/PageBuilderMy.aspx?type=category&cat=" + this.Request.Url.ToString());
    }
    protected void TextBox55_TextChanged(object sender, EventArgs e)
    {
        this.Response.Redirect(this.Request.Url.ToString());
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
    }
    protected void HiddenField1_ValueChanged(object sender, EventArgs e)
    {
        this.Response.Redirect(this.Request.Url.ToString());
    }
    protected void bgColorChanged(object sender, EventArgs e)
    {
        // Exactly one existing header_back_color row is updated; otherwise a new field is
        // inserted. The cache is then cleared so the new color is read on the reload.
        if (ContentStore.GetWebConfigInfo("header_back_color").Tables[0].Rows.Count == 1)
        {
            ContentStore.UpdateConfigField("header_back_color", HiddenField_submit_back_color.Value);
        }
        else
        {
            ContentStore.InsertConfigField("header_back_color", HiddenField_submit_back_color.Value);
        }
        Root.CleanCache();

        this.Response.Redirect(this.Request.Url.ToString());
    }

    #region security functions
    /// <summary>
    /// Returns whatever name SiteContext reports for the current user, without changing it.
    /// </summary>
    protected string GetLoggedUser()
    {
        string user = SiteContext.GetLoggedUserName();
        return user;
    }
    #endregion

}
