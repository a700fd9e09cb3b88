/*
 * Admin page for shipping rates: it binds DAL.GetShippingRates to a grid, and its buttons save
 * every row, add a blank rate or delete one. UpdateAllRows reads each row's text boxes and check
 * box and passes them to DAL.UpdateShipping. Adding a rate saves the grid first, so typed edits
 * are not lost when the page reloads. Each change clears the Root cache and redirects to the same
 * URL, so the grid is rebuilt on a non-postback load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ShippingEditor : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // Headers name both units; for example, with Currency "USD" and WeightUnits "kg",
            // column 2 reads "Order Price or Weight Over USD or kg".
            this.GridView1.Columns[2].HeaderText = "Order Price or Weight Over " + AppLogic.Currency + " or " + AppLogic.WeightUnits;
            this.GridView1.Columns[1].HeaderText = "Shipping Cost " + AppLogic.Currency + " or weight";

            //Load data
            GridView1.DataSource = DAL.GetShippingRates();
            GridView1.DataBind();
            
        }
    }

    protected void btnNewRate_Click(object sender, EventArgs e)
    {
        UpdateAllRows();

        DAL.AddNewShipping("NEW", 0.00, 0.00, false);
        Root.CleanCache();
        Response.Redirect(Request.Url.ToString());
    }
    
    protected void btnUpdateAll_Click(object sender, EventArgs e)
    {
        UpdateAllRows();
        // No extra cache clear is needed here, because UpdateAllRows already ends with
        // Root.CleanCache.
        Response.Redirect(Request.Url.ToString());
    }

    private void UpdateAllRows()
    {
        //Go threw grid and update the shipping rates
        int numRows = GridView1.Rows.Count;
        int ShippingId = 0;
        string ShippingMethodName = "";
        double ShippingMethodCost = 0.00;
        double ShippingMethodThreshold = 0.00;
        bool IsActive = false;

        for (int i = 0; i < numRows; i++)
        {
            // Any exception in a row skips only that row's update, and the loop goes on with the
            // next row. Causes include double.Parse failing on the current culture's number format
            // or a missing control.
            try
            {
                //Get shipping Name
                ShippingMethodName = ((TextBox)this.GridView1.Rows[i].FindControl("txtvar_RULENAME")).Text;
                //Get Shipping Costs
                ShippingMethodCost = double.Parse(((TextBox)this.GridView1.Rows[i].FindControl("NUMTXT")).Text);
                //Get Shipping Thresholds
                ShippingMethodThreshold = double.Parse(((TextBox)this.GridView1.Rows[i].FindControl("THR")).Text);
                //Get Id and Active
                ShippingId = int.Parse(((Button)GridView1.Rows[i].FindControl("btnDelete")).CommandArgument);
                IsActive = ((CheckBox)this.GridView1.Rows[i].FindControl("chkActive")).Checked;
                //Call method
                DAL.UpdateShipping(ShippingMethodName, ShippingMethodCost, ShippingMethodThreshold, ShippingId, IsActive);

            }
            catch
            {
                //Do Nothing
            }
        }
        Root.CleanCache();
    }

    protected void btnDelete_Click(object sender, EventArgs e)
    {
        if (Hidden1.Value == "YES")
        {
            // The rate id is read from the clicked button's own CommandArgument, the same value
            // UpdateAllRows uses as each row's id.
            int ShippingId = int.Parse(((Button)sender).CommandArgument);
 
            //Delete shipping Method
            DAL.DeleteShipping(ShippingId);

            Root.CleanCache();
            Response.Redirect(Request.Url.ToString());
        }
    }

}
