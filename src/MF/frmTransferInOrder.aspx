<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frmTransferInOrder.aspx.cs" Inherits="MF_frmTransferInOrder" %>
<html>
<head><title>Transfer In Order</title></head>
<body>
<form id="form1" runat="server">
    <asp:DetailsView ID="dvOrder" runat="server" EmptyDataText="No such order." />
</form>
</body>
</html>
