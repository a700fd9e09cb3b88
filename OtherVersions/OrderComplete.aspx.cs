/*
 * Handles a posted payment result on first load. It reads form fields p1 to p6, rebuilds an MD5
 * hash from a decrypted configured key and some of those fields, and updates the order through
 * OrdersProvider only when that hash equals p5. The thank-you text needs both that match and p3
 * equal to "Y". A posted "refer" address that IsLocalUrl accepts becomes the target of a view-cart
 * link.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class OrderComplete : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            DecodeData();
        }
    }

    private void DecodeData()
    {
        // The decrypted key is the first part of the string hashed below.
        string key = ConfigReader.ValueDecrypt("jn~kjj");
        string p1 = Request.Form.Get("p1");
        if (p1 == null) p1 = "";

        string p2 = Request.Form.Get("p2");
        if (p2 == null) p2 = "";

        string p3 = Request.Form.Get("p3");
        if (p3 == null) p3 = "";

        string p4 = Request.Form.Get("p4");
        if (p4 == null) p4 = "";

        string p5 = Request.Form.Get("p5");
        if (p5 == null) p5 = "";

        string p6 = Request.Form.Get("p6");

        if (p3 == null) p3 = "";
        // By default the hash uses p2's value as its third part; when the decrypted setting equals
        // "p", a fixed string is used there instead, and p2 gets an "amount_" prefix before it is
        // stored.
        string expected_p3 = p2;

        if (ConfigReader.ValueDecrypt("jm`ck") == "p")
        {
            expected_p3 = "udef";
            p2 = "amount_" + p2;
        }

        // A missing or non-numeric p6 makes the parse fail, so order_id stays 0.
        int order_id = 0;
        try
        {
            order_id = int.Parse(p6);
        }
        catch
        {

        }

        // Example: key K, p1 "A", expected_p3 "B" and p4 "C" give the string "KABC". Its MD5 comes
        // back as uppercase hex, and the plain == comparison below needs p5 to match it exactly,
        // case included.
        string code = key + p1 + expected_p3 + p4;
        string tmp = FormsAuthentication.HashPasswordForStoringInConfigFile(code, "MD5");

        bool isValidates = false;
        if (p5 != "" && tmp == p5)
        {
            // The order gets p3 and the possibly prefixed p2 only after the hash has matched.
            OrdersProvider.UpdateOrder(order_id, p3, p2);
            isValidates = true;
        }


        if (p3 == "Y" && isValidates!=false)
        {
            Literal3.Text = "<h2>Thank you for the payment</h2>";
            Literal1.Text = "<br> <p>Your Order has been Updated</p>";
        }
        else
        {
            Literal3.Text = "<h2>Apoligies</h2>";
            Literal1.Text = "<br> <p>There was a problem in the Payment</p><br>";
        }

        hdnLocation.Value = "";
               
        // The appended "&order=" only makes a valid query when refer already has one; a missing or
        // rejected refer leaves the link href empty.
        if (Request.Form.Get("refer") != null && IsLocalUrl(Request.Form.Get("refer")))
        {
            hdnLocation.Value = Request.Form.Get("refer") + "&order=";
        }
        Literal2.Text = "<div align='center'><a href='" + HttpUtility.HtmlAttributeEncode(hdnLocation.Value) + "'><img src='../graphics/view_cart.gif'></a></div>";
    }

    /// <summary>
    /// Accepts relative URLs, and absolute http or https URLs whose host matches the current
    /// request's host without regard to case. It rejects empty input, control characters, and
    /// leading "//" or backslash forms, which browsers can read as another host. Example:
    /// "/cart.aspx?x=1" passes, while an https URL for a different host fails.
    /// </summary>
    private bool IsLocalUrl(string url)
    {
        if (string.IsNullOrEmpty(url)) return false;
        url = url.Trim();
        if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
        foreach (char c in url) if (char.IsControl(c)) return false;
        Uri target;
        if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out target)) return false;
        if (!target.IsAbsoluteUri) return true;
        return (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
            && string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
    }
}
