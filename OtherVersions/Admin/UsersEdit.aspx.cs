/*
 * Lets an admin pick a user in GridView1 by clicking a LinkButton. The user ID and row index are
 * kept in hidden fields across postbacks, the picked row turns gold and DetailsView1 is shown.
 * Every rebind of the grid hides DetailsView1 again.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class UsersEdit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        bool b = this.Page.IsPostBack;
    }

    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Only a source whose exact runtime type is LinkButton is handled; other commands do
        // nothing here.
        if (e.CommandSource.GetType().ToString() == "System.Web.UI.WebControls.LinkButton")
        {
            // Reset current selected row (if any)
            int nIndex = this.GetSelectedRowIndex();
            if (nIndex != -1)
                this.GridView1.Rows[nIndex].BackColor = System.Drawing.Color.Empty;

            // Get new selection
            GridViewRow row = (GridViewRow)((LinkButton)e.CommandSource).Parent.Parent;
            this.hdnUserID.Value = ((LinkButton)row.FindControl("LinkbuttonUserID")).Text;
            this.hdnSelectedRowIndex.Value = row.RowIndex.ToString();
            row.BackColor = System.Drawing.Color.Gold;

            this.DetailsView1.Visible = true;
        }
    }

    private int GetSelectedRowIndex()
    {
        int nRetIndex = -1;
        try
        {
            // An empty or non-numeric hidden value makes int.Parse throw, which is caught, so -1
            // means no selection.
            nRetIndex = int.Parse(this.hdnSelectedRowIndex.Value);
        }
        catch
        {
        }

        return nRetIndex;
    }
    protected void GridView1_DataBound(object sender, EventArgs e)
    {
        this.DetailsView1.Visible = false;
    }
}
