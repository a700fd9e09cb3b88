public partial class OrdersMonitor
{
    protected global::System.Web.UI.WebControls.HiddenField hdnSelectedGrid1Row;
    protected global::System.Web.UI.WebControls.HiddenField hdnOrderID;
    protected global::System.Web.UI.WebControls.HiddenField hdnUsename;
    protected global::System.Web.UI.WebControls.HiddenField hdnShippingID;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.GridView GridView2;
    protected global::System.Web.UI.WebControls.DetailsView DetailsView1;
    protected global::System.Web.UI.WebControls.DetailsView DetailsView2;
}
