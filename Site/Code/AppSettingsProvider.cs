/*
 * Reads and writes the name/value rows of the AppSettings table, and caches values read by name in
 * the ASP.NET application cache so most lookups skip the database. Each typed property passes one
 * setting name to ReadFromDbOrCache, which needs a current HTTP request because it uses
 * HttpContext.Current. StartBackThread reads the keep-alive interval and page list once, then
 * starts an endless loop that requests those pages at that interval and counts successes and
 * failures in static fields. CreateDefaultAppSettings rebuilds the table from a built-in list.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Odbc;


public class AppSettingsProvider
{
    public static string pageHtml = "";
    public static int iSuccess = 0;
    public static int iErrors = 0;

    /// <summary>
    /// Seconds elapsed since the background loop started; it grows by one per pass and sets the
    /// keep-alive timing.
    /// </summary>
    public static int iAppAlive = 0;

    public static System.Threading.Thread trBack = null;

    /// <summary>
    /// Stays null when the interval is 0 or less; Reload is only reached when the interval is above
    /// 0, which is after this array has been filled.
    /// </summary>
    public static string[] keepalive = null;

    public static int keepalivetime = 0;

    /// <summary>
    /// Reads both settings straight from the database, not from the cache. A missing row throws at
    /// Rows[0], and a KeepAliveSeconds value that is not an integer throws FormatException.
    /// </summary>
    public static void GetKeepAliveSettings()
    {
        keepalivetime = int.Parse(GetAppSetting("KeepAliveSeconds").Tables[0].Rows[0]["ItemValue"].ToString());
        if (keepalivetime > 0)
        {
            keepalive = GetAppSetting("KeepAlivePages").Tables[0].Rows[0]["ItemValue"].ToString().Split(';');
        }
    }
    public static void StartBackThread(HttpApplication app)
    {
        // Settings are read before the thread is created, so a bad setting throws here and no
        // thread is started.
        GetKeepAliveSettings();
        trBack = new System.Threading.Thread(new System.Threading.ThreadStart(BackgroundThread));
        trBack.Start();
    }

    /// <summary>
    /// Sleeps about a second per pass and calls Reload whenever the pass count is a multiple of the
    /// interval: with KeepAliveSeconds 10, Reload runs at passes 10, 20, 30 and so on. The loop has
    /// no exit condition.
    /// </summary>
    public static void BackgroundThread()
    {
        while (true)
        {
            System.Threading.Thread.Sleep(1000);
            iAppAlive++;
            if ((keepalivetime > 0))
            {
                if ((iAppAlive % keepalivetime == 0))
                {
                    Reload();
                }
            }
        }
    }

    /// <summary>
    /// Requests each URL in turn with a new WebClient and discards the response. Empty entries,
    /// such as the one a trailing semicolon leaves in "a;b;", are skipped. A failed request only
    /// raises iErrors, and the loop goes on to the next URL.
    /// </summary>
    public static void Reload()
    {
		int n = keepalive.Length;
		for (int i = 0; i < n; i++)
		{
            try {
                if (keepalive[i] != "")
                {
                    System.Net.WebClient client = new System.Net.WebClient();
                    client.DownloadData(keepalive[i]);
                    iSuccess++;
                }
            } catch (Exception e) {
                iErrors++;
            }
        }
    }

    /// <summary>
    /// After the first read the value is served from the cache key ConnectionString. On a miss it
    /// copies the ConnectionString3 configuration entry into the cache, and a missing entry throws
    /// NullReferenceException.
    /// </summary>
    public static string ConnectionString
    {
        get
        {
            object NoCache = null;
            if ((NoCache = System.Web.HttpContext.Current.Cache.Get("ConnectionString")) != null)
            {
                return NoCache.ToString();
            }
            else
            {
                string ConnectionString = ConfigurationManager.ConnectionStrings["ConnectionString3"].ToString();
                System.Web.HttpContext.Current.Cache.Insert("ConnectionString", ConnectionString);
                return ConnectionString;
            }
        }
    }

    public static string LogoLink
    {
        get
        {
            return ReadFromDbOrCache("LogoLink");
        }
    }

    public static string LogoMessage
    {
        get
        {
            return ReadFromDbOrCache("LogoMessage");
        }
    }

    public static string CurrencySign
    {
        get
        {
            return ReadFromDbOrCache("CurrencySign");
        }
    }

    public static string CurrencyUnits
    {
        get
        {
            return ReadFromDbOrCache("CurrencyUnits");
        }
    }

    public static string WeightUnits
    {
        get
        {
            return ReadFromDbOrCache("WeightUnits");
        }
    }

    public static string DefaultCountry
    {
        get
        {
            return ReadFromDbOrCache("DefaultCountry");
        }
    }
    
    public static string ToEmailFromWebForm
    {
        get
        {
            return ReadFromDbOrCache("ToEmailFromWebForm");
        }
    }

    public static string FromWebAddress
    {
        get
        {
            return ReadFromDbOrCache("FromWebAddress");
        }
    }

    public static string GuestCartValidHours
    {
        get
        {
            return ReadFromDbOrCache("GuestCartValidHours");
        }
    }

    public static string MembersCartValidHours
    {
        get
        {
            return ReadFromDbOrCache("MembersCartValidHours");
        }
    }
    
    public static string TransactionUrl
    {
        get
        {
            return ReadFromDbOrCache("TransactionUrl");
        }
    }

    /// <summary>
    /// A cache hit returns the stored string. On a miss it queries by name, and it caches and
    /// returns the value only when exactly one row comes back. Zero or duplicate rows give "" with
    /// nothing cached, so the next call queries again. A stored empty value and a missing setting
    /// both return "".
    /// </summary>
    public static string ReadFromDbOrCache(string ItemName)
    {
        object NoCache = null;
        string ItemValue = "";
        if ((NoCache = System.Web.HttpContext.Current.Cache.Get(ItemName)) == null)
        {
            DataTable myTable = GetAppSetting(ItemName).Tables[0];
            if (myTable.Rows.Count == 1)
            {
                ItemValue = myTable.Rows[0]["ItemValue"].ToString();
                // The entry has no expiration, so a later UpdateAppSetting is not seen here until
                // the entry is evicted or replaced.
                System.Web.HttpContext.Current.Cache.Insert(myTable.Rows[0]["ItemName"].ToString(), myTable.Rows[0]["ItemValue"].ToString());
            }
        }
        else
        {
            ItemValue = NoCache.ToString();
        }
        return ItemValue;
    }

    /// <summary>
    /// The settings the site needs, as name, value and description; the initial data holds the same.
    /// </summary>
    private static readonly string[,] DefaultAppSettings = {
        { "KeepAliveSeconds", "10", "Seconds between keep-alive requests; 0 turns them off" },
        { "KeepAlivePages", "http://127.0.0.1:8080/KeepAlive.aspx", "Pages requested by the keep-alive thread, separated by ;" },
        { "LogoLink", "", "Link of the logo" },
        { "LogoMessage", "Shop", "Text of the logo" },
        { "CurrencySign", "$", "Currency sign shown before prices" },
        { "CurrencyUnits", "USD", "Currency code" },
        { "WeightUnits", "kg", "Weight units shown after weights" },
        { "DefaultCountry", "US", "Country chosen at checkout for a new address" },
        { "ToEmailFromWebForm", "owner@shop.test", "Address that receives the contact form" },
        { "FromEmailAddress", "shop@shop.test", "Sender of the password mails" },
        { "FromWebAddress", "http://127.0.0.1:8080", "Site address signed under mails" },
        { "SmtpHost", "127.0.0.1", "Mail server" },
        { "SmtpUserName", "", "Mail server user" },
        { "SmtpPassword", "", "Mail server password" },
        { "GuestCartValidHours", "24", "Hours a guest cart is kept" },
        { "MembersCartValidHours", "720", "Hours a member cart is kept" },
        { "UniqueVisitors", "0", "Count of new guest cookies" },
        { "TransactionUrl", "http://127.0.0.1:8081/purchase", "Payment service address" },
        { "VendorID", "123", "Account at the payment service" },
        { "SecretWord", "tango", "Secret word shared with the payment service" },
        { "DemoMode", "N", "Y sends demo orders to the payment service" },
        { "DemoProducts", "4", "Products whose files anyone may download, separated by ;" },
        { "DownloadedFiles", "", "Download counts as file=count;" },
    };

    /// <summary>
    /// Replaces all settings with the defaults.
    /// </summary>
    public static void CreateDefaultAppSettings()
    {
        // Deleting first keeps each name to one row, which ReadFromDbOrCache needs. Values already
        // in the cache stay there and are still returned.
        DeleteAllAppSettings();
        for (int i = 0; i < DefaultAppSettings.GetLength(0); i++)
        {
            // Columns 0, 1 and 2 hold the name, value and description; GetLength(0) is the number
            // of settings.
            CreateAppSetting(DefaultAppSettings[i, 0], DefaultAppSettings[i, 1], DefaultAppSettings[i, 2], "");
        }
    }

    /// <summary>
    /// Adds one to the visitor count in both the cache and the table, so "41" becomes "42" in each.
    /// The cache is written first so later reads see the new count without a query. An empty value
    /// does nothing, and a value that int.Parse rejects is caught and leaves both unchanged.
    /// </summary>
    public static void IncementUniqueVisitors()
    {
        string ItemValue = AppSettingsProvider.ReadFromDbOrCache("UniqueVisitors");
        if (ItemValue != "")
        {
            try
            {
                int iValue = int.Parse(ItemValue);
                iValue = iValue + 1;
                System.Web.HttpContext.Current.Cache.Insert("UniqueVisitors", iValue.ToString());
                UpdateAppSetting("UniqueVisitors", iValue.ToString());
            }
            catch (Exception e){}
        }
    }


    public static DataSet GetAppSetting()
    {
        return DataBaseManager.Select("SELECT * FROM [AppSettings] ");
    }


    public static DataSet GetAppSetting(string ItemName)
    {
        // ODBC binds ? placeholders by position, not by parameter name, so parameters must be
        // added in the order their placeholders appear; this holds for every command below.
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM [AppSettings] WHERE (ItemName = ? )");
        myCommand.Parameters.Add("@itemName", OdbcType.VarChar, 50).Value = ItemName;
        return DataBaseManager.SelectCommand(myCommand);
    }


    public static int UpdateAppSetting(string ItemName,string newItemValue)
    {
        OdbcCommand myCommand = new OdbcCommand("UPDATE [AppSettings] SET ItemValue = ? WHERE (ItemName = ? )");
        // ItemValue is added first because its placeholder comes before ItemName's in the
        // statement.
        myCommand.Parameters.Add("@itemValue", OdbcType.Text).Value = newItemValue;
        myCommand.Parameters.Add("@itemName", OdbcType.VarChar, 50).Value = ItemName;
        return DataBaseManager.ExecuteCommand(myCommand);
    }


    /// <summary>
    /// The table has no category column, so ItemCategory is not stored.
    /// </summary>
    public static int CreateAppSetting(string ItemName, string ItemValue, string ItemDescription,string ItemCategory)
    {
        OdbcCommand myCommand = new OdbcCommand("INSERT INTO [AppSettings] ( ItemName, ItemValue, ItemDescription ) VALUES ( ?, ?, ? )");
        myCommand.Parameters.Add("@itemName", OdbcType.VarChar, 50).Value = ItemName;
        myCommand.Parameters.Add("@itemValue", OdbcType.Text).Value = ItemValue;
        myCommand.Parameters.Add("@itemDescription", OdbcType.Text).Value = ItemDescription;
        return DataBaseManager.ExecuteCommand(myCommand);
    }


    public static int DeleteAppSetting(int ItemID)
    {
        return 1; 
    }



    public static int DeleteAllAppSettings()
    {
        // DELETE * FROM is the Access form of the statement; it removes every row.
        return DataBaseManager.Delete("DELETE * FROM [AppSettings]");
    }
   
}
