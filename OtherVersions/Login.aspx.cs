/*
 * Handles the login page. Signed-in users go to the site root, and visitors who arrive from
 * another page without a from parameter are redirected through the site root with cp=loginpage and
 * the referrer as from. After sign-in, the anonymous cart is merged into the user's cart, and the
 * user is sent back to from only when Root.IsLocalUrl accepts it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class LoginPage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {         
            if (Page.User.Identity.IsAuthenticated)
            {
                Response.Redirect(Root.GetSiteRoot());
            }

            if (Request.QueryString["from"] == null && Request.UrlReferrer != null && !Request.UrlReferrer.ToString().Contains("loginpage.aspx"))
            {
                Response.Redirect(Root.GetSiteRoot() + "?cp=loginpage&from=" + HttpUtility.UrlEncode(Request.UrlReferrer.ToString()));
            }

        }
    }

    protected void OnLoggedIn(object sender, EventArgs e)
    {
        // The cart is merged before any redirect, because Response.Redirect ends the request.
        Cart.MergeAnonymousCart(Login1.UserName);

        if (Request.QueryString["from"] != null && Root.IsLocalUrl(Request.QueryString["from"]))
        {
            Response.Redirect(Request.QueryString["from"].ToString());
        }
    }

    protected void OnError(object sender, EventArgs e)
    {
    }
}
