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

    public static int iAppAlive = 0;

    public static System.Threading.Thread trBack = null;

    public static string[] keepalive = null;

    public static int keepalivetime = 0;

    public static void GetKeepAliveSettings()
    {
        keepalivetime = int.Parse(GetAppSetting("KeepAliveSeconds").Tables[0].Rows[0]["ItemValue"].ToString());
        if (keepalivetime > 0)
        {
            keepalive = GetAppSetting("KeepAlivePages").Tables[0].Rows[0]["ItemValue"].ToString().Split(';');
        }
    }
    public static void StartBackThread(HttpApplication x)
    {
        GetKeepAliveSettings();
        trBack = new System.Threading.Thread(new System.Threading.ThreadStart(BackgroundThread));
        trBack.Start();

        bool y = trBack.IsAlive;
    }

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

    public static void Reload()
    {
		int n = keepalive.Length;
		for (int i = 0; i < n; i++)
		{
            try {
                if (keepalive[i] != "")
                {
                    System.Net.WebClient client = new System.Net.WebClient();
                    byte[] data = client.DownloadData(keepalive[i]);
                    iSuccess++;
                }
            } catch (Exception e) {
                iErrors++;
            }
        }
    }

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
                System.Web.HttpContext.Current.Cache.Insert(myTable.Rows[0]["ItemName"].ToString(), myTable.Rows[0]["ItemValue"].ToString());
            }
        }
        else
        {
            ItemValue = NoCache.ToString();
        }
        return ItemValue;
    }

    public static void CreateDefaultAppSettings()
    {
    }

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
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM [AppSettings] WHERE (ItemName = ? )");
        myCommand.Parameters.Add("@itemName", OdbcType.VarChar, 50).Value = ItemName;
        return DataBaseManager.SelectCommand(myCommand);
    }


    public static int UpdateAppSetting(string ItemName,string newItemValue)
    {
        return 1;
    }


    public static int CreateAppSetting(string ItemName, string ItemValue, string ItemDescription,string ItemCategory)
    {
        return 1; 
    }


    public static int DeleteAppSetting(int ItemID)
    {
        return 1; 
    }



    public static int DeleteAllAppSettings()
    {
       return 1;
    }
   
}
