/*
 * Runs the checkout, payment callback, order history and download pages end to end through a
 * Browser and checks the rows they leave in the database. Each test makes its own throwaway
 * account with NewUser and removes it with DropUser in finally, so carts and orders from other
 * tests stay out of view. SignedInWithCart and SaveAndContinue chain into the order flow: the
 * first fills a cart and opens the form, and the second posts the shipping form and returns the
 * unfollowed redirect whose Location carries the new order id. Helpers such as Label and Standard
 * read values out of raw HTML with regular expressions.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class CheckoutTests
{
    const string Form = "/Checkout.aspx";

    /// <summary>
    /// Captures the text inside the element whose id ends in an underscore plus id, such as the
    /// amount in lblTotalToPay, and gives an empty string when no such element exists.
    /// </summary>
    static string Label(Page p, string id) => Regex.Match(p.Html, "id=\"[^\"]*_" + id + "\"[^>]*>([^<]*)<").Groups[1].Value;

    /// <summary>
    /// Uppercase hex of the MD5 of the UTF-8 bytes, the form in which the order-complete key is
    /// posted.
    /// </summary>
    static string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s)));

    // A new account of its own, so that no cached cart or earlier order of another test is seen.
    static string NewUser()
    {
        // Eight hex digits of a new GUID keep account names distinct between tests.
        string name = "buyer" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Db.Sql($"INSERT INTO Users (PKID, Username, ApplicationName, Email, Password, IsApproved, IsLockedOut) VALUES ('{Guid.NewGuid()}', '{name}', '/', '{name}@shop.test', 'secret5', 1, 0)");
        return name;
    }

    /// <summary>
    /// Deletes in dependency order: order lines first, then orders, carts and finally the account.
    /// </summary>
    static void DropUser(string name) => Db.Sql($"DELETE FROM OrderDetails WHERE OrderID IN (SELECT OrderID FROM Orders WHERE Username = '{name}'); DELETE FROM Orders WHERE Username = '{name}'; DELETE FROM ShoppingCart WHERE Username = '{name}'; DELETE FROM Users WHERE Username = '{name}'");

    // Signs in with products 1 and 2 (32.50, 1.75 kg) in the cart and opens the checkout form.
    static Page SignedInWithCart(Browser b, string user)
    {
        b.SignIn(user, "secret5");
        // The redirect after adding is not followed; only the change to the cart matters.
        b.Get("/AddToCart.aspx?pid=1&ReturnUrl=/Default.aspx", false);
        b.Get("/AddToCart.aspx?pid=2&ReturnUrl=/Default.aspx", false);
        return b.Get(Form);
    }

    /// <summary>
    /// Takes the value of the option whose text begins with Standard, so the test does not depend
    /// on the shipping id.
    /// </summary>
    static string Standard(Page p) => Regex.Match(p.Html, "<option[^>]*value=\"([^\"]*)\">Standard").Groups[1].Value;

    /// <summary>
    /// Posts the whole shipping form with the save button named, so the server handles it as that
    /// click; the redirect is not followed, so Location holds the payment address.
    /// </summary>
    static Page SaveAndContinue(Browser b, Page p, string first = "Bob") => b.PostBack(p, new Dictionary<string, string> {
        [p.Name("txtShipFirst")] = first, [p.Name("txtShipLast")] = "Baker", [p.Name("txtShipEmail")] = "bob@shop.test",
        [p.Name("txtShipAddress")] = "1 Main St", [p.Name("txtShipCity")] = "Albany", [p.Name("txtShipZip")] = "12207",
        [p.Name("txtShipPhone")] = "555", [p.Name("ddlCountry")] = "US", [p.Name("ddlState")] = "NY",
        [p.Name("ddlShipMethod")] = Standard(p), [p.Name("btnSaveContinue")] = "Save and continue" }, follow: false);

    /// <summary>
    /// Gives an empty string when the location has no cart_order_id.
    /// </summary>
    static string OrderOf(string location) => Regex.Match(location, "cart_order_id=(\\d+)").Groups[1].Value;

    /// <summary>
    /// Returns OrderNumber and CreditCardProcessed joined by |, such as "777|Y", or "|" when both
    /// are empty.
    /// </summary>
    static string Order(string id) => Db.Sql($"SELECT OrderNumber, CreditCardProcessed FROM Orders WHERE OrderID = {id}");

    [Fact]
    public void CheckoutSendsGuestToLoginAndShowsAccountAddressRatesAndTotals()
    {
        var b = new Browser();
        // Guests are sent to login with a ReturnUrl back to checkout.
        Assert.EndsWith("/LoginPage.aspx?ReturnUrl=/CheckOut.aspx", b.Get(Form, false).Location);
        string user = NewUser();
        try
        {
            // Country is stored as code/name: CA/Canada selects Canada and shows the state as a
            // free-text box instead of a dropdown.
            Db.Sql($"UPDATE Users SET FirstName = 'Ann', City = 'Toronto', Country = 'CA/Canada', State = 'Ontario' WHERE Username = '{user}'");
            var p = SignedInWithCart(b, user);
            Assert.Equal("Ann", p.Field(p.Name("txtShipFirst")));
            Assert.Equal("Toronto", p.Field(p.Name("txtShipCity")));
            Assert.Contains("<option selected=\"selected\" value=\"CA\">Canada</option>", p.Html);
            Assert.Equal("Ontario", p.Field(p.Name("txtState")));
            Assert.DoesNotContain("ddlState", p.Html);
            // For this cart only Standard and Express are offered, and no shipping is added until
            // a method is chosen.
            Assert.Contains("Standard  ( $6.75 )", p.Html);
            Assert.Contains("Express  ( $19.38 )", p.Html);
            Assert.DoesNotContain("Freight", p.Html);
            Assert.Equal(new[] { "$32.50", "$0.00", "$32.50" }, new[] { Label(p, "lblCartTotal"), Label(p, "lblShipping"), Label(p, "lblTotalToPay") });

            // Passing the dropdown's name as the event target simulates its auto-postback, and
            // 32.50 + 6.75 gives 39.25.
            p = b.PostBack(p, new Dictionary<string, string> { [p.Name("ddlShipMethod")] = Standard(p) }, p.Name("ddlShipMethod"));
            Assert.Equal(new[] { "$32.50", "$6.75", "$39.25" }, new[] { Label(p, "lblCartTotal"), Label(p, "lblShipping"), Label(p, "lblTotalToPay") });

            string country = p.Name("ddlCountry");
            // Switching to US replaces the text box with the state dropdown, so the txtState field
            // is gone.
            p = b.PostBack(p, new Dictionary<string, string> { [country] = "US" }, country);
            Assert.Contains("<option value=\"NY\">New York</option>", p.Html);
            Assert.Null(p.Field(country.Replace("ddlCountry", "txtState")));
        }
        finally { DropUser(user); }
    }

    [Fact]
    public void SaveAndContinueStoresAddressCreatesOrderEmptiesCartAndGoesToPayment()
    {
        var b = new Browser();
        string user = NewUser();
        try
        {
            var p = SignedInWithCart(b, user);
            // With an empty first name the page re-renders with the validator message visible, and
            // no order is created.
            var invalid = SaveAndContinue(b, p, first: "");
            Assert.Equal(System.Net.HttpStatusCode.OK, invalid.Status);
            Assert.Matches("<span id=\"[^\"]*RequiredFieldValidator1\" style=\"[^\"]*\">First name is required.</span>", invalid.Html);
            Assert.DoesNotMatch("RequiredFieldValidator1\" style=\"[^\"]*hidden", invalid.Html);
            Assert.Equal("0", Db.Sql($"SELECT COUNT(*) FROM Orders WHERE Username = '{user}'"));

            // The fields of the failed attempt are posted again, this time with a first name.
            var done = SaveAndContinue(b, invalid);
            string id = OrderOf(done.Location);
            string url = Db.Sql("SELECT ItemValue FROM AppSettings WHERE ItemName = 'TransactionUrl'");
            // The payment URL carries the total 39.25 and the new order id, while OrderNumber and
            // CreditCardProcessed stay empty until payment reports back.
            Assert.Equal($"{url}?sid=123&total=39.25&cart_order_id={id}&fixed=Y&merchant_web_site=", done.Location);
            Assert.Equal($"{user}|32.5|1.75|1|6.75|39.25||", Db.Sql($"SELECT Username, TotalCost, TotalWeight, ShippingID, TotalShipping, OrderTotal, OrderNumber, CreditCardProcessed FROM Orders WHERE OrderID = {id}"));
            Assert.Equal("1|1\n2|1", Db.Sql($"SELECT ProductID, Quantity FROM OrderDetails WHERE OrderID = {id} ORDER BY ProductID"));
            Assert.Equal("0", Db.Sql($"SELECT COUNT(*) FROM ShoppingCart WHERE Username = '{user}'"));
            // The address is saved back onto the account, with country and state stored as
            // code/name.
            Assert.Equal("Bob|Albany|US/United States|NY/New York", Db.Sql($"SELECT FirstName, City, Country, State FROM Users WHERE Username = '{user}'"));
        }
        finally { DropUser(user); }
    }

    [Fact]
    public void PaymentStandInShowsOrderAndPostsBackUnpaid()
    {
        var b = new Browser();
        string user = NewUser();
        try
        {
            var location = SaveAndContinue(b, SignedInWithCart(b, user)).Location;
            string id = OrderOf(location);
            var pay = b.Get(location);
            Assert.Contains($"Order {id}, total 39.25", pay.Text);
            // Collects every hidden input of the payment form so that it can be reposted
            // unchanged; credit_card_processed arrives as N.
            var fields = Regex.Matches(pay.Html, "<input type=\"hidden\" name=\"([^\"]*)\" value=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            Assert.Equal("N", fields["credit_card_processed"]);
            var action = Regex.Match(pay.Html, "action=\"([^\"]*)\"").Groups[1].Value;
            Assert.Equal(Browser.Root + "/OrderComplete.aspx", action);
            var done = b.Post(action, fields);
            Assert.Contains("Pending...", done.Text);
            // An unpaid callback still records the order number, with N as the processed flag.
            Assert.Equal($"{fields["order_number"]}|N", Order(id));
        }
        finally { DropUser(user); }
    }

    [Fact]
    public void OrderCompleteUpdatesOrderOnlyForTheRightKey()
    {
        string user = NewUser();
        try
        {
            Db.Sql($"INSERT INTO Orders (Username, TotalCost, TotalWeight, ShippingID, TotalShipping, OrderTotal, OrderNumber, CreditCardProcessed) VALUES ('{user}', 10, 0, 0, 0, 10, '', '')");
            string id = Db.Sql($"SELECT OrderID FROM Orders WHERE Username = '{user}'");
            // Each post comes from a new, unsigned browser, so acceptance depends only on the
            // posted fields and key.
            Page Post(string key, string site) => new Browser().Post(Browser.Root + "/OrderComplete.aspx", new Dictionary<string, string> {
                ["sid"] = "123", ["order_number"] = "777", ["credit_card_processed"] = "Y", ["total"] = "10.00", ["key"] = key,
                ["merchant_product_id"] = id, ["merchant_web_site"] = site });

            // The two keys hash strings that differ only in their tail, and only the second ends
            // in the posted total 10.00. With the wrong key the order stays untouched, and the
            // javascript: site value is not written into hdnLocation.
            var wrong = Post(Md5("tango1237771"), "javascript:alert(1)//");
            Assert.Contains("Pending...", wrong.Text);
            Assert.Equal("", wrong.Field(wrong.Name("hdnLocation")));
            Assert.Equal("|", Order(id));

            // With the right key the order takes the posted number and Y, and the page redirects
            // to the given site's myorders page.
            var right = Post(Md5("tango12377710.00"), "http://shop.test");
            Assert.Contains("Order Complete", right.Text);
            Assert.Equal("http://shop.test/myorders.aspx", right.Field(right.Name("hdnLocation")));
            Assert.Contains("window.location = 'http://shop.test/myorders.aspx'", right.Html);
            Assert.Equal("777|Y", Order(id));
        }
        finally { DropUser(user); }
    }

    [Fact]
    public void MyOrdersListsOrdersThenLinesAndRecordOfTheChosenOne()
    {
        string user = NewUser();
        try
        {
            var b = new Browser();
            b.SignIn(user, "secret5");
            var p = b.Get("/MyOrders.aspx");
            // The note about the processed flag stays hidden until an order exists.
            Assert.Contains("You have no orders", p.Text);
            Assert.DoesNotContain("CC processed", p.Text);

            Db.Sql($"INSERT INTO Orders (Username, TotalCost, TotalWeight, ShippingID, TotalShipping, OrderTotal, OrderNumber, CreditCardProcessed) VALUES ('{user}', 45, 2.5, 1, 7.5, 52.5, '1234', 'N')");
            string id = Db.Sql($"SELECT OrderID FROM Orders WHERE Username = '{user}'");
            Db.Sql($"INSERT INTO OrderDetails (OrderID, ProductID, Quantity) VALUES ({id}, 1, 2); INSERT INTO OrderDetails (OrderID, ProductID, Quantity) VALUES ({id}, 2, 1)");
            p = b.Get("/MyOrders.aspx");
            Assert.DoesNotContain("You have no orders", p.Text);
            Assert.Contains("CC processed: Y means", p.Text);
            Assert.Contains("$52.50", p.Text);
            Assert.DoesNotContain("Garden Guide", p.Text);

            // The first GridView1 postback link selects the only order, which then shows its lines
            // and its record.
            var link = Regex.Match(p.Html, "__doPostBack\\(&#39;([^&]*GridView1[^&]*)&#39;").Groups[1].Value;
            p = b.PostBack(p, new Dictionary<string, string>(), link);
            Assert.Contains("Garden Guide", p.Text);
            Assert.Contains("Cook Book", p.Text);
            Assert.Contains("OrderTotal 52.5", p.Text);

            link = Regex.Match(p.Html, "__doPostBack\\(&#39;([^&]*GridView2[^&]*)&#39;").Groups[1].Value;
            // The first GridView2 link belongs to product 1's row and redirects to that product's
            // page.
            Assert.Equal("/ProductPage.aspx?pid=1", b.PostBack(p, new Dictionary<string, string>(), link, follow: false).Location);
        }
        finally { DropUser(user); }
    }

    /// <summary>
    /// Reads file=N from the counts setting; prepending 0 turns a missing entry into "0" and a
    /// count of "12" into "012", which parses to 12.
    /// </summary>
    static int Count(string counts, string file = "manual.txt") => int.Parse("0" + Regex.Match(counts, Regex.Escape(file) + "=(\\d+)").Groups[1].Value);

    [Fact]
    public void DownloadsSendsListedFilesOnlyAndCountsThem()
    {
        // Saved so that finally can restore the counters.
        string counts = Db.Sql("SELECT ItemValue FROM AppSettings WHERE ItemName = 'DownloadedFiles'");
        string user = NewUser();
        try
        {
            var b = new Browser();
            b.SignIn(user, "secret5");
            var p = b.Get("/Downloads.aspx");
            Assert.Contains("window.setfilename('manual.txt')", p.Html);
            // propack.txt is listed only after the paid order with product 5 is added below.
            Assert.DoesNotContain("propack.txt", p.Html);

            string Counts() => Db.Sql("SELECT ItemValue FROM AppSettings WHERE ItemName = 'DownloadedFiles'");
            // Files are read from a downloads folder beside the database file.
            string Bytes(string name) => File.ReadAllText(Path.Combine(Path.GetDirectoryName(Db.File), "downloads", name));
            // Asking for an unlisted file re-renders the page instead of sending the file, and
            // leaves its counter unchanged.
            var refused = b.PostBack(p, new Dictionary<string, string> { [p.Name("hdnFilename")] = "propack.txt" });
            Assert.Contains("window.setfilename('manual.txt')", refused.Html);
            Assert.NotEqual(Bytes("propack.txt"), refused.Html);
            Assert.Equal(Count(counts, "propack.txt"), Count(Counts(), "propack.txt"));

            // Several times: the page must never add its own markup after the file.
            for (int i = 0; i < 3; i++)
                Assert.Equal(Bytes("manual.txt"), b.PostBack(p, new Dictionary<string, string> { [p.Name("hdnFilename")] = "manual.txt" }).Html);
            // Three served downloads raise the manual.txt count by exactly 3.
            Assert.Equal(Count(counts) + 3, Count(Counts()));

            // A paid order that contains product 5 makes propack.txt available.
            Db.Sql($"INSERT INTO Orders (Username, TotalCost, TotalWeight, ShippingID, TotalShipping, OrderTotal, OrderNumber, CreditCardProcessed) VALUES ('{user}', 30, 0, 0, 0, 30, '55', 'Y')");
            Db.Sql($"INSERT INTO OrderDetails (OrderID, ProductID, Quantity) SELECT OrderID, 5, 1 FROM Orders WHERE Username = '{user}'");
            p = b.Get("/Downloads.aspx");
            Assert.Contains("window.setfilename('propack.txt')", p.Html);
            Assert.Equal(Bytes("propack.txt"), b.PostBack(p, new Dictionary<string, string> { [p.Name("hdnFilename")] = "propack.txt" }).Html);
            Assert.Equal(Count(counts, "propack.txt") + 1, Count(Counts(), "propack.txt"));
        }
        finally { DropUser(user); Db.Sql($"UPDATE AppSettings SET ItemValue = '{counts}' WHERE ItemName = 'DownloadedFiles'"); }
    }
}
