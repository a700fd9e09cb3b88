<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ErrorPage.aspx.cs" Inherits="ErrorPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Error</title></head>
<body>
<form id="form1" runat="server">
<h2>An error occurred</h2>
<p><asp:Literal ID="Literal1" runat="server" /></p>
<asp:HiddenField ID="hdnLocation" runat="server" />
<asp:Button ID="btnContinue" runat="server" Text="Continue" OnClick="btnContinue_Click" />
</form>
</body>
</html>
