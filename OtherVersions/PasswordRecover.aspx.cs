/*
 * Lets a user recover a password by e-mail. A matching membership account gets its password reset,
 * and the new one is mailed by Tools.SendPasswordToUser. Panel1 holds the form and Panel2 the
 * result. The continue button returns to the ReturnUrl recorded on first entry, if IsLocalUrl
 * accepts it.
 */
#region Using Directives

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Web.Security;
using System.Web.SessionState;

#endregion

public class PasswordRecover : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label UserEmailLabel;
    protected TextBox UserEmail;
    protected RequiredFieldValidator UserEmailRequired;
    protected Literal FailureText;
    protected Button SubmitButton;
    protected Panel Panel1;
    protected Button Button1;
    protected Panel Panel2;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (Request.QueryString["ReturnUrl"] == null)
            {
                // With no referrer Convert.ToString gives an empty string, so the URL gains an
                // empty "ReturnUrl="; continue then sees "" and stays here.
                Response.Redirect(Request.Url.ToString() + (Request.Url.Query == "" ? "?" : "&") + "ReturnUrl=" + HttpUtility.UrlEncode(Convert.ToString(Request.UrlReferrer)));
            }
        }

        // After that redirect the ReturnUrl is present, so this block shows the form panel and
        // hides the result panel.
        if (!Page.IsPostBack)
        {
            Panel1.Visible = true;
            Panel2.Visible = false;
        }

    }

    protected void ContinueButton_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["ReturnUrl"] != null && IsLocalUrl(Request.QueryString["ReturnUrl"]))
        {
            Response.Redirect(Request.QueryString["ReturnUrl"]);
        }
    }

    private bool IsLocalUrl(string url)
    {
        if (string.IsNullOrEmpty(url)) return false;
        url = url.Trim();
        if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
        Uri target;
        if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out target)) return false;
        if (!target.IsAbsoluteUri) return true;
        return (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
            && string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
    }
    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // An unknown address skips the reset, yet the panels switch below all the same, so the
        // page looks alike whether or not the address is registered.
        string UserName = Membership.GetUserNameByEmail(UserEmail.Text);
        if (!string.IsNullOrEmpty(UserName))
        {
            MembershipUserCollection users = Membership.FindUsersByName(UserName);
            string UserEmailAddress = users[UserName].Email;
            string password = users[UserName].ResetPassword();
            string UserNameforEmail = users[UserName].UserName;
            Tools.SendPasswordToUser(UserEmailAddress, UserNameforEmail, password);
        }
        Panel1.Visible = false;
        Panel2.Visible = true;
    }
}
