<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="LocationSelector.ascx.cs" Inherits="LocationSelector" %>
<table>
<tr><td>Country:</td>
<td><asp:DropDownList ID="ddlCountry" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCountry_SelectedIndexChanged">
  <asp:ListItem Value="US" Text="United States" />
  <asp:ListItem Value="CA" Text="Canada" />
  <asp:ListItem Value="GB" Text="United Kingdom" />
  <asp:ListItem Value="DE" Text="Germany" />
  <asp:ListItem Value="FR" Text="France" />
  <asp:ListItem Value="HU" Text="Hungary" />
  <asp:ListItem Value="IT" Text="Italy" />
  <asp:ListItem Value="ES" Text="Spain" />
  <asp:ListItem Value="NL" Text="Netherlands" />
  <asp:ListItem Value="AT" Text="Austria" />
  <asp:ListItem Value="AU" Text="Australia" />
  <asp:ListItem Value="JP" Text="Japan" />
</asp:DropDownList></td></tr>
<tr><td>State:</td>
<td><asp:DropDownList ID="ddlState" runat="server">
  <asp:ListItem Value="" Text="" />
  <asp:ListItem Value="AL" Text="Alabama" />
  <asp:ListItem Value="AK" Text="Alaska" />
  <asp:ListItem Value="AZ" Text="Arizona" />
  <asp:ListItem Value="AR" Text="Arkansas" />
  <asp:ListItem Value="CA" Text="California" />
  <asp:ListItem Value="CO" Text="Colorado" />
  <asp:ListItem Value="CT" Text="Connecticut" />
  <asp:ListItem Value="DE" Text="Delaware" />
  <asp:ListItem Value="DC" Text="District of Columbia" />
  <asp:ListItem Value="FL" Text="Florida" />
  <asp:ListItem Value="GA" Text="Georgia" />
  <asp:ListItem Value="HI" Text="Hawaii" />
  <asp:ListItem Value="ID" Text="Idaho" />
  <asp:ListItem Value="IL" Text="Illinois" />
  <asp:ListItem Value="IN" Text="Indiana" />
  <asp:ListItem Value="IA" Text="Iowa" />
  <asp:ListItem Value="KS" Text="Kansas" />
  <asp:ListItem Value="KY" Text="Kentucky" />
  <asp:ListItem Value="LA" Text="Louisiana" />
  <asp:ListItem Value="ME" Text="Maine" />
  <asp:ListItem Value="MD" Text="Maryland" />
  <asp:ListItem Value="MA" Text="Massachusetts" />
  <asp:ListItem Value="MI" Text="Michigan" />
  <asp:ListItem Value="MN" Text="Minnesota" />
  <asp:ListItem Value="MS" Text="Mississippi" />
  <asp:ListItem Value="MO" Text="Missouri" />
  <asp:ListItem Value="MT" Text="Montana" />
  <asp:ListItem Value="NE" Text="Nebraska" />
  <asp:ListItem Value="NV" Text="Nevada" />
  <asp:ListItem Value="NH" Text="New Hampshire" />
  <asp:ListItem Value="NJ" Text="New Jersey" />
  <asp:ListItem Value="NM" Text="New Mexico" />
  <asp:ListItem Value="NY" Text="New York" />
  <asp:ListItem Value="NC" Text="North Carolina" />
  <asp:ListItem Value="ND" Text="North Dakota" />
  <asp:ListItem Value="OH" Text="Ohio" />
  <asp:ListItem Value="OK" Text="Oklahoma" />
  <asp:ListItem Value="OR" Text="Oregon" />
  <asp:ListItem Value="PA" Text="Pennsylvania" />
  <asp:ListItem Value="RI" Text="Rhode Island" />
  <asp:ListItem Value="SC" Text="South Carolina" />
  <asp:ListItem Value="SD" Text="South Dakota" />
  <asp:ListItem Value="TN" Text="Tennessee" />
  <asp:ListItem Value="TX" Text="Texas" />
  <asp:ListItem Value="UT" Text="Utah" />
  <asp:ListItem Value="VT" Text="Vermont" />
  <asp:ListItem Value="VA" Text="Virginia" />
  <asp:ListItem Value="WA" Text="Washington" />
  <asp:ListItem Value="WV" Text="West Virginia" />
  <asp:ListItem Value="WI" Text="Wisconsin" />
  <asp:ListItem Value="WY" Text="Wyoming" />
</asp:DropDownList>
<asp:RequiredFieldValidator ID="valState" runat="server" ControlToValidate="ddlState" ErrorMessage="State is required." Text="*" />
<asp:TextBox ID="txtState" runat="server" Visible="false" /></td></tr>
</table>
