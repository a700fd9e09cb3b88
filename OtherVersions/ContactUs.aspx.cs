/*
 * Runs a contact form. The first request shows the editing view and, for a signed-in user, fills
 * the name from the identity and the e-mail from the customer record. A send postback checks the
 * e-mail format, then that all four fields are filled, and only then hands the values to
 * Tools.SendClientIE6Mail. Success switches to the sent view, and reset and continue both leave by
 * redirect.
 */
#region Using Directives

using System;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text.RegularExpressions;
using System.Web.SessionState;

#endregion

public class ContactUs : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected TextBox txtName;
    protected TextBox txtEmail;
    protected TextBox txtSubject;
    protected TextBox txtMessage;
    protected Button btnReset;
    protected Button btnSendmail;
    protected Label lblStatus;
    protected View viewEditing;
    protected Button btnContinue;
    protected View viewSent;
    protected MultiView MultiView1;

    #region Page Methods

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            MultiView1.SetActiveView(viewEditing);
            if (Page.User.Identity.IsAuthenticated)
            {
                string UserName = Page.User.Identity.Name;
                txtName.Text = UserName;
                DataSet userDetails = CartAppCode.CartUtility.GetCustomerDetails(UserName);
                // The address is filled only when exactly one customer row comes back; zero or
                // several rows leave the box empty.
                if (userDetails.Tables[0].Rows.Count == 1)
                {
                    txtEmail.Text = userDetails.Tables[0].Rows[0]["Email"].ToString();
                }
            }
        }
    }

    protected void btnSendmail_Click(object sender, EventArgs e)
    {
        string name = txtName.Text;
        string email = txtEmail.Text;
        string body = txtMessage.Text;
        string subject = txtSubject.Text;

        // The format check runs before the empty-field check, so a blank e-mail box gets the
        // format message rather than the fill-in message.
        bool email_validation = EmailValidFormat(email);

        if (!email_validation)
        {
            lblStatus.Text = "Your e-mail address format is not valid";
            return;
        }

        if (name.Length == 0 || email.Length == 0 || body.Length == 0 || subject.Length == 0)
        {
            lblStatus.Text = "Please fill in all fields";
            return;
        }

        if (Tools.SendClientIE6Mail(txtSubject.Text, txtMessage.Text, txtName.Text, txtEmail.Text))
        {
            lblStatus.Text = "E-mail successfully sent";
            MultiView1.SetActiveView(viewSent);
        }
        else
        {
            lblStatus.Text = "Can not send e-mail. Try again later!";
        }
    }

    #endregion


    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Redirecting to the same URL starts a fresh GET, so the form reloads with only the
        // signed-in prefill.
        Response.Redirect(Request.Url.ToString());
    }

    protected void btnContinue_Click(object sender, EventArgs e)
    {
        Response.Redirect(Root.GetSiteRoot());
    }

    /// <summary>
    /// Validates email address
    /// </summary>
    /// <param name="email">Email Address string</param>
    /// <returns>bool true for valid format false for invalid format</returns>
    private bool EmailValidFormat(string email)
    {
        if (Regex.IsMatch(email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"))
        {
            return true;
        }
        return false;
    }
}
