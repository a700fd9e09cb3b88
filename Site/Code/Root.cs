using App.Data.Strings;

public class Root {
    public static void CleanCache() {
        try {
            System.Collections.IDictionaryEnumerator a = System.Web.HttpContext.Current.Cache.GetEnumerator();
            while (a.MoveNext()) {
                System.Web.HttpContext.Current.Cache.Remove(a.Key.ToString());
            }
        } catch {
        }
    }
    public static string GetSiteRoot() {
        string a = System.Web.HttpContext.Current.Request.ServerVariables[string.Intern(StringDecoder.DecodeString("", 806074620))];
        if (a == null || a == string.Intern(StringDecoder.DecodeString("", 1798065701)) || a == string.Intern(StringDecoder.DecodeString("", 1321008856))) {
            a = "";
        } else {
            a = string.Intern(StringDecoder.DecodeString("", 2098750109)) + a;
        }
        string b = System.Web.HttpContext.Current.Request.ServerVariables[string.Intern(StringDecoder.DecodeString("", 409811557))];
        if (b == null || b == string.Intern(StringDecoder.DecodeString("", 1054734556))) {
            b = string.Intern(StringDecoder.DecodeString("", 1985790609));
        } else {
            b = string.Intern(StringDecoder.DecodeString("", 2055321852));
        }
        string c = b + System.Web.HttpContext.Current.Request.ServerVariables[string.Intern(StringDecoder.DecodeString("", 1768710917))] + a + System.Web.HttpContext.Current.Request.ApplicationPath;
        int d = c.Length - 1;
        if (d >= 0 && c[d] == '/') {
            c = c.Remove(d);
        }
        return c;
    }
}
