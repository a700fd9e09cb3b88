/*
 * Runs ODBC statements for the provider classes against the connection string from
 * AppSettingsProvider, and each call makes its own connection. Callers pass either a prepared
 * OdbcCommand with positional ? parameters (SelectCommand, ExecuteCommand and the adapter-based
 * InsertCommand and UpdateCommand) or raw SQL text (Select, and Update with its aliases). Every
 * catch hands an OdbcException to HandleException, which rethrows it, so a failed call never
 * returns its default result; other exception types pass straight through.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Odbc;

public class DataBaseManager
{
    /// <summary>
    /// Always rethrows, so the code after each catch below only runs when no OdbcException
    /// occurred.
    /// </summary>
    public static void HandleException(Exception e)
    {
        throw e;
    }

    public static DataSet SelectCommand(OdbcCommand cmd)
    {
        OdbcConnection conn = null;
        DataSet ds = new DataSet();
        try
        {
            // The command gets a new connection that is not opened here; Fill opens a closed
            // connection itself and closes it again when done.
            conn = new System.Data.Odbc.OdbcConnection(AppSettingsProvider.ConnectionString);
            cmd.Connection = conn;
            OdbcDataAdapter da = new OdbcDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(ds);
        }
        catch (OdbcException e)
        {
            HandleException(e);
        }
        return ds;
    }

    public static int InsertCommand(OdbcCommand cmd, DataSet ds)
    {
        OdbcConnection conn = null;
        int nRecords = 0;
        try
        {
            conn = new System.Data.Odbc.OdbcConnection(AppSettingsProvider.ConnectionString);
            cmd.Connection = conn;
            OdbcDataAdapter da = new OdbcDataAdapter();
            da.InsertCommand = cmd;
            // Update runs the insert command for each Added row of the DataSet and returns the
            // number of rows affected.
            nRecords = da.Update(ds);
        }
        catch (OdbcException e)
        {
            HandleException(e);
        }
        return nRecords;
    }

    public static int UpdateCommand(OdbcCommand cmd, DataSet ds)
    {
        OdbcConnection conn = null;
        int nRecords = 0;
        try
        {
            conn = new System.Data.Odbc.OdbcConnection(AppSettingsProvider.ConnectionString);
            cmd.Connection = conn;
            OdbcDataAdapter da = new OdbcDataAdapter();
            da.UpdateCommand = cmd;
            // Update sends each Modified row of the DataSet through this command and returns the
            // number of rows affected.
            nRecords = da.Update(ds);
        }
        catch (OdbcException e)
        {
            HandleException(e);
        }
        return nRecords;
    }

    public static int DeleteCommand(OdbcCommand cmd)
    {
        return ExecuteCommand(cmd);
    }

    /// <summary>
    /// The connection is closed in finally, so it is released even when an exception is rethrown.
    /// If the connection constructor throws, conn is still null when finally runs and is not closed.
    /// </summary>
    public static int ExecuteCommand(OdbcCommand cmd)
    {
        OdbcConnection conn = null;
        int nRecords = 0;
        try
        {
            conn = new OdbcConnection(AppSettingsProvider.ConnectionString);
            cmd.Connection = conn;
            conn.Open();
            // ExecuteNonQuery returns the number of rows the statement changed, for example 0 when
            // a DELETE matches nothing.
            nRecords = cmd.ExecuteNonQuery();

        }
        catch (OdbcException e)
        {
            HandleException(e);
        }
        finally
        {
            if (conn != null)
                conn.Close();
        }
        return nRecords;
    }

    public static DataSet Select(string commandStr)
    {
        OdbcConnection conn = null;
        DataSet ds = null;
        try
        {
            conn = new OdbcConnection(AppSettingsProvider.ConnectionString);

            // commandStr runs exactly as given, so any values it needs must already be part of the
            // SQL text.
            OdbcCommand cmd = new OdbcCommand(commandStr, conn);
            OdbcDataAdapter da = new OdbcDataAdapter(cmd);
            ds = new DataSet();
            da.Fill(ds);
        }
        catch (OdbcException e)
        {
            HandleException(e);
        }
        return ds;
    }

    /// <summary>
    /// Insert and Delete differ from Update only by name; all three run the text through
    /// ExecuteNonQuery.
    /// </summary>
    public static int Insert(string commandStr)
    {
        return Update(commandStr);
    }

    public static int Delete(string commandStr)
    {
        return Update(commandStr);
    }

    public static int Update(string commandStr)
    {
        OdbcConnection conn = null;
        int nRecords = 0;
        try
        {
            conn = new OdbcConnection(AppSettingsProvider.ConnectionString);
            OdbcCommand cmd = new OdbcCommand(commandStr, conn);
            conn.Open();
            nRecords = cmd.ExecuteNonQuery();
        }
        catch (OdbcException e)
        {
            HandleException(e);
        }
        finally
        {
            if (conn != null)
                conn.Close();
        }
        return nRecords;
    }
}
