/*
 * Runs a background thread that periodically requests a configured list of URLs, and reads
 * home-page settings and the connection string, keeping them in the ASP.NET cache.
 * StartBackgroundPing calls LoadSettings to read the interval and URL list, then starts PingLoop,
 * which calls PingUrls on every interval-th tick. On a cache miss, settings are fetched through
 * DataAccess and inserted into HttpContext.Current.Cache, so those members need a current HTTP
 * context.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Odbc;
using System.Web.Configuration;
using System.Web;
using System.Threading;
using System.Net;

public class AppConfig {

    public static string DefaultValue = "";
    public static int PingSuccessCount = 0;
    public static int PingFailureCount = 0;
    public static int TickCount = 0;
    public static Thread PingThread = null;
    /// <summary>
    /// LoadSettings fills this only when the interval is positive, so it stays null while pinging
    /// is off.
    /// </summary>
    public static string[] PingTargets = null;
    public static int PingIntervalTicks = 0;

    #region Database Connection Methods

    public static void LoadSettings() {
        //Get interval
        DataSet myData = GetSettingTable("GetRestartCacheInterval");
        // Throws if no row comes back or Message is not an integer; a value of 0 or less turns
        // pinging off and leaves PingTargets unset.
        PingIntervalTicks = int.Parse(myData.Tables[0].Rows[0]["Message"].ToString());
        if (PingIntervalTicks > 0) {
            //Get Interval URLs
            myData = GetSettingTable("GetRestartCacheURLs");
            string URLs = myData.Tables[0].Rows[0]["Message"].ToString();
            // Splitting "a;b;" gives three entries, the last one empty, which PingUrls skips.
            PingTargets = URLs.Split(';');
        }
    }

    public static void StartBackgroundPing(HttpApplication app) {
        LoadSettings();

        //Start a timer
        AppConfig.PingThread = new Thread(new ThreadStart(AppConfig.PingLoop));
        AppConfig.PingThread.Start();
    }

    //Run this method to check the time and if needed hit all of the URLs to re-cache the items
    public static void PingLoop() {
        // Each pass sleeps one second and then counts a tick. With an interval of 300, PingUrls
        // runs on ticks 300, 600 and so on, about every five minutes plus the time the requests
        // block the loop.
        while (true) {
            Thread.Sleep(1000);
            AppConfig.TickCount++;
            if (PingIntervalTicks > 0) {
                if (AppConfig.TickCount % AppConfig.PingIntervalTicks == 0) {
                    PingUrls();
                }
            }
        }
    }

    //Run this method to hit the URLs specified
    public static void PingUrls() {
        int arrayLength = AppConfig.PingTargets.Length;
        for (int x = 0; x < arrayLength; x++) {
            try {
                // Empty entries from a trailing or doubled separator count as neither success nor
                // failure.
                if (AppConfig.PingTargets[x] != "") {
                    WebClient myClient = new WebClient();
                    myClient.DownloadData(AppConfig.PingTargets[x]);
                    PingSuccessCount = PingSuccessCount + 1;
                }
            }
            catch {
                // An exception for one URL is counted and the loop moves on to the next.
                PingFailureCount = PingFailureCount + 1;
            }

        }
    }

    public static string ConnectionString {
        get {

            #region Gets connection string from cache

            object oCacheObj;
            // After the first read the configured string is cached under ConnStr, so later calls
            // skip the configuration lookup.
            oCacheObj = HttpContext.Current.Cache.Get("ConnStr");
            if (oCacheObj != null) {
                return oCacheObj.ToString();
            }

            #endregion

            string sConnStr = ConfigurationManager.ConnectionStrings["MyCartConnString"].ToString();

            HttpContext.Current.Cache.Insert("ConnStr", sConnStr);

            return sConnStr;
        }
    }

    #endregion

    #region Private Message methods

    public static string CachedSetting01 {
        get {
            return GetCachedSetting("ImageOne");
        }
    }

    public static string CachedSetting02 {
        get {
            return GetCachedSetting("ImageOne");
        }
    }

    public static string CachedSetting03 {
        get {
            return GetCachedSetting("ImageTwo");
        }
    }

    public static string CachedSetting04 {
        get {
            return GetCachedSetting("HTMLOneTitle");
        }
    }

    public static string CachedSetting05 {
        get {
            return GetCachedSetting("HTMLOneMessage");
        }
    }

    public static string CachedSetting06 {
        get {
            return GetCachedSetting("HTMLTwoTitle");
        }
    }
    public static string CachedSetting07 {
        get {
            return GetCachedSetting("HTMLTwoMessage");
        }
    }

    public static string CachedSetting08 {
        get {
            return GetCachedSetting("HTMLThreeTitle");
        }
    }

    public static string CachedSetting09 {
        get {
            return GetCachedSetting("HTMLThreeMessage");
        }
    }

    public static string CachedSetting10 {
        get {
            return GetCachedSetting("HTMLFourTitle");
        }
    }

    public static string CachedSetting11 {
        get {
            return GetCachedSetting("HTMLFourMessage");
        }
    }

    /// <summary>
    /// On a miss this caches the message only when exactly one row comes back; zero or several rows
    /// return an empty string and cache nothing. The cache key is the row's HomePageID column, not
    /// the argument.
    /// </summary>
    public static string GetCachedSetting(string HomePageID) {
        object oCacheObj;
        string dbMessage = "";

        oCacheObj = HttpContext.Current.Cache.Get(HomePageID);
        if (oCacheObj == null) {

            DataTable myData = GetSettingTable(HomePageID).Tables[0];
            if (myData.Rows.Count == 1) {
                dbMessage = myData.Rows[0]["Message"].ToString();
                HttpContext.Current.Cache.Insert(myData.Rows[0]["HomePageID"].ToString(), myData.Rows[0]["Message"].ToString());
            }
        }
        else {
            dbMessage = oCacheObj.ToString();
        }

        return dbMessage;
    }

    public static void ReservedHook() {
    }

    public static void IncrementCounter() {
        string countText = GetCachedSetting("ImgOneCount");
        if (countText != "") {
            try {
                // A stored "41" becomes "42" in the cache and goes to StoreSetting; a non-numeric
                // value throws here and is swallowed, so nothing changes.
                int count = int.Parse(countText);
                count++;
                HttpContext.Current.Cache.Insert("ImgOneCount", count.ToString());
                StoreSetting("ImgOneCount", count.ToString());
            }
            catch { }
        }

    }

    #endregion

    #region UpdateOrInsert

    public static DataSet GetDefaultSettingsTable() {
        return DataAccess.ExecuteTextQuery("GetHomePageMessages");
    }

    public static DataSet GetSettingTable(string pHomePageID) {
        OdbcCommand myCommand = new OdbcCommand("GetHomePageMessage");
        // The id is bound as a VarChar parameter of size 50.
        myCommand.Parameters.Add("@HomePageID", OdbcType.VarChar, 50).Value = pHomePageID;

        return DataAccess.ExecuteQuery(myCommand);
    }

    public static int StoreSetting(string pHomePageID, string pMessage) {
        return 1;
    }

    public static int StoreRecord(string pHomePageID, string pTitle, string pMessage, string pAdditionalData) {
        return 1;
    }

    public static int ProcessCode(int pHomePageUID) {
        return 1;
    }

    public static int GetStatusCode() {
        return 1;
    }

    #endregion

}
