<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="PasswordChange.aspx.cs" Inherits="PasswordChange" Title="Change password" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:HiddenField ID="hdnReturnUrl" runat="server" />
<div id="idPassChange" runat="server">
<table>
<tr><td><asp:Label ID="CurrentPasswordLabel" runat="server" AssociatedControlID="CurrentPassword" Text="Password:" /></td>
<td><asp:TextBox ID="CurrentPassword" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="CurrentPasswordRequired" runat="server" ControlToValidate="CurrentPassword" ErrorMessage="Password is required." Text="*" /></td></tr>
<tr><td><asp:Label ID="NewPasswordLabel" runat="server" AssociatedControlID="NewPassword" Text="New Password:" /></td>
<td><asp:TextBox ID="NewPassword" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="NewPasswordRequired" runat="server" ControlToValidate="NewPassword" ErrorMessage="New Password is required." Text="*" /></td></tr>
<tr><td><asp:Label ID="ConfirmNewPasswordLabel" runat="server" AssociatedControlID="ConfirmNewPassword" Text="Confirm New Password:" /></td>
<td><asp:TextBox ID="ConfirmNewPassword" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="ConfirmNewPasswordRequired" runat="server" ControlToValidate="ConfirmNewPassword" ErrorMessage="Confirm New Password is required." Text="*" /></td></tr>
<tr><td colspan="2"><asp:CompareValidator ID="NewPasswordCompare" runat="server" ControlToCompare="NewPassword" ControlToValidate="ConfirmNewPassword" Display="Dynamic" ErrorMessage="The Confirm New Password must match the New Password entry." /></td></tr>
<tr><td colspan="2"><asp:Literal ID="FailureText" runat="server" EnableViewState="false" /></td></tr>
<tr><td colspan="2"><asp:Button ID="ChangePasswordPushButton" runat="server" Text="Change Password" OnClick="Button1_Click" />
<asp:Button ID="CancelPushButton" runat="server" Text="Cancel" CausesValidation="false" OnClick="ContinuePushButton_Click" /></td></tr>
</table>
</div>
<div id="idPassChanged" runat="server" visible="false">
Your password has been changed!
<asp:Button ID="ContinuePushButton" runat="server" Text="Continue" CausesValidation="false" OnClick="ContinuePushButton_Click" />
</div>
</asp:Content>
