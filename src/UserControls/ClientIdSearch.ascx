<%@ Control Language="C#" AutoEventWireup="true" CodeFile="ClientIdSearch.ascx.cs" Inherits="UserControls_ClientIdSearch" %>
Client Id <asp:TextBox ID="txtClientId" runat="server" />
Group <asp:DropDownList ID="ddlGroupId" runat="server" />
