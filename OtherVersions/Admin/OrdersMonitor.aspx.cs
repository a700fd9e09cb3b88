/*
 * Runs an order board. Picking an order in GridView1 highlights its row, copies the row's order,
 * user and shipping values into hidden fields, and shows the detail views. The chosen row index is
 * kept in hdnSelectedGrid1Row so it survives postbacks. The sent and unsent buttons write or clear
 * that row's sent label, update the row, and set bSelectRowAgain, so the rebind that follows
 * restores the highlight instead of resetting the index. Clicking a product in GridView2 redirects
 * to its edit page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;

public partial class OrdersMonitor : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The colour is stored only on first load; the posted hidden field carries it across
            // later postbacks.
            this.HiddenField_submit_back_color.Value = StateManager.GetOrderBoardNotificationBackgroundColor();
        }
    }

    protected void GridView1_RowCommand1(object sender, GridViewCommandEventArgs e)
    {
        // Only LinkButton clicks change the selection; other command sources are ignored.
        if (e.CommandSource.GetType().ToString() == "System.Web.UI.WebControls.LinkButton")
        {
            // Reset current selected row (if any)
            int nIndex = this.GetGrid1SelectedRowIndex();
            // Removes the highlight left by the previous selection before marking the new row.
            if (nIndex != -1)
                this.GridView1.Rows[nIndex].BackColor = Color.Empty;

            // Get new selection
            GridViewRow row = (GridViewRow)((LinkButton)e.CommandSource).Parent.Parent;
            // Kept so the sent and unsent handlers and the rebind know which row is selected.
            this.hdnSelectedGrid1Row.Value = row.RowIndex.ToString();
            row.BackColor = Color.Gold;
            // The values are read from the row's link button texts.
            this.hdnOrderID.Value = ((LinkButton)row.FindControl("Linkbutton1")).Text;
            this.hdnUsename.Value = ((LinkButton)row.FindControl("Linkbutton2")).Text;
            this.hdnShippingID.Value = ((LinkButton)row.FindControl("Linkbutton3")).Text;

            this.GridView2.Visible = true;
            this.DetailsView1.Visible = true;
            this.DetailsView2.Visible = true;
        }
    }

    private int GetGrid1SelectedRowIndex()
    {
        // Stays -1 when the hidden field is empty or not a number, and every caller treats -1 as
        // no selection.
        int nRetIndex = -1;
        try
        {
            nRetIndex = int.Parse(this.hdnSelectedGrid1Row.Value);
        }
        catch
        {
        }

        return nRetIndex;
    }

    protected void GridView1_DataBound(object sender, EventArgs e)
    {
        this.GridView2.Visible = false;
        this.DetailsView1.Visible = false;
        this.DetailsView2.Visible = false;

        // bSelectRowAgain is true only if a sent or unsent handler set it in this request. Any
        // other rebind, such as paging or sorting, resets the stored index to -1, because that
        // index could then point at a different order.
        if (this.bSelectRowAgain == true)
        {
            try
            {
                int nIndex = this.GetGrid1SelectedRowIndex();
                if (nIndex != -1)
                {
                    this.GridView1.Rows[nIndex].BackColor = Color.Gold;
                    this.GridView2.Visible = true;
                    this.DetailsView1.Visible = true;
                    this.DetailsView2.Visible = true;
                }
            }
            catch
            {
            }
        }
        else
            this.hdnSelectedGrid1Row.Value = "-1";
    }

    /// <summary>
    /// Per request only; a new page instance starts it at false on each postback.
    /// </summary>
    private bool bSelectRowAgain;

    protected void btnSetSent_Click(object sender, EventArgs e)
    {
        int nIndex = this.GetGrid1SelectedRowIndex();
        if (nIndex != -1)
        {
            ((Label)this.GridView1.Rows[nIndex].FindControl("LabelDatetimeSent")).Text = DateTime.Now.ToString();
            // The label is written before the update so the update sends the new sent date; true
            // runs validation first.
            this.GridView1.UpdateRow(nIndex, true);
            this.bSelectRowAgain = true;
        }
    }
    protected void btnUnsetSent_Click(object sender, EventArgs e)
    {
        int nIndex = this.GetGrid1SelectedRowIndex();
        if (nIndex != -1)
        {
            ((Label)this.GridView1.Rows[nIndex].FindControl("LabelDatetimeSent")).Text = "";
            // An empty label text clears the stored sent date.
            this.GridView1.UpdateRow(nIndex, true);
            this.bSelectRowAgain = true;
        }
    }
    protected void GridView2_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandSource.GetType().ToString() == "System.Web.UI.WebControls.LinkButton")
        {
            GridViewRow row = (GridViewRow)((LinkButton)e.CommandSource).Parent.Parent;
            // Stays 0 if the product text does not parse, so the redirect then carries itemid=0.
            int nProductID = 0;

            try
            {
                nProductID = int.Parse(((LinkButton)row.FindControl("Linkbutton1")).Text);
            }
            catch
            {
            }

            Response.Redirect(Root.GetSiteRoot() + "/admin/EditProduct.aspx?itemid=" + nProductID.ToString());
        }
    }
    protected string GetCurrencySign()
    {
        return StoreSettings.MoneyUnit;
    }
    protected string GetWeightUnits()
    {
        return StoreSettings.WeightUnits;
    }
}
