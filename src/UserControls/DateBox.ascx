<%@ Control Language="C#" AutoEventWireup="true" CodeFile="DateBox.ascx.cs" Inherits="UserControls_DateBox" %>
<asp:TextBox ID="txtDate" runat="server" MaxLength="10" /> (dd/MM/yyyy)
