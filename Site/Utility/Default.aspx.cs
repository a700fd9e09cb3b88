/*
 * Utility page that, on first load, shows a file path and the cache entry count; its buttons go to
 * the site root or empty the cache through Root.CleanCache and reload.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Utility_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // Demo and trial modes show a fixed sample path instead of the server's real physical
            // path.
            if (AppDemo.AppOnlineDemo || AppDemo.AppTrialMode)
                this.TextBox1.Text = @"C:\wwwhosting\siteuser000\utility\default.aspx";
            else
                this.TextBox1.Text = Request.PhysicalPath;

            this.TextBox2.Text = "before: " + Cache.Count.ToString();
            this.TextBox2.Text += " ;  after cleaning: " + Cache.Count.ToString();
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        Response.Redirect(Root.GetSiteRoot());
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        Root.CleanCache();
        // Redirecting to the same URL reloads it as a non-postback request, so Page_Load fills in
        // the count again.
        Response.Redirect(Request.Url.ToString());
    }
}
