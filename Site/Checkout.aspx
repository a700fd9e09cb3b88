<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="Checkout.aspx.cs" Inherits="Checkout" Title="Check out" %>
<%@ Register TagPrefix="uc" TagName="LocationSelector" Src="~/LocationSelector.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:HiddenField ID="hdnCartTotal" runat="server" />
<asp:HiddenField ID="hdnTotalWeight" runat="server" />
<asp:HiddenField ID="hdnShipping" runat="server" />
<asp:HiddenField ID="hdnShippingID" runat="server" />
<asp:HiddenField ID="hdnTotalToPay" runat="server" />
<asp:HiddenField ID="hdnOrderID" runat="server" />
<asp:MultiView ID="MultiView1" runat="server">
<asp:View ID="View1" runat="server">
<h2>Shipping address</h2>
<table>
<tr><td>First name:</td><td><asp:TextBox ID="txtShipFirst" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtShipFirst" ErrorMessage="First name is required." /></td></tr>
<tr><td>Last name:</td><td><asp:TextBox ID="txtShipLast" runat="server" />
<asp:RequiredFieldValidator ID="Requiredfieldvalidator5" runat="server" ControlToValidate="txtShipLast" ErrorMessage="Last name is required." /></td></tr>
<tr><td>Email:</td><td><asp:TextBox ID="txtShipEmail" runat="server" />
<asp:RequiredFieldValidator ID="Requiredfieldvalidator4" runat="server" ControlToValidate="txtShipEmail" ErrorMessage="Email is required." /></td></tr>
<tr><td>Address:</td><td><asp:TextBox ID="txtShipAddress" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtShipAddress" ErrorMessage="Address is required." /></td></tr>
<tr><td>Address 2:</td><td><asp:TextBox ID="txtShipAddress2" runat="server" /></td></tr>
<tr><td>City:</td><td><asp:TextBox ID="txtShipCity" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtShipCity" ErrorMessage="City is required." /></td></tr>
<tr><td colspan="2"><uc:LocationSelector ID="LocationSelector1" runat="server" /></td></tr>
<tr><td>Zip:</td><td><asp:TextBox ID="txtShipZip" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtShipZip" ErrorMessage="Zip is required." /></td></tr>
<tr><td>Phone:</td><td><asp:TextBox ID="txtShipPhone" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="txtShipPhone" ErrorMessage="Phone is required." /></td></tr>
<tr><td>Shipping:</td><td><asp:DropDownList ID="ddlShipMethod" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlShipMethod_SelectedIndexChanged" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="ddlShipMethod" ErrorMessage="Choose a shipping method." /></td></tr>
</table>
<table>
<tr><td>Cart total:</td><td><asp:Label ID="lblCartTotal" runat="server" /></td></tr>
<tr><td>Shipping:</td><td><asp:Label ID="lblShipping" runat="server" /></td></tr>
<tr><td>Total to pay:</td><td><asp:Label ID="lblTotalToPay" runat="server" /></td></tr>
</table>
<asp:Button ID="btnSaveContinue" runat="server" Text="Save and continue" OnClick="btnSaveContinue_Click" />
</asp:View>
<asp:View ID="View2" runat="server">
<p>Sending your order to the payment service...</p>
</asp:View>
<asp:View ID="emptyView" runat="server">
<p>Your account could not be found.</p>
</asp:View>
</asp:MultiView>
</asp:Content>
