<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="ContactUs.aspx.cs" Inherits="ContactUs" Title="Contact us" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblStatus" runat="server" EnableViewState="false" />
<asp:MultiView ID="MultiView1" runat="server">
<asp:View ID="viewEditing" runat="server">
<table>
<tr><td>Name:</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
<tr><td>E-mail:</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
<tr><td>Subject:</td><td><asp:TextBox ID="txtSubject" runat="server" /></td></tr>
<tr><td>Message:</td><td><asp:TextBox ID="txtMessage" runat="server" TextMode="MultiLine" Rows="8" /></td></tr>
</table>
<asp:Button ID="btnSendmail" runat="server" Text="Send" OnClick="btnSendmail_Click" />
<asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
</asp:View>
<asp:View ID="viewSent" runat="server">
Thank you, your message has been sent.
<asp:Button ID="btnContinue" runat="server" Text="Continue" OnClick="btnContinue_Click" />
</asp:View>
</asp:MultiView>
</asp:Content>
