<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="Default3.aspx.cs" Inherits="Default3" Title="Products" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:ObjectDataSource ID="ObjectDataSource1" runat="server" TypeName="ProductsProvider" SelectMethod="GetProduct" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataSourceID="ObjectDataSource1">
<Columns>
<asp:TemplateField><ItemTemplate>
  <asp:CheckBox ID="CheckBox1" runat="server" />
  <asp:HiddenField ID="hdnProductId" runat="server" Value='<%# Eval("ProductID") %>' />
</ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="CategoryName" HeaderText="Category" />
<asp:TemplateField HeaderText="Product"><ItemTemplate>
  <a href='ProductEdit.aspx?pid=<%# Eval("ProductID") %>'><%# Server.HtmlEncode(Eval("ProductName").ToString()) %></a>
</ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Price"><ItemTemplate><%# FormatSalePrice(Eval("SalePrice")) %></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Weight"><ItemTemplate><%# FormatWeight(Eval("Weight")) %></ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
<asp:Button ID="btnNew" runat="server" Text="New product" OnClick="btnNew_Click" />
<asp:Button ID="btnDelete" runat="server" Text="Delete checked" OnClick="btnDelete_Click" />
</asp:Content>
