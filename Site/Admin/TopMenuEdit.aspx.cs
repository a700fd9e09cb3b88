/*
 * Edits the top menu in GridView1, where each row gives a name, a link target, visibility and a
 * button whose CommandArgument is the item ID. Adding, saving and deleting first write all rows
 * back with UpdateAllItems so typed edits survive. They then clear the site cache and redirect to
 * the same URL, which rebinds the grid because Page_Load binds only on the first request. Finish
 * returns to a local return URL, and a separate button deletes the home dynamic page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class TopMenuEdit : System.Web.UI.Page
{
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }
    protected global_asax ApplicationInstance
    {
        get { return (global_asax)this.Context.ApplicationInstance; }
    }


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {

            GridView1.DataSource = TopMenuProvider.GetTopMenuItems();
            GridView1.DataBind();
        }
    }


    protected void OnNewMenuItem(object sender, EventArgs e)
    {
        UpdateAllItems();
        TopMenuProvider.CreateMenuItem();
        
        //refresh
        Root.CleanCache();
        Response.Redirect(Request.Url.ToString());
    }

    protected void btnUpdateAll_Click(object sender, EventArgs e)
    {
        UpdateAllItems();

        //refresh
        Root.CleanCache();
        Response.Redirect(Request.Url.ToString());
    }
    protected void UpdateAllItems()
    {
        int rows = GridView1.Rows.Count;
        for (int i = 0; i < rows; i++)
        {
            // int.Parse throws on non-numeric CommandArgument text, which stops the loop with the
            // earlier rows already saved.
            string idMenu = ((Button) GridView1.Rows[i].FindControl("Button1")).CommandArgument;
            string menuName = ((TextBox) GridView1.Rows[i].FindControl("TextBox1")).Text;
            string linkTo = ((TextBox) GridView1.Rows[i].FindControl("TextBox2")).Text;
            bool visible = ((CheckBox) GridView1.Rows[i].FindControl("CheckBox1")).Checked;

            //update menu item
            int IDmenu = int.Parse(idMenu);
            TopMenuProvider.UpdateMenuItem(IDmenu, menuName, linkTo, visible);
        }
    }
    /// <summary>
    /// Runs only when Hidden1 holds "true" and the command is cmdDelete; the item ID comes from
    /// CommandArgument.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // delete menu item
        if (Hidden1.Value == "true" && e.CommandName == "cmdDelete")
        {
            //update all Items to don't loss changes
            UpdateAllItems();

            //delete menu item
            int ID = int.Parse(e.CommandArgument.ToString());
            TopMenuProvider.DeleteMenuItem(ID);

            //refresh
            Root.CleanCache();
            Response.Redirect(Request.Url.ToString());

        }
    }

    protected void btnFinish_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["return"] != null && IsLocalUrl(Request.QueryString["return"].ToString()))
        {
            Response.Redirect(Request.QueryString["return"].ToString());
            return;
        }
        Response.Redirect(Request.Url.ToString());
    }
    /// <summary>
    /// Same rule as on the category page: relative URLs pass unless they start with //, /\ or \,
    /// and absolute ones pass only as http or https on this request's host.
    /// </summary>
    private bool IsLocalUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
            return false;
        Uri target;
        if (Uri.TryCreate(url, UriKind.Relative, out target))
            return !url.StartsWith("//") && !url.StartsWith("/\\") && !url.StartsWith("\\");
        if (Uri.TryCreate(url, UriKind.Absolute, out target))
            return (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
                && string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
        return false;
    }
    protected void btnYesDelete_Click(object sender, EventArgs e)
    {
        // Deletes the "home" page only while chkYesDelete is ticked. There is no redirect, so the
        // page redraws from the postback.
        if (chkYesDelete.Checked == true)
        {
            DynamicPagesProvider.DeleteDynamicPage("home");

            //refresh
            Root.CleanCache();
        }
    }
}
