/*
 * Lets a signed-in user change their password and sends anonymous visitors to the site root. On
 * first entry from a page outside the site it records the referrer as a ReturnUrl query value. The
 * continue handler redirects there only when IsLocalUrl accepts it.
 */
#region Using Directives

using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

#endregion

public class PasswordChange : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ChangePassword ChangePassword1;

    #region Private Methods

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (!Page.User.Identity.IsAuthenticated)
            {
                Response.Redirect(Root.GetSiteRoot());
            }

            if (Request.QueryString["ReturnUrl"] == null && Request.UrlReferrer != null && !Request.UrlReferrer.ToString().Contains(Root.GetSiteRoot()))
            {
                // The separator follows the existing query: "/PasswordChange.aspx" gets
                // "?ReturnUrl=...", while "...?a=1" gets "&ReturnUrl=...".
                Response.Redirect(Request.Url.ToString() + (Request.Url.Query == "" ? "?" : "&") + "ReturnUrl=" + HttpUtility.UrlEncode(Request.UrlReferrer.ToString()));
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
        // A leading "//", "/\" or "\" is rejected before parsing, since browsers may read such a
        // value as a link to another host.
        if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
        Uri target;
        if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out target)) return false;
        // Relative paths such as "/cart" pass; absolute ones pass only for http or https on this
        // request's host.
        if (!target.IsAbsoluteUri) return true;
        return (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
            && string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
    }

    #endregion
}
