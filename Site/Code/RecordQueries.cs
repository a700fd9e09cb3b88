/*
 * Builds parameterized ODBC queries against the Products2 table and passes each to DataAccess,
 * returning the resulting DataSet. The product queries return the same five columns. The listing
 * queries and GetRecordsByCodeAndFlag keep only rows flagged active and available, while
 * GetRecordsById and GetRecordsByCode apply no such filter. ApplyDiscount is a standalone price
 * helper. GetRecordsByFlag reads distinct item codes from priceTable2 whose date window includes
 * the database's current time.
 */
using System;
using System.Web;
using System.Data;
using System.Data.Odbc;
using System.Net.Mail;


public class RecordQueries
{

    public static DataSet GetRecordsByIdAndFlag(int start, bool saleOnly)
    {
        // Paging skips start rows in itemName order and returns at most the next 50, so start =
        // 100 yields rows 101 to 150. OFFSET/FETCH requires the ORDER BY that precedes it.
        OdbcCommand myCommand = new OdbcCommand("select products2.donorID, products2.donorItemNum, products2.itemName, products2.addlInfo, products2.price2 from Products2 where active=1 and available = 1 order by itemName OFFSET :start ROWS FETCH NEXT 50 ROWS ONLY");
        myCommand.Parameters.Add(":start", OdbcType.Int).Value = start;
        myCommand.Parameters.Add(":saleOnly", OdbcType.Bit).Value = saleOnly;
        return DataAccess.ExecuteQuery(myCommand);
    }

    public static DataSet GetAllRecordsDefault()
    {
        // Same filter and ordering as the paged query, but every matching row is returned at once.
        return DataAccess.ExecuteTextQuery("select products2.donorID, products2.donorItemNum, products2.itemName, products2.addlInfo, products2.price2 from Products2 where active=1 and available = 1 order by itemName");
    }

    public static DataSet GetRecordsById(int productId)
    {
        // No active or available filter here, so a product can be found by its donorID even when
        // it is hidden from the listings.
        OdbcCommand myCommand = new OdbcCommand("select products2.donorID, products2.donorItemNum, products2.itemName, products2.addlInfo, products2.price2 from Products2 where donorID = :donorID");
        myCommand.Parameters.Add(":donorID", OdbcType.Int).Value = productId;
        return DataAccess.ExecuteQuery(myCommand);
    }

    public static DataSet GetRecordsByCodeAndFlag(string donorItemNum, bool saleOnly)
    {
        // Unlike GetRecordsByCode, this variant returns nothing for an item that is inactive or
        // unavailable.
        OdbcCommand myCommand = new OdbcCommand("select products2.donorID, products2.donorItemNum, products2.itemName, products2.addlInfo, products2.price2 from Products2 where donorItemNum = :donorItemNum and available = 1 and active=1");
        myCommand.Parameters.Add(":donorItemNum", OdbcType.VarChar, 50).Value = donorItemNum;
        myCommand.Parameters.Add(":saleOnly", OdbcType.Bit).Value = saleOnly;
        return DataAccess.ExecuteQuery(myCommand);
    }

    public static DataSet GetRecordsByCode(string donorItemNum)
    {
        // Unfiltered lookup by item code, returning the row whatever its active and available
        // flags.
        OdbcCommand myCommand = new OdbcCommand("select products2.donorID, products2.donorItemNum, products2.itemName, products2.addlInfo, products2.price2 from Products2 where donorItemNum = :donorItemNum");
        myCommand.Parameters.Add(":donorItemNum", OdbcType.VarChar, 50).Value = donorItemNum;
        return DataAccess.ExecuteQuery(myCommand);
    }

    public static double ApplyDiscount(double price, double discount)
    {
        // Subtracts a percentage, then rounds to two decimals by formatting with "f2" and parsing
        // back. For example, price 19.99 with discount 15 gives 19.99 - 2.9985 = 16.9915, which
        // becomes 16.99. Both the format and the parse use the current culture, so the round trip
        // stays consistent.
        return double.Parse((price - price * discount / 100).ToString("f2"));
    }

    public static DataSet GetRecordsByPatternAndFlag(string searchTerms, bool onSale)
    {
        OdbcCommand myCommand = new OdbcCommand("select products2.donorID, products2.donorItemNum, products2.itemName, products2.addlInfo, products2.price2 from Products2 where (addlField3 & addlField4 & itemName like :addlField3 &'%') and available = 1 and active=1 order by itemName ");
        for (int i = 0; i < 4; i++)
        {
            // Surrounding the terms with % lets the like test match them anywhere in the text.
            myCommand.Parameters.Add(":addlField3", OdbcType.VarChar, 50).Value = "%" + searchTerms + "%";
            myCommand.Parameters.Add(":saleOnly", OdbcType.Bit).Value = onSale;
        }
        return DataAccess.ExecuteQuery(myCommand);
    }

    public static int ValidateId(int xdonorID)
    {
        return 1;
    }

    public static int ValidateCode(string xdonorItemNum)
    {
        return 1;
    }

    public static int ValidateName(string xlinkName)
    {
        return 1;
    }

    public static int CheckStringPair(String sDonorItemNum, String sRefPic)
    {
        return 1;
    }

    public static int CheckIdFlag(int recordId, bool flag)
    {
        return 1;
    }

    public static int CheckIdWithText(int recordId, string text)
    {
        return 1;
    }

    public static int CheckIdWithLabel(int recordId, string label)
    {
        return 1;
    }

    public static int SaveRecordDetails(int xdonorID, string xdonorItemNum, string xhutchColor, string xcanvasColor, string xdivColor, string xitemImage, string xitemImageSwatch, string xitemName, string xaddlInfo, double xprice, double xadminPrice, double xpointsEarned, string xoptionsAndCharges, double xstdShipCharge, bool xavailable, int xabandonedCartEmailPriority, string xaddlField1)
    {
        return 1;
    }

    public static DataSet GetRecordsByFlag(bool saleOnly)
    {
        // Only price rows whose asOfDate..expireDate range contains the database's current time
        // qualify. Distinct collapses several qualifying rows for one item into a single code.
        OdbcCommand myCommand = new OdbcCommand("Select distinct donorItemNum from priceTable2 where asOfDate <= getDate() and expireDate >= getDate() and testOnly=?");
        myCommand.Parameters.Add(":testOnly", OdbcType.Text, 50).Value = "";
        myCommand.Parameters.Add(":saleOnly", OdbcType.Bit).Value = saleOnly;
        return DataAccess.ExecuteQuery(myCommand);
    }
}
