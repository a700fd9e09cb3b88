// this page displays the information of a certain product
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CartAppCode;
using System.Web.Profile;

public partial class ProductPage : System.Web.UI.Page
{
    #region private methods

  // page load
  private void Page_Load(object sender, System.EventArgs e)
  {
    if (!Page.IsPostBack)
    {
      // These defaults make GetProductId return 0 when there is no pid.
      hdnReturnUrl.Value = "";
      hdnProductID.Value = "0";

      if (Request.QueryString["pid"] != null)
      {
        // The id is kept in a hidden field so lnkAddToCart_Click still has it on a postback.
        hdnProductID.Value = Request.QueryString["pid"].ToString();
        // This must run before the map is built because it sets hdnCategory and lblProductName;
        // without a pid the map shows an empty category.
        LoadProductInfo(GetProductId());
      }
      // fill in map
      ltrMap.Text = "<div style=\"padding-left:50px;\" >"
      + "<a href=\"default.aspx\"> home </a> --> "
      + "<a href=\"productslist.aspx?cat="+hdnCategory.Value+"\"> " + hdnCategory.Value+" </a> --> "
      + lblProductName.Text
      + "</div>";
    }
  }

  // returns the HTTP path of the current web page
  protected string GetCurrentPage()
  {
    return Request.Url.ToString();
  }

  // returns the ProductID parameter from the QueryString
  protected int GetProductId()
  {
    int toReturn = 0;
    try
    {
      // A non-numeric or empty pid is swallowed, and the id stays 0.
      toReturn = Int32.Parse(hdnProductID.Value);
    }
    catch { }
    return toReturn;
  }

  // loads product information from the database
  private void LoadProductInfo(int productid)
  {
    // display the product information
    DataSet ds = ProductsProvider.GetProductFromDbOrCache(productid);
    // A product counts as found only when exactly one row comes back.
    if (ds.Tables[0].Rows.Count == 1)
    {
      hdnCategory.Value = ds.Tables[0].Rows[0]["CategoryName"].ToString();
      lblProductName.Text = ds.Tables[0].Rows[0]["ProductName"].ToString();
      // load extended info
      string code = ds.Tables[0].Rows[0]["ProductCode"].ToString();
      string model = ds.Tables[0].Rows[0]["ProductModel"].ToString();
      string files = ds.Tables[0].Rows[0]["FileToDownload"].ToString();
      if (code != "")
      {
        lblProductCode.Text = "[code: " + code + "]  ";
        lblProductCode.Visible = true;
      }
      if (model != "")
      {
        lblProductModel.Text = "[model: " + model + "]  ";
        lblProductModel.Visible = true;
      }
      if (files != "")
      {
        lblFiles.Text = "[files: " + files + "]  ";
        lblFiles.Visible = true;
      }
      // end extra info
      lblDescription.Text = ds.Tables[0].Rows[0]["DetailedDescription"].ToString();
      // show product picture
      imgProduct.ImageUrl = "images/productimages/" + ds.Tables[0].Rows[0]["LargeImage"].ToString();
      // display price
      Double salePrice = Double.Parse(ds.Tables[0].Rows[0]["SalePrice"].ToString());
      // Each price column must hold a number, or Double.Parse throws. With a sale price of 0 no
      // price is shown. With old 12.5 and sale 9.99, both are shown as "12.50" and "9.99" after
      // the currency sign.
      Double oldPrice = Double.Parse(ds.Tables[0].Rows[0]["OldPrice"].ToString());
      // display weight
      Double weight = Double.Parse(ds.Tables[0].Rows[0]["Weight"].ToString());
      // Weight is shown only when it is positive.
      if (weight > 0.0)
      {
        lblWeight.Text = "[weight: " + weight.ToString() + " " + AppSettingsProvider.WeightUnits + "]";
        lblWeight.Visible = true;
      }
      // end weight
      if (salePrice == 0)
        lblUnitCost.Text = "";
      else if (oldPrice > 0)
        lblUnitCost.Text = "<span class=\"oldprice\">" + AppSettingsProvider.CurrencySign + oldPrice.ToString("n2") + "<br/></span>"
          + "<span class=\"saleprice\">" + AppSettingsProvider.CurrencySign + salePrice.ToString("n2") + "</span>";
      else
        lblUnitCost.Text = "<span class=\"saleprice\">" + AppSettingsProvider.CurrencySign + salePrice.ToString("n2") + "</span>";
      // end display price
      // set page title
      Title = "Product Detail: " + ds.Tables[0].Rows[0]["ProductName"].ToString();
      // check if the product is in stock
      if(Int32.Parse(ds.Tables[0].Rows[0]["UnitsInStock"].ToString()) <= 0)
      {
        // When units in stock are 0 or below, the add-to-cart image is hidden.
        lblOutOfStock.Visible = true;
        imgAddToCart.Visible = false;
      }
    }
    else
    {
      // there is no such product, hide image and buttons, display message
      lblProductName.Text = "Sorry, this product is not available";
      // Without a product there is nothing to add, so the image and add-to-cart button are hidden.
      imgProduct.Visible = false;
      imgAddToCart.Visible = false;
    }
  }

  // redirects to the page for adding products to cart
  protected void lnkAddToCart_Click(object sender, System.EventArgs e)
  {
    // redirect to the catalog page
    Response.Redirect(Root.GetSiteRoot() + "/addtocart.aspx?pid=" + hdnProductID.Value);
  }

    #endregion
}
