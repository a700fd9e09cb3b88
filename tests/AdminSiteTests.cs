/*
 * Drives the shop's admin pages over HTTP and checks both the rendered HTML and the database rows
 * behind them. Each test gets a signed-in browser from Admin, posts forms through Click or a
 * LinkButton target found by Link, and reads state back with Db.Sql. Tests that change shared rows
 * or settings put them back in a finally block, because the running site and later tests read the
 * same database and settings. KeepAliveCount turns the host-status text into a tick counter, so a
 * keep-alive interval can be measured by sleeping between two reads.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

public class AdminSiteTests
{
    /// <summary>
    /// Returns a fresh browser signed in with SignIn's default account; the first test relies on
    /// this account reaching the admin home, which a new unsigned browser cannot.
    /// </summary>
    static Browser Admin()
    {
        var b = new Browser();
        b.SignIn();
        return b;
    }

    /// <summary>
    /// Marks a button as pressed by adding its full form name with a dummy value, then posts back.
    /// When fields is given, that same dictionary receives the button entry, which is why callers
    /// pass a new copy such as new(edit) on each call. With follow false, a redirect is not
    /// followed, so its Location can be checked.
    /// </summary>
    static Page Click(Browser b, Page page, string button, Dictionary<string, string> fields = null, bool follow = true)
    {
        var f = fields ?? new Dictionary<string, string>();
        f[page.Name(button)] = "x";
        return b.PostBack(page, f, follow: follow);
    }

    /// <summary>The postback target of the LinkButton with the given id whose text is text.</summary>
    static string Link(Page page, string id, string text)
    {
        // The quotes inside the onclick are HTML-encoded as &#39;, and the target must end in $
        // plus id, so the whole naming-container path before the id is captured. The link text
        // must match exactly, which picks one row out of a grid.
        var m = Regex.Match(page.Html, "__doPostBack\\(&#39;([^&]*[$]" + id + ")&#39;,&#39;&#39;\\)\">" + Regex.Escape(text) + "</a>");
        Assert.True(m.Success, "no link " + id + " " + text);
        return m.Groups[1].Value;
    }

    static int KeepAliveCount(Page hostStatus)
    {
        // For example, text containing "LoadSuccess: 5 Failed: 1" gives 6, so failed and
        // successful keep-alive runs both count as ticks.
        var m = Regex.Match(hostStatus.Field(hostStatus.Name("TextBox2")), "LoadSuccess: (\\d+)\\s+Failed: (\\d+)");
        Assert.True(m.Success, hostStatus.Field(hostStatus.Name("TextBox2")));
        return int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[2].Value);
    }

    [Fact]
    public void AdminHomeLinksTheAdminPagesAndNeedsTheAdminRole()
    {
        // An unsigned browser follows the redirect, so its final URL is the login page.
        Assert.Contains("/LoginPage.aspx", new Browser().Get("/Admin/Default.aspx").Url.ToString());
        var page = Admin().Get("/Admin/Default.aspx");
        Assert.Equal(HttpStatusCode.OK, page.Status);
        foreach (var link in new[] { "CategoriesEdit", "Default3", "TopMenuEdit", "ShippingEditor", "AdminSetup", "AppSettingsEdit", "HostStatus", "OrdersMonitor", "UsersEdit" })
            Assert.Contains("href=\"" + link + ".aspx\"", page.Html);
    }

    [Fact]
    public void AdminSetupAddsAndRemovesCartAdminsButKeepsAdminAndTheLastOne()
    {
        // The sorted, comma-joined CartAdmin members, such as "admin,t7boss", so one string
        // compare checks the whole role.
        string members = "SELECT group_concat(Username) FROM (SELECT Username FROM UsersInRoles WHERE Rolename = 'CartAdmin' ORDER BY Username)";
        // Recreates the extra account from scratch so that a leftover from an aborted run cannot
        // change the member list.
        Db.Sql("DELETE FROM UsersInRoles WHERE Username = 't7boss'; DELETE FROM Users WHERE Username = 't7boss';" +
            "INSERT INTO Users (PKID, Username, ApplicationName, Email, Password, IsApproved, IsLockedOut) VALUES ('7f3c2a61-4b7e-4d2a-9c55-0a1b2c3d4e77', 't7boss', '/', 't7boss@shop.test', 'boss123', 1, 0)");
        try
        {
            var admin = Admin();
            var page = admin.Get("/Admin/AdminSetup.aspx");
            Assert.Contains("admin", page.Text);
            // An empty username must add nobody.
            page = Click(admin, page, "btnAdd", new() { [page.Name("txtUsername")] = "" });
            Assert.Equal("admin", Db.Sql(members));
            page = Click(admin, page, "btnAdd", new() { [page.Name("txtUsername")] = "t7boss" });
            Assert.Equal("admin,t7boss", Db.Sql(members));
            Assert.Contains("t7boss", page.Text);
            // Removing the built-in admin, even in a different letter case, must be refused.
            page = Click(admin, page, "btnRemove", new() { [page.Name("txtUsername")] = "ADMIN" });
            Assert.Equal("admin,t7boss", Db.Sql(members));

            var boss = new Browser();
            boss.SignIn("t7boss", "boss123");
            // Takes admin out of the role directly so that t7boss is the only member; removing the
            // last member must then be refused.
            Db.Sql("DELETE FROM UsersInRoles WHERE Username = 'admin'");
            page = boss.Get("/Admin/AdminSetup.aspx");
            page = Click(boss, page, "btnRemove", new() { [page.Name("txtUsername")] = "t7boss" });
            Assert.Equal("t7boss", Db.Sql(members));
            Db.Sql("INSERT INTO UsersInRoles (Username, Rolename, ApplicationName) VALUES ('admin', 'CartAdmin', '/')");
            // With admin back, t7boss can remove itself; the redirect to the root is read
            // unfollowed, and t7boss's next admin request goes to login.
            page = Click(boss, page, "btnRemove", new() { [page.Name("txtUsername")] = "t7boss" }, follow: false);
            Assert.Equal("/", page.Location);
            Assert.Equal("admin", Db.Sql(members));
            Assert.Contains("/LoginPage.aspx", boss.Get("/Admin/AdminSetup.aspx", follow: false).Location);
        }
        finally
        {
            // The NOT EXISTS guard reinserts admin's role row only when none is left, so no
            // duplicate is added.
            Db.Sql("DELETE FROM UsersInRoles WHERE Username = 't7boss'; DELETE FROM Users WHERE Username = 't7boss';" +
                "INSERT INTO UsersInRoles (Username, Rolename, ApplicationName) SELECT 'admin', 'CartAdmin', '/' WHERE NOT EXISTS (SELECT 1 FROM UsersInRoles WHERE Username = 'admin')");
        }
    }

    [Fact]
    public void AppSettingsEditUpdatesCheckedRowsLoadsDefaultsAndRereadsKeepAlive()
    {
        // Copies the whole settings table so that finally can restore it exactly.
        Db.Sql("DROP TABLE IF EXISTS t7_settings; CREATE TABLE t7_settings AS SELECT * FROM AppSettings");
        var admin = Admin();
        try
        {
            var page = admin.Get("/Admin/AppSettingsEdit.aspx");
            // Finds a row by its label text and turns the label's id prefix into a form-name
            // prefix: an id P_lblItemName_3 gives P with each underscore changed to $, and
            // $chkUpdate or $txtItemValue is then appended.
            string Row(string item) => Regex.Match(page.Html, "id=\"([^\"]*)_lblItemName_\\d+\">" + item + "<").Groups[1].Value.Replace('_', '$');
            // LogoMessage and KeepAliveSeconds are ticked, while CurrencyUnits is edited but not
            // ticked, so its new value must be ignored.
            var edit = new Dictionary<string, string>
            {
                [Row("LogoMessage") + "$chkUpdate"] = "on", [Row("LogoMessage") + "$txtItemValue"] = "T7 Logo",
                [Row("KeepAliveSeconds") + "$chkUpdate"] = "on", [Row("KeepAliveSeconds") + "$txtItemValue"] = "1",
                [Row("CurrencyUnits") + "$txtItemValue"] = "EUR",
            };
            // With the hidden field empty nothing is saved, so LogoMessage keeps its stored value.
            Click(admin, page, "btnUpdate", new(edit) { [page.Name("ContentPlaceHolder1$HiddenField1")] = "" });
            Assert.Equal("Shop", Db.Sql("SELECT ItemValue FROM AppSettings WHERE ItemName = 'LogoMessage'"));
            page = Click(admin, page, "btnUpdate", new(edit) { [page.Name("ContentPlaceHolder1$HiddenField1")] = "true" });
            // Ordering by name descending lists LogoMessage, KeepAliveSeconds, CurrencyUnits;
            // CurrencyUnits still reads USD because its row was not ticked.
            Assert.Equal("T7 Logo|1|USD", Db.Sql("SELECT group_concat(ItemValue, '|') FROM (SELECT ItemValue FROM AppSettings WHERE ItemName IN ('LogoMessage', 'KeepAliveSeconds', 'CurrencyUnits') ORDER BY ItemName DESC)"));
            Assert.Contains("value=\"T7 Logo\"", page.Html);
            int before = KeepAliveCount(admin.Get("/Admin/HostStatus.aspx"));
            // With a 1-second interval, 3.5 s of sleep must add at least 2 ticks.
            Thread.Sleep(3500);
            Assert.True(KeepAliveCount(admin.Get("/Admin/HostStatus.aspx")) - before >= 2, "keep-alive every second");

            // Loading defaults restores LogoMessage and KeepAliveSeconds and leaves 23 settings
            // rows.
            page = Click(admin, page, "btnLoadDefaults", new() { [page.Name("ContentPlaceHolder1$HiddenField1")] = "true" });
            Assert.Equal("Shop|10", Db.Sql("SELECT group_concat(ItemValue, '|') FROM (SELECT ItemValue FROM AppSettings WHERE ItemName IN ('LogoMessage', 'KeepAliveSeconds') ORDER BY ItemName DESC)"));
            Assert.Equal("23", Db.Sql("SELECT count(*) FROM AppSettings"));
            before = KeepAliveCount(admin.Get("/Admin/HostStatus.aspx"));
            // Back at 10 s, the same 3.5 s window allows at most one tick.
            Thread.Sleep(3500);
            Assert.True(KeepAliveCount(admin.Get("/Admin/HostStatus.aspx")) - before <= 1, "keep-alive every 10 s again");
        }
        finally
        {
            // The saved rows go back before the refresh below, so the site reloads the original
            // values.
            Db.Sql("DELETE FROM AppSettings; INSERT INTO AppSettings SELECT * FROM t7_settings; DROP TABLE t7_settings");
            // An update with no row checked reads the keep-alive values again and clears the cache.
            Click(admin, admin.Get("/Admin/AppSettingsEdit.aspx"), "btnUpdate", new() { ["ctl00$ContentPlaceHolder1$HiddenField1"] = "true" });
        }
    }

    [Fact]
    public void HostStatusShowsKeepAliveAndCacheAndCleansOldCarts()
    {
        var admin = Admin();
        var page = admin.Get("/Admin/HostStatus.aspx");
        // The page fills three text boxes: the keep-alive status, the cache limit and item count,
        // and a fixed physical path.
        Assert.Matches("^Alive: \\d+:\\d+:\\d+ ", page.Field(page.Name("TextBox2")));
        Assert.Matches("^CacheLimit\\(Bytes\\): \\d+ +cachedItems: \\d+$", page.Field(page.Name("TextBox1")));
        Assert.Equal(@"C:\wwwhosting\demosite\utility\HostStatus.aspx", page.Field(page.Name("TextBox3")));
        Assert.DoesNotContain("<select", page.Html);
        int before = KeepAliveCount(page);
        // 10.5 s covers one full 10-second interval, so at least one tick must have happened.
        Thread.Sleep(10500);
        Assert.True(KeepAliveCount(admin.Get("/Admin/HostStatus.aspx")) > before, "keep-alive runs every 10 s");

        // Local time minus the given hours, in the text format stored in the cart table.
        string Ago(int hours) => DateTime.Now.AddHours(-hours).ToString("yyyy-MM-dd HH:mm:ss");
        string carts = "SELECT group_concat(Username) FROM (SELECT Username FROM ShoppingCart WHERE Username LIKE 't7cart%' ORDER BY Username)";
        // Four carts aged 1, 30, 30 and 800 hours; the second column is 0 for the guest carts and
        // 1 for the member carts.
        Db.Sql("DELETE FROM ShoppingCart WHERE Username LIKE 't7cart%';" +
            $"INSERT INTO ShoppingCart VALUES ('t7cart-guest-new', 0, 1, 1, '{Ago(1)}'), ('t7cart-guest-old', 0, 1, 1, '{Ago(30)}')," +
            $"('t7cart-member-mid', 1, 1, 1, '{Ago(30)}'), ('t7cart-member-old', 1, 1, 1, '{Ago(800)}')");
        try
        {
            // Cleaning keeps the 1-hour guest cart and the 30-hour member cart and deletes the
            // other two, with GuestCartValidHours at the 24 that finally restores.
            page = Click(admin, page, "ContentPlaceHolder1$Button2");
            Assert.Equal("t7cart-guest-new,t7cart-member-mid", Db.Sql(carts));

            Db.Sql("UPDATE AppSettings SET ItemValue = '1000' WHERE ItemName = 'GuestCartValidHours'");
            // Button1 is pressed after each change to GuestCartValidHours, both here and in
            // finally, before anything relies on the new value.
            page = Click(admin, page, "ContentPlaceHolder1$Button1");
            page = Click(admin, page, "ContentPlaceHolder1$Button2");
            // At 1000 hours the cleanup ends on the error page and deletes nothing.
            Assert.Contains("/ErrorPage.aspx", page.Url.ToString());
            Assert.Equal("t7cart-guest-new,t7cart-member-mid", Db.Sql(carts));
        }
        finally
        {
            Db.Sql("UPDATE AppSettings SET ItemValue = '24' WHERE ItemName = 'GuestCartValidHours'; DELETE FROM ShoppingCart WHERE Username LIKE 't7cart%'");
            Click(admin, admin.Get("/Admin/HostStatus.aspx"), "ContentPlaceHolder1$Button1");
        }
    }

    [Fact]
    public void OrdersMonitorShowsTheSelectedOrderAndSetsAndUnsetsSent()
    {
        // Both statements run in one Db.Sql call, so last_insert_rowid returns the new order's id.
        string id = Db.Sql("INSERT INTO Orders (Username, TotalCost, TotalWeight, ShippingID, TotalShipping, OrderTotal, CheckOutDate, OrderNumber, CreditCardProcessed)" +
            " VALUES ('admin', 45, 2.25, 2, 20.625, 65.625, '2026-02-01 10:00:00', 'T7-ORDER', 'Y'); SELECT last_insert_rowid()");
        // Adds product 1 twice and product 2 once; the page shows each product name followed by
        // its quantity.
        Db.Sql($"INSERT INTO OrderDetails VALUES ({id}, 1, 2), ({id}, 2, 1)");
        try
        {
            var admin = Admin();
            var page = admin.Get("/Admin/OrdersMonitor.aspx");
            Assert.Contains("T7-ORDER", page.Text);
            Assert.DoesNotContain("Garden Guide", page.Text);
            // The order link's text is its id, and no line items appear until an order is chosen.
            page = admin.PostBack(page, new(), Link(page, "LnkBtnOrderID", id));
            Assert.Contains("Garden Guide 2", page.Text);
            Assert.Contains("Cook Book 1", page.Text);
            Assert.Contains("admin@shop.test", page.Text);
            Assert.Contains("Rate Express", page.Text);
            Assert.Contains("background-color:Gold", page.Html);

            page = Click(admin, page, "btnSetSent");
            // Setting sent stamps the current local time, checked to within two minutes, and keeps
            // the order selected and highlighted.
            var sent = DateTime.Parse(Db.Sql($"SELECT SentDate FROM Orders WHERE OrderID = {id}"));
            Assert.True(Math.Abs((DateTime.Now - sent).TotalMinutes) < 2, sent.ToString());
            Assert.Contains("background-color:Gold", page.Html);
            Assert.Contains("Garden Guide 2", page.Text);

            page = Click(admin, page, "btnUnsetSent");
            // Unsetting stores SQL NULL, which typeof reports as "null", rather than an empty
            // string.
            Assert.Equal("null", Db.Sql($"SELECT typeof(SentDate) FROM Orders WHERE OrderID = {id}"));
            Assert.Contains("background-color:Gold", page.Html);

            // The product link redirects, read unfollowed, to the page of product 2.
            page = admin.PostBack(page, new(), Link(page, "lnkBtnProductID", "2"), follow: false);
            Assert.Equal("/ProductPage.aspx?pid=2", page.Location);
        }
        finally
        {
            Db.Sql($"DELETE FROM OrderDetails WHERE OrderID = {id}; DELETE FROM Orders WHERE OrderID = {id}");
        }
    }

    [Fact]
    public void UsersEditHighlightsTheSelectedUserAndShowsDetails()
    {
        var admin = Admin();
        var page = admin.Get("/Admin/UsersEdit.aspx");
        Assert.Contains("admin@shop.test", page.Text);
        // Details such as last login appear only after a user is chosen through the link whose
        // text is the UserID.
        Assert.DoesNotContain("Last login", page.Text);
        string id = Db.Sql("SELECT UserID FROM Users WHERE Username = 'admin'");
        page = admin.PostBack(page, new(), Link(page, "lnkBtnUserID", id));
        Assert.Contains("background-color:Gold", page.Html);
        Assert.Contains("Username admin Email admin@shop.test", page.Text);
        Assert.Contains("Last login", page.Text);
    }
}
