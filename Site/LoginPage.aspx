<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="LoginPage.aspx.cs" Inherits="LoginPage" Title="Login" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:HiddenField ID="hdnReturnUrl" runat="server" />
<table>
<tr><td><asp:Label ID="UserNameLabel" runat="server" AssociatedControlID="txtUserName" Text="User Name:" /></td>
<td><asp:TextBox ID="txtUserName" runat="server" />
<asp:RequiredFieldValidator ID="UserNameRequired" runat="server" ControlToValidate="txtUserName" ErrorMessage="User Name is required." Text="*" /></td></tr>
<tr><td><asp:Label ID="PasswordLabel" runat="server" AssociatedControlID="txtPassword" Text="Password:" /></td>
<td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="PasswordRequired" runat="server" ControlToValidate="txtPassword" ErrorMessage="Password is required." Text="*" /></td></tr>
<tr><td colspan="2"><asp:Literal ID="ltrFailureText" runat="server" EnableViewState="false" /></td></tr>
<tr><td colspan="2"><asp:Button ID="LoginButton" runat="server" Text="Log In" OnClick="Button1_Click" /></td></tr>
</table>
<a href="PasswordRecover.aspx">Forgot your password?</a>
</asp:Content>
