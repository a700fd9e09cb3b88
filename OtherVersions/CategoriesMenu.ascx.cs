/*
 * Binds the category menu on first load, taking the DataSet from the application cache and calling
 * CategoryDataService only when the cache lookup returns null.
 */
using System;
using StringCodec;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

/// <summary>
/// CategoriesMenu 的摘要说明
/// </summary>
public class CategoriesMenu : System.Web.UI.UserControl
{
    protected Repeater repMenu;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            DataSet ds = null;
            object obj;
            // The assignment inside the condition keeps the fetched object, so a hit needs no
            // second lookup.
            if ((obj = Cache.Get(StringDecoder.DecodeString("focbeakbcbbceaicoapckpfdfnmdapdeaaleoobfnoifcppfcpgggongpnehkolh", 1955140260))) == null)
            {
                ds = CategoryDataService.GetCategoriesDS(true);   //取得所有分类的DataSet

                // Insert without expiry keeps the DataSet until the cache evicts it, so category
                // edits appear only after eviction.
                Cache.Insert(StringDecoder.DecodeString("pkkfombgmnigompginghemnhpjeikllikmcjiljjhlakmlhkmlokalfljkmleldm", 605248110), ds); //保存缓存


            }
            else
            {
                ds = (DataSet)obj; //取得缓存分类
            }

            repMenu.DataSource = ds;    //指定分类Reapter
            repMenu.DataBind();

        }

    }

    /// <summary>
    /// 调用Profile的快捷方式.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// 调用Application的快捷方式.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
