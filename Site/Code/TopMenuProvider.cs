using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Odbc;

public class TopMenuProvider
{
    public static DataSet GetTopMenuItems(bool IsActive)
    {
        // The ODBC driver binds "?" placeholders by position, not by name, so the parameter name
        // is only a label.
        OdbcCommand cmd = new OdbcCommand("SELECT * FROM Topmenu WHERE (IsActive = ? )");

        cmd.Parameters.Add("@IsActive", OdbcType.Bit).Value = IsActive;
        return DataBaseManager.SelectCommand(cmd);
    }

    /// <summary>
    /// Returns every menu entry, active or not.
    /// </summary>
    public static DataSet GetTopMenuItems()
    {
        return DataBaseManager.Select("SELECT * FROM Topmenu");
    }

    public static int DeleteMenuItem(int ItemID)
    {
        return 1;
    }
    public static int CreateMenuItem()
    {
        return 1;
    }

    public static int UpdateMenuItem(int ItemID, string MenuItem, string Link, bool IsActive)
    {
        
        return 1;
    }
    
}
