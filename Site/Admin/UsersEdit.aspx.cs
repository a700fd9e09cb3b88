/*
 * Shows users in GridView1. Clicking a user's link highlights that row, stores the user ID in
 * hdnUserID and shows DetailsView1. The selected row index is kept in hdnSelectedRowIndex across
 * postbacks so the previous highlight can be cleared, with -1 meaning none.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Drawing;

public partial class UsersEdit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (this.Page.IsPostBack)
        {

        }
    }
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Only commands from an exact LinkButton select a row; the row is the button's parent
        // cell's parent.
        if (e.CommandSource.GetType().ToString() == "System.Web.UI.WebControls.LinkButton")
        {
            //update old selected data row
            int iSelectedIndex = GetSelectedRowIndex();
            if (iSelectedIndex != -1)
                GridView1.Rows[iSelectedIndex].BackColor = Color.Empty;

            //read UserID and SelectedRow, Index
            GridViewRow row;
            row = (GridViewRow)((LinkButton)e.CommandSource).Parent.Parent;
            hdnUserID.Value = ((LinkButton)row.FindControl("lnkBtnUserID")).Text;
            hdnSelectedRowIndex.Value = row.RowIndex.ToString();

            //highlight current selected data row
            row.BackColor = System.Drawing.Color.Gold;

            DetailsView1.Visible = true;
        }
    }
    /// <summary>
    /// Returns -1 when the hidden field is empty or not an integer, because the parse exception is
    /// swallowed.
    /// </summary>
    private int GetSelectedRowIndex()
    {
        int iIndex = -1;
        try
        {
            iIndex = int.Parse(hdnSelectedRowIndex.Value);
        }
        catch { }
        return iIndex;
    }
    protected void GridView1_DataBound(Object sender, EventArgs e)
    {
        // Any rebind, including paging or sorting, hides the details and forgets the selected row
        // until a row is selected again.
        DetailsView1.Visible = false;
        hdnSelectedRowIndex.Value = "-1";
    }

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }
    protected global_asax ApplicationInstance
    {
        get { return (global_asax)this.Context.ApplicationInstance; }
    }
}
