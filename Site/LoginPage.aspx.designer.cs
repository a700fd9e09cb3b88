public partial class LoginPage
{
    protected global::System.Web.UI.WebControls.HiddenField hdnReturnUrl;
    protected global::System.Web.UI.WebControls.Label UserNameLabel;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator UserNameRequired;
    protected global::System.Web.UI.WebControls.Label PasswordLabel;
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator PasswordRequired;
    protected global::System.Web.UI.WebControls.Literal ltrFailureText;
    protected global::System.Web.UI.WebControls.Button LoginButton;
}
