/*
 * Shows a fixed error message and sends the user back where they came from. The first load stores
 * the referrer, or the site root when there is none, in a hidden field, and the continue button
 * later reads that field.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ErrorPage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            Literal1.Text = "<p>An error has occurred while processing your request. Please return to the previous screen.</p>";

            if (Request.UrlReferrer != null)
            {
                hdnLocation.Value = Request.UrlReferrer.ToString();
            }
            else
            {
                hdnLocation.Value = Root.GetSiteRoot();
            }
        }
    }
    protected void btnContinue_Click(object sender, EventArgs e)
    {
        // The hidden field is posted back by the browser, so Root.IsLocalUrl checks it again
        // before the redirect, and the site root is used if it fails.
        Response.Redirect(Root.IsLocalUrl(hdnLocation.Value) ? hdnLocation.Value : Root.GetSiteRoot());
    }
}
