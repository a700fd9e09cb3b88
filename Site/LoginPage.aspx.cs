/*
 * Signs users in against the membership provider and sends them back where they came from.
 * Page_Load stores a return URL, taken from the ReturnUrl query value or else the referrer, in a
 * hidden field, and sends already signed-in users to the site root. On valid credentials
 * Button1_Click writes a forms-authentication cookie, moves the shopping cart to the user, and
 * redirects to the stored URL when Root.IsLocalUrl accepts it, otherwise to the site root.
 */
using System;
using System.Web;
using System.Web.Security;

public partial class LoginPage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (Request.QueryString["ReturnUrl"] != null)
            {
                hdnReturnUrl.Value = Request.QueryString["ReturnUrl"];
            }
            else if (Request.UrlReferrer != null)
            {
                hdnReturnUrl.Value = Request.UrlReferrer.ToString();
            }
            if (Page.User.Identity.IsAuthenticated == true)
            {
                Response.Redirect(Root.GetSiteRoot());
            }
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            string userName = txtUserName.Text;
            string pass = txtPassword.Text;
            bool isPersistent = false;
            bool conValid = System.Web.Security.Membership.ValidateUser(userName, pass);
            if (conValid)
            {
                string userData = "logindata";
                // Version-1 ticket that expires 30 minutes after issue and is not persistent. The
                // cookie built from it has no Expires value, so it lasts only for the browser
                // session.
                FormsAuthenticationTicket objTicket = new FormsAuthenticationTicket(1, userName, DateTime.Now, DateTime.Now.AddMinutes(30), isPersistent, userData, FormsAuthentication.FormsCookiePath);
                string hash = FormsAuthentication.Encrypt(objTicket);
                HttpCookie objCookie = new HttpCookie(FormsAuthentication.FormsCookieName, hash);
                Response.Cookies.Add(objCookie);
                //logged in

                //moving shopping cart items
                ShoppingCartProvider.AsignCartItemsToNewUser(txtUserName.Text);

                //======================
                Response.Redirect(Root.IsLocalUrl(hdnReturnUrl.Value) ? hdnReturnUrl.Value : Root.GetSiteRoot());
            }
            else
            {
                ltrFailureText.Text = "Login failed.";
            }
        }
    }
}
