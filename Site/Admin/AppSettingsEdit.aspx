<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="AppSettingsEdit.aspx.cs" Inherits="Admin_AppSettingsEdit" Title="Settings" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h2>Settings</h2>
<script type="text/javascript">
function confirmAction(msg) {
    var ok = confirm(msg);
    document.getElementById('<%= HiddenField1.ClientID %>').value = ok ? 'true' : 'false';
    return ok;
}
</script>
<asp:HiddenField ID="HiddenField1" runat="server" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False">
<Columns>
<asp:TemplateField HeaderText="Update">
<ItemTemplate><asp:CheckBox ID="chkUpdate" runat="server" /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Name">
<ItemTemplate><asp:Label ID="lblItemName" runat="server" Text='<%# Eval("ItemName") %>' /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Value">
<ItemTemplate><asp:TextBox ID="txtItemValue" runat="server" Text='<%# Eval("ItemValue") %>' /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Description">
<ItemTemplate><%# Server.HtmlEncode(Eval("ItemDescription").ToString()) %></ItemTemplate>
</asp:TemplateField>
</Columns>
</asp:GridView>
<asp:Button ID="btnUpdate" runat="server" Text="Update checked" OnClick="btnUpdate_Click" OnClientClick="return confirmAction('Update the checked settings?');" />
<asp:Button ID="btnLoadDefaults" runat="server" Text="Load defaults" OnClick="btnLoadDefaults_Click" OnClientClick="return confirmAction('Replace all settings with the defaults?');" />
</asp:Content>
