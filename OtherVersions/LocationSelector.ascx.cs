/*
 * Lets the user pick a country from ddlCountry and a state either from ddlState or by typing into
 * txtState. SetFields shows the drop-down and its required validator only for one fixed country
 * value, and shows the text box otherwise. It runs when values are loaded through
 * SetCountryAndState and again when the country selection changes. GetCountryAndState returns two
 * strings where list entries carry value and display text joined by an encoded marker, and
 * SetCountryAndState cuts input at such a marker before selecting.
 */
using System;
using StringCodec;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

/// <summary>
/// LocationSelector 的摘要说明
/// </summary>
public class LocationSelector : System.Web.UI.UserControl
{
    protected TextBox txtState;
    protected DropDownList ddlState;
    protected RequiredFieldValidator valState;
    protected DropDownList ddlCountry;

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// 设置 控件的国家和省份
    /// </summary>
    public void SetCountryAndState(params string[] cands)
    {

        // Needs at least two entries; despite the names, cands[0] drives ddlCountry and cands[1]
        // fills the state input.
        string state = cands[0];    
        string country = cands[1];

        if (state == "")
        {
            state = ddlCountry.SelectedValue = ResourceText.DefaultCountryCode; //如果state 为空，国家指定为默认
        }
        else
        {
            // The > 0 test means a marker at position 0 is left in place; a null entry throws here
            // on Length.
            if (state.Length > 0 && state.IndexOf(StringDecoder.DecodeString("pfcm", 892977712)) > 0)
            {
                state = state.Remove(state.IndexOf(StringDecoder.DecodeString("oppg", 784101327)));   //去掉分隔符后面的所有字符
            }
            ddlCountry.SelectedValue = state;   //指定到国家
        }

        // Passes the trimmed value rather than display text, so SetFields compares the bare code.
        SetFields(state);  //设置TEXTBOX（可填的）和DROPDOWN（选择的）

        if (ddlState.Visible)   //如果是DROPDOWN 
        {
            if (country.Length > 0 && country.IndexOf(StringDecoder.DecodeString("nfbb", 201006)) > 0)    //如果有分隔符
            {
                country = country.Remove(country.IndexOf(StringDecoder.DecodeString("hjkm", 1166723688)));   //去掉分隔符后面的所有字符
            }
            ddlState.SelectedValue = country;   //设置下拉列表
        }
        else    //如果是TEXTBOX
        {
            txtState.Text = country;    //直接指定TEXTBOX的值
        }
    }

    /// <summary>
    /// 取得控件的国家和省份
    /// </summary>
    public string[] GetCountryAndState()
    {
        string[] cands = new string[2];

        string state = "";
        string country = "";

        if (ddlState.Visible)   //如果是DropDown
        {
            // SelectedItem is null when the list has no items, which would throw here.
            country = ddlState.Text + StringDecoder.DecodeString("ldob", 186261004) + ddlState.SelectedItem.Text;  //取得Text 和 文本值 
        }
        else
        {
            country = txtState.Text;    //取得文本值
        }

        state = ddlCountry.Text + StringDecoder.DecodeString("pnja", 102107568) + ddlCountry.SelectedItem.Text;    //取得Text 和 文本值 
        cands[0] = state;   //赋值
        cands[1] = country; //赋值

        return cands;
    }

    private void SetFields(string country)
    {
        // Only an exact match enables the drop-down and validator; any other value, empty
        // included, switches to the text box.
        if (country == StringDecoder.DecodeString("bdaamcha", 1163329500))    //当国家选择默认国家，国家后面的状态可选
        {
            ddlState.Visible = true;    //用DROPDOWN LIST
            valState.Visible = true;    //国家是必填的
            txtState.Visible = false;

        }
        else    //不是默认国家，国家后面的状态不可选，用TEXTBOX控件
        {
            ddlState.Visible = false;
            valState.Visible = false;
            txtState.Visible = true;
        }
    }

    /// <summary>
    /// 选择国家改变
    /// </summary>
    protected void ddlCountry_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Only toggles the inputs; the value already in the now hidden control is kept.
        SetFields(ddlCountry.SelectedValue);    //判断是该国家是否默认国家，并根据情况启用控件DROPDOWN 或TEXTBOX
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
