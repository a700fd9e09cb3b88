/*
 * Shows the current cart's items, total price and, when present, total weight on first load. Items
 * come from CartDataService for the id CartSessionSource returns; the same DataSet feeds the
 * repeater and GetTotal, whose two-element result supplies the price and weight text.
 */
using System;
using StringCodec;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

/// <summary>
///显示shopping cart 内容
///</summary>
public class Modules_ShoppingCart : System.Web.UI.UserControl
{
    protected Repeater Repeater1;
    protected Label lblTotal;
    protected Label lblTotalWeight;
    protected Panel Panel1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            DataSet ds = CartDataService.GetItems(CartSessionSource.GetCartId());    //得到shopping cart 内的数据
            Repeater1.DataSource = ds;      //绑定数据到Reapter
            Repeater1.DataBind();

            // Assumes the DataSet has at least one table; the panel is only switched on here,
            // never off.
            if (ds.Tables[0].Rows.Count > 0)    //如果已经有商品,显示按钮
            {
                Panel1.Visible = true;          //显示按钮
            }

            string[] strs = CartDataService.GetTotal(ds);    //得到结果总数 运费结果

            lblTotal.Text = ResourceText.RMB + StringDecoder.DecodeString("lblo", 7400187) + strs[0];    //显示结果总数

            // strs[1] is compared with a fixed decoded value; on a match the weight label keeps
            // its markup state.
            if (strs[1] != StringDecoder.DecodeString("kifd", 1100690778))    //如果商品有重量，显示
            {
                lblTotalWeight.Text = strs[1] + StringDecoder.DecodeString("dcle", 1338657539) + ResourceText.WeightShortName;   //显示重量
                lblTotalWeight.Visible = true;
            }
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
