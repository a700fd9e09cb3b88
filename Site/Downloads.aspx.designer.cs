public partial class Downloads
{
    protected global::System.Web.UI.WebControls.HiddenField hdnFilename;
    protected global::System.Web.UI.WebControls.Literal ltrContent;
}
