/*
 * Drives the storefront as a guest shopper: the product list, the product page, add-to-cart and
 * the cart. It checks both the rendered pages and the ShoppingCart and AppSettings rows. Each test
 * uses a new Browser, so it gets its own guest cookie and an empty cart. Guest reads that cookie's
 * value, which is the Username the cart rows are stored under. Cart adds products with a same-site
 * Referer and then opens the cart, and RowControl finds a grid button by the product name shown in
 * its row so PostBack can click it.
 */
using System.Text.RegularExpressions;
using Xunit;

public class StorefrontTests
{
    /// <summary>
    /// The unique-visitor counter, read from AppSettings as text.
    /// </summary>
    static string Visitors() => Db.Sql("SELECT ItemValue FROM AppSettings WHERE ItemName='UniqueVisitors'");

    /// <summary>
    /// The CookieCollection indexer gives null for a missing cookie, so this throws if the site has
    /// not set the cart cookie yet.
    /// </summary>
    static string Guest(Browser b) => b.Cookies.GetCookies(new Uri(Browser.Root))["ObnodexShopCart"].Value;

    static Page Cart(Browser b, params int[] ids)
    {
        // One request per id, so repeating an id adds one more of that product.
        foreach (int id in ids) b.Get("/AddToCart.aspx?pid=" + id, referer: Browser.Root + "/Default.aspx");
        return b.Get("/MyCart.aspx");
    }

    /// <summary>The name of a control inside the grid row that shows the given text.</summary>
    static string RowControl(Page p, string rowText, string id) =>
        Regex.Match(p.Html, Regex.Escape(rowText) + ".*?name=\"([^\"]*[$]" + id + ")\"", RegexOptions.Singleline).Groups[1].Value;

    [Fact]
    public void ProductsListShowsActiveProductsWithPricesAndButtons()
    {
        var b = new Browser();
        var books = b.Get("/ProductsList.aspx?cat=Books");
        Assert.Contains("<span id=\"ctl00_ContentPlaceHolder1_lblCategory\">Books</span>", books.Html);
        Assert.Contains("Garden Guide", books.Text);
        Assert.Contains("src=\"images/productimages/garden.jpg\"", books.Html);
        // Checks the raw markup of a discounted price: the old price span, the separator, then the
        // sale price span.
        Assert.Contains("<span class=oldprice>$15.00</span>&nbsp&nbsp;<span class=saleprice>$12.50</span>", books.Html);
        Assert.Contains("<span class=saleprice>$20.00</span>", books.Html);
        Assert.DoesNotContain("Hammer", books.Text);
        // "R%26D" arrives as "R&D", and the label shows it HTML-encoded.
        Assert.Contains("lblCategory\">R&amp;D<", b.Get("/ProductsList.aspx?cat=R%26D").Html);

        var tools = b.Get("/ProductsList.aspx?cat=Tools");
        Assert.Contains("Hammer", tools.Text);
        Assert.DoesNotContain("Old Lamp", tools.Text);
        Assert.DoesNotContain("btnToCart", tools.Html);

        // The More info button redirects, and following it makes info.Url the product page for pid
        // 2.
        var info = b.PostBack(books, new() { [RowControl(books, "Cook Book", "btnMoreInfo")] = "More info" });
        Assert.EndsWith("/ProductPage.aspx?pid=2", info.Url.ToString());
        // follow: false shows the redirect to AddToCart; requesting it adds Cook Book, and the
        // mini-cart then shows its $20.00.
        var added = b.PostBack(books, new() { [RowControl(books, "Cook Book", "btnToCart")] = "Add to cart" }, follow: false);
        Assert.Equal("/AddToCart.aspx?pid=2", added.Location);
        Assert.Contains("Total: $20.00", b.Get(added.Location).Text);
    }

    [Fact]
    public void ProductPageShowsDetailsOutOfStockAndUnknownAndAddsToCart()
    {
        var b = new Browser();
        var p = b.Get("/ProductPage.aspx?pid=1");
        foreach (var s in new[] { "Garden Guide", "[code: GG-1]", "[model: Hardcover]", "All about gardens.", "$15.00", "$12.50", "[weight: 0.5 kg]", "Add to cart" })
            Assert.Contains(s, p.Text);
        Assert.Contains("src=\"images/productimages/garden-large.jpg\"", p.Html);
        // Checks the exact breadcrumb markup: the category link, then the product name.
        Assert.Contains("<a href=\"productslist.aspx?cat=Books\"> Books </a> --> Garden Guide", p.Html);
        Assert.DoesNotContain("Out of stock", p.Text);
        Assert.Contains("[files: manual.txt]", b.Get("/ProductPage.aspx?pid=4").Text);

        var hammer = b.Get("/ProductPage.aspx?pid=3");
        Assert.Contains("Out of stock", hammer.Text);
        Assert.DoesNotContain("lnkAddToCart", hammer.Html);
        var none = b.Get("/ProductPage.aspx?pid=99");
        Assert.Contains("Sorry, this product is not available", none.Text);
        Assert.DoesNotContain("lnkAddToCart", none.Html);

        // The crumb and the add link are lower case; they resolve under MONO_IOMAP=all.
        Assert.Contains("Cook Book", b.Get("/productslist.aspx?cat=Books").Text);
        // A link button has no form field, so it is raised through __EVENTTARGET with its full
        // control name.
        var add = b.PostBack(p, new(), "ctl00$ContentPlaceHolder1$lnkAddToCart", follow: false);
        Assert.Equal("/addtocart.aspx?pid=1", add.Location);
        Assert.Contains("Total: $12.50", b.Get(add.Location).Text);
    }

    [Fact]
    public void AddToCartAddsActiveStockedProductOnceMoreEachTimeAndReturns()
    {
        var b = new Browser();
        // The positional arguments mean no following and a Referer; with no ReturnUrl, AddToCart
        // redirects back to the Referer.
        var back = b.Get("/AddToCart.aspx?pid=1", false, Browser.Root + "/ProductsList.aspx?cat=Books");
        Assert.Equal(Browser.Root + "/ProductsList.aspx?cat=Books", back.Location);
        Assert.Equal("/MyCart.aspx", b.Get("/AddToCart.aspx?pid=1&ReturnUrl=/MyCart.aspx", false).Location);
        // A ReturnUrl on another host is not used; pid 3 also adds nothing, as the row check below
        // shows.
        Assert.Equal("/", b.Get("/AddToCart.aspx?pid=3&ReturnUrl=http://shop.example/", false).Location);
        foreach (var id in new[] { "3", "6", "99", "x" })
            Assert.Equal("/", b.Get("/AddToCart.aspx?pid=" + id, false).Location);
        // Two adds of pid 1 leave one row with Quantity 2, not two rows; the guest row has
        // IsMember 0.
        Assert.Equal("1|2|0", Db.Sql($"SELECT ProductID, Quantity, IsMember FROM ShoppingCart WHERE Username='{Guest(b)}'"));
        // The sale price $12.50 × 2 = $25.00, and 0.5 kg × 2 = 1 kg.
        Assert.Contains("Garden Guide x 2 Total: $25.00 1kg", b.Get("/Default.aspx").Text);
    }

    [Fact]
    public void MyCartShowsTotalsAndRemoveOneLowersThenDropsTheRow()
    {
        var b = new Browser();
        var empty = b.Get("/MyCart.aspx");
        Assert.DoesNotContain("Checkout.aspx", empty.Html);
        Assert.Contains("Cart Total: $0", empty.Text);

        var cart = Cart(b, 2, 1, 2);
        // Cart(b, 2, 1, 2) adds Cook Book twice: 2 × $20.00 = $40.00 and 2 × 1.25 kg = 2.5 kg.
        // With Garden Guide's $12.50 and 0.5 kg, the total is $52.50 and 3 kg.
        Assert.Contains("Cook Book $20.00 2 $40.00 2.5kg", cart.Text);
        Assert.Contains("Garden Guide $12.50 1 $12.50 0.5kg", cart.Text);
        Assert.Contains("Cart Total: $52.50 3kg", cart.Text);
        Assert.Contains("href=\"/Checkout.aspx\"", cart.Html);

        cart = b.PostBack(cart, new() { [RowControl(cart, "Cook Book", "btnRemoveOne")] = "Remove one" });
        // Remove one lowers the quantity to 1: $20.00 + $12.50 = $32.50, and 1.25 kg + 0.5 kg =
        // 1.75 kg.
        Assert.Contains("Cook Book $20.00 1 $20.00 1.25kg", cart.Text);
        Assert.Contains("Garden Guide x 1 Total: $32.50 1.75kg", cart.Text);
        cart = b.PostBack(cart, new() { [RowControl(cart, "Cook Book", "btnRemoveOne")] = "Remove one" });
        // Removing the last unit deletes the row, not just zeroing it.
        Assert.DoesNotContain("Cook Book", cart.Text);
        Assert.Contains("Cart Total: $12.50 0.5kg", cart.Text);
        // The mini-cart on another page reads the same cart.
        Assert.Contains("Total: $12.50", b.Get("/ProductsList.aspx?cat=Tools").Text);
        Assert.Equal("1|1", Db.Sql($"SELECT ProductID, Quantity FROM ShoppingCart WHERE Username='{Guest(b)}'"));
    }

    [Fact]
    public void NewGuestCookieCountsOneUniqueVisitor()
    {
        // The counter is shared by all tests, so it is checked relative to its value before.
        int before = int.Parse(Visitors());
        var b = new Browser();
        // The first request sets a new guest cookie, and the counter rises by one.
        Cart(b, 4);
        Assert.Equal(before + 1, int.Parse(Visitors()));
        Assert.Contains("Shop Manual x 1", b.Get("/Default.aspx").Text);
        // Later requests with the same cookie leave the counter unchanged.
        Assert.Equal(before + 1, int.Parse(Visitors()));
    }
}
