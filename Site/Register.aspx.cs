/*
 * Registers a new user with a CreateUserWizard. The first request without a ReturnUrl redirects to
 * itself carrying the encoded referrer, or an empty value when there is none. The continue handler
 * goes back there only when Root.IsLocalUrl accepts the value, and otherwise leaves the user on
 * this page.
 */
#region Using Directives

using System;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;

#endregion

public class Register : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected CreateUserWizardStep CreateUserWizardStep1;
    protected CompleteWizardStep CompleteWizardStep1;
    protected CreateUserWizard CreateUserWizard1;

    #region Private Methods
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (Request.QueryString["ReturnUrl"] == null)
            {
                Response.Redirect(Request.Url.ToString() + (Request.Url.Query == "" ? "?" : "&") + "ReturnUrl=" + HttpUtility.UrlEncode(Convert.ToString(Request.UrlReferrer)));
            }
        }
    }

    protected void OnContinue(object sender, EventArgs e)
    {
        if (Request.QueryString["ReturnUrl"] != null && Root.IsLocalUrl(Request.QueryString["ReturnUrl"]))
        {
            Response.Redirect(Request.QueryString["ReturnUrl"]);
        }
    }
    #endregion
}
