<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TopMenu.ascx.cs" Inherits="Modules_TopMenu" %>
<asp:Literal ID="Literal1" runat="server" />
