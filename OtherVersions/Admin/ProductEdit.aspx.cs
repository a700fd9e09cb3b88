/*
 * Loads one product, chosen by the ID query value, into an edit form and writes the edited form
 * back. Page_Load fills the category list and the controls only on the first request, so postbacks
 * keep the user's edits. The save handlers re-read the product, update it with stock raised by the
 * added units, and clear the cache. Saving reloads the same address; save-and-return and discard
 * leave only for a ReturnUrl that IsLocalUrl accepts.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class ProductEdit : System.Web.UI.Page
{
    /// <summary>
    /// Set by FillCategories and read only there; each request gets a new page instance, so it is
    /// not kept across postbacks.
    /// </summary>
    DataSet categ;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            lblCurrency.Text = lblCurrency1.Text = AppLogic.Currency;
            lblWeightUnits.Text = AppLogic.WeightUnits;

            // Without an ID the form stays empty and the id label stays blank.
            if (Request.QueryString["ID"] != null)
            {
                // The ID value must be an integer; anything else makes int.Parse throw.
                DataSet ds = DAL.GetDataByProdId(int.Parse(Request.QueryString["ID"].ToString()));

                // Controls are filled only when exactly one row matches.
                if (ds.Tables[0].Rows.Count == 1)
                {
                    // Categories must be loaded first, because setting SelectedValue in
                    // FillControls needs the matching item in the list.
                    FillCategories();
                    DataRow drProduct = ds.Tables[0].Rows[0];
                    FillControls(drProduct);
                    // Stored image names are relative to the product image folder, so the site
                    // root and folder are prefixed for display.
                    imgProductImage.ImageUrl = Root.GetSiteRoot() + "/images/product/" + txtProductImage.Text;
                    imgLarge.ImageUrl = Root.GetSiteRoot() + "/images/product/large" + txtImgLarge.Text;
                }
            }
        }
    }

    private void FillCategories()
    {
        //Fill the categories Dropdown
        categ = DAL.GetCategoryNameAndID();

        for (int i = 0; i < categ.Tables[0].Rows.Count; i++)
        {
            // The text is the category name and the value is its CategoryID, so the selection and
            // the save both use the id.
            ddlCategoryName.Items.Add(new ListItem(categ.Tables[0].Rows[i]["Name"].ToString(), categ.Tables[0].Rows[i]["CategoryID"].ToString()));
        }
    }


    private void FillControls(DataRow drProduct)
    {
        this.lblProductID.Text = drProduct["ProductID"].ToString();

        //Category Select value
        this.ddlCategoryName.SelectedValue = drProduct["CategoryID"].ToString();


        this.txtProductName.Text = drProduct["Name"].ToString();
        this.txtFileToDownload.Text = drProduct["FileName"].ToString();
        this.txtProductCode.Text = drProduct["ProductCode"].ToString();
        this.txtProductModel.Text = drProduct["Model"].ToString();
        this.txtSKU.Text = drProduct["SKU"].ToString();

        this.txtProductImage.Text = drProduct["Image"].ToString();
        this.txtImgLarge.Text = drProduct["LargeImage"].ToString();

        this.txtUnitCost.Text = drProduct["Price"].ToString();
        this.txtDiscount.Text = drProduct["SalePrice"].ToString();
        this.txtDiscountPrice.Text = drProduct["UnitCost"].ToString();

        this.ltrDescription.Text = drProduct["Description"].ToString();

        this.ltrDetailedDescription.Text = drProduct["DetailedDescription"].ToString();
        this.txtWeight.Text = drProduct["Weight"].ToString();
        this.txtUnitsInStock.Text = drProduct["Inventory"].ToString();
        // Active must be a non-null boolean column; a null value makes this cast throw.
        this.chkIsActive.Checked = (bool)drProduct["Active"];
    }



    private void UpdateDataBaseProduct()
    {
        // An empty label means no product was loaded, so nothing is saved.
        if (lblProductID.Text.ToString() != "")
        {
            // The product is read again so the update is sent only while exactly one row still
            // matches the shown id.
            DataSet ds = DAL.GetDataByProdId(int.Parse(lblProductID.Text.ToString()));

            if (ds.Tables[0].Rows.Count == 1)
            {
                // Stock becomes the shown stock plus the added units; for example, 12 in stock
                // with 5 added saves 17. Every numeric box must parse, which the IsValid checks in
                // the callers rely on the validators to ensure.
                DAL.UpdateProduct(
                    int.Parse(lblProductID.Text),
                    ddlCategoryName.SelectedValue,
                    txtSKU.Text,
                    txtFileToDownload.Text,
                    txtProductName.Text,
                    txtProductCode.Text,
                    txtProductModel.Text,

                    txtProductImage.Text,
                    txtImgLarge.Text,

                    double.Parse(txtUnitCost.Text),
                    double.Parse(txtDiscount.Text),
                    double.Parse(txtDiscountPrice.Text),

                    ltrDescription.Text,

                    double.Parse(txtWeight.Text),
                    chkIsActive.Checked,

                    int.Parse(txtUnitsInStock.Text) + int.Parse(txtAddUnits.Text),
                    ltrDetailedDescription.Text);

            }
            // Runs whether or not a row matched.
            Root.CleanCache();
        }

    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // The validators must pass before any parsing in UpdateDataBaseProduct.
        if(!Page.IsValid)
            return;

        UpdateDataBaseProduct();

        Root.CleanCache();
        // Redirecting to the same address turns the postback into a fresh GET, so Page_Load
        // refills every control from the saved row.
        Response.Redirect(Request.Url.ToString());
    }

    protected void btnDiscard_Click(object sender, EventArgs e)
    {
        // If ReturnUrl is missing or rejected, no redirect happens and the page renders again with
        // the posted values.
        DiscardAndReturn();
    }
    protected void btnSaveReturn_Click(object sender, EventArgs e)
    {
        if(!Page.IsValid)
            return;

        UpdateDataBaseProduct();
        DiscardAndReturn();
    }

    protected void DiscardAndReturn()
    {
        // The redirect runs only for a ReturnUrl that IsLocalUrl accepts.
        if (Request.QueryString["ReturnUrl"] != null && IsLocalUrl(Request.QueryString["ReturnUrl"].ToString()))
        {
            Response.Redirect(Request.QueryString["ReturnUrl"].ToString());
        }
    }

    private bool IsLocalUrl(string url)
    {
        // An empty or null address is rejected.
        if (string.IsNullOrEmpty(url))
            return false;
        Uri absolute;
        // An absolute address passes only with http or https and the same host as the current
        // request, compared without case.
        if (Uri.TryCreate(url, UriKind.Absolute, out absolute))
            return (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps)
                && string.Equals(absolute.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
        // A relative address is rejected when it starts with "//", "/\" or "\", which browsers
        // read as pointing at another host. For example, "/admin/list.aspx" passes and "//host/x"
        // fails.
        return !url.StartsWith("//") && !url.StartsWith("/\\") && !url.StartsWith("\\");
    }

    protected void btnEdit_Click(object sender, EventArgs e)
    {

    }
    protected void btnDetail_Click(object sender, EventArgs e)
    {

    }
    protected void Button2_Click(object sender, EventArgs e)
    {

    }
}
