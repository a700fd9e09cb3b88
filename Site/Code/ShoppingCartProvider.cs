/*
 * Keeps each user's shopping cart as rows in the ShoppingCart table and caches the joined cart
 * DataSet per user under the key "cartFor" plus the user name. A user is either a signed-in member
 * or a guest named by a cookie from UsersProvider. Methods that change a user's rows first drop
 * that user's cache entry, so the next GetShoppingCartForUserFromCacheOrDb call reloads from the
 * database. AsignCartItemsToNewUser replays a guest's items into another user's cart and then
 * removes the guest rows. CleanShoppingCartItems expires old rows by their DateAdded.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public class ShoppingCartProvider
{
    public static void RemoveCartFromCacheForUser(string user)
    {
        HttpContext.Current.Cache.Remove("cartFor" + user);
    }

    /// <summary>
    /// The unboxing casts need Quantity as int and SalePrice and Weight as double. Example: 2 at
    /// 9.50 weighing 1.25 plus 1 at 3.00 weighing 0.5 gives subtotal "22.00" (culture formatted)
    /// and weight "3"; an empty cart gives {"0", "0"}.
    /// </summary>
    public static string[] GetCartTotals(DataSet cart)
    {
        string[] totals = { "0", "0" };
        if (cart.Tables[0].Rows.Count > 0)
        {
            int itemQuant = 0;
            double itemTotal = 0.0;
            double subtotal = 0.0;
            double itemWeight = 0.0;
            double totalWeight = 0.0;
            for (int j = 0; j < cart.Tables[0].Rows.Count; j++)
            {
                itemQuant = (int)cart.Tables[0].Rows[j]["Quantity"];
                double price = (double)cart.Tables[0].Rows[j]["SalePrice"];
                itemTotal = itemQuant * price;
                subtotal += itemTotal;
                itemWeight = itemQuant * (double)cart.Tables[0].Rows[j]["Weight"];
                totalWeight += itemWeight;
            }
            totals[0] = subtotal.ToString("n2");
            totals[1] = totalWeight.ToString();
        }
        return totals;
    }

    public static void CleanShoppingCartItems()
    {
        string guestHours = AppSettingsProvider.GuestCartValidHours;
        string memberHours = AppSettingsProvider.MembersCartValidHours;
        // Leaving either setting empty turns cleanup off.
        if ((guestHours == "") || (memberHours == "")) return;

        int validGuestHours = int.Parse(guestHours);
        int validMemberHours = int.Parse(memberHours);

        // Guests may not keep carts longer than members, because the second delete below removes
        // every row past the member limit anyway.
        if ((validGuestHours < 0) || (validMemberHours < 0) || (validGuestHours > validMemberHours))
        {
            throw new Exception("'guestCartValidHours' or 'membersCartValidHours' settings invalid");
        }

        string strCommand = "DELETE FROM [ShoppingCart] WHERE DateAdded < ? AND IsMember = ?";
        OdbcCommand delCmd = new OdbcCommand(strCommand);
        // Example: with 24 guest hours, guest rows added more than 24 hours before now are
        // deleted.
        delCmd.Parameters.Add("@DateAdded", OdbcType.DateTime, 50).Value = DateTime.Now.AddHours(-validGuestHours);
        delCmd.Parameters.Add("@IsMember", OdbcType.Bit, 1).Value = false;
        DataBaseManager.ExecuteCommand(delCmd);

        // This delete has no IsMember filter, so it removes member and guest rows alike once they
        // are older than the member limit, for example 168 hours.
        strCommand = "DELETE FROM [ShoppingCart] WHERE DateAdded < ? ";
        delCmd = new OdbcCommand(strCommand);
        delCmd.Parameters.Add("@DateAdded", OdbcType.DateTime, 50).Value = DateTime.Now.AddHours(-validMemberHours);
        DataBaseManager.ExecuteCommand(delCmd);
    }

    public static void AsignCartItemsToNewUser(string newuser)
    {
        DataSet cart = null;

        // The guest cart is looked up by the cookie name, and its cache entry is dropped before
        // the items are re-added under newuser.
        string tempUser = UsersProvider.GetCookieUsername();

        cart = GetShoppingCartForUserFromCacheOrDb(tempUser);

        ShoppingCartProvider.RemoveCartFromCacheForUser(tempUser);

        if (cart.Tables[0].Rows.Count > 0)
        {
            for (int i = 0; i < cart.Tables[0].Rows.Count; i++)
            {
                int productID = (int)cart.Tables[0].Rows[i]["ProductID"];
                int quant = (int)cart.Tables[0].Rows[i]["Quantity"];

                DataSet prod = ProductsProvider.GetProduct(productID, true);
                // Each item goes through AddProductToShoppingCart, so a product already in
                // newuser's cart has its quantity summed, and an item whose product lookup does
                // not return exactly one row is skipped.
                AddProductToShoppingCart(prod, quant, newuser);
            }

            //Deletes cart from databse
            DeleteCartFromDb(UsersProvider.GetCookieUsername());
        }
    }

    public static DataSet GetShoppingCartForUserFromCacheOrDb(string user)
    {
        DataSet cart = null;
        Object obj = null;

        if ((obj = HttpContext.Current.Cache.Get("cartFor" + user)) == null)
        {
            cart = GetShoppingCartForUser(user);
            // The cart is cached for an absolute 30 minutes; TimeSpan.Zero means no sliding
            // expiration.
            HttpContext.Current.Cache.Insert("cartFor" + user, cart, null, DateTime.Now.AddMinutes(30), System.TimeSpan.Zero);
        }
        else
        {
            cart = (DataSet)obj;
        }

        return cart;
    }

    public static DataSet GetShoppingCartForUser(string user)
    {
        // The inner join takes price, weight, discount and name from Products, so a cart row whose
        // product is missing from Products is not returned.
        OdbcCommand cmd = new OdbcCommand("SELECT Username, IsMember, ShoppingCart.ProductID, Quantity, SalePrice, OldPrice, Weight, DiscountPercent, ProductName " +
                                            " FROM [ShoppingCart] INNER JOIN [Products] ON ShoppingCart.ProductID = Products.ProductID " +
                                             " WHERE Username = ? ");

        cmd.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = user;
        return DataBaseManager.SelectCommand(cmd);
    }

    public static DataSet GetShoppingCart()
    {
        return DataBaseManager.Select("SELECT * FROM ShoppingCart");
    }

    public static int AddProductToShoppingCart(DataSet product, int quantity)
    {
        return ShoppingCartProvider.AddProductToShoppingCart(product, quantity, UsersProvider.GetCurrentUserName());
    }

    public static int AddProductToShoppingCart(DataSet product, int quantity, string user)
    {
        // The owner counts as a guest only when user equals the current cookie name; any other
        // name is stored as a member.
        bool IsMember = true;

        if (UsersProvider.GetCookieUsername() == user)
        {
            IsMember = false;
        }

        // Only a single product row is accepted; otherwise nothing is written and 0 is returned.
        if (product.Tables[0].Rows.Count != 1) return 0;
        int proId = int.Parse(product.Tables[0].Rows[0]["ProductID"].ToString());
        DataSet cart = ShoppingCartProvider.GetShoppingCartForUserFromCacheOrDb(user);
        // The cache entry is dropped before the write, so the next read shows the change.
        ShoppingCartProvider.RemoveCartFromCacheForUser(user);
        for (int i = 0; i < cart.Tables[0].Rows.Count; i++)
        {
            if ((int)cart.Tables[0].Rows[i]["ProductID"] == (int)product.Tables[0].Rows[0]["ProductID"])
            {
                // A product already in the cart keeps its row and its quantity is summed, for
                // example 2 + 3 = 5, while IsMember and DateAdded stay as first written.
                int newQuantity = (int)cart.Tables[0].Rows[i]["Quantity"] + quantity;
                string strCommand = "UPDATE ShoppingCart SET Quantity= ? WHERE (Username = ? AND ProductID = ? )";
                OdbcCommand cmdUpdate = new OdbcCommand(strCommand);
                cmdUpdate.Parameters.Add("@Quantity", OdbcType.Int).Value = newQuantity;
                cmdUpdate.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = user;
                cmdUpdate.Parameters.Add("@ProductID", OdbcType.Int).Value = proId;

                return DataBaseManager.ExecuteCommand(cmdUpdate);
            }
        }

        if (product.Tables[0].Rows.Count == 1)
        {
            string strCommand = "INSERT INTO [ShoppingCart] ( Username , IsMember, ProductID, Quantity, DateAdded ) " +
                                    "VALUES ( ?, ?, ?, ?, ? )";
            OdbcCommand cmd = new OdbcCommand(strCommand);
            cmd.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = user;
            cmd.Parameters.Add("@IsMember", OdbcType.Bit).Value = IsMember;
            cmd.Parameters.Add("@ProductID", OdbcType.Int).Value = proId;
            cmd.Parameters.Add("@Quantity", OdbcType.Int).Value = quantity;
            // DateAdded is the value CleanShoppingCartItems compares against the valid-hours
            // limits.
            cmd.Parameters.Add("@DateAdded", OdbcType.DateTime).Value = DateTime.Now;

            return DataBaseManager.ExecuteCommand(cmd);
        }
        return 0;
    }

    public static int RemoveOneFromMyCart(int ProductID, int newQuantity)
    {
        //remove item or decrement
        OdbcCommand cmd = null;
        string user = UsersProvider.GetCurrentUserName();
        // A positive quantity replaces the stored one; zero or less deletes the product's row.
        if (newQuantity > 0)
        {
            cmd = new OdbcCommand("UPDATE ShoppingCart SET Quantity = ?  WHERE (Username = ? ) AND (ProductID = ? )");
            cmd.Parameters.Add("@Quantity", OdbcType.Int).Value = newQuantity;
            cmd.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = user;
            cmd.Parameters.Add("@ProductID", OdbcType.Int).Value = ProductID;
        }
        else
        {
            cmd = new OdbcCommand("DELETE * FROM ShoppingCart  WHERE (Username = ? ) AND (ProductID = ? )");
            cmd.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = user;
            cmd.Parameters.Add("@ProductID", OdbcType.Int).Value = ProductID;
        }

        ShoppingCartProvider.RemoveCartFromCacheForUser(user);
        return DataBaseManager.ExecuteCommand(cmd);
    }

    public static int DeleteCartFromDb(string username)
    {
        ShoppingCartProvider.RemoveCartFromCacheForUser(username);

        // Returns the number of rows deleted, which is 0 when the user had no cart.
        OdbcCommand cmd = new OdbcCommand("DELETE * FROM ShoppingCart WHERE Username = ? ");
        cmd.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = username;
        return DataBaseManager.ExecuteCommand(cmd);
    }
}
