public partial class ProductPage
{
    protected global::System.Web.UI.WebControls.HiddenField hdnReturnUrl;
    protected global::System.Web.UI.WebControls.HiddenField hdnProductID;
    protected global::System.Web.UI.WebControls.HiddenField hdnCategory;
    protected global::System.Web.UI.WebControls.Literal ltrMap;
    protected global::System.Web.UI.WebControls.Label lblProductName;
    protected global::System.Web.UI.WebControls.Label lblProductCode;
    protected global::System.Web.UI.WebControls.Label lblProductModel;
    protected global::System.Web.UI.WebControls.Label lblFiles;
    protected global::System.Web.UI.WebControls.Label lblDescription;
    protected global::System.Web.UI.WebControls.Image imgProduct;
    protected global::System.Web.UI.WebControls.Label lblUnitCost;
    protected global::System.Web.UI.WebControls.Label lblWeight;
    protected global::System.Web.UI.WebControls.Label lblOutOfStock;
    protected global::System.Web.UI.WebControls.Panel imgAddToCart;
}
