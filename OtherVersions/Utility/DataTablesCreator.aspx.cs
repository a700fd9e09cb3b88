/*
 * Page whose button click shows the text returned by DataTableBuilder.CreateDataTables in
 * Literal1.
 */
using System;

using CartAppCode;
public partial class Utility_DataTablesCreator : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void Button3_Click(object sender, EventArgs e)
    {
        Literal1.Text = DataTableBuilder.CreateDataTables();
    }
}
