public partial class ErrorPage
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
    protected global::System.Web.UI.WebControls.HiddenField hdnLocation;
}
