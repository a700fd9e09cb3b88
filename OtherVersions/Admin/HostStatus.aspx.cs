/*
 * Builds an admin status snapshot of uptime, the AppLogic session and order counters, cache size
 * and item count, every cache entry, and the page's physical path. The controls are filled once on
 * first load. Each button clears the cache, empties the drop-down, then refills everything so the
 * view matches the emptied cache; one button rebuilds product ratings first.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class HostStatus : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            SetControlsValues();
        }
    }

    protected void SetControlsValues()
    {
        // AppTicks is read as seconds, and whole days count in the hours. For example, 90061
        // seconds shows as 25:1:1, with no zero padding.
        TextBox2.Text = "App Uptime: " + (int)TimeSpan.FromSeconds((double)AppLogic.AppTicks).TotalHours + ":" + TimeSpan.FromSeconds((double)AppLogic.AppTicks).Minutes + ":" + TimeSpan.FromSeconds((double)AppLogic.AppTicks).Seconds + " Sessions:" + AppLogic.AppSessions + " Orders:" + AppLogic.AppOrders;
        TextBox1.Text = "Reserved Bytes: " + Cache.EffectivePrivateBytesLimit + " Items:" + Cache.Count;
        System.Collections.IDictionaryEnumerator myEnumerator = Cache.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            DropDownList1.Items.Add(myEnumerator.Key + " = " + myEnumerator.Value);
        }
        TextBox3.Text = Request.PhysicalPath;
        // If either hosting check holds, the cache list and the real path are hidden.
        if (CommonLogic.IsReallyHostedAtLivingInternet || CommonLogic.IsHostedAtMaximumASP)
        {
            DropDownList1.Visible = false;
            TextBox3.Text = "Hidden";
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        Root.CleanCache();
        // Clearing first keeps SetControlsValues from appending entries after the old ones.
        DropDownList1.Items.Clear();
        SetControlsValues();
    }

    protected void Button2_Click(object sender, EventArgs e)
    {

        // Ratings are rebuilt before the cache is cleared and the list is redrawn.
        AppLogic.UpdateProductRatingsArray();
        Root.CleanCache();

        DropDownList1.Items.Clear();
        SetControlsValues();
    }
}
