public partial class LocationSelector
{
    protected global::System.Web.UI.WebControls.DropDownList ddlCountry;
    protected global::System.Web.UI.WebControls.DropDownList ddlState;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator valState;
    protected global::System.Web.UI.WebControls.TextBox txtState;
}
