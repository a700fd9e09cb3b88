<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="Register.aspx.cs" Inherits="Register" Title="Register" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:CreateUserWizard ID="CreateUserWizard1" runat="server" OnContinueButtonClick="OnContinue">
  <WizardSteps>
    <asp:CreateUserWizardStep ID="CreateUserWizardStep1" runat="server" />
    <asp:CompleteWizardStep ID="CompleteWizardStep1" runat="server" />
  </WizardSteps>
</asp:CreateUserWizard>
</asp:Content>
