/*
 * Exposes two read-only application-wide flags fixed by static initializers: trial mode is on and
 * online demo is off.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class AppDemo
{
	public static bool AppTrialMode
	{
		get {return bTrialMode;}
	}
	public static bool AppOnlineDemo
	{
		get {return bAppOnlineDemo;}
	}
	private static bool bTrialMode = true;
	private static bool bAppOnlineDemo = false;
}
