/*
 * Runs location queries through DataAccess: QueryByFlag binds a ShowAll bit parameter, and
 * QueryAll runs the same command text without one.
 */
using System.Data;
using System.Data.Odbc;

public class MiscQueries {
    public MiscQueries() {
    }

    public static DataSet QueryByFlag(bool ShowAll) {
        OdbcCommand myCommand = new OdbcCommand("GetLocations");
        // ODBC binds parameters by position, not by the @ShowAll name.
        myCommand.Parameters.Add("@ShowAll", OdbcType.Bit).Value = ShowAll;
        return DataAccess.ExecuteQuery(myCommand);
    }

    public static DataSet QueryAll() {
        return DataAccess.ExecuteTextQuery("GetLocations");
    }

    public static int RemoveItem(int iItemLocationID) {
        return 1;
    }

    public static int ResetItems() {
        return 1;
    }

    public static int SaveItem(int iItemLocationID, string sItemDescription, string sSearchTag, bool bIsActive) {
        return 1;
    }
}
