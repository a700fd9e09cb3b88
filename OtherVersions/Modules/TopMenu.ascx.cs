/*
 * Renders the top link menu as one HTML string in Literal1 on first load. On a cache miss it reads
 * the link table from MenuDataService, joins one fragment per row with GetLink supplying each URL,
 * and caches the finished text. Later requests reuse that string until it is evicted, so link
 * edits appear only after eviction.
 */
using System;
using StringCodec;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

/// <summary>
/// Modules_TopMenu 的摘要说明
/// </summary>
public class Modules_TopMenu : System.Web.UI.UserControl
{
    protected Literal Literal1;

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

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            object obj;
            if ((obj = Cache.Get(StringDecoder.DecodeString("lhckkjjkikalkjhlekolajfmmhmmejdncjknmgbobiiohipoligpmfnpeieachlahhcbkhjb", 65643066))) == null)
            {
                // Cleared first so the appends below start from empty; with no rows an empty menu
                // is cached.
                Literal1.Text = "";     //清空顶部菜单
                DataSet ds = MenuDataService.GetLinks(true); //取得顶部菜单 LINK 表内容
                int i;
                if (ds.Tables[0].Rows.Count > 0)    //如果第一行有记录
                {
                    // Row 0 gets its own leading fragment, different from the one later rows use.
                    Literal1.Text = StringDecoder.DecodeString("mglcoicdkejdpiaegjhegioeeiffifmf", 1505700656) + GetLink(ds.Tables[0].Rows[0][StringDecoder.DecodeString("ojlkilclkljlelam", 1699588946)], ds.Tables[0].Rows[0][StringDecoder.DecodeString("hinbmjeccklcgkcdhhjdpjaenihecjoe", 1540037946)]) + StringDecoder.DecodeString("ledo", 154329869) + ds.Tables[0].Rows[0][StringDecoder.DecodeString("kghfphoffifgjimgkfdhcikhahbifhii", 995120925)].ToString() + StringDecoder.DecodeString("ajjoaiappkhpjiop", 1399384404);    //赋值
                }

                if (ds.Tables[0].Rows.Count > 1)    //如果有两行
                {
                    // Starts at 1 because row 0 was written above.
                    for (i = 1; i < ds.Tables[0].Rows.Count; i++)   //分别赋值
                    {
                        Literal1.Text += StringDecoder.DecodeString("ahdejmkekgbfdiiffkpfbggggkngnkehnjlhljcipgji", 35406672) + GetLink(ds.Tables[0].Rows[i][StringDecoder.DecodeString("nllchncdjnjddnae", 804727665)], ds.Tables[0].Rows[i][StringDecoder.DecodeString("ihnoniepdjlphjcaigjaajabohhbdiob", 1770253611)]) + StringDecoder.DecodeString("bjli", 1233816403) + ds.Tables[0].Rows[i][StringDecoder.DecodeString("okjpdmaajmhanmoaojfbgmmbeldcjlkc", 1819867489)].ToString() + StringDecoder.DecodeString("ikeoijlohmcpbkjp", 1785652332);
                    }
                }
                // Caches the built text rather than the DataSet, so a hit needs no database call.
                System.Web.HttpContext.Current.Cache.Insert(StringDecoder.DecodeString("bgnhaieioiliaicjkijjghakcghkkhokihflcfmlhgdmngkmbhbnceinkgpnifgonfnoagep", 11959584), Literal1.Text);   //缓存顶部菜单
            }
            else
            {
                Literal1.Text = (string)obj;  //如果已经有缓存，直接取得缓存内容
            }

        }

    }

    /// <summary>
    /// 整合WEB路径和DB内容 得到完整路径
    /// </summary>
    protected string GetLink(object dblink, object dbname)
    {
        string n = dbname.ToString();   //链接名
        string u = dblink.ToString();   //链接路径

        // DBNull.ToString() returns an empty string, so a null database link also takes this
        // branch and builds the URL from the name.
        if (u == "")
        {
            u = Root.GetSiteRoot() + StringDecoder.DecodeString("nnpbpogcnaoclafddamdebdeiakenabfemhfepofdaggnpmgcaehgmkhepbicoiifopiaogjflnj", 478420910) + n;  //产生动态链接
        }
        else
        {
            // The stored path is appended to the site root after a fixed fragment.
            u = Root.GetSiteRoot() + StringDecoder.DecodeString("momc", 1386228925) + u;      //链接路径有值，直接构建静态链接
        }
        return u;   //构件完整链接返回

    }

}
