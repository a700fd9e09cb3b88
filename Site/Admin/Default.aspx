<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Admin_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Administration</title></head>
<body>
<form id="form1" runat="server">
<h2>Administration</h2>
<ul>
<li><a href="CategoriesEdit.aspx">Categories</a></li>
<li><a href="Default3.aspx">Products</a></li>
<li><a href="TopMenuEdit.aspx">Top menu</a></li>
<li><a href="ShippingEditor.aspx">Shipping rates</a></li>
<li><a href="AdminSetup.aspx">Administrators</a></li>
<li><a href="AppSettingsEdit.aspx">Settings</a></li>
<li><a href="HostStatus.aspx">Host status</a></li>
<li><a href="OrdersMonitor.aspx">Orders</a></li>
<li><a href="UsersEdit.aspx">Users</a></li>
</ul>
<a href="../Default.aspx">Shop</a>
</form>
</body>
</html>
