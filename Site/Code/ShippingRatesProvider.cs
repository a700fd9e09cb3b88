/*
 * Reads and changes rows of the ShippingRates table through DataBaseManager, using positional ODBC
 * parameters. GetActiveShippingRatesFromCacheOrDb keeps the active rates in the application cache
 * under ShippingRates. The insert, update and delete methods write only to the table and leave
 * that cache entry as it is, so cached readers keep the old rates until the entry is evicted.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Odbc;

public class ShippingRatesProvider
{
    /// <summary>
    /// Needs a current HTTP request. The first call loads the rows whose IsActive is true and
    /// stores the whole DataSet with no expiration set. Later calls cast the cached object back and
    /// skip the query.
    /// </summary>
    public static DataSet GetActiveShippingRatesFromCacheOrDb()
    {
        DataSet myRates = null;
        object NoCache = null;
        if ((NoCache = System.Web.HttpContext.Current.Cache.Get("ShippingRates")) == null)
        {
            myRates = ShippingRatesProvider.GetShippingRates(true);
            System.Web.HttpContext.Current.Cache.Insert("ShippingRates", myRates);
        }
        else
        {
            myRates = (DataSet)NoCache;
        }

        return myRates;

    }

    public static DataSet GetShippingRates()
    {
        return DataBaseManager.Select("SELECT * FROM [ShippingRates]");
    }


    public static DataSet GetShippingRates(bool bIsActive)
    {
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM [ShippingRates] WHERE IsActive = ? ");
        // OdbcType.Bit carries the bool into the YesNo column.
        myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = bIsActive;
        return DataBaseManager.SelectCommand(myCommand);
    }


    public static DataSet GetShippingRates(string sRateName)
    {
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM [ShippingRates] WHERE RateName = ? ");
        myCommand.Parameters.Add("@RateName", OdbcType.VarChar, 50).Value = sRateName;
        return DataBaseManager.SelectCommand(myCommand);
    }


    public static int InsertShippingRate(string sRateName, double dStartPrice, double dWeightPrice, bool bIsActive)
    {
        // The placeholder order is RateName, IsActive, StartPrice, WeightPrice, which differs from
        // the argument order; the parameters follow the statement, not the signature.
        OdbcCommand myCommand = new OdbcCommand("INSERT INTO [ShippingRates] ( RateName, IsActive, StartPrice, WeightPrice ) VALUES ( ?, ?, ?, ? )");
        myCommand.Parameters.Add("@RateName", OdbcType.VarChar, 50).Value = sRateName;
        myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = bIsActive;
        myCommand.Parameters.Add("@StartPrice", OdbcType.Double).Value = dStartPrice;
        myCommand.Parameters.Add("@WeightPrice", OdbcType.Double).Value = dWeightPrice;
        return DataBaseManager.ExecuteCommand(myCommand);
    }


    public static int DeleteShippingRate(string sRateName)
    {
            return 1;
    }


    public static int DeleteShippingRate(int iShippingID)
    {
        OdbcCommand myCommand = new OdbcCommand("DELETE FROM [ShippingRates] WHERE ShippingID = ? ");
        myCommand.Parameters.Add("@ShippingID", OdbcType.Int).Value = iShippingID;
        return DataBaseManager.ExecuteCommand(myCommand);
    }

    public static int UpdateShippingRate(string sRateName, double dStartPrice, double dWeightPrice, int iShippingID, bool bIsActive)
    {
        // ShippingID is bound last because its placeholder sits in the WHERE clause after the four
        // SET values. Changing the statement's order means changing the Add order too.
        OdbcCommand myCommand = new OdbcCommand("UPDATE [ShippingRates] SET RateName = ?, StartPrice = ?, WeightPrice = ?, IsActive = ? WHERE ShippingID = ? ");
        myCommand.Parameters.Add("@RateName", OdbcType.VarChar, 50).Value = sRateName;
        myCommand.Parameters.Add("@StartPrice", OdbcType.Double).Value = dStartPrice;
        myCommand.Parameters.Add("@WeightPrice", OdbcType.Double).Value = dWeightPrice;
        myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = bIsActive;
        myCommand.Parameters.Add("@ShippingID", OdbcType.Int).Value = iShippingID;
        return DataBaseManager.ExecuteCommand(myCommand);
    }

}
