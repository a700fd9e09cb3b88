using System;
using System.Data;
using System.Data.Odbc;

public class OrdersProvider {
    public OrdersProvider() {
    }

    public static int InsertOrderDetails(int OrderID, int ProductID, int Quantity) {
        return 1;
    }

    public static int UpdateOrder(int iOrderID, string sCardProcessed, string sOrderNumber) {
        return 1;
    }

    public static int InsertOrder(string Username, double TotalCost, double TotalWeight, int ShippingID, double TotalShipping, double OrderTotal, DateTime CheckOutDate, string OrderNumber, string CreditCardProcessed) {
        return 1;
    }

    public static int GetOrderID(string Username, DateTime CheckOutDate) {
        OdbcCommand myCommand = new OdbcCommand("GetOrderID");
        myCommand.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = Username;
        myCommand.Parameters.Add("@CheckOutDate", OdbcType.DateTime).Value = CheckOutDate;
        DataSet myData = DataAccess.ExecuteQuery(myCommand);
        int returnValue = 0;
        if (myData.Tables[0].Rows.Count == 1) {
            //Note: Currently there's no check when the query returns more than 1
            returnValue = int.Parse(myData.Tables[0].Rows[0]["OrderID"].ToString());
        }
        return returnValue;
    }

    public static DataSet GetOrderWithDetails(int iOrderID) {
        OdbcCommand myCommand = new OdbcCommand("GetOrderWithDetails");
        myCommand.Parameters.Add("@OrderID", OdbcType.Int).Value = iOrderID;

        return DataAccess.ExecuteQuery(myCommand);
    }

    public static DataSet GetProductIDsFromAllOrders(string username, string CardProcessed) {
        OdbcCommand myCommand = new OdbcCommand("GetProductIDsFromAllOrders");
        myCommand.Parameters.Add("@username", OdbcType.Text, 50).Value = username;
        myCommand.Parameters.Add("@CardProcessed", OdbcType.Text, 5).Value = CardProcessed;
        return DataAccess.ExecuteQuery(myCommand);
    }
}
