/*
 * Runs ODBC queries and commands using AppConfig's connection string, with a new connection for
 * each call. Query methods fill a new DataSet through an OdbcDataAdapter, which opens and closes
 * the connection itself. Non-query methods open the connection explicitly and close it in finally.
 * Each catch handles only OdbcException and passes it to Rethrow, which throws the same object
 * again; any other exception propagates unchanged.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Web;

public class DataAccess {
    public static void Rethrow(Exception appException) {
        // Control never returns from here to the catch block that called it.
        throw appException;
    }

    public static DataSet ExecuteQuery(OdbcCommand InputOdbcCommand) {
        OdbcConnection myConnection = null;
        DataSet myDataSet = new DataSet();
        try {
            myConnection = new OdbcConnection(AppConfig.ConnectionString);
            InputOdbcCommand.Connection = myConnection;
            OdbcDataAdapter myDataAdapter = new OdbcDataAdapter();
            myDataAdapter.SelectCommand = InputOdbcCommand;
            // Fill opens the closed connection and closes it again afterwards, so no explicit Open
            // or Close is needed.
            myDataAdapter.Fill(myDataSet);
        }
        catch (OdbcException appexp) {
            Rethrow(appexp);
        }
        return myDataSet;
    }

    public static int InsertRows(OdbcCommand InputOdbcCommand, DataSet InputDataSet) {
        OdbcConnection myConnection = null;
        int rowsEffected = 0;
        try {
            myConnection = new OdbcConnection(AppConfig.ConnectionString);
            InputOdbcCommand.Connection = myConnection;
            OdbcDataAdapter myDataAdapter = new OdbcDataAdapter();
            myDataAdapter.InsertCommand = InputOdbcCommand;
            // Update(DataSet) works on the default-named table; with only InsertCommand set, rows
            // that need an update or delete command make it throw.
            rowsEffected = myDataAdapter.Update(InputDataSet);
        }
        catch (OdbcException appexp) {
            Rethrow(appexp);
        }
        return rowsEffected;
    }

    public static int UpdateRows(OdbcCommand InputOdbcCommand, DataSet InputDataSet) {
        OdbcConnection myConnection = null;
        int rowsEffected = 0;
        try {
            myConnection = new OdbcConnection(AppConfig.ConnectionString);
            InputOdbcCommand.Connection = myConnection;
            OdbcDataAdapter myDataAdapter = new OdbcDataAdapter();
            myDataAdapter.UpdateCommand = InputOdbcCommand;
            rowsEffected = myDataAdapter.Update(InputDataSet);
        }
        catch (OdbcException appexp) {
            Rethrow(appexp);
        }
        return rowsEffected;
    }

    public static int ExecuteCommand(OdbcCommand InputOdbcCommand) {
        return RunNonQuery(InputOdbcCommand);
    }

    public static int RunNonQuery(OdbcCommand InputOdbcCommand) {
        OdbcConnection myConnection = null;
        int rowsEffected = 0;
        try {
            myConnection = new OdbcConnection(AppConfig.ConnectionString);
            InputOdbcCommand.Connection = myConnection;
            // ExecuteNonQuery needs an open connection, unlike the adapter methods; finally closes
            // it on success and failure alike.
            myConnection.Open();
            rowsEffected = InputOdbcCommand.ExecuteNonQuery();
        }
        catch (OdbcException appexp) {
            Rethrow(appexp);
        }
        finally {
            if (myConnection != null)
                myConnection.Close();
        }
        return rowsEffected;
    }

    public static DataSet ExecuteTextQuery(string InputSQLString) {
        OdbcConnection myConnection = null;
        DataSet myDataSet = null;
        try {
            myConnection = new OdbcConnection(AppConfig.ConnectionString);
            OdbcCommand myCommand = new OdbcCommand(InputSQLString, myConnection);
            OdbcDataAdapter myDataAdapter = new OdbcDataAdapter(myCommand);
            myDataSet = new DataSet();
            myDataAdapter.Fill(myDataSet);
        }
        catch (OdbcException appexp) {
            Rethrow(appexp);
        }
        // Reached only when Fill succeeded, because Rethrow always throws, so the result is not
        // null here.
        return myDataSet;
    }

    public static int ExecuteSqlStatement(string InputSQLString) {
        // This and ExecuteSqlStatementAlias both forward unchanged to ExecuteSqlNonQuery.
        return ExecuteSqlNonQuery(InputSQLString);
    }

    public static int ExecuteSqlStatementAlias(string InputSQLString) {
        return ExecuteSqlNonQuery(InputSQLString);
    }

    public static int ExecuteSqlNonQuery(string InputSQLString) {
        OdbcConnection myConnection = null;
        int rowsEffected = 0;
        try {
            myConnection = new OdbcConnection(AppConfig.ConnectionString);
            OdbcCommand myCommand = new OdbcCommand(InputSQLString, myConnection);
            myConnection.Open();
            rowsEffected = myCommand.ExecuteNonQuery();
        }
        catch (OdbcException appexp) {
            Rethrow(appexp);
        }
        finally {
            if (myConnection != null)
                myConnection.Close();
        }
        return rowsEffected;
    }
}
