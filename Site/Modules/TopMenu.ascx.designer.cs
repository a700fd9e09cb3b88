public partial class Modules_TopMenu
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
