public partial class PasswordChange
{
    protected global::System.Web.UI.WebControls.HiddenField hdnReturnUrl;
    protected global::System.Web.UI.WebControls.Label CurrentPasswordLabel;
    protected global::System.Web.UI.WebControls.TextBox CurrentPassword;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator CurrentPasswordRequired;
    protected global::System.Web.UI.WebControls.Label NewPasswordLabel;
    protected global::System.Web.UI.WebControls.TextBox NewPassword;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator NewPasswordRequired;
    protected global::System.Web.UI.WebControls.Label ConfirmNewPasswordLabel;
    protected global::System.Web.UI.WebControls.TextBox ConfirmNewPassword;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator ConfirmNewPasswordRequired;
    protected global::System.Web.UI.WebControls.CompareValidator NewPasswordCompare;
    protected global::System.Web.UI.WebControls.Literal FailureText;
    protected global::System.Web.UI.WebControls.Button ChangePasswordPushButton;
    protected global::System.Web.UI.WebControls.Button CancelPushButton;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl idPassChange;
    protected global::System.Web.UI.WebControls.Button ContinuePushButton;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl idPassChanged;
}
