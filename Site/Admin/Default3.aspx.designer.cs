public partial class Default3
{
    protected global::System.Web.UI.WebControls.GridView GridView1;
}
