public partial class Utility_DataTablesCreator
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
