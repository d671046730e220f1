<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frmTransferInBook.aspx.cs" Inherits="MF_frmTransferInBook" EnableEventValidation="false" %>
<%@ Register TagPrefix="uc" TagName="ClientIdSearch" Src="~/UserControls/ClientIdSearch.ascx" %>
<%@ Register TagPrefix="uc" TagName="DateBox" Src="~/UserControls/DateBox.ascx" %>
<html>
<head runat="server">
    <title>Transfer In Book</title>
    <script type="text/javascript">
        // The grid's enabled row tick boxes; boxes.head is its header box.
        function RowBoxes() {
            var boxes = [], inputs = document.getElementById('grdTIBook').getElementsByTagName('input');
            for (var i = 0; i < inputs.length; i++) {
                if (inputs[i].id.indexOf('chkSelectAll') >= 0) boxes.head = inputs[i];
                else if (inputs[i].type == 'checkbox' && !inputs[i].disabled) boxes.push(inputs[i]);
            }
            return boxes;
        }
        function SelectCancelOrders(box) {
            var boxes = RowBoxes();
            for (var i = 0; i < boxes.length; i++) boxes[i].checked = box.checked;
            return true;
        }
        function MarkCancelAll(box) {
            var boxes = RowBoxes(), all = true;
            for (var i = 0; i < boxes.length; i++) all = all && boxes[i].checked;
            boxes.head.checked = all;
            return true;
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <div id="divFilter" runat="server">
        <div id="divClientId" runat="server" visible="false"><uc:ClientIdSearch ID="ClientIdSearchUC" runat="server" /></div>
        Status <asp:DropDownList ID="ddlOrderStatus" runat="server" />
        From <uc:DateBox ID="txtFromDate" runat="server" />
        To <uc:DateBox ID="txtToDate" runat="server" />
        <asp:Button ID="btnSubmit" runat="server" Text="Search" OnClick="btnSubmit_Click" />
        <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" />
    </div>
    <asp:Label ID="lblMessage" runat="server" />
    <div id="divExcel" runat="server"><asp:ImageButton ID="imgExcel" runat="server" AlternateText="Excel" OnClick="imgExcel_Click" /></div>
    <asp:GridView ID="grdTIBook" runat="server" AutoGenerateColumns="false" AllowPaging="true" DataKeyNames="FormNo,TransNo"
        EmptyDataText="No transfer in orders found." OnPageIndexChanging="grdTIBook_PageIndexChanging" OnRowDataBound="grdTIBook_RowDataBound"
        OnRowCommand="grdTIBook_RowCommand" OnRowEditing="grdTIBook_RowEditing" OnRowCancelingEdit="grdTIBook_RowCancelingEdit">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="chk" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="ClientId" HeaderText="ClientId" />
            <asp:BoundField DataField="GroupId" HeaderText="GroupId" />
            <asp:BoundField DataField="FormNo" HeaderText="FormNo" />
            <asp:TemplateField HeaderText="FormNo">
                <ItemTemplate><asp:LinkButton ID="lnkView" runat="server" CommandName="View" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="TransNo" HeaderText="TransNo" />
            <asp:BoundField DataField="RequestDate" HeaderText="RequestDate" />
            <asp:BoundField DataField="Scheme" HeaderText="Scheme" />
            <asp:BoundField DataField="Folio" HeaderText="Folio" />
            <asp:BoundField DataField="Status" HeaderText="StatusCode" />
            <asp:BoundField DataField="sErrorDescription" HeaderText="StatusDesc" />
            <asp:BoundField DataField="Units" HeaderText="Units" />
            <asp:BoundField DataField="ISIN" HeaderText="ISIN" />
            <asp:BoundField DataField="Remarks" HeaderText="Remarks" />
            <asp:BoundField DataField="ModifiedBy" HeaderText="ModifiedBy" />
            <asp:BoundField DataField="AMCCode" HeaderText="AMCCode" Visible="false" />
            <asp:BoundField DataField="ExistingUnits" HeaderText="ExistingUnits" Visible="false" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnCancelOrders" runat="server" Text="Cancel Orders" Visible="false" OnClick="btnCancelOrders_Click" />
    <asp:Button ID="btnBack" runat="server" Visible="false" OnClick="btnBack_Click" />
</form>
</body>
</html>
