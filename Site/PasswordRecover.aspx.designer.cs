public partial class PasswordRecover
{
    protected global::System.Web.UI.WebControls.HiddenField hdnReturnUrl;
    protected global::System.Web.UI.WebControls.Panel Panel1;
    protected global::System.Web.UI.WebControls.TextBox txtUserEmail;
    protected global::System.Web.UI.WebControls.Panel Panel2;
}
