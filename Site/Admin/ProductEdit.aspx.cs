/*
 * Admin page for editing one product. On the first request it reads the product id from the "pid"
 * query string, fills the category list and then copies the product row into the form controls. On
 * save, UpdateDataBaseProduct reads the id back from lblProductID, writes every field to
 * ProductsProvider and adds the extra units to stock. It then clears the cache and redirects to
 * the same URL.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Runtime.CompilerServices;

/// <summary>
/// Implementing IRequiresSessionState gives the page read and write access to session state.
/// </summary>
public class ProductEdit : Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Category list loaded by FillCategories; the dropdown items come from its CategoryName
    /// column.
    /// </summary>
    private DataSet categ;
    protected Label lblProductID;
    protected HtmlTableRow trID;
    protected DropDownList ddlCategoryName;
    protected TextBox txtProductName;
    protected RequiredFieldValidator RequiredFieldValidator6;
    protected TextBox txtProductCode;
    protected TextBox txtProductModel;
    protected TextBox txtSKU;
    protected TextBox txtFileToDownload;
    protected Image imgProductImage;
    protected TextBox txtProductImage;
    protected Image imgLarge;
    protected TextBox txtImgLarge;
    protected TextBox txtSalePrice;
    protected Label lblCurrency;
    protected RangeValidator RangeValidator1;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected TextBox txtOldPrice;
    protected Label lblCurrency1;
    protected RangeValidator RangeValidator5;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected TextBox txtDiscount;
    protected RangeValidator RangeValidator3;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected HtmlTableCell Td2;
    protected HtmlTableRow Tr22;
    protected Literal ltrDescription;
    protected Literal ltrDetailedDescription;
    protected TextBox txtWeight;
    protected Label lblWeightUnits;
    protected RangeValidator RangeValidator2;
    protected RequiredFieldValidator RequiredFieldValidator4;
    protected HtmlTableCell Td1;
    protected HtmlTableRow Tr1;
    protected TextBox txtUnitsInStock;
    protected RangeValidator RangeValidator6;
    protected RequiredFieldValidator RequiredFieldValidator7;
    protected TextBox txtAddUnits;
    protected RangeValidator RangeValidator4;
    protected RequiredFieldValidator RequiredFieldValidator5;
    protected HtmlTableCell tdAmountOnHand;
    protected HtmlTableRow trAmountOnHand;
    protected CheckBox chkIsActive;
    protected HtmlTableCell Td3;
    protected HtmlTableRow trActive;
    protected Button btnSave;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first GET. On a postback the controls keep the user's edits from view
        // state, and reloading here would overwrite them before the save handler runs.
        if (!Page.IsPostBack)
        {
            // Both price fields show the same currency sign.
            this.lblCurrency.Text = (this.lblCurrency1.Text = AppSettingsProvider.CurrencySign);
            this.lblWeightUnits.Text = AppSettingsProvider.WeightUnits;

            // Without pid nothing is loaded and lblProductID stays empty, so a later save writes
            // nothing.
            if (base.Request.QueryString["pid"] != null)
            {
                DataSet ds = ProductsProvider.GetProduct(int.Parse(base.Request.QueryString["pid"].ToString()));
                // The form is filled only when exactly one row matches the id.
                if (ds.Tables[0].Rows.Count == 1)
                {
                    // Categories must be added before FillControls sets SelectedValue, because
                    // that value has to match an existing item.
                    FillCategories();
                    DataRow dr = ds.Tables[0].Rows[0];
                    FillControls(dr);
                    // Image URLs are built from the file names just put in the text boxes. For
                    // example, "x.jpg" becomes the site root plus "/images/productimages/x.jpg".
                    this.imgProductImage.ImageUrl = Root.GetSiteRoot() + "/images/productimages/" + this.txtProductImage.Text;
                    this.imgLarge.ImageUrl = Root.GetSiteRoot() + "/images/productimages/" + this.txtImgLarge.Text;
                }
            }
        }
    }

    /// <summary>
    /// Returns the full current request URL, or an empty string when there is none.
    /// </summary>
    protected string GetThisUrl()
    {
        if (base.Request.Url != null)
            return base.Request.Url.ToString();
        return "";
    }

    private void FillCategories()
    {
        this.categ = CategoriesProvider.GetCategories();
        for (int i = 0; i < this.categ.Tables[0].Rows.Count; i++)
        {
            // Each item's text is also its value, so SelectedValue holds the category name passed
            // to UpdateProduct.
            this.ddlCategoryName.Items.Add(this.categ.Tables[0].Rows[i]["CategoryName"].ToString());
        }
    }

    /// <summary>
    /// Every named column must exist in the row. IsActive must hold a bool, or the cast throws.
    /// </summary>
    private void FillControls(DataRow drProduct)
    {
        this.lblProductID.Text = drProduct["ProductID"].ToString();
        this.ddlCategoryName.SelectedValue = drProduct["CategoryName"].ToString();
        this.txtProductName.Text = drProduct["ProductName"].ToString();
        this.txtFileToDownload.Text = drProduct["FileToDownload"].ToString();
        this.txtProductCode.Text = drProduct["ProductCode"].ToString();
        this.txtProductModel.Text = drProduct["ProductModel"].ToString();
        this.txtSKU.Text = drProduct["SKU"].ToString();
        this.txtProductImage.Text = drProduct["ProductImage"].ToString();
        this.txtImgLarge.Text = drProduct["LargeImage"].ToString();
        this.txtSalePrice.Text = drProduct["SalePrice"].ToString();
        this.txtOldPrice.Text = drProduct["OldPrice"].ToString();
        this.txtDiscount.Text = drProduct["DiscountPercent"].ToString();
        this.ltrDescription.Text = drProduct["Description"].ToString();
        this.ltrDetailedDescription.Text = drProduct["DetailedDescription"].ToString();
        this.txtWeight.Text = drProduct["Weight"].ToString();
        this.txtUnitsInStock.Text = drProduct["UnitsInStock"].ToString();
        this.chkIsActive.Checked = (bool)drProduct["IsActive"];
    }

    private void UpdateDataBaseProduct()
    {
        // An empty id means no product was loaded on the first request.
        if (this.lblProductID.Text.ToString() == "")
        {
            return;
        }
        // Reads the product again so the update runs only if the id still matches exactly one row.
        DataSet ds = ProductsProvider.GetProduct(int.Parse(this.lblProductID.Text.ToString()));
        if (ds.Tables[0].Rows.Count == 1)
        {
            // Stock is stored as UnitsInStock plus AddUnits, so 10 and 5 give 15. The Parse calls
            // use the current culture and throw on text that is not a number.
            ProductsProvider.UpdateProduct(int.Parse(this.lblProductID.Text), this.ddlCategoryName.SelectedValue, this.txtSKU.Text, this.txtFileToDownload.Text, this.txtProductName.Text, this.txtProductCode.Text, this.txtProductModel.Text, this.txtProductImage.Text, this.txtImgLarge.Text, double.Parse(this.txtSalePrice.Text), double.Parse(this.txtOldPrice.Text), double.Parse(this.txtDiscount.Text), this.ltrDescription.Text, double.Parse(this.txtWeight.Text), this.chkIsActive.Checked, int.Parse(this.txtUnitsInStock.Text) + int.Parse(this.txtAddUnits.Text), this.ltrDetailedDescription.Text);
        }
        Root.CleanCache();
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Stops when any validator on the page has failed.
        if (!Page.IsValid)
        {
            return;
        }

        this.UpdateDataBaseProduct();
        Root.CleanCache();
        // Redirecting to the same URL makes a fresh GET, so the form reloads the saved values and
        // a browser refresh does not post the form again.
        base.Response.Redirect(base.Request.Url.ToString());
    }

    protected void btnDiscard_Click(object sender, EventArgs e)
    {
        // Drops the posted edits by reloading the page with a GET.
        base.Response.Redirect(base.Request.Url.ToString());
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
