using Xunit;

public class HomeTests
{
    [Fact]
    public void HomePageShowsHomeBodyMasterPartsMenusAndMiniCart()
    {
        var page = new Browser().Get("/Default.aspx");
        Assert.Equal(System.Net.HttpStatusCode.OK, page.Status);
        Assert.Contains("<title>", page.Html);
        Assert.Contains("Welcome to the shop", page.Text);
        Assert.Contains("The Shop", page.Text);
        Assert.Contains("Copyright The Shop", page.Text);
        Assert.Contains("Left column news", page.Text);
        Assert.Contains("Right column offers", page.Text);
        Assert.Contains("href='/ProductsList.aspx?cat=Books'", page.Html);
        Assert.DoesNotContain("cat=Archive", page.Html);
        Assert.Contains("Home</span></a><span class=\"topmenuspacer\"> | </span>", page.Html);
        Assert.Contains("href=/Default.aspx?page=About", page.Html);
        Assert.DoesNotContain("Hidden Item", page.Html);
        Assert.Contains("Total: $0", page.Text);
    }
}
