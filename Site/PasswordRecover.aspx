<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="PasswordRecover.aspx.cs" Inherits="PasswordRecover" Title="Password recovery" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:HiddenField ID="hdnReturnUrl" runat="server" />
<asp:Panel ID="Panel1" runat="server">
Enter your e-mail address to receive your password.
<asp:TextBox ID="txtUserEmail" runat="server" />
<asp:RequiredFieldValidator ID="EmailRequired" runat="server" ControlToValidate="txtUserEmail" ErrorMessage="E-mail is required." Text="*" />
<asp:Button ID="SubmitButton" runat="server" Text="Submit" OnClick="SubmitButton_Click" />
</asp:Panel>
<asp:Panel ID="Panel2" runat="server">
If the e-mail address is known, your password has been sent to it.
<asp:Button ID="ContinueButton" runat="server" Text="Continue" CausesValidation="false" OnClick="ContinueButton_Click" />
</asp:Panel>
</asp:Content>
