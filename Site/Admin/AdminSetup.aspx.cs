/*
 * Manages the CartAdmin role for the username typed into txtUsername. One button adds that user
 * and the other removes them; after a change, both clear the site cache and rebind GridView1.
 * Removal will not leave the role empty, and in demo or trial mode it will not remove the user
 * named admin.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class AdminSetup : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }
    protected global_asax ApplicationInstance
    {
        get { return (global_asax)this.Context.ApplicationInstance; }
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        if (txtUsername.Text == "")
            return;
        // Nothing is added when the CartAdmin role does not exist, and a user who is already a
        // member is skipped rather than added twice.
        if (Roles.RoleExists("CartAdmin"))
        {
            if (!Roles.IsUserInRole(txtUsername.Text, "CartAdmin"))
                Roles.AddUserToRole(txtUsername.Text, "CartAdmin");
        }
        Root.CleanCache();
        GridView1.DataBind();
    }
    protected void btnRemove_Click(object sender, EventArgs e)
    {
        if (txtUsername.Text == "")
            return;
        if (AppDemo.AppOnlineDemo == true || AppDemo.AppTrialMode == true)
        {
            if (txtUsername.Text.ToLower() == "admin")
            {
                return;
            }
        }

        if (Roles.RoleExists("CartAdmin"))
        {
            if (Roles.IsUserInRole(txtUsername.Text, "CartAdmin"))
            {
                string[] users = Roles.GetUsersInRole("CartAdmin");
                // Keeps at least one administrator: when only one member is left, this early
                // return skips the removal, the cache clearing and the rebind.
                if (users.Length < 2)
                    return;

                Roles.RemoveUserFromRole(txtUsername.Text, "CartAdmin");
            }
        }

        Root.CleanCache();
        GridView1.DataBind();
        // A user who removes themselves is sent to the site root; the name comparison is
        // case-sensitive.
        if (txtUsername.Text == this.Page.User.Identity.Name)
        {
            Response.Redirect(Root.GetSiteRoot() + "/");
        }

    }
}
