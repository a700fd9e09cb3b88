/*
 * Shows a content page chosen by the "page" query-string value. GetPageName supplies a lowercased
 * name, defaulting to "home", and Page_Load fills the literal with the HTML that
 * DynamicPagesProvider returns for that name and uses the name as the page title.
 */
using System;

public partial class Default : System.Web.UI.Page
{
    //////////////////////////////////////////////////////////////////////
    // PAGE EVENTS
    //////////////////////////////////////////////////////////////////////
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            //Get the page id from the querystring
            string sPageName = GetPageName();

            //Set the content
            ltrContent.Text = DynamicPagesProvider.GetPageHtml(sPageName);

            //Set the title
            this.Page.Title = sPageName;
        }
    }

    //////////////////////////////////////////////////////////////////////
    // GETTERS
    //////////////////////////////////////////////////////////////////////
    protected string GetPageName()
    {
        string sPageName = "";
        if (Request.QueryString.Get("page") == null)
        {
            // No "page" parameter at all selects "home". An empty value (?page=) is kept as an
            // empty name.
            sPageName = "home";
        }
        else
        {
            sPageName = (Request.QueryString.Get("page")).ToString();
        }

        // Lowercasing makes ?page=About and ?page=about load the same page and title.
        sPageName = sPageName.ToLower();
        
        return sPageName;
    }
}
