/*
 * Admin page for the editable top menu: it binds AppLogic.EditableTopMenu to a grid and lets the
 * user save, add or delete items, then leave through a return URL. Each grid action first saves
 * every row through UpdateAllItems, then changes the data, clears the Root cache and redirects to
 * the same URL so the grid reloads on a fresh GET.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class TopMenuEdit : System.Web.UI.Page
{
   
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {            
            //Load data
            GridView1.DataSource = AppLogic.EditableTopMenu();
            GridView1.DataBind();
            
        }
    }

    protected void OnNewMenuItem(object sender, EventArgs e)
    {
        UpdateAllItems();
        DAL.AddNewMenuItem();

        Root.CleanCache();
        Response.Redirect(Request.Url.ToString());
    }

    protected void btnUpdateAll_Click(object sender, EventArgs e)
    {
        //Update all items from grid
        UpdateAllItems();

        Root.CleanCache();
        Response.Redirect(Request.Url.ToString());
    }
    
    protected void UpdateAllItems()
    {
        //Get How much dataRows are
        int NumRows = GridView1.Rows.Count;

        //For every Row in grid
        for (int i = 0; i < NumRows; i++)
        {
            // The item id is carried in the delete button's CommandArgument. int.Parse throws on a
            // non-numeric value, and with no catch here the remaining rows are not saved.
            string strItemId = ((Button)GridView1.Rows[i].FindControl("btnDelete")).CommandArgument;
            string strItemName = ((TextBox)GridView1.Rows[i].FindControl("txtItemText")).Text;
            string strItemLink = ((TextBox)GridView1.Rows[i].FindControl("txtItemLink")).Text;
            bool IsActive = ((CheckBox)GridView1.Rows[i].FindControl("chkActive")).Checked;

            int MenuItemId = int.Parse(strItemId);

            DAL.EditEditableTopMenu2(MenuItemId, strItemName, strItemLink, IsActive);
        }

    }

    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Deletion needs both the confirmation flag in Hidden1 and the grid's own command name;
        // any other row command falls through with nothing done.
        if (Hidden1.Value == "YES" && e.CommandName == "DeleteRowXPTO")
        {
            UpdateAllItems();

            int MenuItemId = int.Parse(e.CommandArgument.ToString());

            //Delete the MenuItem
            DAL.DeleteEditableTopMenu(MenuItemId);

            Root.CleanCache();
            Response.Redirect(Request.Url.ToString());
        }
    }

    protected void btnFinish_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["ReturnUrl"] != null && IsLocalUrl(Request.QueryString["ReturnUrl"].ToString()))
        {
            Response.Redirect(Request.QueryString["ReturnUrl"].ToString());
            return;
        }
        Response.Redirect(Request.Url.ToString());
    }

    /// <summary>
    /// Absolute URLs pass only with an http or https scheme and the request's own host, compared
    /// ignoring case. Relative ones fail when they begin with "//", "/\" or "\", which a browser
    /// can read as naming another host. For example, "/Admin/Default.aspx" returns true and
    /// "//host/page" returns false.
    /// </summary>
    private bool IsLocalUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
            return false;
        Uri absolute;
        if (Uri.TryCreate(url, UriKind.Absolute, out absolute))
            return (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps)
                && string.Equals(absolute.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
        return !url.StartsWith("//") && !url.StartsWith("/\\") && !url.StartsWith("\\");
    }


    protected void btnYesDelete_Click(object sender, EventArgs e)
    {
        // The delete runs only when chkYesDelete is ticked, and no redirect follows, so the page
        // renders from the posted state.
        if (chkYesDelete.Checked)
        {
            DAL.ProcessQuery("Delete from GROUPCHECKBOX where GROUPKEY = 'global.dat'");
            Root.CleanCache();
        }
    }
}
