public partial class users
{
    protected global::System.Web.UI.WebControls.Literal ltrTop;
    protected global::System.Web.UI.WebControls.Repeater repMenu;
    protected global::System.Web.UI.WebControls.Literal ltrLeftColumn;
    protected global::System.Web.UI.WebControls.Literal ltrRightColumn;
    protected global::System.Web.UI.WebControls.Literal ltrBottom;
    protected global::System.Web.UI.WebControls.Panel pnlAdmin;
    protected global::System.Web.UI.WebControls.Panel pnlJScript;
    protected global::System.Web.UI.WebControls.HiddenField hdnLogout;
}
