public partial class PageBuilderMy
{
    protected global::System.Web.UI.WebControls.HiddenField WysiwygEditor;
}
