/*
 * End-to-end tests for the admin catalog pages, signed in as admin: categories, the product grid,
 * product editing, the page builder, the top menu and shipping rates. Each test creates its own
 * rows, either through the page's New button or directly with NewProduct. It finds the newest grid
 * row by its control names, posts edits back, and checks both the database through Db.Sql and what
 * the public pages then render. A finally block deletes what the test made, so seed rows such as
 * products 1 to 6 and the home page stay as they were.
 */
using System.Text.RegularExpressions;
using Xunit;

public class AdminCatalogTests
{
    /// <summary>The name prefix (…$GridView1$ctlNN$) of the grid's last row, the newest one: rows come in ID order.</summary>
    static string LastRow(Page p, string id) => Regex.Matches(p.Html, "name=\"([^\"]*[$])" + id + "\"").Last().Groups[1].Value;

    /// <summary>
    /// Inserts an active Test6 Lamp with 4 units in stock, the short text Short6 and a long HTML
    /// description, and returns its ProductID, read with max(ProductID) in the same batch. The
    /// category is placed into the SQL text, so callers pass plain names without quotes.
    /// </summary>
    static string NewProduct(string category) => Db.Sql("INSERT INTO Products (CategoryName, SKU, FileToDownload, ProductName, ProductCode, ProductModel, SalePrice, OldPrice, DiscountPercent, Description, Weight, IsActive, UnitsInStock, DetailedDescription) " +
        $"VALUES ('{category}', 'S6', '', 'Test6 Lamp', 'T6', '', 9, 0, 0, 'Short6', 1, 1, 4, '<p>Long6</p>'); SELECT max(ProductID) FROM Products;");

    [Fact]
    public void CategoriesEditCreatesRenamesActivatesAndDeletesWithConfirmation()
    {
        var b = new Browser(); b.SignIn();
        var p = b.Get("/Admin/CategoriesEdit.aspx");
        // New categories start inactive and are named 'New category'. The max CategoryID picks out
        // the one just made.
        p = b.PostBack(p, new() { [p.Name("ContentPlaceHolder1$Button1")] = "New category" });
        string id = Db.Sql("SELECT max(CategoryID) FROM Categories WHERE CategoryName = 'New category' AND IsActive = 0");
        string pid = NewProduct("New category");
        try
        {
            string row = LastRow(p, "btnDelete");
            // Renaming the row to Cat6 and ticking it active must also rename the category on its
            // products, while products in other categories, such as product 1 in Books, keep
            // theirs.
            p = b.PostBack(p, new() { [row + "TextBox2"] = "Cat6", [row + "CheckBox1"] = "on", [p.Name("btnUpdateAll")] = "Update all" });
            Assert.Equal("Cat6", Db.Sql($"SELECT CategoryName FROM Products WHERE ProductID = {pid}"));
            Assert.Contains("ProductsList.aspx?cat=Cat6'", b.Get("/Default.aspx").Html);
            Assert.Equal("Books", Db.Sql("SELECT CategoryName FROM Products WHERE ProductID = 1"));

            p = b.PostBack(p, new() { [row + "btnDelete"] = "Delete" }); // confirm() not answered yes
            Assert.Equal("1", Db.Sql($"SELECT count(*) FROM Categories WHERE CategoryID = {id}"));
            // Hidden1 set to "true" stands for an answered confirm. Now the category row is
            // deleted, its products are left with an empty category name, and the home page no
            // longer links it.
            p = b.PostBack(p, new() { [p.Name("Hidden1")] = "true", [row + "btnDelete"] = "Delete" });
            Assert.Equal("0", Db.Sql($"SELECT count(*) FROM Categories WHERE CategoryID = {id}"));
            Assert.Equal("", Db.Sql($"SELECT CategoryName FROM Products WHERE ProductID = {pid}"));
            Assert.DoesNotContain("cat=Cat6'", b.Get("/Default.aspx").Html);

            var home = Browser.Root + "/Default.aspx";
            p = b.Get("/Admin/CategoriesEdit.aspx?return=" + Uri.EscapeDataString(home));
            // A return target on this site is followed. A return target on another host keeps the
            // user on the editor, with the return parameter still in place.
            Assert.Equal(home, b.PostBack(p, new() { [p.Name("btnFinish")] = "Finish" }, follow: false).Location);
            p = b.Get("/Admin/CategoriesEdit.aspx?return=" + Uri.EscapeDataString("http://other.example/x"));
            Assert.Contains("/Admin/CategoriesEdit.aspx?return=", b.PostBack(p, new() { [p.Name("btnFinish")] = "Finish" }, follow: false).Location);
        }
        finally { Db.Sql($"DELETE FROM Products WHERE ProductID = {pid}; DELETE FROM Categories WHERE CategoryID = {id}"); }
    }

    [Fact]
    public void ProductsGridListsAddsAndDeletesCheckedProducts()
    {
        var b = new Browser(); b.SignIn();
        var p = b.Get("/Admin/Default3.aspx");
        // Each grid row shows the name, the price with $ and the weight in kg, and links to
        // ProductEdit by pid.
        Assert.Contains("Garden Guide $12.50 0.5kg", p.Text);
        Assert.Contains("href='ProductEdit.aspx?pid=1'", p.Html);
        p = b.PostBack(p, new() { [p.Name("btnNew")] = "New product" });
        string id = Db.Sql("SELECT max(ProductID) FROM Products WHERE ProductName = 'New product' AND IsActive = 0");
        Assert.Contains($"href='ProductEdit.aspx?pid={id}'", p.Html);
        string sold = NewProduct("Gone6");
        try
        {
            Assert.Contains("Test6 Lamp", b.Get("/ProductsList.aspx?cat=Gone6").Text);
            p = b.Get("/Admin/Default3.aspx");
            // Finds a row's name prefix through its hdnProductId hidden field whose value equals
            // the product id.
            string Row(string pid) => Regex.Match(p.Html, "name=\"([^\"]*[$])hdnProductId\"[^>]*value=\"" + pid + "\"").Groups[1].Value;
            // Both checked rows go in one postback. The count of products 1 to 6 proves no
            // unchecked seed product was deleted.
            p = b.PostBack(p, new() { [Row(id) + "CheckBox1"] = "on", [Row(sold) + "CheckBox1"] = "on", [p.Name("btnDelete")] = "Delete checked" });
            Assert.Equal("0", Db.Sql($"SELECT count(*) FROM Products WHERE ProductID IN ({id}, {sold})"));
            Assert.Equal("6", Db.Sql("SELECT count(*) FROM Products WHERE ProductID <= 6"));
            Assert.DoesNotContain($"pid={id}'", p.Html);
            Assert.DoesNotContain("Test6 Lamp", b.Get("/ProductsList.aspx?cat=Gone6").Text);
        }
        finally { Db.Sql($"DELETE FROM Products WHERE ProductID IN ({id}, {sold})"); }
    }

    [Fact]
    public void ProductEditSavesFieldsAddsStockKeepsDescriptionsAndRejectsBadPrice()
    {
        string pid = NewProduct("Tools");
        try
        {
            var b = new Browser(); b.SignIn();
            var p = b.Get("/Admin/ProductEdit.aspx?pid=" + pid);
            Assert.Equal("Test6 Lamp", p.Field(p.Name("txtProductName")));
            Assert.Contains("<option selected=\"selected\" value=\"Tools\">", p.Html);
            Assert.Contains($"PageBuilder.aspx?productid={pid}&amp;desc=short", p.Html);
            Assert.Contains("<p>Long6</p>", p.Html);
            // Sets the name, category and price, adds 3 units to the 4 in stock (4 + 3 = 7
            // expected), and posts chkIsActive as null so the product ends up inactive.
            p = b.PostBack(p, new() { [p.Name("txtProductName")] = "Test6 Lamp B", [p.Name("ddlCategoryName")] = "Books", [p.Name("txtSalePrice")] = "7.5",
                [p.Name("txtAddUnits")] = "3", [p.Name("chkIsActive")] = null, [p.Name("btnSave")] = "Save" });
            Assert.Equal("Books|Test6 Lamp B|7.5|7|0|Short6|<p>Long6</p>", Db.Sql($"SELECT CategoryName, ProductName, SalePrice, UnitsInStock, IsActive, Description, DetailedDescription FROM Products WHERE ProductID = {pid}"));
            // After saving, the add-units box reads 0 again.
            Assert.Equal("0", p.Field(p.Name("txtAddUnits")));

            // A non-numeric price rejects the whole save, so the name change posted with it is not
            // stored either.
            var bad = b.PostBack(p, new() { [p.Name("txtSalePrice")] = "abc", [p.Name("txtProductName")] = "Changed", [p.Name("btnSave")] = "Save" });
            Assert.Contains("Price must be a number", bad.Text);
            Assert.Equal("Test6 Lamp B|7.5", Db.Sql($"SELECT ProductName, SalePrice FROM Products WHERE ProductID = {pid}"));
            // Discard reloads the stored values into the form.
            var back = b.PostBack(bad, new() { [p.Name("btnDiscard")] = "Discard" });
            Assert.Equal("Test6 Lamp B", back.Field(p.Name("txtProductName")));
            Assert.Equal("7.5", back.Field(p.Name("txtSalePrice")));
        }
        finally { Db.Sql($"DELETE FROM Products WHERE ProductID = {pid}"); }
    }

    [Fact]
    public void PageBuilderCreatesAndUpdatesPagesEditsDescriptionsAndRefusesVisitors()
    {
        // A visitor who is not signed in is sent to the error page.
        Assert.Contains("ErrorPage.aspx", new Browser().Get("/PageBuilder.aspx?pagename=about").Url.ToString());
        string pid = NewProduct("Tools");
        try
        {
            var b = new Browser(); b.SignIn();
            var p = b.Get("/PageBuilder.aspx?pagename=Test6Page");
            // Posting the WysiwygEditor hidden field saves the page under the name in the query
            // string.
            p = b.PostBack(p, new() { [p.Name("WysiwygEditor")] = "<p>First 6</p>" });
            Assert.Contains("<p>First 6</p>", b.Get("/Default.aspx?page=Test6Page").Html);
            Assert.Contains("<p>First 6</p>", p.Text);
            b.PostBack(p, new() { [p.Name("WysiwygEditor")] = "<p>Second 6</p>" });
            // The page name is stored in lowercase and matched without regard to case. The second
            // post updates the row instead of adding one, which the count of 1 proves.
            Assert.Contains("<p>Second 6</p>", b.Get("/Default.aspx?page=test6page").Html);
            Assert.Equal("1", Db.Sql("SELECT count(*) FROM DynamicPages WHERE PageName = 'test6page'"));

            // desc=detail edits only DetailedDescription; Description keeps Short6.
            p = b.Get($"/PageBuilder.aspx?productid={pid}&desc=detail");
            Assert.Contains("<p>Long6</p>", p.Text);
            b.PostBack(p, new() { [p.Name("WysiwygEditor")] = "<b>Detail 6</b>" });
            Assert.Equal("Short6|<b>Detail 6</b>", Db.Sql($"SELECT Description, DetailedDescription FROM Products WHERE ProductID = {pid}"));
        }
        finally { Db.Sql($"DELETE FROM Products WHERE ProductID = {pid}; DELETE FROM DynamicPages WHERE PageName = 'test6page'"); }
    }

    [Fact]
    public void TopMenuEditAddsUpdatesDeletesItemsAndDeletesHomeOnlyWhenTicked()
    {
        var b = new Browser(); b.SignIn();
        var p = b.Get("/Admin/TopMenuEdit.aspx");
        p = b.PostBack(p, new() { [p.Name("btnNew")] = "New item" });
        // New menu items start inactive and are named 'New item'.
        string id = Db.Sql("SELECT max(ItemID) FROM Topmenu WHERE MenuItem = 'New item' AND IsActive = 0");
        // The home page is saved as "PageID|PageHtml" so that the finally block can restore it.
        string home = Db.Sql("SELECT PageID, PageHtml FROM DynamicPages WHERE PageName = 'home'");
        try
        {
            string row = LastRow(p, "Button1");
            p = b.PostBack(p, new() { [row + "TextBox1"] = "Menu6", [row + "TextBox2"] = "ContactUs.aspx?m=6", [row + "CheckBox1"] = "on", [p.Name("btnUpdateAll")] = "Update all" });
            Assert.Contains("<a href=\"/ContactUs.aspx?m=6\"><span class=\"topmenulinks\">Menu6</span></a>", b.Get("/Default.aspx").Html);
            // With no link, the item opens the page of its name, spaces and all.
            p = b.PostBack(p, new() { [row + "TextBox1"] = "Menu 6", [row + "TextBox2"] = "", [row + "CheckBox1"] = "on", [p.Name("btnUpdateAll")] = "Update all" });
            // The href may be quoted or unquoted, so either group 2 or group 3 holds the link, and
            // the other one is empty.
            var link = Regex.Match(b.Get("/Default.aspx").Html, "<a href=(\"([^\"]*)\"|([^\\s>]*))[^>]*><span class=\"topmenulinks\">Menu 6<");
            // The link is HTML-decoded before the request. The page it opens has the item's name
            // in lowercase as its title.
            Assert.Matches("<title>\\s*menu 6\\s*</title>", b.Get(System.Net.WebUtility.HtmlDecode(link.Groups[2].Value + link.Groups[3].Value)).Html);
            p = b.PostBack(p, new() { [p.Name("Hidden1")] = "true", [row + "Button1"] = "Delete" });
            Assert.Equal("0", Db.Sql($"SELECT count(*) FROM Topmenu WHERE ItemID = {id}"));
            Assert.DoesNotContain("Menu6", b.Get("/Default.aspx").Html);

            // Without chkYesDelete ticked, the button leaves the home page in place.
            p = b.PostBack(p, new() { [p.Name("btnYesDelete")] = "Delete home page" });
            Assert.Equal("1", Db.Sql("SELECT count(*) FROM DynamicPages WHERE PageName = 'home'"));
            b.PostBack(p, new() { [p.Name("chkYesDelete")] = "on", [p.Name("btnYesDelete")] = "Delete home page" });
            Assert.Equal("0", Db.Sql("SELECT count(*) FROM DynamicPages WHERE PageName = 'home'"));
            Assert.DoesNotContain("Welcome to the shop", b.Get("/Default.aspx").Html);
            p = b.Get("/Admin/TopMenuEdit.aspx?return=%2FDefault.aspx");
            Assert.Equal("/Default.aspx", b.PostBack(p, new() { [p.Name("btnFinish")] = "Finish" }, follow: false).Location);
        }
        finally
        {
            var h = home.Split('|', 2);
            // The saved text is split at the first '|' only, because the page HTML may itself
            // contain '|'. Single quotes are doubled to rebuild the SQL literal. INSERT OR IGNORE
            // leaves an existing home row untouched.
            Db.Sql($"DELETE FROM Topmenu WHERE ItemID = {id}; INSERT OR IGNORE INTO DynamicPages (PageID, PageName, PageHtml) VALUES ({h[0]}, 'home', '{h[1].Replace("'", "''")}')");
        }
    }

    [Fact]
    public void ShippingEditorAddsUpdatesSkipsBadRowsAndDeletesWithConfirmation()
    {
        var b = new Browser(); b.SignIn();
        var p = b.Get("/Admin/ShippingEditor.aspx");
        Assert.Contains("StartPrice($) Price($) / kg", p.Text);
        p = b.PostBack(p, new() { [p.Name("btnNewRate")] = "New rate" });
        // A new rate starts inactive with an empty name. The max ShippingID picks out the one just
        // made.
        string id = Db.Sql("SELECT max(ShippingID) FROM ShippingRates WHERE RateName = '' AND IsActive = 0");
        try
        {
            string row = LastRow(p, "btnDelete");
            p = b.PostBack(p, new() { [row + "txtRateName"] = "Rate6", [row + "txtStartPrice"] = "3", [row + "txtWeightPrice"] = "0.5", [row + "CheckBox1"] = "on", [p.Name("btnUpdateAll")] = "Update all" });
            // Contains is used because other active rates are returned too. StartPrice comes back
            // as 3.0.
            Assert.Contains("Rate6|3.0|0.5", Db.Sql("SELECT RateName, StartPrice, WeightPrice FROM ShippingRates WHERE IsActive = 1"));
            // A non-numeric weight price makes the row skip the update, so even its new name is
            // not stored. The seed rates 1 to 3 stay unchanged.
            p = b.PostBack(p, new() { [row + "txtRateName"] = "Rate6b", [row + "txtWeightPrice"] = "x", [p.Name("btnUpdateAll")] = "Update all" });
            Assert.Equal("Rate6", Db.Sql($"SELECT RateName FROM ShippingRates WHERE ShippingID = {id}"));
            Assert.Equal("Standard|Express|Freight", Db.Sql("SELECT group_concat(RateName, '|') FROM ShippingRates WHERE ShippingID <= 3"));

            // Without Hidden1 set to true, Delete removes nothing; with it, the rate row is
            // deleted.
            p = b.PostBack(p, new() { [row + "btnDelete"] = "Delete" });
            Assert.Equal("1", Db.Sql($"SELECT count(*) FROM ShippingRates WHERE ShippingID = {id}"));
            b.PostBack(p, new() { [p.Name("Hidden1")] = "true", [row + "btnDelete"] = "Delete" });
            Assert.Equal("0", Db.Sql($"SELECT count(*) FROM ShippingRates WHERE ShippingID = {id}"));
        }
        finally { Db.Sql($"DELETE FROM ShippingRates WHERE ShippingID = {id}"); }
    }
}
