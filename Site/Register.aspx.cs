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
    #endregion
}
