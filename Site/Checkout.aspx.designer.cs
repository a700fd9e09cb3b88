public partial class Checkout
{
    protected global::System.Web.UI.WebControls.HiddenField hdnCartTotal;
    protected global::System.Web.UI.WebControls.HiddenField hdnTotalWeight;
    protected global::System.Web.UI.WebControls.HiddenField hdnShipping;
    protected global::System.Web.UI.WebControls.HiddenField hdnShippingID;
    protected global::System.Web.UI.WebControls.HiddenField hdnTotalToPay;
    protected global::System.Web.UI.WebControls.HiddenField hdnOrderID;
    protected global::System.Web.UI.WebControls.TextBox txtShipFirst;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected global::System.Web.UI.WebControls.TextBox txtShipLast;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator5;
    protected global::System.Web.UI.WebControls.TextBox txtShipEmail;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator4;
    protected global::System.Web.UI.WebControls.TextBox txtShipAddress;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::System.Web.UI.WebControls.TextBox txtShipAddress2;
    protected global::System.Web.UI.WebControls.TextBox txtShipCity;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
    protected global::LocationSelector LocationSelector1;
    protected global::System.Web.UI.WebControls.TextBox txtShipZip;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
    protected global::System.Web.UI.WebControls.TextBox txtShipPhone;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator9;
    protected global::System.Web.UI.WebControls.DropDownList ddlShipMethod;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
    protected global::System.Web.UI.WebControls.Label lblCartTotal;
    protected global::System.Web.UI.WebControls.Label lblShipping;
    protected global::System.Web.UI.WebControls.Label lblTotalToPay;
    protected global::System.Web.UI.WebControls.Button btnSaveContinue;
    protected global::System.Web.UI.WebControls.View View1;
    protected global::System.Web.UI.WebControls.View View2;
    protected global::System.Web.UI.WebControls.View emptyView;
    protected global::System.Web.UI.WebControls.MultiView MultiView1;
}
