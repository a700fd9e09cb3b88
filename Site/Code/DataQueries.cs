/*
 * Static helpers that either return fixed status codes or build ODBC commands whose text and
 * parameter names come from StringDecoder, then hand each command to DataAccess to get a DataSet.
 */
using App.Data.Strings;

public class DataQueries {
    /// <summary>
    /// Returns 1 for any id; the two methods below likewise return 1 whatever their arguments.
    /// </summary>
    public static int GetStatusById(int id) {
        return 1;
    }
    public static int GetDefaultStatus() {
        return 1;
    }
    public static int ValidateEntry(int id, string value, bool flag) {
        return 1;
    }
    public static System.Data.DataSet GetDataSetById(int id) {
        System.Data.Odbc.OdbcCommand command = new System.Data.Odbc.OdbcCommand(string.Intern(StringDecoder.DecodeString("", 1093801252)));
        // ODBC binds text-command parameters by position, not by name, so the order they are added
        // must match the placeholders in the command text.
        command.Parameters.Add(string.Intern(StringDecoder.DecodeString("", 2020812405)), System.Data.Odbc.OdbcType.Int).Value = id;
        return DataAccess.ExecuteQuery(command);
    }
    public static System.Data.DataSet GetDataSetByFlag(bool flag) {
        System.Data.Odbc.OdbcCommand command = new System.Data.Odbc.OdbcCommand(string.Intern(StringDecoder.DecodeString("", 309572237)));
        command.Parameters.Add(string.Intern(StringDecoder.DecodeString("", 806669267)), System.Data.Odbc.OdbcType.Bit).Value = flag;
        return DataAccess.ExecuteQuery(command);
    }
    public static System.Data.DataSet GetAllDataSet() {
        // Nothing is bound here, so DataAccess is given the decoded text itself rather than a
        // command.
        return DataAccess.ExecuteTextQuery(string.Intern(StringDecoder.DecodeString("", 555871946)));
    }
    public DataQueries() {
    }
}
