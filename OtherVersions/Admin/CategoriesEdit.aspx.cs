/*
 * Edits the category list in GridView1, which is bound from CatalogDB.GetListOfCategories on first
 * load. Each update handler runs UpdateAllItems to save every row, calls the cache-clearing
 * methods and redirects to the same URL. That redirect returns as a fresh GET, so Page_Load
 * rebinds the grid with the saved values.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class CategoriesEdit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.GridView1.DataSource = CatalogDB.GetListOfCategories();
            this.GridView1.DataBind();
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Update All Items
        this.UpdateAllItems();
        // Clean cache
        CatalogDB.CleanCategoryCaches();
        Root.CleanCache();
        // Refresh
        Response.Redirect(Request.Url.ToString());
    }
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Row commands act only when Hidden1 holds "1". UpdateAllItems runs first, so every row is
        // saved before the per-row calls below.
        if (this.Hidden1.Value == "1" && e.CommandName == "UpdateCategory")
        {
            // Update All Items
            this.UpdateAllItems();

            // Get Selected Row and Get Category ID
            GridViewRow row = (GridViewRow)((Button)e.CommandSource).Parent.Parent;
            string sCategoryName = ((TextBox)row.FindControl("TextBoxCategory")).Text;
            int nCategoryID = int.Parse(e.CommandArgument.ToString());
            // Update Category Name
            AppLogic.UpdateCategoryName(sCategoryName);
            // Update Visible
            CatalogDB.SetCategoryListVisible(nCategoryID);
            // Clean cache
            Root.CleanCache();
            // Refresh
            Response.Redirect(Request.Url.ToString());
        }
    }
    protected void btnUpdateAll_Click(object sender, EventArgs e)
    {
        // Update All Items
        this.UpdateAllItems();
        // Clean cache
        Root.CleanCache();
        // Refresh
        Response.Redirect(Request.Url.ToString());

    }
    /// <summary>
    /// Reads each row's edited name and checkbox, plus the ID from its btnUpdateCategory
    /// CommandArgument, and writes them back one row at a time; int.Parse throws on a non-numeric
    /// ID.
    /// </summary>
    protected void UpdateAllItems()
    {
        // Get Grid count
        int nCount = this.GridView1.Rows.Count;

        // Loop through all items
        for (int nLoop = 0; nLoop < nCount; ++nLoop)
        {
            // Get Selected Row and Get Category ID
            string sCategoryID = ((Button)this.GridView1.Rows[nLoop].Cells[2].FindControl("btnUpdateCategory")).CommandArgument;
            string sCategoryName = ((TextBox)this.GridView1.Rows[nLoop].Cells[0].FindControl("TextBoxCategory")).Text;
            bool bChecked = ((CheckBox)this.GridView1.Rows[nLoop].Cells[0].FindControl("CheckBox1")).Checked;

            int nCategoryID = int.Parse(sCategoryID);

            DataSet ds = CatalogDB.GetCategory(nCategoryID);
            string sOldCategoryName = "";
            // A rename is considered only when the ID matches exactly one row. For example, old
            // "Books" edited to "Novels" calls RenameCategory("Books", "Novels"), while an
            // unchanged name skips it.
            if (ds.Tables[0].Rows.Count == 1)
            {
                sOldCategoryName = ds.Tables[0].Rows[0][0].ToString();
                if (sOldCategoryName != sCategoryName)
                {
                    // Update Category Name
                    AppLogic.RenameCategory(sOldCategoryName, sCategoryName);
                }
            }

            // Update Category Name
            CatalogDB.UpdateCategory(nCategoryID, sCategoryName, bChecked);
        }
    }
    
    protected void btnFinish_Click(object sender, EventArgs e)
    {
        string sRedirect = Request.QueryString["Redirect"];
        if (sRedirect != null && IsLocalUrl(sRedirect))
            Response.Redirect(sRedirect);
        else
            Response.Redirect(Request.Url.ToString());
    }

    private static bool IsLocalUrl(string sUrl)
    {
        if (sUrl.Length == 0 || sUrl.IndexOf('\\') >= 0)
            return false;
        if (sUrl.StartsWith("~/"))
            return true;
        if (sUrl[0] == '/')
            return sUrl.Length == 1 || sUrl[1] != '/';
        Uri uri;
        return Uri.TryCreate(sUrl, UriKind.Relative, out uri);
    }
}
