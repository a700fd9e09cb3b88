<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="MyOrders.aspx.cs" Inherits="MyOrders" Title="My orders" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<table>
<tr><td id="tdOrders" runat="server" valign="top">
<h2>My orders</h2>
<p id="pNoOrders" runat="server">You have no orders.</p>
<asp:HiddenField ID="hdnUsername" runat="server" />
<asp:HiddenField ID="hdnOrderID" runat="server" />
<asp:HiddenField ID="hdnSelectedGrid1Row" runat="server" />
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false"
  OnDataBound="GridView1_DataBound" OnRowCommand="GridView1_RowCommand">
<Columns>
  <asp:TemplateField HeaderText="Order">
    <ItemTemplate><asp:LinkButton ID="lnkOrderID" runat="server" CommandName="ShowOrder" Text='<%# Eval("OrderID") %>' CausesValidation="false" /></ItemTemplate>
  </asp:TemplateField>
  <asp:BoundField DataField="CheckOutDate" HeaderText="Date" />
  <asp:TemplateField HeaderText="Total">
    <ItemTemplate><%# GetCurrencySign() + Eval("OrderTotal", "{0:n2}") %></ItemTemplate>
  </asp:TemplateField>
  <asp:BoundField DataField="OrderNumber" HeaderText="Order number" />
  <asp:BoundField DataField="CreditCardProcessed" HeaderText="CC processed" />
</Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString3 %>" ProviderName="System.Data.Odbc"
  SelectCommand="SELECT OrderID, CheckOutDate, OrderTotal, OrderNumber, CreditCardProcessed FROM [Orders] WHERE (Username = ?) ORDER BY OrderID DESC">
  <SelectParameters>
    <asp:ControlParameter Name="Username" ControlID="hdnUsername" PropertyName="Value" Type="String" />
  </SelectParameters>
</asp:SqlDataSource>
<p id="pCCTip" runat="server" visible="false">CC processed: Y means the payment was received; anything else means it is pending. Click an order number to see its details.</p>
</td>
<td valign="top">
<table id="tdOrderDetails" runat="server">
<tr><td>
<h3>Order lines</h3>
<asp:HiddenField ID="hdnSelectedGrid2Row" runat="server" />
<asp:GridView ID="GridView2" runat="server" DataSourceID="SqlDataSource2" AutoGenerateColumns="false"
  OnDataBound="GridView2_DataBound" OnRowCommand="GridView2_RowCommand">
<Columns>
  <asp:TemplateField HeaderText="Product">
    <ItemTemplate><asp:LinkButton ID="lnkProductID" runat="server" CommandName="ShowProduct" Text='<%# Eval("ProductID") %>' CausesValidation="false" /></ItemTemplate>
  </asp:TemplateField>
  <asp:BoundField DataField="ProductName" HeaderText="Name" />
  <asp:BoundField DataField="Quantity" HeaderText="Quantity" />
  <asp:TemplateField HeaderText="Price">
    <ItemTemplate><%# GetCurrencySign() + Eval("SalePrice", "{0:n2}") %></ItemTemplate>
  </asp:TemplateField>
  <asp:TemplateField HeaderText="Weight">
    <ItemTemplate><%# Eval("Weight") + " " + GetWeightUnits() %></ItemTemplate>
  </asp:TemplateField>
</Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString3 %>" ProviderName="System.Data.Odbc"
  SelectCommand="SELECT OrderDetails.ProductID, Products.ProductName, OrderDetails.Quantity, Products.SalePrice, Products.Weight FROM [OrderDetails] INNER JOIN [Products] ON (OrderDetails.ProductID = Products.ProductID) WHERE (OrderDetails.OrderID = ?)">
  <SelectParameters>
    <asp:ControlParameter Name="OrderID" ControlID="hdnOrderID" PropertyName="Value" Type="Int32" />
  </SelectParameters>
</asp:SqlDataSource>
</td></tr>
</table>
<table id="tdfullInfo" runat="server">
<tr><td>
<h3>Order</h3>
<asp:DetailsView ID="DetailsView1" runat="server" DataSourceID="SqlDataSource3" AutoGenerateRows="true" />
<asp:SqlDataSource ID="SqlDataSource3" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString3 %>" ProviderName="System.Data.Odbc"
  SelectCommand="SELECT * FROM [Orders] WHERE (OrderID = ?)">
  <SelectParameters>
    <asp:ControlParameter Name="OrderID" ControlID="hdnOrderID" PropertyName="Value" Type="Int32" />
  </SelectParameters>
</asp:SqlDataSource>
</td></tr>
</table>
</td></tr>
</table>
</asp:Content>
