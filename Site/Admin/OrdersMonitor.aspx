<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="OrdersMonitor.aspx.cs" Inherits="OrdersMonitor" Title="Orders" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h2>Orders</h2>
<asp:HiddenField ID="hdnSelectedGrid1Row" runat="server" />
<asp:HiddenField ID="hdnOrderID" runat="server" />
<asp:HiddenField ID="hdnUsename" runat="server" />
<asp:HiddenField ID="hdnShippingID" runat="server" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="OrderID" DataSourceID="SqlDataSource1"
    OnRowCommand="GridView1_RowCommand1" OnDataBound="GridView1_DataBound">
<Columns>
<asp:TemplateField HeaderText="Order">
<ItemTemplate><asp:LinkButton ID="LnkBtnOrderID" runat="server" CommandName="SelectOrder" Text='<%# Eval("OrderID") %>' /></ItemTemplate>
</asp:TemplateField>
<asp:BoundField DataField="OrderNumber" HeaderText="Number" />
<asp:TemplateField HeaderText="User">
<ItemTemplate><asp:LinkButton ID="LnkBtnUsername" runat="server" CommandName="SelectOrder" Text='<%# Eval("Username") %>' /></ItemTemplate>
</asp:TemplateField>
<asp:BoundField DataField="CheckOutDate" HeaderText="Checkout" />
<asp:TemplateField HeaderText="Total">
<ItemTemplate><%# GetCurrencySign() %><%# Eval("TotalCost") %></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Weight">
<ItemTemplate><%# Eval("TotalWeight") %> <%# GetWeightUnits() %></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Shipping">
<ItemTemplate><asp:LinkButton ID="LnkBtnShippingID" runat="server" CommandName="SelectOrder" Text='<%# Eval("ShippingID") %>' /></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Shipping cost">
<ItemTemplate><%# GetCurrencySign() %><%# Eval("TotalShipping") %></ItemTemplate>
</asp:TemplateField>
<asp:TemplateField HeaderText="Order total">
<ItemTemplate><%# GetCurrencySign() %><%# Eval("OrderTotal") %></ItemTemplate>
</asp:TemplateField>
<asp:BoundField DataField="CreditCardProcessed" HeaderText="Paid" />
<asp:TemplateField HeaderText="Sent">
<ItemTemplate><asp:Label ID="lblSentDate" runat="server" Text='<%# Bind("SentDate") %>' /></ItemTemplate>
</asp:TemplateField>
</Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString3 %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT OrderID, Username, TotalCost, TotalWeight, ShippingID, TotalShipping, OrderTotal, CheckOutDate, OrderNumber, CreditCardProcessed, SentDate FROM [Orders] ORDER BY OrderID DESC"
    OnUpdating="SqlDataSource1_Updating" UpdateCommand="UPDATE [Orders] SET SentDate = ? WHERE OrderID = ?">
<UpdateParameters>
<asp:Parameter Name="SentDate" Type="DateTime" ConvertEmptyStringToNull="true" />
<asp:Parameter Name="OrderID" Type="Int32" />
</UpdateParameters>
</asp:SqlDataSource>
<asp:Button ID="btnSetSent" runat="server" Text="Set sent" OnClick="btnSetSent_Click" />
<asp:Button ID="btnUnsetSent" runat="server" Text="Unset sent" OnClick="btnUnsetSent_Click" />
<asp:GridView ID="GridView2" runat="server" Caption="Order lines" AutoGenerateColumns="False" DataSourceID="SqlDataSource2" OnRowCommand="GridView2_RowCommand">
<Columns>
<asp:TemplateField HeaderText="Product">
<ItemTemplate><asp:LinkButton ID="lnkBtnProductID" runat="server" CommandName="ShowProduct" Text='<%# Eval("ProductID") %>' /></ItemTemplate>
</asp:TemplateField>
<asp:BoundField DataField="ProductName" HeaderText="Name" />
<asp:BoundField DataField="Quantity" HeaderText="Quantity" />
</Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString3 %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT OrderDetails.ProductID, Products.ProductName, OrderDetails.Quantity FROM [OrderDetails] INNER JOIN [Products] ON OrderDetails.ProductID = Products.ProductID WHERE (OrderDetails.OrderID = ?)">
<SelectParameters>
<asp:ControlParameter Name="OrderID" ControlID="hdnOrderID" PropertyName="Value" Type="Int32" />
</SelectParameters>
</asp:SqlDataSource>
<asp:DetailsView ID="DetailsView1" runat="server" HeaderText="Customer" AutoGenerateRows="False" DataSourceID="SqlDataSource3">
<Fields>
<asp:BoundField DataField="Username" HeaderText="Username" />
<asp:BoundField DataField="Email" HeaderText="Email" />
<asp:BoundField DataField="FirstName" HeaderText="First name" />
<asp:BoundField DataField="LastName" HeaderText="Last name" />
<asp:BoundField DataField="Address" HeaderText="Address" />
<asp:BoundField DataField="Address2" HeaderText="Address 2" />
<asp:BoundField DataField="City" HeaderText="City" />
<asp:BoundField DataField="Zip" HeaderText="Zip" />
<asp:BoundField DataField="State" HeaderText="State" />
<asp:BoundField DataField="Country" HeaderText="Country" />
<asp:BoundField DataField="Phone" HeaderText="Phone" />
</Fields>
</asp:DetailsView>
<asp:SqlDataSource ID="SqlDataSource3" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString3 %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT Username, Email, FirstName, LastName, Address, Address2, City, Zip, State, Country, Phone FROM [Users] WHERE (Username = ?)">
<SelectParameters>
<asp:ControlParameter Name="Username" ControlID="hdnUsename" PropertyName="Value" Type="String" />
</SelectParameters>
</asp:SqlDataSource>
<asp:DetailsView ID="DetailsView2" runat="server" HeaderText="Shipping" AutoGenerateRows="False" DataSourceID="SqlDataSource4">
<Fields>
<asp:BoundField DataField="ShippingID" HeaderText="ID" />
<asp:BoundField DataField="RateName" HeaderText="Rate" />
<asp:BoundField DataField="StartPrice" HeaderText="Start price" />
<asp:BoundField DataField="WeightPrice" HeaderText="Price per weight unit" />
<asp:CheckBoxField DataField="IsActive" HeaderText="Active" />
</Fields>
</asp:DetailsView>
<asp:SqlDataSource ID="SqlDataSource4" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString3 %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT ShippingID, RateName, StartPrice, WeightPrice, IsActive FROM [ShippingRates] WHERE (ShippingID = ?)">
<SelectParameters>
<asp:ControlParameter Name="ShippingID" ControlID="hdnShippingID" PropertyName="Value" Type="Int32" />
</SelectParameters>
</asp:SqlDataSource>
</asp:Content>
