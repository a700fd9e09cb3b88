/*
 * Monitors orders. Selecting an order in GridView1 highlights its row, stores its order ID, user
 * name and shipping ID in hidden fields, and shows GridView2 and both details views. The selected
 * row index is kept in hdnSelectedGrid1Row so it survives postbacks, with -1 meaning none. The
 * sent buttons put that row in edit mode, set or clear its sent date label and update through the
 * grid. They also set bSelectRowAgain so that GridView1_DataBound keeps the selection instead of
 * resetting it.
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
public partial class OrdersMonitor : System.Web.UI.Page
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
        if (!IsPostBack)
        {

        }

    }
    protected void GridView1_RowCommand1(object sender, GridViewCommandEventArgs e)
    {
        // The type name is compared exactly, so only LinkButton sources count and subclasses do
        // not. The button sits in a cell whose parent is the row.
        if (e.CommandSource.GetType().ToString() == "System.Web.UI.WebControls.LinkButton")
        {
            //update old selected data row
            int iSelectedIndex = GetGrid1SelectedRowIndex();
            if (iSelectedIndex != -1)
                GridView1.Rows[iSelectedIndex].BackColor = System.Drawing.Color.Empty;

            GridViewRow row;
            row = (GridViewRow)((LinkButton)e.CommandSource).Parent.Parent;
            hdnSelectedGrid1Row.Value = row.RowIndex.ToString();
            row.BackColor = System.Drawing.Color.Gold;

            //read OrderID, Username from Grid1 selected rows
            hdnOrderID.Value = ((LinkButton)row.FindControl("LnkBtnOrderID")).Text;
            hdnUsename.Value = ((LinkButton)row.FindControl("LnkBtnUsername")).Text;
            hdnShippingID.Value = ((LinkButton)row.FindControl("LnkBtnShippingID")).Text;

            GridView2.Visible = true;
            DetailsView1.Visible = true;
            DetailsView2.Visible = true;

        }
    }
    private int GetGrid1SelectedRowIndex()
    {
        // Returns -1 when the hidden field is empty or not an integer, because the parse exception
        // is swallowed.
        int iIndex = -1;
        try
        {
            iIndex = int.Parse(hdnSelectedGrid1Row.Value);
        }
        catch { }
        return iIndex;
    }
    protected void GridView1_DataBound(Object sender, EventArgs e)
    {
        GridView2.Visible = false;
        DetailsView1.Visible = false;
        DetailsView2.Visible = false;

        // Any rebind not triggered by a sent button forgets the selection. When reselecting, an
        // index past the rebound rows throws, and the catch leaves the details hidden.
        if (bSelectRowAgain == true)
        {
            try
            {
                int iSelectedIndex = GetGrid1SelectedRowIndex();
                if (iSelectedIndex != -1)
                {
                    GridView1.Rows[iSelectedIndex].BackColor = System.Drawing.Color.Gold;
                    GridView2.Visible = true;
                    DetailsView1.Visible = true;
                    DetailsView2.Visible = true;
                }
            }
            catch { }
        }
        else
        {
            hdnSelectedGrid1Row.Value = "-1";
        }

    }

    protected void btnSetSent_Click(object sender, EventArgs e)
    {
        //update particular row in gridview
        int iRowIndex = GetGrid1SelectedRowIndex();
        if (iRowIndex != -1)
        {
            // Mono's GridView.UpdateRow updates only the row in edit mode.
            GridView1.EditIndex = iRowIndex;
            ((Label)GridView1.Rows[iRowIndex].FindControl("lblSentDate")).Text = System.DateTime.Now.ToString();
            // The sent date is written into the row's label first so the update sends the new
            // value; true runs validation before saving. A failed update reaches the error page.
            GridView1.UpdateRow(iRowIndex, true);
            bSelectRowAgain = true;
        }
    }

    /// <summary>
    /// False on each new request; only the sent buttons set it, and GridView1_DataBound reads it.
    /// </summary>
    private bool bSelectRowAgain;

    protected void btnUnsetSent_Click(object sender, EventArgs e)
    {
        //update particular row in gridview
        int iRowIndex = GetGrid1SelectedRowIndex();
        if (iRowIndex != -1)
        {
            GridView1.EditIndex = iRowIndex;
            ((Label)GridView1.Rows[iRowIndex].FindControl("lblSentDate")).Text = "";

            // Same order as btnSetSent_Click: edit mode and the label change come before the
            // update, so the cleared date is the value that gets saved.
            GridView1.UpdateRow(iRowIndex, true);

            bSelectRowAgain = true;
        }
    }
    protected void SqlDataSource1_Updating(object sender, SqlDataSourceCommandEventArgs e)
    {
        // Mono's SqlDataSource passes an empty SentDate as null, which the ODBC driver rejects;
        // DBNull stores NULL.
        foreach (System.Data.Common.DbParameter p in e.Command.Parameters)
            if (p.Value == null) p.Value = DBNull.Value;
    }
    protected void GridView2_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandSource.GetType().ToString() == "System.Web.UI.WebControls.LinkButton")
        {
            //read productID
            GridViewRow row;
            row = (GridViewRow)((LinkButton)e.CommandSource).Parent.Parent;
            int iProductID = 0;
            try
            {
                // A missing or non-numeric product ID leaves 0, so the redirect still happens with
                // pid=0.
                iProductID = int.Parse(((LinkButton)row.FindControl("lnkBtnProductID")).Text);
            }
            catch { }

            //redirect to product's page in SF
            Response.Redirect(Root.GetSiteRoot() + "/ProductPage.aspx?pid=" + iProductID);
        }

    }

    protected string GetCurrencySign()
    {
        return AppSettingsProvider.CurrencySign;
    }

    protected string GetWeightUnits()
    {
        return AppSettingsProvider.WeightUnits;
    }

}
