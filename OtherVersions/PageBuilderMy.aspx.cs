/*
 * Lets an administrator edit HTML in a WYSIWYG editor for a target chosen by the query string: a
 * ContentStore entry named by id, or an item or category selected by cat and type. The first load
 * fills the editor from that target. The editor's change event writes the value back, clears the
 * cache and reloads the same URL. Non-admins get an exception on every request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class PageBuilderMy : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // This check runs before the postback test, so it also guards the save handler, which
        // fires after Page_Load.
        if (SiteContext.IsAdmin == false) throw new Exception("Sorry You do not have permission to access this page.");

        if (!Page.IsPostBack)
        {
            string idValue = GetQueryValue("id");
            if (idValue != "")
            {
                WysiwygEditor.Value = Convert.ToString(ContentStore.Decode(idValue));
                Page.Title = "Page Builder - " + idValue;
            }

            // When both id and cat are given, this branch runs second, and for type item or
            // category its content replaces the id content in the editor.
            string aboutValue = GetQueryValue("cat");
            if (aboutValue != "")
            {
                Page.Title = "Page Builder - " + aboutValue;

                string type = GetQueryValue("type");
                if (type == "item")
                    WysiwygEditor.Value = PageData.GetItemDetails(int.Parse(aboutValue)).Tables[0].Rows[0]["AdditionalInfo"].ToString();
                else
                {
                    if (type == "category")
                        WysiwygEditor.Value = PageData.GetCategoryDetails(int.Parse(aboutValue)).Tables[0].Rows[0]["Description"].ToString();
                }

            }
        }
    }

    /// <summary>
    /// Returns "" for a missing key, so callers compare against "" rather than null.
    /// </summary>
    private string GetQueryValue(string key)
    {
        string queryValue = "";
        if ((queryValue = Request.QueryString.Get(key)) == null)
        {
            queryValue = "";
        }
        return queryValue;
    }

    protected void WysiwygEditor_ValueChanged(object sender, EventArgs e)
    {
        string updateValue = WysiwygEditor.Value;
        string pageValue = GetQueryValue("id");
        if (pageValue != "")
        {
            // Exactly one existing row means update; zero rows, or more than one, lead to an
            // insert.
            if (ContentStore.GetWebConfigInfo(pageValue).Tables[0].Rows.Count == 1)
            {
                ContentStore.UpdateConfigField(pageValue, updateValue);
            }
            else
            {
                ContentStore.InsertConfigField(pageValue, updateValue);
            }
        }

        string aboutValue = GetQueryValue("cat");
        // The same text can be saved to both an id entry and a cat target in one change when both
        // parameters are present.
        if (aboutValue != "")
        {
            string type = GetQueryValue("type");
            if (type == "item")
                PageData.UpdateItemPage(int.Parse(aboutValue), updateValue);
            else if (type == "category")
                PageData.UpdateCategoryPage(int.Parse(aboutValue), updateValue);
        }
        // Clearing the cache and then reloading the same query string makes Page_Load refill the
        // editor from the newly stored values.
        Root.CleanCache();
        Response.Redirect(Request.Url.ToString());
    }
}
