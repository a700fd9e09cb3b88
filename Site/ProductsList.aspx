<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="ProductsList.aspx.cs" Inherits="ProductsList" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h2><asp:Label ID="lblCategory" runat="server" /></h2>
<asp:GridView ID="GridView1" runat="server" DataSourceID="ObjectDataSource2" AutoGenerateColumns="false" ShowHeader="false" GridLines="None">
  <Columns>
    <asp:TemplateField>
      <ItemTemplate>
        <div class="productname"><%# Server.HtmlEncode(Eval("ProductName").ToString()) %></div>
        <asp:Image ID="imgProduct" runat="server" ImageUrl='<%# "images/productimages/" + Eval("ProductImage") %>' />
        <div class="price"><%# GetPrice(Eval("SalePrice"), Eval("OldPrice")) %></div>
        <asp:Button ID="btnMoreInfo" runat="server" Text="More info" OnClick="OnMoreInfo" CommandArgument='<%# Eval("ProductID") %>' CausesValidation="false" />
        <asp:Button ID="btnToCart" runat="server" Text="Add to cart" OnClick="OnToCart" CommandArgument='<%# Eval("ProductID") %>' Visible='<%# SetAddToCartVisible(Eval("UnitsInStock")) %>' CausesValidation="false" />
      </ItemTemplate>
    </asp:TemplateField>
  </Columns>
</asp:GridView>
<asp:ObjectDataSource ID="ObjectDataSource2" runat="server" TypeName="ProductsProvider" SelectMethod="GetProductsListFromDbOrCache">
  <SelectParameters>
    <asp:QueryStringParameter Name="category" QueryStringField="cat" Type="String" DefaultValue="" ConvertEmptyStringToNull="false" />
    <asp:Parameter Name="bIsActive" Type="Boolean" DefaultValue="true" />
  </SelectParameters>
</asp:ObjectDataSource>
</asp:Content>
