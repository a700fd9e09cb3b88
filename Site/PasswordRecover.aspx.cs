using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using CartAppCode;

public partial class PasswordRecover : System.Web.UI.Page
{
    #region page events

  // page loaded
  protected void Page_Load(object sender, EventArgs e)
  {
    if (!Page.IsPostBack && Request.QueryString["ReturnUrl"] != null)
      hdnReturnUrl.Value = Request.QueryString["ReturnUrl"];

    if (!Page.IsPostBack)
    {
      Panel1.Visible = true;
      Panel2.Visible = false;
    }
  }

  // returns to the login page
  protected void ContinueButton_Click(object sender, EventArgs e)
  {
    Response.Redirect(Root.GetSiteRoot() + "/LoginPage.aspx?ReturnUrl=" + HttpUtility.UrlEncode(hdnReturnUrl.Value));
  }

  // looks for the user name, resets the password and emails the new one
  protected void SubmitButton_Click(object sender, EventArgs e)
  {
    if (!Page.IsValid)
      return;
    // if the user has entered his email, we send him a new password
    string sLoginName = Membership.GetUserNameByEmail(txtUserEmail.Text);
    if (!string.IsNullOrEmpty(sLoginName))
    {
      // we know the email address, we found the username
      MembershipUser mUser = Membership.GetUser(sLoginName);
      string sEmail = mUser.Email;
      string sPassword = mUser.ResetPassword();
      string sAlias = mUser.UserName;
      
      SmtpProvider.SendPassword(sEmail, sAlias, sPassword);
    }
    // at this point we don't actually know whether we have sent an email to the user
    // we display the second panel, to confirm the operation
    Panel1.Visible = false;
    Panel2.Visible = true;
  }

    #endregion
}
