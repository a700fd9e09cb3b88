<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Admin_Default" Title="Administration" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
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
</asp:Content>
