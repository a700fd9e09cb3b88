/*
 * Stores page HTML in the DynamicPages table, keyed by page name, and serves it through the
 * ASP.NET cache. GetPageHtml reads from the cache first and falls back to GetPages(name). The
 * update, create and delete methods write straight to the table through
 * DataBaseManager.ExecuteCommand and leave the cache as it is.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Odbc;

public class DynamicPagesProvider
{
    public static string GetPageHtml(string PageName)
    {
        object PageHtml = null;

        string html = "";
        if ((PageHtml = HttpContext.Current.Cache.Get(PageName)) == null)
        {
            DataTable dtPages = GetPages(PageName).Tables[0];
            // Unless exactly one row matches, the result is an empty string and nothing is cached,
            // so the next call queries again.
            if (dtPages.Rows.Count == 1)
            {
                html = dtPages.Rows[0]["PageHtml"].ToString();
                // The entry is stored under the name read from the row, with no expiration given.
                HttpContext.Current.Cache.Insert(dtPages.Rows[0]["PageName"].ToString(), dtPages.Rows[0]["PageHtml"].ToString());
            }
        }
        else
        {
            html = PageHtml.ToString();
        }
        return html;
    }

    public static DataSet GetPages()
    {
        return DataBaseManager.Select("SELECT * FROM [DynamicPages] ");
    }

    public static DataSet GetPages(string PageName)
    {
        OdbcCommand cmd = new OdbcCommand("SELECT * FROM [DynamicPages] WHERE PageName = ? ");
        cmd.Parameters.Add("@PageName", OdbcType.VarChar, 50).Value = PageName;
        return DataBaseManager.SelectCommand(cmd);
    }

    public static int UpdatePageName(string newPageName, int PageID)
    {
        return -1;
    }

    public static int UpdatePage(string PageName, string newPageHtml)
    {
        // ODBC binds ? placeholders by position, not by name, so parameters are added in order:
        // the SET value, then the WHERE value.
        OdbcCommand cmd = new OdbcCommand("UPDATE [DynamicPages] SET PageHtml = ? WHERE PageName = ? ");
        cmd.Parameters.Add("@PageHtml", OdbcType.Text).Value = newPageHtml;
        cmd.Parameters.Add("@PageName", OdbcType.VarChar, 50).Value = PageName;
        return DataBaseManager.ExecuteCommand(cmd);
    }

    public static int CreateDynamicPage(string PageName, string PageHtml)
    {
        OdbcCommand cmd = new OdbcCommand("INSERT INTO [DynamicPages] ( PageName, PageHtml ) VALUES ( ?, ? )");
        cmd.Parameters.Add("@PageName", OdbcType.VarChar, 50).Value = PageName;
        cmd.Parameters.Add("@PageHtml", OdbcType.Text).Value = PageHtml;
        return DataBaseManager.ExecuteCommand(cmd);
    }
    public static int DeleteDynamicPage(string PageName)
    {
        OdbcCommand cmd = new OdbcCommand("DELETE FROM [DynamicPages] WHERE PageName = ? ");
        cmd.Parameters.Add("@PageName", OdbcType.VarChar, 50).Value = PageName;
        return DataBaseManager.ExecuteCommand(cmd);
    }
}
