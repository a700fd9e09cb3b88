using System;
using System.Data;
using System.Data.Odbc;

public class OrdersProvider
{
    public static int InsertOrderDetails(int OrderID, int ProductID, int Quantity)
    {
        return 1;
    }
    public static int UpdateOrder(int iOrderID, string sCardProcessed, string sOrderNumber)
    {
        return 1;
    }
    public static int InsertOrder(string Username, double TotalCost, double TotalWeight, int ShippingID, double TotalShipping, double OrderTotal, DateTime CheckOutDate, String OrderNumber, String CreditCardProcessed)
    {
        return 1;
    }
    public static int GetOrderID(string Username, DateTime CheckOutDate)
    {
        OdbcCommand queryCommand = new OdbcCommand("SELECT OrderID FROM [Orders] WHERE Username = ? AND CheckOutDate = ?");
        // ODBC binds parameters by position, not by name, so these Adds must stay in the order of
        // the ? marks.
        queryCommand.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = Username;
        queryCommand.Parameters.Add("@CheckOutDate", OdbcType.DateTime).Value = CheckOutDate;
        DataSet OrderID = DataBaseManager.SelectCommand(queryCommand);
        int iOrderID = 0;
        // Zero is returned both when no order matches and when several orders share this user and
        // checkout time.
        if (OrderID.Tables[0].Rows.Count == 1)
        {
            iOrderID = int.Parse(OrderID.Tables[0].Rows[0]["OrderID"].ToString());
        }
        return iOrderID;
    }
    public static DataSet GetOrderWithDetails(int iOrderID)
    {
        // Yields one row per line item with the order columns repeated; an order without line
        // items returns no rows.
        OdbcCommand queryCommand = new OdbcCommand("SELECT * FROM [Orders] INNER JOIN [OrderDetails] ON (OrderDetails.OrderID=Orders.OrderID) WHERE ( Orders.OrderID = ? ) ");
        queryCommand.Parameters.Add("@OrderID", OdbcType.Int).Value = iOrderID;
        return DataBaseManager.SelectCommand(queryCommand);
    }
    public static DataSet GetProductIDsFromAllOrders(string username, string CardProcessed)
    {
        // A product appears once per line item, so repeat purchases repeat its ID.
        OdbcCommand queryCommand = new OdbcCommand("SELECT ProductID FROM [Orders] INNER JOIN [OrderDetails] ON (OrderDetails.OrderID=Orders.OrderID) WHERE ( Orders.Username = ? AND Orders.CreditCardProcessed = ? ) ");
        queryCommand.Parameters.Add("@Username", OdbcType.Text, 50).Value = username;
        queryCommand.Parameters.Add("@CreditCardProcessed", OdbcType.Text, 5).Value = CardProcessed;
        return DataBaseManager.SelectCommand(queryCommand);
    }
}
