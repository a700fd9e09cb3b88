<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DataTablesCreator.aspx.cs" Inherits="Utility_DataTablesCreator" %>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="Button3" runat="server" OnClick="Button3_Click" />
        <asp:Literal ID="Literal1" runat="server" />
    </form>
</body>
</html>
