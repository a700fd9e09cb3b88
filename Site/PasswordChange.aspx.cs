/*
 * Lets a signed-in user change their password through the membership provider. Page_Load keeps the
 * referrer for the Continue button and sends anonymous users to the site root. Button1_Click calls
 * ChangePassword with the old and new values and, on success, swaps the form panel for the
 * confirmation panel; otherwise it shows "Failed!".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;

public partial class PasswordChange : System.Web.UI.Page
{
    //////////////////////////////////////////////////////////////////////
    // EVENTS
    //////////////////////////////////////////////////////////////////////
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (Request.UrlReferrer != null)
            {
                hdnReturnUrl.Value = Request.UrlReferrer.ToString();
            }
            if (Page.User.Identity.IsAuthenticated == false)
            {
                Response.Redirect(Root.GetSiteRoot());
            }
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            string oldPass = CurrentPassword.Text;
            string newPass = NewPassword.Text;
            string username = Page.User.Identity.Name;

            // Returns false rather than throwing for a rejected change, so the else branch covers
            // a wrong current password.
            bool passChanges = System.Web.Security.Membership.Provider.ChangePassword(username, oldPass, newPass);
            if (passChanges)
            {
                idPassChange.Visible = false;
                idPassChanged.Visible = true;
            }
            else
            {
                FailureText.Text = "Failed!";
            }
        }
    }

    protected void ContinuePushButton_Click(object sender, EventArgs e)
    {
        // Returns to the stored referrer only when Root.IsLocalUrl accepts it. An empty or
        // rejected value leads to the site root.
        Response.Redirect(Root.IsLocalUrl(hdnReturnUrl.Value) ? hdnReturnUrl.Value : Root.GetSiteRoot());
    }
}//end page class
