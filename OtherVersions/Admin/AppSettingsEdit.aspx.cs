/*
 * Admin page that lists application settings in a grid and either writes back the rows the user
 * ticks or replaces the saved settings with defaults. Both buttons act only when HiddenField1
 * holds "true"; otherwise the postback changes nothing. After writing, each button clears saved
 * settings and the Root cache, then redirects to the same URL so the next request is a fresh GET
 * and Page_Load rebinds the grid from AppLogic.SettingsAsTable.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_AppSettingsEdit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            //Load the grid
            GridView1.DataSource = AppLogic.SettingsAsTable();
            GridView1.DataBind();
        }
    }

    protected void btnLoadDefaults_Click(object sender, EventArgs e)
    {
        if (HiddenField1.Value == "true")
        {
            AppLogic.ClearSavedSettings();
            AppLogic.LoadDefaultSettings();

            Root.CleanCache();
            Response.Redirect(Request.Url.ToString());
        }
    }

    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        if (HiddenField1.Value == "true")
        {
            int RowsCount = GridView1.Rows.Count;
            // Only rows whose chkAccept box is ticked are written; the text box value is sent as
            // typed, with no check that it differs from the stored value.
            for (int i = 0; i < RowsCount; i++)
            {
                GridViewRow RowForProcess = GridView1.Rows[i];
				//Get the Selected-Checked Row
                if(((CheckBox)(RowForProcess.FindControl("chkAccept") as CheckBox)).Checked)
                {
                    string ltext_AppConfig_name = ((Label)(RowForProcess.FindControl("lbl_AppConfig_Name") as Label)).Text;
                    string ltext_AppConfig_and_current_value = ((TextBox)(RowForProcess.FindControl("txtAppConfig") as TextBox)).Text;
            
                    AppLogic.SetSettingValue(ltext_AppConfig_name, ltext_AppConfig_and_current_value);
                }

            }
            AppLogic.ClearSavedSettings();
            Root.CleanCache();
            Response.Redirect(Request.Url.ToString());
        }
    }

    protected void DropDownList1_TextChanged(object sender, EventArgs e)
    {
    }

}
