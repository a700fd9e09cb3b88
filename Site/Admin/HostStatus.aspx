<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="HostStatus.aspx.cs" Inherits="HostStatus" Title="Host status" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h2>Host status</h2>
<div><asp:TextBox ID="TextBox2" runat="server" Columns="80" ReadOnly="true" /></div>
<div><asp:TextBox ID="TextBox1" runat="server" Columns="80" ReadOnly="true" /></div>
<div><asp:DropDownList ID="DropDownList1" runat="server" /></div>
<div><asp:TextBox ID="TextBox3" runat="server" Columns="80" ReadOnly="true" /></div>
<asp:Button ID="Button1" runat="server" Text="Clear cache" OnClick="Button1_Click" />
<asp:Button ID="Button2" runat="server" Text="Clean carts" OnClick="Button2_Click" />
</asp:Content>
