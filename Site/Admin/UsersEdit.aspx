<%@ Page Language="C#" MasterPageFile="~/users.master" AutoEventWireup="true" CodeBehind="UsersEdit.aspx.cs" Inherits="UsersEdit" Title="Users" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h2>Users</h2>
<asp:HiddenField ID="hdnUserID" runat="server" />
<asp:HiddenField ID="hdnSelectedRowIndex" runat="server" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataSourceID="SqlDataSource1"
    OnRowCommand="GridView1_RowCommand" OnDataBound="GridView1_DataBound">
<Columns>
<asp:TemplateField HeaderText="ID">
<ItemTemplate><asp:LinkButton ID="lnkBtnUserID" runat="server" CommandName="SelectUser" Text='<%# Eval("UserID") %>' /></ItemTemplate>
</asp:TemplateField>
<asp:BoundField DataField="Username" HeaderText="Username" />
<asp:BoundField DataField="Email" HeaderText="Email" />
<asp:BoundField DataField="CreationDate" HeaderText="Created" />
</Columns>
</asp:GridView>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString3 %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT UserID, Username, Email, CreationDate FROM [Users] ORDER BY UserID" />
<asp:DetailsView ID="DetailsView1" runat="server" AutoGenerateRows="False" DataSourceID="SqlDataSource2">
<Fields>
<asp:BoundField DataField="UserID" HeaderText="ID" />
<asp:BoundField DataField="Username" HeaderText="Username" />
<asp:BoundField DataField="Email" HeaderText="Email" />
<asp:BoundField DataField="Comment" HeaderText="Comment" />
<asp:CheckBoxField DataField="IsApproved" HeaderText="Approved" />
<asp:CheckBoxField DataField="IsLockedOut" HeaderText="Locked out" />
<asp:BoundField DataField="CreationDate" HeaderText="Created" />
<asp:BoundField DataField="LastLoginDate" HeaderText="Last login" />
<asp:BoundField DataField="FirstName" HeaderText="First name" />
<asp:BoundField DataField="LastName" HeaderText="Last name" />
<asp:BoundField DataField="Address" HeaderText="Address" />
<asp:BoundField DataField="Address2" HeaderText="Address 2" />
<asp:BoundField DataField="City" HeaderText="City" />
<asp:BoundField DataField="Zip" HeaderText="Zip" />
<asp:BoundField DataField="State" HeaderText="State" />
<asp:BoundField DataField="Country" HeaderText="Country" />
<asp:BoundField DataField="Phone" HeaderText="Phone" />
</Fields>
</asp:DetailsView>
<asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString3 %>" ProviderName="System.Data.Odbc"
    SelectCommand="SELECT UserID, Username, Email, Comment, IsApproved, IsLockedOut, CreationDate, LastLoginDate, FirstName, LastName, Address, Address2, City, Zip, State, Country, Phone FROM [Users] WHERE (UserID = ?)">
<SelectParameters>
<asp:ControlParameter Name="UserID" ControlID="hdnUserID" PropertyName="Value" Type="Int32" />
</SelectParameters>
</asp:SqlDataSource>
</asp:Content>
