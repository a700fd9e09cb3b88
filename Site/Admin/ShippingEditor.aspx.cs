/*
 * Edits shipping rates in GridView1. Each row holds a name, a start price, a per-weight price,
 * visibility and a delete button whose CommandArgument is the rate ID. Adding a rate or saving all
 * first writes every row back through UpdateAllRows so typed edits survive. It then redirects to
 * the same URL, which rebinds the grid because Page_Load binds only on the first request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ShippingEditor : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            // Headers carry the configured units; for example, with sign $ and unit kg they read
            // "Price($) / kg" and "StartPrice($)".
            GridView1.Columns[2].HeaderText = "Price(" + AppSettingsProvider.CurrencySign + ") / " + AppSettingsProvider.WeightUnits;
            GridView1.Columns[1].HeaderText = "StartPrice(" + AppSettingsProvider.CurrencySign + ")";

            GridView1.DataSource = ShippingRatesProvider.GetShippingRates();
            GridView1.DataBind();
        }
    }
    protected void btnNewRate_Click(object sender, EventArgs e)
    {
        //update values
        UpdateAllRows();
        // A new rate starts with an empty name, zero prices and hidden.
        ShippingRatesProvider.InsertShippingRate("", 0, 0, false);
        
        //refresh
        Root.CleanCache();
        Response.Redirect(Request.Url.ToString());
    }
    protected void btnUpdateAll_Click(object sender, EventArgs e)
    {
        //update values
        UpdateAllRows();

        //redirect
        Response.Redirect(Request.Url.ToString());
    }
    private void UpdateAllRows()
    {
        int iRowsCount = GridView1.Rows.Count;
        int index = 0;
        string name = "";
        double startPrice = 0;
        double price = 0;
        bool bVisible = false;

        for (int i = 0; i < iRowsCount; i++)
        {
            // Each row is saved on its own: a row whose price text is not a number is skipped
            // silently, and the remaining rows are still saved.
            try
            {
                name = ((TextBox)GridView1.Rows[i].FindControl("txtRateName")).Text;
                startPrice = double.Parse(((TextBox)GridView1.Rows[i].FindControl("txtStartPrice")).Text);
                price = double.Parse(((TextBox)GridView1.Rows[i].FindControl("txtWeightPrice")).Text);
                index = int.Parse(((Button)GridView1.Rows[i].FindControl("btnDelete")).CommandArgument);
                bVisible = ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked;
                ShippingRatesProvider.UpdateShippingRate(name, startPrice, price, index, bVisible);
            }
            catch { }
        }

        //refresh
        Root.CleanCache();
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        // Deletes only when Hidden1 holds "true". Unlike adding a rate, this does not save pending
        // edits in other rows first.
        if (this.Hidden1.Value == "true")
        {
            int index = int.Parse(((Button) sender).CommandArgument);
            ShippingRatesProvider.DeleteShippingRate(index);

            //refresh
            Root.CleanCache();
            Response.Redirect(Request.Url.ToString());
        }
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
