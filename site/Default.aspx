<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="DefaultPage" %>
<asp:Content ContentPlaceHolderID="SearchContent" runat="server">
    Company <asp:TextBox ID="txtCompanyName" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p>Form No. <%= FormId %>: <%= frmMode %></p>
</asp:Content>
