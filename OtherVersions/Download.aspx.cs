/*
 * Lists downloadable files and sends the one the user chooses. Allowed product IDs come from the
 * DownloadList store setting and, for signed-in users, from their paid orders. These are matched
 * against the latest active products, and each matching product's own semicolon-separated file
 * list fills the list box. Before sending, the chosen name must resolve inside ~/Files/, and each
 * download increments a per-file count stored as name=count pairs in the DownloadCounter setting.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Download : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            string dlList = Stores.GetStoreSetting("DownloadList");
            // The entries are compared with ProductID values, so this setting is read as a list of
            // product IDs.
            string[] downloadatable = dlList.Split(';');
            ArrayList downloadatableList = new ArrayList();
            foreach (string s in downloadatable)
            {
                // Empty entries, such as the one after a trailing ';', and repeated IDs are
                // skipped.
                if (s != "" && !downloadatableList.Contains(s))
                {
                    downloadatableList.Add(s);
                }
            }
            
            //look in the product list
            DataTable productList = ProductsProvider.GetLatestActiveProducts(true).Tables[0];
            
            //look in the user's previous orders
            if (Page.User.Identity.IsAuthenticated)
            {
                // Products from the user's paid orders are added to the IDs allowed by the store
                // setting.
                DataTable previousOrders = OrdersProvider.GetProductIDsFromAllOrders(Page.User.Identity.Name, "Paid").Tables[0];
                for (int j = 0; j < previousOrders.Rows.Count; j++)
                {
                    if (!downloadatableList.Contains(previousOrders.Rows[j]["ProductID"].ToString()))
                    {
                        downloadatableList.Add(previousOrders.Rows[j]["ProductID"].ToString());
                    }
                }
            }
            // A product appears only if its ID is allowed and it is also in the active product
            // list.
            for (int i = 0; i < productList.Rows.Count; i++)
            {
                if (downloadatableList.Contains(productList.Rows[i]["ProductID"].ToString()))
                {
                    this.AddProductToDownloadList(productList.Rows[i]["ProductName"].ToString(), productList.Rows[i]["DownloadList"].ToString());
                }
            }
        }
    }

    private void AddProductToDownloadList(string sProductName, string sFilesToDownload)
    {
        string dlList = sFilesToDownload;
        string[] downloadatable = dlList.Split(';');
        for (int i = 0; i < downloadatable.Length; i++)
        {
            if (downloadatable[i] != "")
            {
                // The trimmed file name is both the list value and the name looked up under
                // ~/Files/.
                string myfile = downloadatable[i].Trim();
                ListBox1.Items.Add(new ListItem(sProductName + " - " + myfile, myfile));
            }
        }
    }

    protected void btnDownload_Click(object sender, EventArgs e)
    {
        if (ListBox1.SelectedValue == "")
        {
            return;
        }

        // Names that resolve outside the files folder end the request with nothing sent.
        if (!IsInsideFilesFolder(ListBox1.SelectedValue))
        {
            return;
        }

        Response.ClearContent();
        Response.AppendHeader("content-disposition", "attachment; filename=" + ListBox1.SelectedValue);
        this.Page.Response.ContentType = "application/octet-stream";

        try
        {
            this.Page.Response.TransmitFile("~/Files/" + this.ListBox1.SelectedValue);
            IncreaseCounter(ListBox1.SelectedValue);
            // end here, or the page's own markup is sent after the file
            Response.End();
        }
        catch
        {
        }
    }

    private bool IsInsideFilesFolder(string relativeName)
    {
        try
        {
            string baseDir = Path.GetFullPath(Server.MapPath("~/Files/"));
            // The trailing separator keeps a sibling folder such as "Files2" from passing the
            // prefix test for "Files".
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }
            // GetFullPath collapses ".." segments, so a name like "..\web.config" resolves outside
            // the base folder and fails the check.
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, relativeName));
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }
        catch
        {
            // Names that GetFullPath cannot handle, such as those with invalid characters, are
            // rejected.
            return false;
        }
    }

    static private void IncreaseCounter(string filename)
    {
        string downloads = Stores.GetStoreSetting("DownloadCounter");
        // For example, "a.zip=3;b.pdf=1;" becomes "a.zip=4;b.pdf=1;" after a download of a.zip,
        // and "c.zip=1;" is appended for a file not yet listed.
        string[] sfiles = downloads.Split(';');
        bool bFound = false;
        for (int i = 0; i < sfiles.Length; i++)
        {

            if (sfiles[i] != "")
            {
                string[] sfile = sfiles[i].Split('=');
                string fileName = sfile[0];
                // Each non-empty entry must contain '=' followed by an integer count, or the
                // indexing or int.Parse throws.
                string fileDownloads = sfile[1];
                if (fileName == filename)
                {
                    int dls = int.Parse(fileDownloads);
                    dls = dls + 1;
                    sfiles[i] = fileName + "=" + dls.ToString();
                    bFound = true;
                }

            }
        }

        string valueToSave = "";
        foreach (string s in sfiles)
        {
            if (s != "")
            {
                valueToSave = valueToSave + s + ";";
            }
        }
        if (!bFound)
        {
            valueToSave = valueToSave + filename + "=1;";
        }
        Stores.SaveStoreSetting("DownloadCounter", valueToSave);

        // The cache entry under the key "global_asax" is removed after the setting is saved.
        HttpContext.Current.Cache.Remove("global_asax");
    }
}
