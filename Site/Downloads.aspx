<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="Downloads.aspx.cs" Inherits="Downloads" Title="Downloads" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript">
window.setfilename = function(f) { var hidden = document.getElementById('<%= hdnFilename.ClientID %>'); hidden.value = f; hidden.form.submit(); };
</script>
<asp:HiddenField ID="hdnFilename" runat="server" OnValueChanged="hdnFilename_ValueChanged" />
<table>
<asp:Literal ID="ltrContent" runat="server" />
</table>
</asp:Content>
