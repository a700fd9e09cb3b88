public partial class Admin_AppSettingsEdit
{
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
}
