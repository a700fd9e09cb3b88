public partial class ProductsList
{
    protected global::System.Web.UI.WebControls.Label lblCategory;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.ObjectDataSource ObjectDataSource2;
}
