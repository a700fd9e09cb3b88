/*
 * Reads and writes shop orders and their detail lines in the Orders and OrderDetails tables,
 * running each ODBC command through DataBaseManager. Each method builds its SQL with positional ?
 * placeholders and adds parameters in that same order, since ODBC binds by position and the @
 * names are not used for matching. InsertOrder writes the order row and then looks up its new id
 * with GetOrderID. Detail rows need that id from InsertOrder.
 */
using System;
using System.Data;
using System.Data.Odbc;

public class OrdersProvider
{
    public OrdersProvider()
    {
    }
    public static int InsertOrderDetails(int OrderID, int ProductID, int Quantity)
    {
        OdbcCommand cmd = new OdbcCommand("INSERT INTO [OrderDetails] ( OrderID, ProductID, Quantity ) VALUES ( ?, ?, ? )");
        cmd.Parameters.Add("@OrderID", OdbcType.Int).Value = OrderID;
        cmd.Parameters.Add("@ProductID", OdbcType.Int).Value = ProductID;
        cmd.Parameters.Add("@Quantity", OdbcType.Int).Value = Quantity;
        return DataBaseManager.ExecuteCommand(cmd);
    }
    public static int UpdateOrder(int iOrderID, string sCardProcessed, string sOrderNumber)
    {
        OdbcCommand cmd = new OdbcCommand("UPDATE [Orders] SET CreditCardProcessed = ?, OrderNumber = ? WHERE OrderID = ?");
        cmd.Parameters.Add("@CreditCardProcessed", OdbcType.VarChar, 2).Value = sCardProcessed;
        cmd.Parameters.Add("@OrderNumber", OdbcType.VarChar, 50).Value = sOrderNumber;
        // OrderID is added last because its placeholder sits in the WHERE clause, after the two
        // SET values.
        cmd.Parameters.Add("@OrderID", OdbcType.Int).Value = iOrderID;
        return DataBaseManager.ExecuteCommand(cmd);
    }
    /// <summary>
    /// Returns the new order's id (found by user and check-out date), or 0 when nothing was written.
    /// </summary>
    public static int InsertOrder(string Username, double TotalCost, double TotalWeight, int ShippingID, double TotalShipping, double OrderTotal, DateTime CheckOutDate, String OrderNumber, String CreditCardProcessed)
    {
        OdbcCommand cmd = new OdbcCommand("INSERT INTO [Orders] ( Username, TotalCost, TotalWeight, ShippingID, TotalShipping, OrderTotal, CheckOutDate, OrderNumber, CreditCardProcessed ) " +
                                            "VALUES ( ?, ?, ?, ?, ?, ?, ?, ?, ? )");
        cmd.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = Username;
        cmd.Parameters.Add("@TotalCost", OdbcType.Double).Value = TotalCost;
        cmd.Parameters.Add("@TotalWeight", OdbcType.Double).Value = TotalWeight;
        cmd.Parameters.Add("@ShippingID", OdbcType.Int).Value = ShippingID;
        cmd.Parameters.Add("@TotalShipping", OdbcType.Double).Value = TotalShipping;
        cmd.Parameters.Add("@OrderTotal", OdbcType.Double).Value = OrderTotal;
        cmd.Parameters.Add("@CheckOutDate", OdbcType.DateTime).Value = CheckOutDate;
        cmd.Parameters.Add("@OrderNumber", OdbcType.VarChar, 50).Value = OrderNumber;
        cmd.Parameters.Add("@CreditCardProcessed", OdbcType.VarChar, 2).Value = CreditCardProcessed;
        // Any result other than 1 counts as not written, so 0 is returned and no id lookup is
        // made.
        if (DataBaseManager.ExecuteCommand(cmd) != 1)
        {
            return 0;
        }
        // The id is found by user and check-out date. If one user has two orders with the same
        // CheckOutDate, GetOrderID finds two rows and this returns 0.
        return GetOrderID(Username, CheckOutDate);
    }
    public static int GetOrderID(string Username, DateTime CheckOutDate)
    {
        OdbcCommand queryCommand = new OdbcCommand("SELECT OrderID FROM [Orders] WHERE Username = ? AND CheckOutDate = ?");
        queryCommand.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = Username;
        queryCommand.Parameters.Add("@CheckOutDate", OdbcType.DateTime).Value = CheckOutDate;
        DataSet orders = DataBaseManager.SelectCommand(queryCommand);
        int iOrderID = 0;
        // Only a single matching row gives an id. No rows or several rows leave 0, the same value
        // InsertOrder returns for a failed insert.
        if (orders.Tables[0].Rows.Count == 1)
        {
            // The column value is read through its text form and parsed as an int.
            iOrderID = int.Parse(orders.Tables[0].Rows[0]["OrderID"].ToString());
        }
        return iOrderID;
    }
    public static DataSet GetOrderWithDetails(int iOrderID)
    {
        // The inner join gives one row per detail line, each carrying the order's columns. An
        // order with no detail rows returns an empty table.
        OdbcCommand queryCommand = new OdbcCommand("SELECT * FROM [Orders] INNER JOIN [OrderDetails] ON (OrderDetails.OrderID=Orders.OrderID) WHERE ( Orders.OrderID = ? ) ");
        queryCommand.Parameters.Add("@OrderID", OdbcType.Int).Value = iOrderID;
        return DataBaseManager.SelectCommand(queryCommand);
    }
    public static DataSet GetProductIDsFromAllOrders(string username, string CardProcessed)
    {
        // A product found in several matching orders appears once per detail line, not once
        // overall.
        OdbcCommand queryCommand = new OdbcCommand("SELECT ProductID FROM [Orders] INNER JOIN [OrderDetails] ON (OrderDetails.OrderID=Orders.OrderID) WHERE ( Orders.Username = ? AND Orders.CreditCardProcessed = ? ) ");
        queryCommand.Parameters.Add("@Username", OdbcType.Text, 50).Value = username;
        queryCommand.Parameters.Add("@CreditCardProcessed", OdbcType.Text, 5).Value = CardProcessed;
        return DataBaseManager.SelectCommand(queryCommand);
    }
}
