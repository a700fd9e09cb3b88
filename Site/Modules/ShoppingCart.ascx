<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ShoppingCart.ascx.cs" Inherits="Modules_ShoppingCart" %>
<div id="minicart">
<asp:Panel ID="Panel1" runat="server" Visible="false">
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
  <div><%# Server.HtmlEncode(Eval("ProductName").ToString()) %> x <%# Eval("Quantity") %></div>
</ItemTemplate></asp:Repeater>
</asp:Panel>
<div>Total: <asp:Label ID="lblTotal" runat="server" /></div>
<asp:Label ID="lblTotalWeight" runat="server" Visible="false" />
<div><a href="<%= Root.GetSiteRoot() %>/MyCart.aspx">My cart</a></div>
</div>
