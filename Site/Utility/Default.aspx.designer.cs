public partial class Utility_Default
{
    protected global::System.Web.UI.WebControls.Literal TextBox1;
    protected global::System.Web.UI.WebControls.Literal TextBox2;
}
