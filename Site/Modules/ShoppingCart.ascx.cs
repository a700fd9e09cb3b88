/*
 * On first load, binds the current user's cart to the repeater and shows the panel only when the
 * cart has rows. The total labels are filled from what GetCartTotals computes on the same DataSet.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Modules_ShoppingCart : System.Web.UI.UserControl
{
	protected void Page_Load(object sender, EventArgs e)
	{
		if (!Page.IsPostBack)
		{
			DataSet ds = ShoppingCartProvider.GetShoppingCartForUserFromCacheOrDb(UsersProvider.GetCurrentUserName());
			Repeater1.DataSource = ds;
			Repeater1.DataBind();
			if (ds.Tables[0].Rows.Count > 0) {
				Panel1.Visible = true;
			}

			string[] totals = ShoppingCartProvider.GetCartTotals(ds);

			lblTotal.Text = AppSettingsProvider.CurrencySign + totals[0];

			// The weight label is shown only when the weight total is not "0".
			if (totals[1] != "0")
			{
				lblTotalWeight.Text = totals[1] + AppSettingsProvider.WeightUnits;
				lblTotalWeight.Visible = true;
			}
		}
	}
}
