// Helpers for the tests: a browser over HTTP against the started site (cookies, Web Forms
// postbacks), the database file read with sqlite3, and the mail the SMTP sink kept.
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One HTTP response as the tests see it: its status, the URL it was fetched from, the body and any
/// redirect Location.
/// </summary>
public class Page
{
    public HttpStatusCode Status;
    public Uri Url;
    public string Html;
    public string Location;

    /// <summary>
    /// Returns the HTML-decoded value of the first input tag whose name matches exactly. It returns
    /// "" when that tag has no value attribute and null when there is no such input; select and
    /// textarea tags are not searched.
    /// </summary>
    public string Field(string name)
    {
        foreach (Match m in Regex.Matches(Html, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            if (Regex.IsMatch(m.Value, "name=\"" + Regex.Escape(name) + "\""))
            {
                var v = Regex.Match(m.Value, "value=\"([^\"]*)\"");
                return v.Success ? WebUtility.HtmlDecode(v.Groups[1].Value) : "";
            }
        }
        return null;
    }

    /// <summary>The full control name (e.g. ctl00$ContentPlaceHolder1$txtName) of the first input, select or textarea whose name ends with id.</summary>
    public string Name(string id)
    {
        // Prefers a name ending in "$" plus the id, the form naming containers give. For example,
        // "btnContinue" finds ctl00$ContentPlaceHolder1$btnContinue. Only when nothing matches
        // does it try the bare id.
        var m = Regex.Match(Html, "name=\"([^\"]*[$]" + Regex.Escape(id) + ")\"");
        if (!m.Success) m = Regex.Match(Html, "name=\"(" + Regex.Escape(id) + ")\"");
        // Fails the test, naming the page URL, when no control has that name.
        Assert.True(m.Success, "no control " + id + " on " + Url);
        return m.Groups[1].Value;
    }

    /// <summary>The page text without tags, with white space folded.</summary>
    public string Text => Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html, "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]+>", " ")), "\\s+", " ");
}

public class Browser
{
    /// <summary>
    /// SITE_URL with any trailing slash removed, or the local default; paths are appended directly,
    /// so they must start with "/".
    /// </summary>
    public static readonly string Root = (Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080").TrimEnd('/');
    public readonly CookieContainer Cookies = new CookieContainer();
    /// <summary>
    /// The handler does not follow redirects itself, so Send decides whether to follow and callers
    /// can read Location.
    /// </summary>
    readonly HttpClient client;

    public Browser()
    {
        // The handler shares Cookies, so every request from one Browser carries the session and
        // cart cookies set before; a new Browser is a new visitor.
        client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false });
    }

    /// <summary>Sends the request and follows redirects (GET), as a browser does.</summary>
    public Page Send(HttpRequestMessage request, bool follow = true, string referer = null)
    {
        // The Referer goes only on the first request; the redirects followed below carry none.
        if (referer != null) request.Headers.Referrer = new Uri(referer);
        var response = client.Send(request);
        var page = new Page { Status = response.StatusCode, Url = request.RequestUri, Html = response.Content.ReadAsStringAsync().Result, Location = response.Headers.Location?.ToString() };
        // Follows at most 10 redirects, and only 3xx responses that have a Location. Each one is
        // sent as a GET, so a POST answered by a redirect ends in a GET. A relative Location
        // resolves against the previous URL, e.g. "/" from /ErrorPage.aspx becomes Root + "/".
        for (int i = 0; follow && i < 10 && (int)page.Status >= 300 && (int)page.Status < 400 && page.Location != null; i++)
        {
            var next = new Uri(page.Url, page.Location);
            response = client.Send(new HttpRequestMessage(HttpMethod.Get, next));
            page = new Page { Status = response.StatusCode, Url = next, Html = response.Content.ReadAsStringAsync().Result, Location = response.Headers.Location?.ToString() };
        }
        return page;
    }

    public Page Get(string path, bool follow = true, string referer = null) =>
        Send(new HttpRequestMessage(HttpMethod.Get, path.StartsWith("http") ? path : Root + path), follow, referer);

    public Page Post(string url, IEnumerable<KeyValuePair<string, string>> fields, bool follow = true) =>
        Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(fields) }, follow);

    /// <summary>
    /// Posts the page's form back: its hidden state fields and text inputs as they are, then the given
    /// fields (by full name); eventTarget raises a LinkButton, AutoPostBack or hidden-field postback.
    /// </summary>
    public Page PostBack(Page page, Dictionary<string, string> fields, string eventTarget = "", bool follow = true, string eventArgument = "")
    {
        // Builds the form a browser would submit from the page markup; later entries overwrite
        // earlier ones with the same name.
        var form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(page.Html, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            string type = Regex.Match(m.Value, "type=\"([^\"]*)\"").Groups[1].Value.ToLowerInvariant();
            var name = Regex.Match(m.Value, "name=\"([^\"]*)\"");
            // Submit, button and image inputs are left out, so the only button posted is one named
            // in fields, which then counts as the clicked button.
            if (!name.Success || type == "submit" || type == "button" || type == "image") continue;
            // Unchecked checkboxes and radios are not posted; "checked" is a plain substring test
            // on the tag.
            if ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")) continue;
            var value = Regex.Match(m.Value, "value=\"([^\"]*)\"");
            // A checked checkbox with no value posts "on"; names and values are HTML-decoded
            // before posting.
            form[WebUtility.HtmlDecode(name.Groups[1].Value)] = (type == "checkbox" && !value.Success) ? "on" : (value.Success ? WebUtility.HtmlDecode(value.Groups[1].Value) : "");
        }
        // Each select posts its selected option's value, whether selected stands before or after
        // value. With no selection it posts the first option, and with no options it is left out.
        foreach (Match m in Regex.Matches(page.Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            var sel = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"[^>]*selected");
            if (!sel.Success) sel = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
            if (sel.Success) form[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(sel.Groups[1].Success ? sel.Groups[1].Value : sel.Groups[2].Value);
        }
        foreach (Match m in Regex.Matches(page.Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            form[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value);
        // Always posted, empty unless given, so a plain button click sends empty event fields.
        form["__EVENTTARGET"] = eventTarget;
        form["__EVENTARGUMENT"] = eventArgument;
        // The given fields are applied last and win; a null value removes that field from the
        // form.
        foreach (var f in fields) { if (f.Value == null) form.Remove(f.Key); else form[f.Key] = f.Value; }
        // Posts to the form's action resolved against the page URL; an empty or missing action
        // resolves to the page URL itself.
        var action = Regex.Match(page.Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value;
        return Post(new Uri(page.Url, WebUtility.HtmlDecode(action)).ToString(), form, follow);
    }

    /// <summary>
    /// Posts the login form with the given or default credentials; any cookies the answer sets stay
    /// in this Browser.
    /// </summary>
    public Page SignIn(string user = "admin", string password = "admin123")
    {
        var login = Get("/LoginPage.aspx");
        return PostBack(login, new Dictionary<string, string> {
            [login.Name("txtUserName")] = user, [login.Name("txtPassword")] = password, [login.Name("LoginButton")] = "Log In" });
    }
}

public static class Db
{
    /// <summary>
    /// The site's database, found four folders up from the test binaries.
    /// </summary>
    public static readonly string File = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../Site/App_Data/shop.db"));

    /// <summary>Runs SQL on the site's database file with the sqlite3 command and returns its output.</summary>
    public static string Sql(string sql, string file = null)
    {
        // Passing an argument list keeps the SQL one argument. The ".timeout 15000" makes sqlite3
        // wait up to 15 s when the running site holds a lock.
        var psi = new ProcessStartInfo("sqlite3", new[] { "-cmd", ".timeout 15000", file ?? File, sql }) { RedirectStandardOutput = true, RedirectStandardError = true };
        using var p = Process.Start(psi);
        // sqlite3's default output joins columns with "|" and rows with newlines, e.g. "1|1\n2|0";
        // Trim drops the final newline.
        string output = p.StandardOutput.ReadToEnd();
        string error = p.StandardError.ReadToEnd();
        p.WaitForExit();
        // A non-zero exit fails the test and shows sqlite3's error text.
        Assert.True(p.ExitCode == 0, error);
        return output.Trim();
    }
}

public static class Mail
{
    public static readonly string Folder = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.run/mail"));

    /// <summary>
    /// Returns the messages in the numeric order of their file names, so "10.eml" comes after
    /// "2.eml". A file whose name is not a number makes int.Parse throw, and a missing folder gives
    /// an empty array.
    /// </summary>
    public static string[] All() => Directory.Exists(Folder)
        ? Directory.GetFiles(Folder, "*.eml").OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))).Select(System.IO.File.ReadAllText).ToArray()
        : new string[0];
}
