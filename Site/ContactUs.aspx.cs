using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Runtime.Remoting;
using CartAppCode;
using System.Web.Profile;

public partial class ContactUs : System.Web.UI.Page
{
  #region page events

  // page load event
  protected void Page_Load(object sender, EventArgs e)
  {
    // Runs on the first load only, so postbacks keep what the user typed. It shows the editing
    // view and, for a signed-in user, prefills name and email.
    if (!Page.IsPostBack)
    {
      MultiView1.SetActiveView(viewEditing);
      // if the user is authenticated, fill in his/her login name
      if (Page.User.Identity.IsAuthenticated)
      {
        string sLoginName = Page.User.Identity.Name;
        txtName.Text = sLoginName;
        
        // try to fill in the email box
        DataSet ds = UsersProvider.GetUserByUsername(sLoginName);
        // The email is copied only when the lookup returns exactly one row; zero or several rows
        // leave the box empty.
        if (ds.Tables[0].Rows.Count == 1)
          txtEmail.Text = ds.Tables[0].Rows[0]["Email"].ToString();
      }
    }
  }

  protected void btnSendmail_Click(object sender, EventArgs e)
  {
    // set the subject and the message

    string name = txtName.Text;
    string email = txtEmail.Text;
    string message = txtMessage.Text;
    string subject = txtSubject.Text;

    // check presence of data
    if (!EmailValidFormat(email))
    {
      lblStatus.Text = "Valid email required!";
      return;
    }

    // An empty email never reaches this check, because the format test above already rejects it
    // with the email message.
    if (name.Length == 0 || email.Length == 0 || message.Length == 0 || subject.Length == 0)
    {
      lblStatus.Text = "Fields can't be empty!";
      return;
    }

    // Success switches to the sent view; failure keeps the editing view and its entries so the
    // user can retry.
    if (SmtpProvider.SendEmailMessage(txtSubject.Text, txtMessage.Text, txtName.Text, txtEmail.Text))
    {
      lblStatus.Text = "Message sent!";
      MultiView1.SetActiveView(viewSent);
      return;
    }
    else
      lblStatus.Text = "Sending failed, please try again later!";

  }

  /// <summary>
  /// The fresh GET makes Page_Load run as a first load again, clearing the fields and prefilling
  /// them anew.
  /// </summary>
  protected void btnReset_Click(object sender, EventArgs e)
  {
    // redirect to the same page (flush all fields)
    Response.Redirect(Request.Url.ToString());
  }

  protected void btnContinue_Click(object sender, EventArgs e)
  {
    Response.Redirect(Root.GetSiteRoot());
  }

  #endregion

  #region private methods

  bool EmailValidFormat(string email)
  {
    // test the email
    if (Regex.IsMatch(email, @"^([\w\.-]+)@([\w\.-]+)\.([\w\.-]+)$"))
      return true;
    else
      return false;  
  }

  #endregion
}
