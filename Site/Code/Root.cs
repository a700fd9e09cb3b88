/*
 * Request helpers built on HttpContext.Current: CleanCache empties the ASP.NET cache, GetSiteRoot
 * assembles a base address from server variables and the application path, and IsLocalUrl vets
 * return addresses.
 */
using App.Data.Strings;

public class Root {
    public static void CleanCache() {
        // Any exception, such as having no request context, is discarded, so the loop can stop
        // partway without the caller knowing.
        try {
            System.Collections.IDictionaryEnumerator entries = System.Web.HttpContext.Current.Cache.GetEnumerator();
            while (entries.MoveNext()) {
                System.Web.HttpContext.Current.Cache.Remove(entries.Key.ToString());
            }
        } catch {
        }
    }
    public static string GetSiteRoot() {
        string a = System.Web.HttpContext.Current.Request.ServerVariables[string.Intern(StringDecoder.DecodeString("", 806074620))];
        // The value read above is added, with a decoded prefix, only when it is present and not
        // one of two decoded values; otherwise nothing is added.
        if (a == null || a == string.Intern(StringDecoder.DecodeString("", 1798065701)) || a == string.Intern(StringDecoder.DecodeString("", 1321008856))) {
            a = "";
        } else {
            a = string.Intern(StringDecoder.DecodeString("", 2098750109)) + a;
        }
        string b = System.Web.HttpContext.Current.Request.ServerVariables[string.Intern(StringDecoder.DecodeString("", 409811557))];
        // b becomes one of two decoded prefixes, chosen by whether this variable is null or equals
        // a decoded value.
        if (b == null || b == string.Intern(StringDecoder.DecodeString("", 1054734556))) {
            b = string.Intern(StringDecoder.DecodeString("", 1985790609));
        } else {
            b = string.Intern(StringDecoder.DecodeString("", 2055321852));
        }
        string siteRoot = b + System.Web.HttpContext.Current.Request.ServerVariables[string.Intern(StringDecoder.DecodeString("", 1768710917))] + a + System.Web.HttpContext.Current.Request.ApplicationPath;
        int last = siteRoot.Length - 1;
        // Only one trailing slash is trimmed, so an application at the site root (path "/") ends
        // without a slash; the length check covers an empty result.
        if (last >= 0 && siteRoot[last] == '/') {
            siteRoot = siteRoot.Remove(last);
        }
        return siteRoot;
    }
    /// <summary>
    /// True for a site-relative address or an http(s) address on this request's host, so that a
    /// return address taken from the query, a referrer or a hidden field can't lead off the site.
    /// </summary>
    public static bool IsLocalUrl(string url) {
        if (string.IsNullOrEmpty(url)) return false;
        url = url.Trim();
        // These prefixes are refused before parsing because browsers treat "//host" and
        // slash-backslash forms as a different host.
        if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
        System.Uri target;
        if (!System.Uri.TryCreate(url, System.UriKind.RelativeOrAbsolute, out target)) return false;
        // Any relative reference, such as "/home?x=1", is accepted.
        if (!target.IsAbsoluteUri) return true;
        // The host test ignores case and port, so the same host on a different port still passes.
        return (target.Scheme == System.Uri.UriSchemeHttp || target.Scheme == System.Uri.UriSchemeHttps)
            && string.Equals(target.Host, System.Web.HttpContext.Current.Request.Url.Host, System.StringComparison.OrdinalIgnoreCase);
    }
}
