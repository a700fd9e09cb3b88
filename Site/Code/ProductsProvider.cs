/*
 * Reads and writes the Products table through DataBaseManager with positional ODBC parameters, and
 * keeps three kinds of read result in the ASP.NET cache: a per-category list, a single product,
 * and the list of downloadable products. The FromDbOrCache methods look up a string key first and,
 * only on a miss, run the matching query and store its DataSet under that key. Writes go straight
 * to the database and do not touch the list caches; RemoveProductFromCache is the only eviction,
 * and it drops only the single-product entry. Category maintenance relies on UpdateProduct(string,
 * string) to move or blank the CategoryName on products.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Web;


public class ProductsProvider
{
    /// <summary>
    /// Remove a product from the cache.
    /// </summary>
    public static void RemoveProductFromCache(int productId)
    {
        // The key must match the one GetProductFromDbOrCache builds; the cached per-category and
        // downloadable lists are left as they are.
        HttpContext.Current.Cache.Remove("Product" + productId);
    }
    /// <summary>
    /// Get products from cache if they exitst, or from DB otherwise
    /// </summary>
    public static DataSet GetProductsListFromDbOrCache(string category, bool bIsActive)
    {
        DataSet ds = null;
        Object productsList = null;

        // Cache entries are keyed by category and IsActive flag, so each has its own list. The list
        // expires 30 minutes after insertion whether or not it is read.
        if ((productsList = HttpContext.Current.Cache.Get("Products" + category + bIsActive)) == null)
        {
            // A miss runs the category query; the key is plain concatenation, so category "Books"
            // with true gives "ProductsBooksTrue".
            ds = ProductsProvider.GetProduct(category, bIsActive);
            // Insert data into cache
            HttpContext.Current.Cache.Insert("Products" + category + bIsActive, ds, null,
            DateTime.Now.AddMinutes(30), TimeSpan.Zero);
        }
        else
        {
            //Retrieve from cache
            ds = (DataSet)productsList;
        }

        return ds;
    }

    public static DataSet GetProductFromDbOrCache(int iProductId)
    {
        DataSet ds = null;
        Object product = null;

        // The entry has a 15-minute sliding expiry and no absolute one, so a product read at least
        // every 15 minutes stays cached until RemoveProductFromCache drops it.
        if ((product = HttpContext.Current.Cache.Get("Product" + iProductId)) == null)
        {
            // Only the active-only query runs, so for an inactive ID the cached DataSet is
            // whatever that query returns when no row matches, and it is cached the same way.
            ds = ProductsProvider.GetProduct(iProductId, true);
            // Insert data into cache
            HttpContext.Current.Cache.Insert("Product" + iProductId, ds, null,
            DateTime.MaxValue, TimeSpan.FromMinutes(15));
        }
        else
        {
            //Retrieve from cache
            ds = (DataSet)product;
        }

        return ds;
    }

    /// <summary>
    /// Returns rows only when the product exists and its IsActive equals the flag.
    /// </summary>
    public static DataSet GetProduct(int ProductID, bool IsActive)
    {
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM Products WHERE (ProductID = ? ) AND (IsActive = ? )");
        myCommand.Parameters.Add("@ProductID", OdbcType.Int).Value = ProductID;
        myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = IsActive;
        return DataBaseManager.SelectCommand(myCommand);
    }

    public static DataSet GetProduct()
    {
        return DataBaseManager.Select("SELECT * FROM Products");
    }

    public static DataSet GetProduct(int ProductID)
    {
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM Products WHERE (ProductID = ? )");
        myCommand.Parameters.Add("@ProductID", OdbcType.Int).Value = ProductID;
        return DataBaseManager.SelectCommand(myCommand);
    }

    public static DataSet GetProduct(string CategoryName, bool IsActive)
    {
        // CategoryName is matched exactly, so products detached by DeleteProduct(string) carry an
        // empty name and match only an empty string.
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM Products WHERE (CategoryName = ? ) AND (IsActive = ? )");
        myCommand.Parameters.Add("@CategoryName", OdbcType.VarChar, 50).Value = CategoryName;
        myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = IsActive;
        return DataBaseManager.SelectCommand(myCommand);
    }

    public static DataSet GetProduct(string CategoryName)
    {
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM Products WHERE (CategoryName = ? )");
        myCommand.Parameters.Add("@CategoryName", OdbcType.VarChar, 50).Value = CategoryName;
        return DataBaseManager.SelectCommand(myCommand);
    }
    /// <summary>
    /// Calculate product price with discount
    /// </summary>
    /// <param name="dUnitCost">Unit Cost</param>
    /// <param name="dDiscountPercent">Discount Percent</param>
    /// <returns>Unit Cost discounted</returns>
    public static double GetDiscountPrice(double dUnitCost, double dDiscountPercent)
    {
        //Format the double into 2 decimal points
        return double.Parse((dUnitCost - (dUnitCost * dDiscountPercent) / 100).ToString("n2"));
    }
    /// <summary>
    /// Search product name, medel, description and detailed description for a string
    /// </summary>
    /// <param name="searchString">the string to be searched</param>
    /// <param name="IsActive">search only active records or no</param>
    /// <returns>DataSet contains all products which are meet the search criteria</returns>
    public static DataSet SearchProduct(string searchString, bool IsActive)
    {
        // AND binds tighter than OR, so the condition is four column-LIKE-and-IsActive pairs
        // joined by OR, and the flag applies to every match.
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM Products WHERE (ProductName LIKE ? ) AND (IsActive = ? ) OR (ProductModel LIKE ? ) AND (IsActive = ? ) OR (Description LIKE ? ) AND (IsActive = ? ) OR (DetailedDescription LIKE ? ) AND (IsActive = ? )");
        // Eight placeholders are filled by position, so each pass adds a pattern and then a flag,
        // matching the LIKE ?, IsActive = ? order; the repeated parameter names do not matter.
        for (int i = 0; i < 4; i++)
        {
            // The search string is wrapped in % for a substring match, so "lamp" becomes "%lamp%";
            // any % or _ inside it also acts as a LIKE wildcard.
            myCommand.Parameters.Add("@param", OdbcType.VarChar, 50).Value = "%" + searchString + "%";
            myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = IsActive;
        }
        return DataBaseManager.SelectCommand(myCommand);
    }

    /// <summary>
    /// Create, update and delete methods return the number of rows written.
    /// </summary>
    public static int DeleteProduct(int ProductID)
    {
        // A cached copy under the product's key is not removed here.
        OdbcCommand myCommand = new OdbcCommand("DELETE FROM Products WHERE (ProductID = ? )");
        myCommand.Parameters.Add("@ProductID", OdbcType.Int).Value = ProductID;
        return DataBaseManager.ExecuteCommand(myCommand);
    }
    /// <summary>
    /// Takes a deleted category off its products: their CategoryName becomes empty.
    /// </summary>
    public static int DeleteProduct(string CategoryName)
    {
        // Returns the number of products re-pointed, not a count of deleted rows; the products
        // themselves remain.
        return UpdateProduct(CategoryName, "");
    }
    /// <summary>
    /// The new product starts inactive, with no stock and zero prices, for the editor to fill in.
    /// </summary>
    public static int CreateNewProduct(string strCategoryName)
    {
        // SKU, ProductImage and LargeImage are not in the column list, so they get whatever the
        // table supplies for missing columns, and ProductID is left to the table as well.
        OdbcCommand myCommand = new OdbcCommand("INSERT INTO Products ( CategoryName, FileToDownload, ProductName, ProductCode, ProductModel, SalePrice, OldPrice, DiscountPercent, Weight, IsActive, UnitsInStock, Description, DetailedDescription ) " +
                                                "VALUES ( ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ? )");
        // The thirteen values are bound by position and must follow the column list order.
        myCommand.Parameters.Add("@CategoryName", OdbcType.VarChar, 50).Value = strCategoryName;
        // An empty FileToDownload keeps the new product out of both GetDownloadableProducts
        // queries, which filter on FileToDownload <> ''.
        myCommand.Parameters.Add("@FileToDownload", OdbcType.Text).Value = "";
        myCommand.Parameters.Add("@ProductName", OdbcType.VarChar, 50).Value = "New product";
        myCommand.Parameters.Add("@ProductCode", OdbcType.VarChar, 50).Value = "";
        myCommand.Parameters.Add("@ProductModel", OdbcType.VarChar, 50).Value = "";
        myCommand.Parameters.Add("@SalePrice", OdbcType.Double).Value = 0.0;
        myCommand.Parameters.Add("@OldPrice", OdbcType.Double).Value = 0.0;
        myCommand.Parameters.Add("@DiscountPercent", OdbcType.Double).Value = 0.0;
        myCommand.Parameters.Add("@Weight", OdbcType.Double).Value = 0.0;
        myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = false;
        myCommand.Parameters.Add("@UnitsInStock", OdbcType.Int).Value = 0;
        myCommand.Parameters.Add("@Description", OdbcType.Text).Value = "";
        myCommand.Parameters.Add("@DetailedDescription", OdbcType.Text).Value = "";
        return DataBaseManager.ExecuteCommand(myCommand);
    }
    /// <summary>
    /// Moves every product of the old category to the new category name.
    /// </summary>
    public static int UpdateProduct(string oldCategoryName, string newCategoryName)
    {
        // The new name is added first because the SET placeholder comes before the WHERE one;
        // swapping them would move products the other way. An empty new name is how
        // DeleteProduct(string) detaches products.
        OdbcCommand myCommand = new OdbcCommand("UPDATE Products SET CategoryName = ? WHERE (CategoryName = ? )");
        myCommand.Parameters.Add("@newCategoryName", OdbcType.VarChar, 50).Value = newCategoryName;
        myCommand.Parameters.Add("@oldCategoryName", OdbcType.VarChar, 50).Value = oldCategoryName;
        return DataBaseManager.ExecuteCommand(myCommand);
    }
    public static int UpdateProduct(int iProductID, bool bIsActive)
    {
        return 1;
    }
    public static int UpdateProductDescription(int iProductID, string sDesc)
    {
        // Changes only Description, leaving any cached copy under "Product" plus the ID as it is.
        OdbcCommand myCommand = new OdbcCommand("UPDATE Products SET Description = ? WHERE (ProductID = ? )");
        myCommand.Parameters.Add("@Description", OdbcType.Text).Value = sDesc;
        myCommand.Parameters.Add("@ProductID", OdbcType.Int).Value = iProductID;
        return DataBaseManager.ExecuteCommand(myCommand);
    }
    public static int UpdateProductDetailDescription(int iProductID, string sDesc)
    {
        OdbcCommand myCommand = new OdbcCommand("UPDATE Products SET DetailedDescription = ? WHERE (ProductID = ? )");
        myCommand.Parameters.Add("@DetailedDescription", OdbcType.Text).Value = sDesc;
        myCommand.Parameters.Add("@ProductID", OdbcType.Int).Value = iProductID;
        return DataBaseManager.ExecuteCommand(myCommand);
    }
    public static int UpdateProduct(int ProductID, string CategoryName, string SKU, string FileToDownload, string ProductName, string ProductCode, string ProductModel, string ProdctImage, string LargeImage, double SalePrice, double OldPrice, double DiscountPercent, string Description, double Weight, bool IsActive, int UnitsInStock,string DetailedDescription)
    {
        // Every listed column is overwritten, so callers pass the full current row, not just the
        // changed fields.
        OdbcCommand myCommand = new OdbcCommand("UPDATE Products SET CategoryName = ?, SKU = ?, FileToDownload = ?, ProductName = ?, ProductCode = ?, ProductModel = ?, ProductImage = ?, LargeImage = ?, " +
                                                "SalePrice = ?, OldPrice = ?, DiscountPercent = ?, Description = ?, Weight = ?, IsActive = ?, UnitsInStock = ?, DetailedDescription = ? WHERE (ProductID = ? )");
        // Sixteen SET values are bound first in column order and ProductID last for the WHERE
        // clause, since ODBC matches parameters by position.
        myCommand.Parameters.Add("@CategoryName", OdbcType.VarChar, 50).Value = CategoryName;
        myCommand.Parameters.Add("@SKU", OdbcType.VarChar, 50).Value = SKU;
        myCommand.Parameters.Add("@FileToDownload", OdbcType.Text).Value = FileToDownload;
        myCommand.Parameters.Add("@ProductName", OdbcType.VarChar, 50).Value = ProductName;
        myCommand.Parameters.Add("@ProductCode", OdbcType.VarChar, 50).Value = ProductCode;
        myCommand.Parameters.Add("@ProductModel", OdbcType.VarChar, 50).Value = ProductModel;
        myCommand.Parameters.Add("@ProductImage", OdbcType.VarChar, 50).Value = ProdctImage;
        myCommand.Parameters.Add("@LargeImage", OdbcType.VarChar, 50).Value = LargeImage;
        myCommand.Parameters.Add("@SalePrice", OdbcType.Double).Value = SalePrice;
        myCommand.Parameters.Add("@OldPrice", OdbcType.Double).Value = OldPrice;
        myCommand.Parameters.Add("@DiscountPercent", OdbcType.Double).Value = DiscountPercent;
        myCommand.Parameters.Add("@Description", OdbcType.Text).Value = Description;
        myCommand.Parameters.Add("@Weight", OdbcType.Double).Value = Weight;
        myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = IsActive;
        myCommand.Parameters.Add("@UnitsInStock", OdbcType.Int).Value = UnitsInStock;
        myCommand.Parameters.Add("@DetailedDescription", OdbcType.Text).Value = DetailedDescription;
        myCommand.Parameters.Add("@ProductID", OdbcType.Int).Value = ProductID;
        return DataBaseManager.ExecuteCommand(myCommand);
    }
    public static DataSet GetDownloadableProducts(Boolean IsActive)
    {
        // Rows whose FileToDownload is NULL are also excluded, because a <> comparison with NULL
        // is never true in SQL.
        OdbcCommand myCommand = new OdbcCommand("SELECT ProductID, ProductName, FileToDownload, ProductImage FROM Products WHERE (IsActive = ? ) AND (FileToDownload <> ? )");
        myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = IsActive;
        myCommand.Parameters.Add("@FileToDownload", OdbcType.Text, 50).Value = "";
        return DataBaseManager.SelectCommand(myCommand);
    }
    public static DataSet GetDownloadableProducts()
    {
        OdbcCommand myCommand = new OdbcCommand("SELECT ProductID, ProductName, FileToDownload, ProductImage FROM Products WHERE (FileToDownload <> ? )");
        myCommand.Parameters.Add("@FileToDownload", OdbcType.Text, 50).Value = "";
        return DataBaseManager.SelectCommand(myCommand);
    }
    public static DataSet GetDownloadableProductsFromDbOrCache()
    {

        DataSet ds = null;
        Object product = null;

        if ((product = HttpContext.Current.Cache.Get("DownloadableProducts")) == null)
        {
            // The cached list comes from the unfiltered overload, so it includes inactive
            // products; it has a 30-minute sliding expiry and no absolute one, and no method in
            // this class evicts it.
            ds = ProductsProvider.GetDownloadableProducts();
            // Insert data into cache
            HttpContext.Current.Cache.Insert("DownloadableProducts", ds, null,
            DateTime.MaxValue, TimeSpan.FromMinutes(30));
        }
        else
        {
            //Retrieve from cache
            ds = (DataSet)product;
        }

        return ds;
    }
}
