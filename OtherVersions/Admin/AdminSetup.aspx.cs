/*
 * Adds or removes the user named in txtUsername in the Admin role through the ASP.NET Roles API.
 * Each handler that acts calls Root.CleanCache before rebinding GridView1, so the grid is bound
 * after the cache call.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;

public partial class AdminSetup : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        if (this.txtUsername.Text != "")
        {
            // If the Admin role does not exist, nothing is added, but the cache is still cleaned
            // and the grid rebound.
            if (Roles.RoleExists("Admin"))
            {
                if (!Roles.IsUserInRole(this.txtUsername.Text, "Admin"))
                {
                    Roles.AddUserToRole(this.txtUsername.Text, "Admin");
                }
            }

            Root.CleanCache();
            this.GridView1.DataBind();
        }
    }
    protected void btnRemove_Click(object sender, EventArgs e)
    {
        if (this.txtUsername.Text == "")
            return;

        // Admin and Web Admin can not remove themselves
        if (UserAccess.IsAdmin == true || UserAccess.IsWebAdmin == true)
        {
            // Both names are lowercased, so "Admin" and "admin" count as the same account.
            if (this.txtUsername.Text.ToLower() == this.Context.User.Identity.Name.ToLower())
                return;
        }

        // Remove the user from the Admin role,
        if (Roles.RoleExists("Admin"))
        {
            if (Roles.IsUserInRole(this.txtUsername.Text, "Admin"))
            {
                string[] users = Roles.GetUsersInRole("Admin");
                // Check for at least 2 admins before deleting, otherwise, 
                // you get locked out of the system
                if (users.Length < 2)
                {
                    return;
                }
                else
                    Roles.RemoveUserFromRole(this.txtUsername.Text, "Admin");
            }
        }

        Root.CleanCache();
        this.GridView1.DataBind();

        if (this.txtUsername.Text == this.Context.User.Identity.Name)
            Response.Redirect(Root.GetSiteRoot() + "/admin/Default.aspx");
    }
}
