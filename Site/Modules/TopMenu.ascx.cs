/*
 * Renders the active top menu as one HTML string of links separated by spacer spans. The string is
 * built on a load that finds no cached copy, then stored in the cache so later loads reuse it.
 * GetLink turns each row into a URL under the site root.
 */
using System;
using System.Data;

public partial class Modules_TopMenu : System.Web.UI.UserControl
{
	protected void Page_Load(object sender, EventArgs e) {
		if (!Page.IsPostBack)
		{
			object cachedMenu = null;
			if ((cachedMenu = Cache.Get("ActiveTopMenuItems")) == null)
			{
				Literal1.Text = "";

				DataSet ds = TopMenuProvider.GetTopMenuItems(true);

				int i =0;

				if (ds.Tables[0].Rows.Count > 0)
				{
					// The first item gets no leading spacer, and each later item is prefixed with
					// one.
					Literal1.Text = "<a href=\"" + GetLink(ds.Tables[0].Rows[0]["Link"], ds.Tables[0].Rows[0]["MenuItem"]) + "\"><span class=\"topmenulinks\">" + ds.Tables[0].Rows[0]["MenuItem"].ToString() + "</span></a>";
				}

				if (ds.Tables[0].Rows.Count > 1) {
					for (i = 1; i < ds.Tables[0].Rows.Count; i++)
					{
						Literal1.Text += "<span class=\"topmenuspacer\"> | </span><a href=\"" + GetLink(ds.Tables[0].Rows[i]["Link"], ds.Tables[0].Rows[i]["MenuItem"]) + "\"><span class=\"topmenulinks\">" + ds.Tables[0].Rows[i]["MenuItem"].ToString() + "</span></a>";
					}
				}

				//put in cache
				Cache.Insert("ActiveTopMenuItems", Literal1.Text);
			} else {
				Literal1.Text = (String)cachedMenu;
			}
		}
	}

	protected string GetLink(object dblink, object dbname)
	{
		string name = dbname.ToString();
		string link = dblink.ToString();

		if (link == "")
		{
			// An empty link points to Default.aspx by name, so "About Us" gives
			// ".../Default.aspx?page=About+Us".
			link = Root.GetSiteRoot() + "/Default.aspx?page=" + System.Web.HttpUtility.UrlEncode(name);
		}
		else {
			link = Root.GetSiteRoot() + "/" + link;
		}

		return link;
	}
}
