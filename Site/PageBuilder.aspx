<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="PageBuilder.aspx.cs" Inherits="PageBuilderMy" ValidateRequest="false" Title="Page builder" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:HiddenField ID="WysiwygEditor" runat="server" OnValueChanged="WysiwygEditor_ValueChanged" />
<textarea id="editorText" rows="20" cols="80"><%= Server.HtmlEncode(WysiwygEditor.Value) %></textarea>
<input type="button" value="Save" onclick="document.getElementById('<%= WysiwygEditor.ClientID %>').value = document.getElementById('editorText').value; document.forms[0].submit();" />
</asp:Content>
