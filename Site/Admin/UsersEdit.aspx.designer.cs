public partial class UsersEdit
{
    protected global::System.Web.UI.WebControls.HiddenField hdnUserID;
    protected global::System.Web.UI.WebControls.HiddenField hdnSelectedRowIndex;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.DetailsView DetailsView1;
}
