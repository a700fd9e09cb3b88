/*
 * Reads and edits rows of the Topmenu table, each holding an ItemID, a MenuItem caption, a Link
 * and an IsActive flag, using parameterized commands through DataBaseManager.
 */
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
        // Returns only rows whose IsActive equals the argument, so passing false lists the hidden
        // items.
        OdbcCommand cmd = new OdbcCommand("SELECT * FROM Topmenu WHERE (IsActive = ? )");

        cmd.Parameters.Add("@IsActive", OdbcType.Bit).Value = IsActive;
        return DataBaseManager.SelectCommand(cmd);
    }

    public static DataSet GetTopMenuItems()
    {
        // Unlike the overload above, this returns active and inactive items together.
        return DataBaseManager.Select("SELECT * FROM Topmenu");
    }

    public static int DeleteMenuItem(int ItemID)
    {
        OdbcCommand cmd = new OdbcCommand("DELETE FROM Topmenu WHERE (ItemID = ? )");
        cmd.Parameters.Add("@ItemID", OdbcType.Int).Value = ItemID;
        return DataBaseManager.ExecuteCommand(cmd);
    }
    /// <summary>
    /// The new item starts inactive, with an empty link, until it is edited.
    /// </summary>
    public static int CreateMenuItem()
    {
        OdbcCommand cmd = new OdbcCommand("INSERT INTO Topmenu ( IsActive, MenuItem, Link ) VALUES ( ?, ?, ? )");
        cmd.Parameters.Add("@IsActive", OdbcType.Bit).Value = false;
        cmd.Parameters.Add("@MenuItem", OdbcType.VarChar, 50).Value = "New item";
        cmd.Parameters.Add("@Link", OdbcType.VarChar, 50).Value = "";
        return DataBaseManager.ExecuteCommand(cmd);
    }

    public static int UpdateMenuItem(int ItemID, string MenuItem, string Link, bool IsActive)
    {
        // Parameters are added in placeholder order, with ItemID last for the WHERE clause,
        // because ODBC binds them by position.
        OdbcCommand cmd = new OdbcCommand("UPDATE Topmenu SET MenuItem = ?, Link = ?, IsActive = ? WHERE (ItemID = ? )");
        cmd.Parameters.Add("@MenuItem", OdbcType.VarChar, 50).Value = MenuItem;
        cmd.Parameters.Add("@Link", OdbcType.VarChar, 50).Value = Link;
        cmd.Parameters.Add("@IsActive", OdbcType.Bit).Value = IsActive;
        cmd.Parameters.Add("@ItemID", OdbcType.Int).Value = ItemID;
        return DataBaseManager.ExecuteCommand(cmd);
    }
    
}
