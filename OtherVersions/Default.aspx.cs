/*
 * Shows the published content for the page named by the cp query parameter, which is lowercased,
 * defaults to "home" when missing and is also used as the page title.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            string pageName = GetPageName();
            Literal1.Text = ContentManager.GetPublishedContent(pageName);
            Page.Title = pageName;
        }
    }

    protected string GetPageName()
    {
        string pageName = "";
        if (Request.QueryString.Get("cp") == null)
            pageName = "home";
        else
            pageName = Request.QueryString.Get("cp").ToString();
        // Lowercasing makes "Home" and "home" fetch the same content.
        pageName = pageName.ToLower();
        return pageName;

    }
}
