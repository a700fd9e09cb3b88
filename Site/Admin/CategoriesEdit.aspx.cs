/*
 * Edits product categories in GridView1, where each row holds a name box, a visibility check box
 * and a delete button whose CommandArgument is the category ID. Every action first saves all rows
 * through UpdateAllItems so typed edits survive. It then changes the data, clears the site cache
 * and redirects to the same URL. Because Page_Load binds only on the first request, that redirect
 * reloads the grid from storage.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class CategoriesEdit : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            GridView1.DataSource = CategoriesProvider.GetCategories();
            GridView1.DataBind();
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // create new category

        UpdateAllItems();
        CategoriesProvider.CreateCategory();
        //refresh
        Root.CleanCache();
        Response.Redirect(Request.Url.ToString());
    }
    /// <summary>
    /// Deletes only when Hidden1 holds "true" and the command is cmdDelete. The row is the button's
    /// parent cell's parent. The category name is read before deletion and passed to
    /// ProductsProvider.DeleteProduct, and then the category is removed by the ID in
    /// CommandArgument.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // delete category

        if ( Hidden1.Value=="true" && e.CommandName=="cmdDelete")
        {
            //update all Items to don't loss changes
            UpdateAllItems();

            //delete category
            GridViewRow row =(GridViewRow) ((Button) e.CommandSource).Parent.Parent;
            string categoryName = ((TextBox) row.FindControl("TextBox2")).Text;
            int ID = int.Parse(e.CommandArgument.ToString());

            //update productID's empty categoryName
            ProductsProvider.DeleteProduct(categoryName);

            //delete category
            CategoriesProvider.DeleteCategory(ID);

            //refresh
            Root.CleanCache();
            Response.Redirect(Request.Url.ToString());

        }
    }
    protected void btnUpdateAll_Click(object sender, EventArgs e)
    {
        UpdateAllItems();

        //refresh
        Root.CleanCache();
        Response.Redirect(Request.Url.ToString());
    }
    protected void UpdateAllItems()
    {
        int rows = GridView1.Rows.Count;
        for (int i = 0; i < rows; i++)
        {
            string idCategory = ((Button)GridView1.Rows[i].Cells[2].FindControl("btnDelete")).CommandArgument;
            string catName = ((TextBox)GridView1.Rows[i].Cells[0].FindControl("TextBox2")).Text;
            bool catVisible = ((CheckBox)GridView1.Rows[i].Cells[0].FindControl("CheckBox1")).Checked;

            int IDcategory = int.Parse(idCategory);

            // if edited category name, update all products

            DataSet ds = CategoriesProvider.GetCategories(IDcategory);
            // Compares the stored name with the edited one before saving. If a row named Books now
            // reads Novels, UpdateProduct("Books", "Novels") runs first, because the old name is
            // gone after UpdateCategory. With zero or several rows for the ID, only the category
            // itself is updated.
            if (ds.Tables[0].Rows.Count == 1)
            {
                if (ds.Tables[0].Rows[0]["CategoryName"].ToString() != catName)
                {
                    ProductsProvider.UpdateProduct(ds.Tables[0].Rows[0]["CategoryName"].ToString(), catName);
                }
            }

            //update category's name
            CategoriesProvider.UpdateCategory(IDcategory, catName, catVisible);
        }
    }
    protected void btnFinish_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["return"] != null && IsLocalUrl(Request.QueryString["return"].ToString()))
        {
            Response.Redirect(Request.QueryString["return"].ToString());
            return;
        }
        Response.Redirect(Request.Url.ToString());
    }
    /// <summary>
    /// Accepts a relative URL unless it starts with //, /\ or \, which browsers can read as naming
    /// another host. Accepts an absolute URL only when it is http or https on this request's host.
    /// Null, empty and anything else are refused.
    /// </summary>
    private bool IsLocalUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
            return false;
        Uri target;
        if (Uri.TryCreate(url, UriKind.Relative, out target))
            return !url.StartsWith("//") && !url.StartsWith("/\\") && !url.StartsWith("\\");
        if (Uri.TryCreate(url, UriKind.Absolute, out target))
            return (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
                && string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
        return false;
    }
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }
    protected global_asax ApplicationInstance
    {
        get { return (global_asax)this.Context.ApplicationInstance; }
    }
}
