<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="OrderComplete.aspx.cs" Inherits="OrderComplete" Title="Order" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h2><asp:Literal ID="Literal3" runat="server" /></h2>
<p><asp:Literal ID="Literal1" runat="server" /></p>
<asp:HiddenField ID="hdnLocation" runat="server" />
<asp:Literal ID="Literal2" runat="server" />
</asp:Content>
