public partial class Modules_ShoppingCart
{
    protected global::System.Web.UI.WebControls.Panel Panel1;
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.WebControls.Label lblTotal;
    protected global::System.Web.UI.WebControls.Label lblTotalWeight;
}
