<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Login.aspx.cs" Inherits="stubs_Login" %>
<%-- Stand-in for the sign-in service: signs in any user id of the Users table, with no password. --%>
<html>
<head><title>Sign in</title></head>
<body>
<form id="form1" runat="server">
    User Id <asp:TextBox ID="txtUserId" runat="server" />
    <asp:Button ID="btnLogin" runat="server" Text="Sign in" OnClick="btnLogin_Click" />
    <asp:Label ID="lblMessage" runat="server" />
</form>
</body>
</html>
