<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="ProductEdit.aspx.cs" Inherits="ProductEdit" Title="Edit product" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<table>
<tr id="trID" runat="server"><td>ID</td><td><asp:Label ID="lblProductID" runat="server" /></td></tr>
<tr><td>Category</td><td><asp:DropDownList ID="ddlCategoryName" runat="server" /></td></tr>
<tr><td>Name</td><td><asp:TextBox ID="txtProductName" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtProductName" ErrorMessage="Name is required" /></td></tr>
<tr><td>Code</td><td><asp:TextBox ID="txtProductCode" runat="server" /></td></tr>
<tr><td>Model</td><td><asp:TextBox ID="txtProductModel" runat="server" /></td></tr>
<tr><td>SKU</td><td><asp:TextBox ID="txtSKU" runat="server" /></td></tr>
<tr><td>File to download</td><td><asp:TextBox ID="txtFileToDownload" runat="server" /></td></tr>
<tr><td>Image</td><td><asp:Image ID="imgProductImage" runat="server" /> <asp:TextBox ID="txtProductImage" runat="server" /></td></tr>
<tr><td>Large image</td><td><asp:Image ID="imgLarge" runat="server" /> <asp:TextBox ID="txtImgLarge" runat="server" /></td></tr>
<tr><td>Price</td><td><asp:Label ID="lblCurrency" runat="server" /><asp:TextBox ID="txtSalePrice" runat="server" />
  <asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="txtSalePrice" Type="Double" MinimumValue="0" MaximumValue="1000000000" ErrorMessage="Price must be a number" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtSalePrice" ErrorMessage="Price is required" /></td></tr>
<tr><td>Old price</td><td><asp:Label ID="lblCurrency1" runat="server" /><asp:TextBox ID="txtOldPrice" runat="server" />
  <asp:RangeValidator ID="RangeValidator5" runat="server" ControlToValidate="txtOldPrice" Type="Double" MinimumValue="0" MaximumValue="1000000000" ErrorMessage="Old price must be a number" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtOldPrice" ErrorMessage="Old price is required" /></td></tr>
<tr><td>Discount %</td><td><asp:TextBox ID="txtDiscount" runat="server" />
  <asp:RangeValidator ID="RangeValidator3" runat="server" ControlToValidate="txtDiscount" Type="Double" MinimumValue="0" MaximumValue="100" ErrorMessage="Discount must be 0 to 100" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtDiscount" ErrorMessage="Discount is required" /></td></tr>
<tr id="Tr22" runat="server"><td id="Td2" runat="server">
  <a href="<%= Root.GetSiteRoot() %>/PageBuilder.aspx?productid=<%= lblProductID.Text %>&amp;desc=short">Description</a>
  <div><asp:Literal ID="ltrDescription" runat="server" /></div>
  <a href="<%= Root.GetSiteRoot() %>/PageBuilder.aspx?productid=<%= lblProductID.Text %>&amp;desc=detail">Detailed description</a>
  <div><asp:Literal ID="ltrDetailedDescription" runat="server" /></div>
</td></tr>
<tr id="Tr1" runat="server"><td id="Td1" runat="server">Weight
  <asp:TextBox ID="txtWeight" runat="server" /><asp:Label ID="lblWeightUnits" runat="server" />
  <asp:RangeValidator ID="RangeValidator2" runat="server" ControlToValidate="txtWeight" Type="Double" MinimumValue="0" MaximumValue="1000000" ErrorMessage="Weight must be a number" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtWeight" ErrorMessage="Weight is required" />
</td></tr>
<tr id="trAmountOnHand" runat="server"><td id="tdAmountOnHand" runat="server">Units in stock
  <asp:TextBox ID="txtUnitsInStock" runat="server" />
  <asp:RangeValidator ID="RangeValidator6" runat="server" ControlToValidate="txtUnitsInStock" Type="Integer" MinimumValue="0" MaximumValue="1000000" ErrorMessage="Units in stock must be a whole number" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="txtUnitsInStock" ErrorMessage="Units in stock are required" />
  Add units
  <asp:TextBox ID="txtAddUnits" runat="server" Text="0" />
  <asp:RangeValidator ID="RangeValidator4" runat="server" ControlToValidate="txtAddUnits" Type="Integer" MinimumValue="0" MaximumValue="1000000" ErrorMessage="Added units must be a whole number" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtAddUnits" ErrorMessage="Added units are required" />
</td></tr>
<tr id="trActive" runat="server"><td id="Td3" runat="server">Active <asp:CheckBox ID="chkIsActive" runat="server" /></td></tr>
</table>
<asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
<asp:Button ID="btnDiscard" runat="server" Text="Discard" OnClick="btnDiscard_Click" CausesValidation="false" />
</asp:Content>
