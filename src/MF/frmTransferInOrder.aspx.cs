using System;
using LORVETRO.GenericBL;
using LORVETRO.MutualFundBL;

/// <summary>
/// Shows one transfer-in order, read-only; the book's View link opens it with Mode=VTIB&amp;FormNo=.
/// </summary>
public partial class MF_frmTransferInOrder : LORVETRO.BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        dvOrder.DataSource = MFManager.GetTransferInOrder(SessionManager.GetLoggedinUser.UserInfo.MFConString, Request.QueryString["FormNo"]);
        dvOrder.DataBind();
    }
}
