<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="ProductPage.aspx.cs" Inherits="ProductPage" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:HiddenField ID="hdnReturnUrl" runat="server" />
<asp:HiddenField ID="hdnProductID" runat="server" />
<asp:HiddenField ID="hdnCategory" runat="server" />
<asp:Literal ID="ltrMap" runat="server" />
<h2><asp:Label ID="lblProductName" runat="server" /></h2>
<div>
  <asp:Label ID="lblProductCode" runat="server" Visible="false" />
  <asp:Label ID="lblProductModel" runat="server" Visible="false" />
  <asp:Label ID="lblFiles" runat="server" Visible="false" />
</div>
<div><asp:Label ID="lblDescription" runat="server" /></div>
<asp:Image ID="imgProduct" runat="server" />
<div><asp:Label ID="lblUnitCost" runat="server" /></div>
<div><asp:Label ID="lblWeight" runat="server" Visible="false" /></div>
<asp:Label ID="lblOutOfStock" runat="server" Visible="false" Text="Out of stock" />
<asp:Panel ID="imgAddToCart" runat="server">
  <asp:LinkButton ID="lnkAddToCart" runat="server" Text="Add to cart" OnClick="lnkAddToCart_Click" CausesValidation="false" />
</asp:Panel>
</asp:Content>
