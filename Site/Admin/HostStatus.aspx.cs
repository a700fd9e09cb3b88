/*
 * Shows host diagnostics: uptime with load success and error counts, the cache size limit and
 * entry count, every cache entry as key = value in DropDownList1, and the page's physical path.
 * The values are filled on the first request. Both buttons clear the cache, the second also clears
 * shopping cart items, and then both refill the display.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class HostStatus : System.Web.UI.Page
{
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }
    protected global_asax ApplicationInstance
    {
        get { return (global_asax)this.Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            SetControlsValues(); 
        }
    }
    protected void SetControlsValues()
    {
        // Whole days count in the hours: 90000 seconds displays as 25:0:0.
        TextBox2.Text = "Alive: " + (int)TimeSpan.FromSeconds(AppSettingsProvider.iAppAlive).TotalHours
            + ':' + TimeSpan.FromSeconds(AppSettingsProvider.iAppAlive).Minutes
            + ':' + TimeSpan.FromSeconds(AppSettingsProvider.iAppAlive).Seconds
            + "   LoadSuccess: " + AppSettingsProvider.iSuccess
            + "   Failed: " + AppSettingsProvider.iErrors;

        TextBox1.Text = "CacheLimit(Bytes): " + Cache.EffectivePrivateBytesLimit
            + "   cachedItems: " + Cache.Count;

        // Items are appended to the list, so callers clear DropDownList1 first; otherwise each
        // refresh would repeat the entries kept in view state.
        IDictionaryEnumerator CacheEnum = Cache.GetEnumerator();
        while (CacheEnum.MoveNext())
            DropDownList1.Items.Add(CacheEnum.Key + " = " + CacheEnum.Value);

        TextBox3.Text = Request.PhysicalPath;

        // In demo or trial mode the cache list is hidden and the path box shows a fixed path
        // rather than Request.PhysicalPath.
        if (AppDemo.AppOnlineDemo == true || AppDemo.AppTrialMode == true)
        {
            DropDownList1.Visible = false;
            TextBox3.Text = @"C:\wwwhosting\demosite\utility\HostStatus.aspx";
        }

    }


    protected void Button1_Click(object sender, EventArgs e)
    {
        Root.CleanCache();
        DropDownList1.Items.Clear();
        SetControlsValues();
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        ShoppingCartProvider.CleanShoppingCartItems();
        Root.CleanCache();
        DropDownList1.Items.Clear();
        SetControlsValues();
    }
}
