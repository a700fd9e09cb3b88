<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="MyCart.aspx.cs" Inherits="MyCart" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h2>My cart</h2>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCommand="GridView1_RowCommand" EmptyDataText="Your cart is empty">
  <Columns>
    <asp:TemplateField HeaderText="Product">
      <ItemTemplate><%# Server.HtmlEncode(Eval("ProductName").ToString()) %></ItemTemplate>
    </asp:TemplateField>
    <asp:TemplateField HeaderText="Price">
      <ItemTemplate><%# GetCurrencySign() + Eval("SalePrice", "{0:n2}") %></ItemTemplate>
    </asp:TemplateField>
    <asp:TemplateField HeaderText="Quantity">
      <ItemTemplate>
        <%# Eval("Quantity") %>
        <asp:HiddenField ID="hdnQuantityField" runat="server" Value='<%# Eval("Quantity") %>' />
        <asp:Button ID="btnRemoveOne" runat="server" Text="Remove one" CommandName="RemoveOneItem" CommandArgument='<%# Eval("ProductID") %>' CausesValidation="false" />
      </ItemTemplate>
    </asp:TemplateField>
    <asp:TemplateField HeaderText="Total">
      <ItemTemplate><%# GetRowTotal(Eval("SalePrice"), Eval("Quantity")) %></ItemTemplate>
    </asp:TemplateField>
    <asp:TemplateField HeaderText="Weight">
      <ItemTemplate><%# GetRowWeight(Eval("Weight"), Eval("Quantity")) %></ItemTemplate>
    </asp:TemplateField>
  </Columns>
</asp:GridView>
<asp:Label ID="lblTotals" runat="server" />
<span id="spnCheckOutButton" runat="server"><a href="<%= Root.GetSiteRoot() %>/Checkout.aspx">Checkout</a></span>
</asp:Content>
