/*
 * Lists the current user's orders and, when one is picked, shows its lines and full details.
 * Page_Load puts the user name in hdnUsername, and a click on an order link stores that order's id
 * in hdnOrderID. Selected rows are highlighted and their indexes kept in hidden fields, so the
 * next click can clear the previous highlight. Clicking a product link in GridView2 redirects to
 * that product's page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class MyOrders : System.Web.UI.Page
{
    //////////////////////////////////////////////////////////////////////
    // PAGE EVENTS
    //////////////////////////////////////////////////////////////////////
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            hdnUsername.Value = UsersProvider.GetCurrentUserName();
        }
    }//end page load

    protected void GridView1_DataBound(object sender, EventArgs e)
    {
        //hide the order details until an order row is selected
        tdfullInfo.Visible = false;
        tdOrderDetails.Visible = false;

        // With zero orders the tip and no-orders elements keep their markup visibility, and only
        // the detail sections are hidden.
        if (GridView1.Rows.Count > 0)
        {
            pCCTip.Visible = true;
            pNoOrders.Visible = false;
        }
    }

    protected void GridView2_DataBound(object sender, EventArgs e)
    {
    }//end DataBound

    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // The exact runtime type name is compared, so only a plain LinkButton source is handled
        // here.
        if (e.CommandSource.GetType().ToString() == "System.Web.UI.WebControls.LinkButton")
        {
            if (hdnSelectedGrid1Row.Value != "")
            {
                try
                {
                    // A stored index that no longer fits the grid, or is not a number, throws here
                    // and is ignored, leaving no highlight to clear.
                    GridView1.Rows[int.Parse(hdnSelectedGrid1Row.Value)].BackColor = System.Drawing.Color.Empty;
                }
                catch
                {
                }
            }

            GridViewRow currRow;
            // The link's parent is its cell, and the cell's parent is the GridViewRow.
            currRow = (GridViewRow)((LinkButton)e.CommandSource).Parent.Parent;
            currRow.BackColor = System.Drawing.Color.Gold;
            hdnSelectedGrid1Row.Value = currRow.RowIndex.ToString();
            // The order id is read from the link's displayed text.
            hdnOrderID.Value = ((LinkButton)e.CommandSource).Text;

            tdOrderDetails.Visible = true;
            tdfullInfo.Visible = true;
        }
    }

    protected void GridView2_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandSource.GetType().ToString() == "System.Web.UI.WebControls.LinkButton")
        {
            if (hdnSelectedGrid2Row.Value != "")
            {
                try
                {
                    GridView2.Rows[int.Parse(hdnSelectedGrid2Row.Value)].BackColor = System.Drawing.Color.Empty;
                }
                catch
                {
                }
            }

            GridViewRow currRow;
            currRow = (GridViewRow)((LinkButton)e.CommandSource).Parent.Parent;
            currRow.BackColor = System.Drawing.Color.Gold;
            hdnSelectedGrid2Row.Value = currRow.RowIndex.ToString();

            //go to productPage
            Response.Redirect(Root.GetSiteRoot() + "/ProductPage.aspx?pid=" + ((LinkButton)e.CommandSource).Text);
        }
    }
    //////////////////////////////////////////////////////////////////////
    // GETTERS
    //////////////////////////////////////////////////////////////////////
    protected string GetCurrencySign()
    {
        return AppSettingsProvider.CurrencySign;
    }

    protected string GetWeightUnits()
    {
        return AppSettingsProvider.WeightUnits;
    }
}
