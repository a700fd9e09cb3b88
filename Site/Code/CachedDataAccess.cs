/*
 * Reads cart settings as DataSets through ODBC stored procedure calls handed to DataAccess. It
 * keeps the active rows in the ASP.NET application cache under the key "cartSettings", so later
 * requests reuse them without another query.
 */
using System.Data;
using System.Data.Odbc;
using System.Web;
using System.Net.Mail;


public class CachedDataAccess
{
	#region GetCachedDataSet()
	
	public static DataSet GetCachedDataSet()
	{
		DataSet ds = null;
		object objCache = null;
		
		// On a miss the active settings are loaded and inserted with no expiration given, so the
		// copy stays until the cache itself drops it. The Get result is held in objCache so that a
		// hit needs no second lookup.
		if ((objCache = HttpContext.Current.Cache.Get("cartSettings")) == null)
		{
			ds = LoadDataSetByFlag(true);
			HttpContext.Current.Cache.Insert("cartSettings", ds);
		}
		else
		{
			ds = (DataSet)objCache;
		}

		return ds;
	}
	
	public static DataSet LoadDataSet()
	{
		return DataAccess.ExecuteTextQuery("cartSettings");
	}
	
	public static DataSet LoadDataSetByFlag(bool bActive)
	{
		OdbcCommand myCommand = new OdbcCommand("{CALL `usp_cartSettings_List`(?)}");
		// The bit value fills the only ? placeholder in the ODBC call escape.
		myCommand.Parameters.Add("param_Active", OdbcType.Bit).Value = bActive;
		return DataAccess.ExecuteQuery(myCommand);
	}
	
	public static DataSet LoadDataSetByName(string param_cartSettings)
	{
		OdbcCommand myCommand = new OdbcCommand("{CALL `usp_cartSettings_Get`(?)}");
		myCommand.Parameters.Add("param_settings_id", OdbcType.VarChar, 50).Value = param_cartSettings;
		return DataAccess.ExecuteQuery(myCommand);
	}
	
	#endregion
	
	#region ValidateInput()
	
	public static int ValidateInput(string param_settings_id, double param_sortOrder, double param_secUserGroup, bool param_Active)
	{
		return 1;
	}
	
	#endregion
	
	#region GetStatusCode...
	
	public static int GetStatusCode(string param_settings_id)
	{
		return 1;
	}
	
	public static int GetStatusCodeByValue(int param_settings_record)
	{
		return 1;
	}
	#endregion
	
	#region EvaluateRate()
	
	public static int EvaluateRate(string param_settings_id, double param_sortOrder, double param_secUserGroup, int param_settings_record, bool param_Active)
	{
		return 1;
	}
	
	#endregion
}
