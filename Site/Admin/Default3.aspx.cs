/*
 * Lists products in GridView1. One button creates a blank product and reloads the page. Another
 * deletes every row whose check box is ticked, using the product ID in that row's hidden field,
 * then clears the site cache and reloads. The format helpers turn bound price and weight values
 * into display text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Default3 : System.Web.UI.Page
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

    }
    protected void btnNew_Click(object sender, EventArgs e)
    {
        ProductsProvider.CreateNewProduct("");
        Response.Redirect(Request.Url.ToString());
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        int rows = GridView1.Rows.Count;
        for (int i = 0; i < rows; i++)
        {
            CheckBox chkBox = ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1"));
            if (chkBox.Checked)
            {
                string productId = ((HiddenField)GridView1.Rows[i].FindControl("hdnProductId")).Value;
                int ProductId = int.Parse(productId);
                ProductsProvider.DeleteProduct(ProductId);
            }
        }
        Root.CleanCache();
        Response.Redirect(Request.Url.ToString());
    }
    
    //
    // Formats
    //
    protected string FormatSalePrice(object oSalePrice)
    {
        // The cast only unboxes a double, so another numeric type throws. "n2" gives two decimals
        // with group separators, so 1234.5 becomes 1,234.50 under an English culture, after the
        // currency sign.
        double dblPrice = (double)oSalePrice;
        return AppSettingsProvider.CurrencySign + dblPrice.ToString("n2");
    }
    protected string FormatWeight(object oWeight)
    {
        return oWeight.ToString() + AppSettingsProvider.WeightUnits;
    }
}
