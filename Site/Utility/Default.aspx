<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Utility_Default" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="TextBox1" runat="server" />
        <asp:Literal ID="TextBox2" runat="server" />
        <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" />
        <asp:Button ID="Button2" runat="server" OnClick="Button2_Click" />
    </form>
</body>
</html>
