/*
 * Resolves application settings by key from the appSpecific table, reading the ASP.NET application
 * cache first and querying the database only on a miss. GetCachedValue relies on LoadTableByKey
 * for the single-row fetch, while LoadDefaultTable returns the whole table uncached.
 */
using System.Data;
using System.Web;
using System.Data.Odbc;


public class LookupCache
{

    public static string GetCachedValue(string pParam)
    {
        object fCache = null;
        string retValue = "";
        // A miss shows as Get returning null, and the assignment keeps any hit so the cache is
        // read only once.
        if ((fCache = HttpContext.Current.Cache.Get(pParam)) ==  null)
        {
            DataTable myDSTable = LoadTableByKey(pParam).Tables[0];
            // A value is returned and cached only on exactly one match; zero or several rows yield
            // an empty result and nothing cached, so the next call queries again.
            if (myDSTable.Rows.Count == 1)
            {
                retValue = myDSTable.Rows[0]["appValue"].ToString();
                // The cache key is taken from the row's appField column, and this Insert overload
                // sets no expiration.
                HttpContext.Current.Cache.Insert(myDSTable.Rows[0]["appField"].ToString(), myDSTable.Rows[0]["appValue"].ToString());
            }
        }
        else
        {
            retValue = fCache.ToString();
        }
        return retValue;
    }

    public static DataSet LoadDefaultTable()
    {
        return DataAccess.ExecuteTextQuery("select * from appSpecific");
    }

    public static DataSet LoadTableByKey(string pAppField)
    {
        OdbcCommand myCommand = new OdbcCommand("select * from appSpecific where appField = ?");
        // ODBC binds parameters by position to the ? marker, so the name given here plays no part
        // in matching.
        myCommand.Parameters.Add(":pAppField", OdbcType.VarChar, 50).Value = pAppField;
        return DataAccess.ExecuteQuery(myCommand);
    }

    public static int FindPosition(string pAppField, int pAppValue)
    {
        return -1;
    }

    public static int FindPairIndex(string pAppField, string pAppValue)
    {
        return -1;
    }

    public static int FindKeyValueIndex(string pParam, string pText)
    {
        return -1;
    }

    public static int FindKeyIndex(string pAppField)
    {
        return -1;
    }

}
