/*
 * Runs create, read, update and delete statements on the Categories table: each method builds a
 * parameterised ODBC command and hands it to DataBaseManager, which returns either a row count or
 * a DataSet.
 */
using System;
using System.Data;
using System.Data.Odbc;

public class CategoriesProvider
{
    /// <summary>
    /// Create, update and delete return the number of rows written. A new category starts
    /// inactive, so it shows in the menu only once it is ticked active.
    /// </summary>
    public static int DeleteCategory(int CategoryID)
    {
        // Products keep their CategoryName after this delete;
        // ProductsProvider.DeleteProduct(string) is what blanks it on them.
        OdbcCommand myCommand = new OdbcCommand("DELETE FROM Categories WHERE (CategoryID = ? )");
        myCommand.Parameters.Add("@CategoryID", OdbcType.Int).Value = CategoryID;
        return DataBaseManager.ExecuteCommand(myCommand);
    }
    public static int CreateCategory()
    {
        // No CategoryID is supplied, so the table assigns it, and the returned count does not
        // reveal the new ID.
        OdbcCommand myCommand = new OdbcCommand("INSERT INTO Categories ( IsActive, CategoryName ) VALUES ( ?, ? )");
        myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = false;
        myCommand.Parameters.Add("@CategoryName", OdbcType.VarChar, 50).Value = "New category";
        return DataBaseManager.ExecuteCommand(myCommand);
    }
    public static int UpdateCategory(int CategoryID,string CategoryName, Boolean IsActive)
    {
        // ODBC binds each ? by position, not by parameter name, so the parameters are added in
        // placeholder order: name, flag, then the ID in the WHERE clause. Renaming a category does
        // not rename its products; ProductsProvider.UpdateProduct(string, string) moves them.
        OdbcCommand myCommand = new OdbcCommand("UPDATE Categories SET CategoryName = ?, IsActive = ? WHERE (CategoryID = ? )");
        myCommand.Parameters.Add("@CategoryName", OdbcType.VarChar, 50).Value = CategoryName;
        myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = IsActive;
        myCommand.Parameters.Add("@CategoryID", OdbcType.Int).Value = CategoryID;
        return DataBaseManager.ExecuteCommand(myCommand);
    }
    public static DataSet GetCategories(int CategoryID)
    {
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM Categories WHERE (CategoryID = ? )");
        myCommand.Parameters.Add("@CategoryID", OdbcType.Int).Value = CategoryID;
        return DataBaseManager.SelectCommand(myCommand);
    }
    public static DataSet GetCategories(Boolean IsActive)
    {
        // Passing false lists the hidden categories, which include freshly created ones.
        OdbcCommand myCommand = new OdbcCommand("SELECT * FROM Categories WHERE (IsActive = ? )");
        myCommand.Parameters.Add("@IsActive", OdbcType.Bit).Value = IsActive;
        return DataBaseManager.SelectCommand(myCommand);
    }
    public static DataSet GetCategories()
    {   
        return DataBaseManager.Select("SELECT * FROM Categories");
    }
}
