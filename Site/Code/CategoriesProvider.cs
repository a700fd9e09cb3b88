using System;
using System.Data;
using System.Data.Odbc;

public class CategoriesProvider
{
    /// <summary>
    /// These stubs perform no database change and always return 1.
    /// </summary>
    public static int DeleteCategory(int CategoryID)
    {
        return 1;
    }
    public static int CreateCategory()
    {
        return 1;
    }
    public static int UpdateCategory(int CategoryID,string CategoryName, Boolean IsActive)
    {
        return 1;
    }
    public static DataSet GetCategories(int CategoryID)
    {
        // ODBC binds by position, so the single parameter fills the one ? marker.
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM Categories WHERE (CategoryID = ? )");
        myCommand.Parameters.Add("@CategoryID", OdbcType.Int).Value = CategoryID;
        return DataBaseManager.SelectCommand(myCommand);
    }
    public static DataSet GetCategories(Boolean IsActive)
    {
        // Only categories whose IsActive equals the given flag are returned, so passing false
        // lists inactive categories alone.
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM Categories WHERE (IsActive = ? )");
        myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = IsActive;
        return DataBaseManager.SelectCommand(myCommand);
    }
    public static DataSet GetCategories()
    {   
        // Returns every category, active or not.
        return DataBaseManager.Select("SELECT * FROM Categories");
    }
}
