/*
 * Processes the checkout form posted back after payment. It recomputes an MD5 key from a stored
 * setting and posted fields, and updates the order only when the keys match. It then shows a
 * completed or pending message and a Continue button that leads to the merchant's order list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class OrderComplete : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
		if (!Page.IsPostBack)
		{
			DecodeData();
		}
	}

	private void DecodeData ()
	{
		string secretWord = AppSettingsProvider.ReadFromDbOrCache("SecretWord");
		string sid =  Request.Form.Get("sid");
        // Missing fields become empty strings, so the hash concatenation and the comparisons below
        // never see null.
        if (sid == null) { sid = ""; }
		string orderNumber = Request.Form.Get("order_number");
        if (orderNumber == null) { orderNumber = ""; }
		string creditCardProcessed = Request.Form.Get("credit_card_processed");
        if (creditCardProcessed == null) { creditCardProcessed = ""; }
		string total = Request.Form.Get("total");
        if (total == null) { total = ""; }
		string key = Request.Form.Get("key");
        if (key == null) { key = ""; }
		string merchantProduct = Request.Form.Get("merchant_product_id");

        string twoCheckoutOrderNumber = orderNumber;
		// In demo mode the hash uses order number "1" while the stored order number gets a DEMO_
		// prefix; for example, posted order 42 is hashed as "1" and saved as DEMO_42.
		if (AppSettingsProvider.ReadFromDbOrCache("DemoMode") == "Y")
		{
			twoCheckoutOrderNumber = "1";
			orderNumber = "DEMO_" + orderNumber;
		}
		

		int merchantProductInt = 0;
		try
		{
			merchantProductInt = int.Parse(merchantProduct);
		}
		catch {}

		string hashString = secretWord + sid + twoCheckoutOrderNumber + total ;
        string newKey = FormsAuthentication.HashPasswordForStoringInConfigFile(hashString, "md5");

		bool keyOk = false; 
		// An empty posted key is rejected up front, and the update runs only on a case-sensitive
		// match with the uppercase hex hash.
		if (key != "" && newKey == key)
		{
			OrdersProvider.UpdateOrder(merchantProductInt, creditCardProcessed, orderNumber);
			keyOk = true;
		}

		// Success needs both a verified key and credit_card_processed equal to "Y"; anything else
		// shows the pending text.
		if (creditCardProcessed == "Y" && keyOk != false)
		{
			Literal3.Text = "Order Complete";
			Literal1.Text = "Success. <br/>You may track status under 'My Orders' link.";
		}
		else
		{
			Literal3.Text = "Pending...";
            Literal1.Text = "Your credit card can't be processed right now.<br/>You will be informed as soon as we receive <br/> confirmation from 2Checkout.com <br/><br/>You may track status under 'My Orders' link.";
		}

        hdnLocation.Value = "";
        string merchantWebSite = Request.Form.Get("merchant_web_site");
        if (merchantWebSite != null && IsWebUrl(merchantWebSite + "/myorders.aspx"))
        {
            hdnLocation.Value = merchantWebSite + "/myorders.aspx";
        }

		Literal2.Text = "<input id=\"Button1\" type=\"button\" value=\"Continue\" onclick=\"javascript:window.location = '" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(hdnLocation.Value)) + "'\" />";

	}

	private static bool IsWebUrl(string url)
	{
		Uri uri;
		return Uri.TryCreate(url, UriKind.Absolute, out uri)
			&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
	}
}
