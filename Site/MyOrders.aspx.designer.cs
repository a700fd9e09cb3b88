public partial class MyOrders
{
    protected global::System.Web.UI.HtmlControls.HtmlTableCell tdOrders;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl pNoOrders;
    protected global::System.Web.UI.WebControls.HiddenField hdnSelectedGrid1Row;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.HiddenField hdnUsername;
    protected global::System.Web.UI.WebControls.HiddenField hdnOrderID;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl pCCTip;
    protected global::System.Web.UI.WebControls.HiddenField hdnSelectedGrid2Row;
    protected global::System.Web.UI.WebControls.GridView GridView2;
    protected global::System.Web.UI.HtmlControls.HtmlTable tdOrderDetails;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource2;
    protected global::System.Web.UI.WebControls.DetailsView DetailsView1;
    protected global::System.Web.UI.HtmlControls.HtmlTable tdfullInfo;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource3;
}
