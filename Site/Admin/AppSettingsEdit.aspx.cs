/*
 * Shows the stored application settings in a grid and, after the user confirms, either resets them
 * all to defaults or saves the rows whose box is ticked. Both save paths then reload the keepalive
 * settings, clear the cache and redirect to the same URL. The redirect makes the grid rebind from
 * the stored data.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_AppSettingsEdit : System.Web.UI.Page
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
            // Binding only on the first load matters because Page_Load runs before the click
            // handlers. Rebinding on postback would replace the user's typed values before
            // btnUpdate_Click reads them.
            GridView1.DataSource = AppSettingsProvider.GetAppSetting();
            GridView1.DataBind();
        }
    }
    protected void btnLoadDefaults_Click(object sender, EventArgs e)
    {
        // HiddenField1 has to read "true", which the page sets after the user confirms.
        if (this.HiddenField1.Value == "true")
        {

            AppSettingsProvider.CreateDefaultAppSettings();

            //refresh keepalive values
            AppSettingsProvider.GetKeepAliveSettings();

            Root.CleanCache();
            Response.Redirect(Request.Url.ToString());
        }
    }
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        if (this.HiddenField1.Value == "true")
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                // Only rows with the update box ticked are saved; the rest keep their stored
                // values.
                if (((CheckBox)GridView1.Rows[i].FindControl("chkUpdate")).Checked == true)
                {
                    // The name comes from a read-only label, so only the value can be changed.
                    string name = ((Label)GridView1.Rows[i].FindControl("lblItemName")).Text;
                    string val = ((TextBox)GridView1.Rows[i].FindControl("txtItemValue")).Text;
                    AppSettingsProvider.UpdateAppSetting(name, val);
                }
            }

            //refresh keepalive values
            AppSettingsProvider.GetKeepAliveSettings();

            Root.CleanCache();
            // The redirect sends a fresh GET, so a browser refresh will not post the form again.
            Response.Redirect(Request.Url.ToString());
        }
    }
    protected void DropDownList1_TextChanged(object sender, EventArgs e)
    {
    }
}
