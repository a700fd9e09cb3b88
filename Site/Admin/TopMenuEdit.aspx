<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="TopMenuEdit.aspx.cs" Inherits="TopMenuEdit" Title="Top menu" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:HiddenField ID="Hidden1" runat="server" />
<script type="text/javascript">
function confirmDelete() { document.getElementById('<%= Hidden1.ClientID %>').value = confirm('Delete this menu item?') ? 'true' : 'false'; }
</script>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCommand="GridView1_RowCommand">
<Columns>
<asp:TemplateField HeaderText="Name"><ItemTemplate><asp:TextBox ID="TextBox1" runat="server" Text='<%# Eval("MenuItem") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Link"><ItemTemplate><asp:TextBox ID="TextBox2" runat="server" Text='<%# Eval("Link") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Active"><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" Checked='<%# Eval("IsActive") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate>
  <asp:Button ID="Button1" runat="server" Text="Delete" CommandName="cmdDelete" CommandArgument='<%# Eval("ItemID") %>' OnClientClick="confirmDelete();" />
</ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
<asp:Button ID="btnNew" runat="server" Text="New item" OnClick="OnNewMenuItem" />
<asp:Button ID="btnUpdateAll" runat="server" Text="Update all" OnClick="btnUpdateAll_Click" />
<asp:Button ID="btnFinish" runat="server" Text="Finish" OnClick="btnFinish_Click" />
<div>
<asp:CheckBox ID="chkYesDelete" runat="server" Text="Yes, delete the home page" />
<asp:Button ID="btnYesDelete" runat="server" Text="Delete home page" OnClick="btnYesDelete_Click" />
</div>
</asp:Content>
