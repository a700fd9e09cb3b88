<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="ShippingEditor.aspx.cs" Inherits="ShippingEditor" Title="Shipping rates" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:HiddenField ID="Hidden1" runat="server" />
<script type="text/javascript">
function confirmDelete() { document.getElementById('<%= Hidden1.ClientID %>').value = confirm('Delete this rate?') ? 'true' : 'false'; }
</script>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:TemplateField HeaderText="Name"><ItemTemplate><asp:TextBox ID="txtRateName" runat="server" Text='<%# Eval("RateName") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="StartPrice"><ItemTemplate><asp:TextBox ID="txtStartPrice" runat="server" Text='<%# Eval("StartPrice") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Price"><ItemTemplate><asp:TextBox ID="txtWeightPrice" runat="server" Text='<%# Eval("WeightPrice") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Active"><ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" Checked='<%# Eval("IsActive") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate>
  <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" CommandArgument='<%# Eval("ShippingID") %>' OnClientClick="confirmDelete();" />
</ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
<asp:Button ID="btnNewRate" runat="server" Text="New rate" OnClick="btnNewRate_Click" />
<asp:Button ID="btnUpdateAll" runat="server" Text="Update all" OnClick="btnUpdateAll_Click" />
</asp:Content>
