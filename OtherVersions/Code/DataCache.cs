#region Using Directives

using System;
using System.Collections.Generic;
using System.Web.Caching;
using System.Web;
using System.Data;

#endregion

using System.Data.Odbc;

public class DataCache
{
    #region Public Methods

    /// <summary>
    /// Removes objects from cache based on cacheKey.
    /// </summary>
    public static void RemoveObjectFromCache(string cacheKey)
    {
        HttpContext.Current.Cache.Remove(AppConfig.APPNAMESPACE + cacheKey);
    }

    public static string[] GetSubtotalOfCart(DataSet cartItems)
    {
        string[] ret = new string[2] { "", "" };
        if (cartItems.Tables[0].Rows.Count > 0)
        {
            int qty = 0;
            double subtotalAfterDscnt = 0;
            double subtotal = 0;
            double totalAfterDscnt = 0;
            double total = 0;

            for (int i = 0; i < cartItems.Tables[0].Rows.Count; i++)
            {
                qty = (int)cartItems.Tables[0].Rows[i][SiteQuery.TB_SHOPPING_CART_ITEM_QTY];

                double price = 0;
                if ((price = (double)cartItems.Tables[0].Rows[i][SiteQuery.TB_PROD_PRICE]) == 0)
                {
                    price = (double)cartItems.Tables[0].Rows[i][SiteQuery.TB_PROD_PRICE_EST];
                }
                subtotal = qty * price;
                subtotalAfterDscnt += subtotal;

                total = qty * (double)cartItems.Tables[0].Rows[i][SiteQuery.TB_PROD_PREORDERPRICE];
                totalAfterDscnt += total;
            }

            ret[0] = subtotalAfterDscnt.ToString(AppConfig.DEFAULTNUMBERFORMAT);
            ret[1] = totalAfterDscnt.ToString();
        }
        return ret;
    }

    /// <summary>
    /// Marks expired shopping cart items in the database
    /// and removes the old ones
    /// </summary>
    public static void DoShoppingCartMaintenance()
    {
        // Get expiration time from configuration
        string sCartExpirationInHours = AppConfig.CachedSetting09;

        // Get minimum remove time from configuration
        string sCartRemoveTimeInHours = AppConfig.CachedSetting10;

        // Make sure both strings have values
        if (sCartExpirationInHours == "" || sCartRemoveTimeInHours == "")
        {
            return;
        }

        // Convert to int
        int iCartExpirationInHours = Int32.Parse(sCartExpirationInHours);
        int iCartRemoveTimeInHours = Int32.Parse(sCartRemoveTimeInHours);

        // Check the value
        if (iCartExpirationInHours < 0 || iCartRemoveTimeInHours < 0 || iCartExpirationInHours > iCartRemoveTimeInHours)
        {
            throw new Exception(Resource.EXC_INVALID_SHOPPING_CART_TIMERANGE);
        }

        // Get date for comparison
        DateTime dtExpirationTime = DateTime.Now.AddHours((double)-iCartExpirationInHours);

        // Mark expired items in database
        OdbcCommand oCmdForUpdate = new OdbcCommand(SiteQuery.SET_SHOPPING_CART_MARK_REMOVE);

        // Add Expiration data to command
        oCmdForUpdate.Parameters.Add(SiteQuery.PM_SHOPPING_CART_ITEM_ADDEDDATE, OdbcType.DateTime, 50).Value = dtExpirationTime;
        oCmdForUpdate.Parameters.Add(SiteQuery.PM_SHOPPING_CART_ITEM_MARKASDELETED, OdbcType.Bit, 1).Value = false;

        // Exec
        DataAccess.RunNonQuery(oCmdForUpdate);

        // Remove items that need to be removed.
        OdbcCommand oCmdForRemove = new OdbcCommand(SiteQuery.DEL_SHOPPING_CART_MARK_RM);

        // Create date for comparison
        DateTime dtRemoveTime = DateTime.Now.AddHours((double)-iCartRemoveTimeInHours);

        // Add Removal data
        oCmdForRemove.Parameters.Add(SiteQuery.PM_SHOPPING_CART_ITEM_ADDEDDATE, OdbcType.DateTime, 50).Value = dtRemoveTime;

        // Exec
        DataAccess.RunNonQuery(oCmdForRemove);
    }

    /// <summary>
    /// Adds the cart items to the database
    /// </summary>
    public static void AddShoppingCartItemsToDB(string cookieSessionId)
    {
        // First get a data table from cache
        DataSet dsShoppingCartTable = null;
        string sCacheKey = UserContext.GetOrCreateVisitorId();
        dsShoppingCartTable = GetShoppingCartTable(sCacheKey);

        // Next delete the cart from the cache
        RemoveObjectFromCache(sCacheKey);

        // Check if the table has rows
        if (dsShoppingCartTable.Tables[0].Rows.Count > 0)
        {
            // Add the items to the database
            for (int i = 0; i < dsShoppingCartTable.Tables[0].Rows.Count; ++i)
            {
                int iItemQty = (int)dsShoppingCartTable.Tables[0].Rows[i][SiteQuery.TB_SHOPPING_CART_ITEM_QTY];
                int iItemID = (int)dsShoppingCartTable.Tables[0].Rows[i][SiteQuery.TB_PROD_ID];
                DataSet ds = RecordQueries.GetRecordsByIdAndFlag(iItemID, true);
                AddItemToCartDB(ds, iItemQty, cookieSessionId);
            }

            // Clear up the cart
            DeleteCartInDB(UserContext.GetOrCreateVisitorId());
        }
    }

    /// <summary>
    /// Gets a shopping cart data table
    /// </summary>
    /// <param name="cacheKey">A string to be used for
    /// the key for the cache if the data is stored.</param>
    public static DataSet GetShoppingCartTable(string cacheKey)
    {
        DataSet ds = null;

        object cache = HttpContext.Current.Cache.Get(AppConfig.APPNAMESPACE + cacheKey);
        // If cache is empty get the products from the database
        if (cache == null)
        {
            ds = GetShoppingCartTableFromDBBySessionID(cacheKey);

            HttpContext.Current.Cache.Insert(
              AppConfig.APPNAMESPACE + cacheKey, ds, null, DateTime.Now.AddMinutes(30),
              TimeSpan.Zero);
        }
        else
        {
            ds = (DataSet)cache;
        }

        return ds;

    }

    /// <summary>
    /// Gets a data table of shopping carts from the DB based
    /// on the sessionID
    /// </summary>
    public static DataSet GetShoppingCartTableFromDBBySessionID(string sessionID)
    {
        OdbcCommand cmdGet = new OdbcCommand(SiteQuery.SEL_ALL_SHOPPING_CART_BY_SESSION_ID);
        cmdGet.Parameters.Add(SiteQuery.PM_SHOPPING_CART_SESSION_ID, OdbcType.VarChar, 50).Value = sessionID;
        DataSet ds = DataAccess.ExecuteQuery(cmdGet);
        return ds;
    }

    /// <summary>
    /// Gets the entire content of the store from the
    /// back-office DB.
    /// </summary>
    public static DataSet GetCatalogTableFromDB()
    {
        return DataAccess.ExecuteTextQuery(SiteQuery.SEL_CATALOG_ITEMS);
    }

    /// <summary>
    /// Add an item to the shopping cart
    /// </summary>
    public static int AddItemToCartDB(DataSet prodItem, int qty)
    {
        return AddItemToCartDB(prodItem, qty, UserContext.GetUserOrVisitorId());
    }

    /// <summary>
    /// Add an item to the shopping cart
    /// </summary>
    public static int AddItemToCartDB(DataSet prodItem, int qty, string sessionID)
    {
        bool incrementQyt = true;
        if (UserContext.GetOrCreateVisitorId() == sessionID)
        {
            incrementQyt = false;
        }

        // Check if it's a valid prodItem
        if (prodItem.Tables[0].Rows.Count != 1)
        {
            return 0;
        }

        int iItemID = int.Parse(prodItem.Tables[0].Rows[0][SiteQuery.TB_PROD_ID].ToString());

        //Get all the items related to shopping cart
        DataSet ds = GetShoppingCartTable(sessionID);

        // Delete the cart form the cache before updating the db
        RemoveObjectFromCache(sessionID);

        // first check if it is already in the database
        for (int i = 0; i < ds.Tables[0].Rows.Count; ++i)
        {
            // if it is... update
            if ((int)ds.Tables[0].Rows[i][SiteQuery.TB_PROD_ID] == (int)prodItem.Tables[0].Rows[0][SiteQuery.TB_PROD_ID])
            {
                int qtyWithAdd = (int)ds.Tables[0].Rows[i][SiteQuery.TB_SHOPPING_CART_ITEM_QTY] + qty;

                // call to the update cart query
                OdbcCommand cmd = new OdbcCommand(SiteQuery.UPD_SHOPPING_CART_BY_ITEM_ID);
                cmd.Parameters.Add(SiteQuery.PM_SHOPPING_CART_ITEM_QTY, OdbcType.Int).Value = qtyWithAdd;
                cmd.Parameters.Add(SiteQuery.PM_SHOPPING_CART_SESSION_ID, OdbcType.VarChar, 50).Value = sessionID;
                cmd.Parameters.Add(SiteQuery.PM_SHOPPING_CART_ITEM_ID, OdbcType.Int).Value = iItemID;

                // Execute and return result
                return DataAccess.RunNonQuery(cmd);
            }
        }

        // if it's not in the database, insert it.
        if (prodItem.Tables[0].Rows.Count == 1)
        {

            // call to the insert cart query
            OdbcCommand cmdInsert = new OdbcCommand(SiteQuery.INS_ITEM_TO_CART);
            cmdInsert.Parameters.Add(SiteQuery.PM_SHOPPING_CART_SESSION_ID, OdbcType.VarChar, 50).Value = sessionID;
            cmdInsert.Parameters.Add(SiteQuery.PM_SHOPPING_CART_ITEM_MARKASDELETED, OdbcType.Bit).Value = incrementQyt;
            cmdInsert.Parameters.Add(SiteQuery.PM_SHOPPING_CART_ITEM_ID, OdbcType.Int).Value = iItemID;
            cmdInsert.Parameters.Add(SiteQuery.PM_SHOPPING_CART_ITEM_QTY, OdbcType.Int).Value = qty;
            cmdInsert.Parameters.Add(SiteQuery.PM_SHOPPING_CART_ITEM_ADDEDDATE, OdbcType.DateTime).Value = DateTime.Now;

            // Execute and return result
            return DataAccess.RunNonQuery(cmdInsert);
        }
        return 0;
    }

    /// <summary>
    /// Update an item in the database
    /// </summary>
    public static int UpdateShoppingCartItem(
        int itemID, int itemQty)
    {
        OdbcCommand cmd = null;
        string sessionID = UserContext.GetUserOrVisitorId();

        if (itemQty > 0)
        {
            cmd = new OdbcCommand(SiteQuery.UPD_SHOPPING_CART_BY_ITEM_ID);
            cmd.Parameters.Add(SiteQuery.PM_SHOPPING_CART_ITEM_QTY, OdbcType.Int).Value = itemQty;
            cmd.Parameters.Add(SiteQuery.PM_SHOPPING_CART_SESSION_ID, OdbcType.VarChar, 50).Value = sessionID;
            cmd.Parameters.Add(SiteQuery.PM_SHOPPING_CART_ITEM_ID, OdbcType.Int).Value = itemID;
        }
        else // delete item from the cart
        {
            cmd = new OdbcCommand(SiteQuery.DEL_ITEM_FROM_SHOPPING_CART);
            cmd.Parameters.Add(SiteQuery.PM_SHOPPING_CART_SESSION_ID, OdbcType.VarChar, 50).Value = sessionID;
            cmd.Parameters.Add(SiteQuery.PM_SHOPPING_CART_ITEM_ID, OdbcType.Int).Value = itemID;
        }
        RemoveObjectFromCache(sessionID);

        return DataAccess.RunNonQuery(cmd);
    }

    /// <summary>
    /// Delete all cart items with a given session ID in the database
    /// </summary>
    public static int DeleteCartInDB(string sessionId)
    {
        RemoveObjectFromCache(sessionId);

        // call to the delete cart query
        OdbcCommand cmd = new OdbcCommand(SiteQuery.DEL_SHOPPING_CART_BY_SESSION_ID);
        cmd.Parameters.Add(SiteQuery.PM_SHOPPING_CART_SESSION_ID, OdbcType.VarChar, 50).Value = sessionId;

        // Execute and return result
        return DataAccess.RunNonQuery(cmd);
    }
    #endregion
}
