<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="AdminSetup.aspx.cs" Inherits="AdminSetup" Title="Administrators" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h2>Administrators</h2>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataSourceID="SqlDataSource1">
<Columns>
<asp:BoundField DataField="Username" HeaderText="Username" />
</Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString3 %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT Username FROM [UsersInRoles] WHERE (Rolename = ?)">
<SelectParameters>
<asp:Parameter Name="Rolename" DefaultValue="CartAdmin" Type="String" />
</SelectParameters>
</asp:SqlDataSource>
<asp:TextBox ID="txtUsername" runat="server" />
<asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
<asp:Button ID="btnRemove" runat="server" Text="Remove" OnClick="btnRemove_Click" />
</asp:Content>
