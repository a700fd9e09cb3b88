<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="CategoriesEdit.aspx.cs" Inherits="CategoriesEdit" Title="Categories" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:HiddenField ID="Hidden1" runat="server" />
<script type="text/javascript">
function confirmDelete() { document.getElementById('<%= Hidden1.ClientID %>').value = confirm('Delete this category?') ? 'true' : 'false'; }
</script>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCommand="GridView1_RowCommand">
<Columns>
<asp:TemplateField HeaderText="Category / Active"><ItemTemplate>
  <asp:TextBox ID="TextBox2" runat="server" Text='<%# Eval("CategoryName") %>' />
  <asp:CheckBox ID="CheckBox1" runat="server" Checked='<%# Eval("IsActive") %>' />
</ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="CategoryID" HeaderText="ID" />
<asp:TemplateField><ItemTemplate>
  <asp:Button ID="btnDelete" runat="server" Text="Delete" CommandName="cmdDelete" CommandArgument='<%# Eval("CategoryID") %>' OnClientClick="confirmDelete();" />
</ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
<asp:Button ID="Button1" runat="server" Text="New category" OnClick="Button1_Click" />
<asp:Button ID="btnUpdateAll" runat="server" Text="Update all" OnClick="btnUpdateAll_Click" />
<asp:Button ID="btnFinish" runat="server" Text="Finish" OnClick="btnFinish_Click" />
</asp:Content>
