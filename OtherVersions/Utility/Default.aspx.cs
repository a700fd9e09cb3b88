/*
 * Utility page that fills its text boxes with a physical path and the cache count on first load,
 * and has buttons to go to the site root or clear the cache.
 */
using System;

using CartAppCode;
public partial class Utility_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (FeatureFlags.IsDevelopment || FeatureFlags.allDebugTurnedOn)
            {
                TextBox1.Text = Root.PHYSICAL_ROOT;
            }
            else
            {
                TextBox1.Text = Request.PhysicalPath;
            }

            TextBox2.Text = "Cache Count" + Cache.Count;
            TextBox2.Text += "Cache Count" + Cache.Count;
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        Response.Redirect(Root.GetSiteRoot());
    }

    protected void Button2_Click(object sender, EventArgs e)
    {
        Root.CleanCache();
        // Redirecting to the same URL loads the page anew rather than as a postback, so Page_Load
        // shows the count after clearing.
        Response.Redirect(Request.Url.ToString());
    }
}
