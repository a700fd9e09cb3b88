/*
 * Creates the shop's database tables through ODBC, one Access SQL CREATE TABLE statement per
 * table, using types such as COUNTER, YesNo and Memo. CreateAllTables calls every Create method in
 * a fixed order and builds an HTML report with one line per table. Each Create method passes its
 * statement to ExecuteCommand, which opens its own connection from the ConnectionString3
 * configuration entry and turns any exception into false. No foreign keys are declared, so tables
 * are linked only by matching values such as ProductID, OrderID, ShippingID and Username.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Odbc;

public class DatabaseTablesCreator
{
    /// <summary>
    /// Every table is attempted even after a failure, because ExecuteCommand never throws. A false
    /// result is reported as "exist", so that word also covers statements that failed for another
    /// reason, such as an unreachable database. The result starts with three line breaks and then
    /// adds a "Name created &lt;br/&gt;" or "Name exist &lt;br/&gt;" line per table.
    /// </summary>
    public static string CreateAllTables()
    {
        string sReturn = "<br/><br/><br/>";

        bool bProducts = CreateProductsTable();
        sReturn += "Products ";
        sReturn += bProducts ? "created <br/>" : "exist <br/>";

        bool bRoles = CreateRolesTable();
        sReturn += "Roles ";
        sReturn += bRoles ? "created <br/>" : "exist <br/>";

        bool bShoppingCart = CreateShoppingCartTable();
        sReturn += "ShoppingCart ";
        sReturn += bShoppingCart ? "created <br/>" : "exist <br/>";

        bool bUsersInRoles = CreateUsersInRolesTable();
        sReturn += "UsersInRoles ";
        sReturn += bUsersInRoles ? "created <br/>" : "exist <br/>";
        
        bool bUsers = CreateUsersTable();
        sReturn += "Users ";
        sReturn += bUsers ? "created <br/>" : "exist <br/>";

        bool bCategories = CreateCategoriesTable();
        sReturn += "Categories ";
        sReturn += bCategories ? "created <br/>" : "exist <br/>";

        bool bTopmenu = CreateTopmenuTable();
        sReturn += "Topmenu ";
        sReturn += bTopmenu ? "created <br/>" : "exist <br/>";
        
        bool bAppSettings = CreateAppSettingsTable();
        sReturn += "AppSettings ";
        sReturn += bAppSettings ? "created <br/>" : "exist <br/>";

        bool bDynamicPages = CreateDynamicPagesTable();
        sReturn += "DinamicPages ";
        sReturn += bDynamicPages ? "created <br/>" : "exist <br/>";
       
        bool bOrders = CreateOrdersTable();
        sReturn += "Orders ";
        sReturn += bOrders ? "created <br/>" : "exist <br/>";

        bool bOrderDetails = CreateOrderDetailsTable();
        sReturn += "OrderDetails ";
        sReturn += bOrderDetails ? "created <br/>" : "exist <br/>";

        bool bShippingRates = CreateShippingRatesTable();
        sReturn += "ShippingRates ";
        sReturn += bShippingRates ? "created <br/>" : "exist <br/>";



        return sReturn;

    }
    /// <summary>
    /// Reads the configuration directly instead of going through the cache that
    /// AppSettingsProvider.ConnectionString uses, so it works without a current HTTP request.
    /// </summary>
    private static string ConnectionString
    {
        get
        {
                return ConfigurationManager.ConnectionStrings["ConnectionString3"].ConnectionString;
            
        }
    }

    /// <summary>
    /// Returns true only when the statement ran without an exception. The connection string is read
    /// inside the try, so a missing configuration entry also yields false. The finally block closes
    /// the connection on both paths, and the connection is still null if its constructor threw.
    /// </summary>
    private static bool ExecuteCommand(string commandStr)
    {
        OdbcConnection myConnection = null;
        bool bResult = false;
        try
        {
            myConnection = new OdbcConnection(ConnectionString);
            OdbcCommand myCommand = new OdbcCommand(commandStr, myConnection);

            myConnection.Open();
            myCommand.ExecuteNonQuery();
            bResult = true;
            
        }
        catch (Exception)
        {
            bResult = false;
        }
        finally
        {
            if (myConnection != null)
                myConnection.Close();
        }

        return bResult;
    }

    /// <summary>
    /// StartPrice and WeightPrice are doubles. IsActive is the flag that ShippingRatesProvider
    /// filters on when it loads active rates.
    /// </summary>
    public static bool CreateShippingRatesTable()
    {
            string sql = "CREATE TABLE [ShippingRates](" +
                            " ShippingID COUNTER PRIMARY KEY," +
                            " RateName Text (50) NOT NULL," +
                            " IsActive YesNo NOT NULL," +
                            " StartPrice Double NOT NULL," +
                            " WeightPrice Double NOT NULL" + 
                            " )";

        return ExecuteCommand(sql);
    }

    public static bool CreateDynamicPagesTable()
    {
        // PageHtml is Memo, so a page's markup is not held to the 255-character limit of Text
        // columns.
        string sql = "CREATE TABLE [DynamicPages](" +
                                    " PageID COUNTER PRIMARY KEY," +
                                    " PageName Text (50) NOT NULL," +
                                    " PageHtml Memo NOT NULL" +
                                    " )";
        
        return ExecuteCommand(sql);
    }
    public static bool CreateAppSettingsTable()
    {
        // ItemName is Text (50), matching the 50-character VarChar parameter that
        // AppSettingsProvider binds. Values and descriptions are Memo, so long entries such as a
        // keep-alive page list fit. Nothing makes ItemName unique, and a name stored twice reads
        // back as an empty setting.
        string sql = "CREATE TABLE [AppSettings](" +
                                    " ItemID COUNTER PRIMARY KEY," +
                                    " ItemName Text (50) NOT NULL," +
                                    " ItemValue Memo NOT NULL ," +
                                    " ItemDescription Memo NOT NULL " +
                                    ")";
        
        return ExecuteCommand(sql);
    }

    public static bool CreateTopmenuTable()
    {
        string sql = "CREATE TABLE [Topmenu](" +
                                    " ItemID COUNTER PRIMARY KEY," +
                                    " IsActive YesNo NOT NULL," +
                                    " MenuItem Text (50) NOT NULL," +
                                    " Link Text (50) NOT NULL)";
        return ExecuteCommand(sql);
    }

    public static bool CreateCategoriesTable()
    {
       // CategoryName may be NULL. Products point to a category by this name, not by CategoryID.
       string sql = "CREATE TABLE Categories(" +
                                                " CategoryID COUNTER PRIMARY KEY, " +
                                                "IsActive YesNo NOT NULL, " +
                                                "CategoryName Text (50) NULL) ";
                       
        return ExecuteCommand(sql);
    }

    public static bool CreateProductsTable()
    {        
       // CategoryName links a product to Categories by text. SalePrice, OldPrice, DiscountPercent,
       // Weight and UnitsInStock are NOT NULL, so an insert must supply all of them.
       string sql = "CREATE TABLE Products( " +
                "ProductID COUNTER PRIMARY KEY, " +
                "CategoryName Text (50) NOT NULL, " +
                "SKU Text (50) NULL, " +
                "FileToDownload Memo NOT NULL, " +
                "ReservedOne Memo NULL, " +
                "ReservedTwo Memo NULL, " +
                "ProductName Text (50) NOT NULL, " +
                "ProductCode Text (50) NOT NULL, " +
                "ProductModel Text (50) NOT NULL, " +
                "ProductImage Text (50) NULL, " +
                "LargeImage Text (50) NULL, " +
                "SalePrice Double NOT NULL, " +
                "OldPrice Double NOT NULL, " +
                "DiscountPercent Double NOT NULL, " +
                "Description Memo NULL, " +
                "Weight Double NOT NULL, " +
                "IsDownloadable YesNo NULL, " +
                "IsVisible YesNo NULL, " +
                "IsActive YesNo NOT NULL, " +
                "UnitsInStock Integer NOT NULL, " +
                "DetailedDescription Memo NULL)";
                return ExecuteCommand(sql);
    }

    public static bool CreateOrdersTable()
    {
            // ShippingID holds a ShippingRates key as a plain integer, and CheckOutDate and
            // SentDate may stay NULL. TotalCost, TotalShipping and OrderTotal are separate stored
            // columns; the database does not derive one from the others.
            string sql = "CREATE TABLE [Orders](" +
                        " OrderID COUNTER PRIMARY KEY," +
                        " Username Text (50) NOT NULL," +
                        " TotalCost Double NOT NULL," +
                        " TotalWeight Double NOT NULL," +
                        " ShippingID Integer NOT NULL," +
                        " TotalShipping Double NOT NULL," +
                        " OrderTotal Double NOT NULL," +
                        " CheckOutDate DateTime NULL," +
                        " OrderNumber Text (50) NOT NULL ," +
                        " CreditCardProcessed Text (2) NOT NULL," +
                        " SentDate DateTime NULL" +
                        " )";
          
        return ExecuteCommand(sql);
    }

    public static bool CreateOrderDetailsTable()
    {
        // Has no primary key: each row pairs an order with a product and a quantity, and nothing
        // stops the same pair from appearing twice.
        string sql = "CREATE TABLE [OrderDetails](" +
                                    " OrderID Integer NOT NULL," +
                                    " ProductID Integer NOT NULL," +
                                    " Quantity Integer NOT NULL" +
                                    " )";

        return ExecuteCommand(sql);
    }
    public static bool CreateShoppingCartTable()
    {
      
        // Has no primary key. Every row requires the owner's Username and IsMember flag, the
        // product, its quantity and the DateAdded time.
        string sql = "CREATE TABLE ShoppingCart(" +
                                    " Username Text (50) NOT NULL, " +
                                    "IsMember YesNo NOT NULL, " +
                                    "ProductID Integer NOT NULL, " +
                                    "Quantity Integer NOT NULL, " +
                                    "DateAdded DateTime NOT NULL " +
                                        ")";
        return ExecuteCommand(sql);
    }

    public static bool CreateUsersTable()
    {
                   // UserID is the autonumber key and PKID a separate Guid. Only PKID, Username,
                   // ApplicationName, Email and Password are NOT NULL, so the lockout counters,
                   // dates and address fields may be left empty.
                   string query = "CREATE TABLE Users( " +
       "UserID COUNTER PRIMARY KEY, " +
       "PKID Guid NOT NULL , " +
       "Username Text (50) NOT NULL, " +
       "ApplicationName Text (50) NOT NULL, " +
       "Email Text (100) NOT NULL, " +
       "Comment Text (50), " +
       "Password Text (50) NOT NULL, " +
       "PasswordQuestion Text (50), " +
       "PasswordAnswer Text (50), " +
       "IsApproved YesNo, " +
        " LastActivityDate DateTime, " +
        "LastLoginDate DateTime, " +
        "LastPasswordChangedDate DateTime, " +
        "CreationDate DateTime, " +
        "IsOnLine YesNo, " +
        "IsLockedOut YesNo, " +
        "LastLockedOutDate DateTime, " +
        "FailedPasswordAttemptCount Integer, " +
        "FailedPasswordAttemptWindowStart DateTime, " +
        "FailedPasswordAnswerAttemptCount Integer, " +
        "FailedPasswordAnswerAttemptWindowStart DateTime, " +
        "FirstName Text (50), " +
        "LastName Text (50), " +
        "Address Text (50), " +
        "Address2 Text (50), " +
        "City Text (50), " +
        "Zip Text (50), " +
        "Phone Text (50), " +
        "State Text (50), " +
        "Country Text (50) )";

        return ExecuteCommand(query);
    }
    public static bool CreateRolesTable()
    {
           // The composite key allows one role name once per ApplicationName.
           string query = "CREATE TABLE Roles( " +
    "Rolename Text (255) NOT NULL, " +
    "ApplicationName Text (255) NOT NULL, " +
    "CONSTRAINT PKRoles PRIMARY KEY (Rolename, ApplicationName))";

        return ExecuteCommand(query);
    }

    public static bool CreateUsersInRolesTable()
    {
          // UserInRoleID is the only key, so the same user, role and application can be stored
          // more than once. Names here allow 255 characters, more than the 50 allowed in Users.
          string query = "CREATE TABLE UsersInRoles( " +
       "UserInRoleID COUNTER PRIMARY KEY, " +
       "Username Text (255) NOT NULL, " +
       "Rolename Text (255) NOT NULL, " +
       "ApplicationName Text (255) NOT NULL )";

        return ExecuteCommand(query);
    }
}
