/*
 * Lists the signed-in user's orders in two grids and lets the user drill down from one to the
 * other. Choosing an order link in the first grid highlights its row, stores the order ID in a
 * hidden field and shows the detail panels. Choosing a link in the second grid highlights that row
 * and sends the browser to the product page, using the link text as the product ID. Hidden fields
 * carry the username, the highlighted row indexes and the chosen order across postbacks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CartAppCode;
using AspNetDating.Classes;
using AspNetDating;
using System.Data.SqlClient;

public partial class MyOrders : System.Web.UI.Page
{

    /// <summary>
    /// The username is read only on the first request; after that the hidden field carries it
    /// through each postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            hdnUsername.Value = CartUser.GetCurrentUsername();
        }
    }
    protected void GridView1_DataBound(object sender, EventArgs e)
    {
        // Every bind hides the detail panels, so a rebind drops the previous selection from view.
        // With zero rows the tip and the no-orders message keep their markup visibility.
        tdfullInfo.Visible = false;
        tdOrderDetails.Visible = false;
        if (GridView1.Rows.Count > 0)
        {
            pCCTip.Visible = true;
            pNoOrders.Visible = false;
        }
    }
    protected void GridView2_DataBound(object sender, EventArgs e)
    {
        if (GridView2.Rows.Count > 0) { }
    }
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {

        // The full type name is compared as a string, so only commands raised by a plain
        // LinkButton are handled.
        if (e.CommandSource.GetType().ToString() == "System.Web.UI.WebControls.LinkButton")
        {
            // Highlight was on...remove it.
            if (hdnSelectedGrid1Row.Value != "")
            {
                // The stored index can point past the current rows, for example after a rebind
                // returns fewer orders. The failure is swallowed so the new highlight is still
                // applied.
                try
                {
                    GridView1.Rows[int.Parse(hdnSelectedGrid1Row.Value)].BackColor = System.Drawing.Color.Empty;
                }
                catch { }
            }

            // This assumes the button sits directly in a cell, whose parent is the row.
            GridViewRow gr = (GridViewRow)((LinkButton)e.CommandSource).Parent.Parent;
            // Set highlight.
            gr.BackColor = System.Drawing.Color.Gold;
            // Track highlight row index.
            hdnSelectedGrid1Row.Value = gr.RowIndex.ToString();
            // The order ID is the link's visible text.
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
                catch { }
            }

            GridViewRow gr = (GridViewRow)((LinkButton)e.CommandSource).Parent.Parent;
            // Set highlight.
            gr.BackColor = System.Drawing.Color.Gold;
            // Track highlight row index.
            hdnSelectedGrid2Row.Value = gr.RowIndex.ToString();


            Response.Redirect(Root.GetSiteRoot() + "/ProductPage.aspx?ProductID=" + ((LinkButton)e.CommandSource).Text);
        }
    }

    /// <summary>
    /// Protected so the page markup can call it. It returns the configured currency symbol.
    /// </summary>
    protected string GetCurrencySign()
    {        
		return NopConfiguration.CURRENCY_SYMBOL;
    }

    protected string GetWeightUnits()
    {      
		return NopConfiguration.WEIGHT_UNIT;  
    }
      
}
