public partial class OrderComplete
{
    protected global::System.Web.UI.WebControls.Literal Literal3;
    protected global::System.Web.UI.WebControls.Literal Literal1;
    protected global::System.Web.UI.WebControls.HiddenField hdnLocation;
    protected global::System.Web.UI.WebControls.Literal Literal2;
}
