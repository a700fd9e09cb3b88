/*
 * Exercises the shared page frame, the error and keep-alive pages, and the utility pages through
 * real HTTP requests against the running site. Browser fetches pages and posts forms back, and Db
 * reads or changes the SQLite file the site uses. Tests that change data restore it in a finally
 * block. The cache-cleaning postback runs again after the about text is restored, so later tests
 * read the restored text and not a cached copy. The keep-alive test reads the web server's access
 * log rather than asking the site.
 */
using System.Net;
using Xunit;

public class FoundationTests
{
    [Fact]
    public void HomePageShowsHomeBodyMasterPartsMenusAndMiniCart()
    {
        var page = new Browser().Get("/");
        Assert.Equal(HttpStatusCode.OK, page.Status);
        Assert.Matches("<title>\\s*home\\s*</title>", page.Html);
        Assert.Contains("Welcome to the shop", page.Text);
        Assert.Contains("The Shop", page.Text);
        Assert.Contains("Copyright The Shop", page.Text);
        Assert.Contains("Left column news", page.Text);
        Assert.Contains("Right column offers", page.Text);
        Assert.Contains("href='/ProductsList.aspx?cat=Books'", page.Html);
        // The home page must carry no link to the Archive category.
        Assert.DoesNotContain("cat=Archive", page.Html);
        // Checks the exact top-menu markup, the Home item followed by the spacer span, so any
        // change to the separator markup fails here.
        Assert.Contains("Home</span></a><span class=\"topmenuspacer\"> | </span>", page.Html);
        Assert.Contains("href=\"/Default.aspx?page=About\"", page.Html);
        Assert.DoesNotContain("Hidden Item", page.Html);
        // A fresh Browser has no cart cookie yet, so the mini-cart shows an empty total.
        Assert.Contains("Total: $0", page.Text);
    }

    [Fact]
    public void NamedPageShowsItsBodyAndTitleUnknownPageIsEmpty()
    {
        var about = new Browser().Get("/Default.aspx?page=About");
        Assert.Matches("<title>\\s*about\\s*</title>", about.Html);
        Assert.Contains("A small shop.", about.Text);
        var unknown = new Browser().Get("/Default.aspx?page=nosuchpage");
        // An unknown page name is still used as the title and keeps the master footer, but it gets
        // none of the home body text.
        Assert.Matches("<title>\\s*nosuchpage\\s*</title>", unknown.Html);
        Assert.DoesNotContain("Welcome to the shop", unknown.Text);
        Assert.Contains("Copyright The Shop", unknown.Text);
    }

    [Fact]
    public void ErrorPageIsShownForAnErrorAndContinueGoesBack()
    {
        var b = new Browser();
        var error = b.Get("/NoSuchPage.aspx");
        // The request follows redirects, so the final URL is the error page and not the missing
        // one.
        Assert.EndsWith("/ErrorPage.aspx", error.Url.AbsolutePath);
        Assert.Contains("PLEASE DO NOT DO IT AGAIN!", error.Text);
        // follow: false keeps the redirect response so its Location can be read; with no Referer,
        // Continue goes to the site root.
        Assert.Equal("/", b.PostBack(error, new Dictionary<string, string> { [error.Name("btnContinue")] = "Continue" }, follow: false).Location);
        string from = Browser.Root + "/ProductsList.aspx?cat=Books";
        // A Referer under the site's own root is returned to exactly, query string included.
        var referred = b.Get("/ErrorPage.aspx", referer: from);
        Assert.Equal(from, b.PostBack(referred, new Dictionary<string, string> { [referred.Name("btnContinue")] = "Continue" }, follow: false).Location);
        // A Referer from another host is not followed, and Continue falls back to "/".
        var outside = b.Get("/ErrorPage.aspx", referer: "http://shop.example/");
        Assert.Equal("/", b.PostBack(outside, new Dictionary<string, string> { [outside.Name("btnContinue")] = "Continue" }, follow: false).Location);
    }

    [Fact]
    public void KeepAlivePageAnswersAndTheThreadRequestsIt()
    {
        Assert.Equal(HttpStatusCode.OK, new Browser().Get("/KeepAlive.aspx").Status);
        // Climbs four folders from the test binaries to the repository, where the run keeps the
        // nginx logs.
        string log = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.run/nginx/access.log"));
        // Counts GET lines for the keep-alive page that end with an empty referer and user agent.
        // The baseline is taken after this test's own request, so only a later request can raise
        // the count.
        int Count() => File.ReadAllLines(log).Count(l => l.Contains("GET /KeepAlive.aspx") && l.EndsWith("\"-\" \"-\""));
        int before = Count();
        // Polls once a second for at most 25 s and stops as soon as a new line appears.
        for (int i = 0; i < 25 && Count() == before; i++) Thread.Sleep(1000);
        Assert.True(Count() > before, "the keep-alive thread sent no request in 25 s");
    }

    [Fact]
    public void UtilityPageShowsTrialPathAndCleansTheCache()
    {
        var b = new Browser();
        var page = b.Get("/Utility/Default.aspx");
        Assert.Contains(@"C:\wwwhosting\siteuser000\utility\default.aspx", page.Text);
        Assert.Matches("before: \\d+ ; after cleaning: \\d+", page.Text);
        // Root.GetSiteRoot() is "" here (its hidden strings are empty), so the redirect goes to the folder, /Utility.
        var root = b.PostBack(page, new Dictionary<string, string> { [page.Name("Button1")] = "" });
        Assert.Equal(HttpStatusCode.OK, root.Status);
        Assert.StartsWith(Browser.Root + "/", root.Url.ToString());

        // Loads the about page once so it is cached before its row changes.
        b.Get("/Default.aspx?page=about");
        Db.Sql("UPDATE DynamicPages SET PageHtml = '<p>Changed about</p>' WHERE PageName = 'about'");
        try
        {
            // The old text is still served after the UPDATE, which shows the page comes from the
            // cache.
            Assert.Contains("A small shop.", b.Get("/Default.aspx?page=about").Text);
            // Button2 cleans the cache and redirects back to the utility page.
            var cleaned = b.PostBack(page, new Dictionary<string, string> { [page.Name("Button2")] = "" }, follow: false);
            Assert.EndsWith("/Utility/Default.aspx", cleaned.Location);
            Assert.Contains("Changed about", b.Get("/Default.aspx?page=about").Text);
        }
        finally
        {
            Db.Sql("UPDATE DynamicPages SET PageHtml = '<h1>About us</h1><p>A small shop.</p>' WHERE PageName = 'about'");
            // Cleans the cache again so that later tests see the restored row and not the cached
            // "Changed about".
            b.PostBack(page, new Dictionary<string, string> { [page.Name("Button2")] = "" }, follow: false);
        }
    }

    [Fact]
    public void DataTablesCreatorMakesAllTablesOnAnEmptyFileAndReportsThemExisting()
    {
        var b = new Browser();
        var full = b.Get("/Utility/DataTablesCreator.aspx");
        string[] tables = { "Products", "Roles", "ShoppingCart", "UsersInRoles", "Users", "Categories", "Topmenu", "AppSettings", "DinamicPages", "Orders", "OrderDetails", "ShippingRates" };
        // Button3 on the populated database reports every listed table as already existing.
        var existing = b.PostBack(full, new Dictionary<string, string> { [full.Name("Button3")] = "" });
        foreach (var t in tables) Assert.Contains(t + " exist", existing.Text);

        // Moves the real database aside so that an empty file can take its place and the creator
        // starts from no tables.
        string keep = Db.File + ".keep";
        File.Move(Db.File, keep);
        try
        {
            File.WriteAllBytes(Db.File, new byte[0]);
            var created = b.PostBack(full, new Dictionary<string, string> { [full.Name("Button3")] = "" });
            foreach (var t in tables) Assert.Contains(t + " created", created.Text);
            Db.Sql("INSERT INTO Topmenu (IsActive, MenuItem, Link) VALUES (1, 'a', ''); INSERT INTO Topmenu (IsActive, MenuItem, Link) VALUES (0, 'b', '')");
            // Two inserts without ItemID get 1 and 2 from the INTEGER PRIMARY KEY, and the bits
            // read back as 1 and 0.
            Assert.Equal("1|1\n2|0", Db.Sql("SELECT ItemID, IsActive FROM Topmenu"));
            Assert.Contains("ItemID INTEGER PRIMARY KEY, IsActive BIT NOT NULL", Db.Sql(".schema Topmenu"));
        }
        finally
        {
            File.Delete(Db.File);
            // Puts the original database back even when an assertion failed.
            File.Move(keep, Db.File);
        }
    }
}
