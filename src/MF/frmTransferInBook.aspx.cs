/*
 * Lists a user's mutual fund transfer-in orders in a paged grid and lets the user filter them by
 * status and date range, open one order, cancel selected orders and download the list as an Excel
 * file. Admins can also look up another client's orders through the client search control.
 * Page_Load binds the status filter and then calls GetTIBook, and every later action calls
 * GetTIBook again, which reads the current filter controls, fetches the data and rebinds the grid.
 * RowDataBound hides cells and sets up the checkboxes and view links. The cancel and view handlers
 * read each row's DataKeys. The column index constants are shared by all of these handlers.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using LORVETRO;
using LORVETRO.UserBL;
using LORVETRO.GenericBL;
using LORVETRO.MutualFundBL;

public partial class MF_frmTransferInBook : LORVETRO.BasePage
{
    /// <summary>
    /// Grid column positions used to find cells and columns. They must match the grid's column
    /// order, because a wrong value hides, reads or casts the wrong cell. Positions 5 to 8, 10 to
    /// 12 and 14 have no constant and are left as bound.
    /// </summary>
    private const int VAL_CANCEL_INDEX = 0;
    private const int VAL_CLIENT_ID_INDEX = 1;
    private const int VAL_GROUP_ID_INDEX = 2;
    private const int VAL_FORM_NO_INDEX = 3;
    private const int VAL_VIEW_INDEX = 4;
    /// <summary>
    /// The status cell holds a code that RowDataBound compares as text against "5" and "2".
    /// </summary>
    private const int VAL_STATUS_INDEX = 9;
    private const int VAL_REMARKS_INDEX = 13;
    private const int VAL_AMCCODE_INDEX = 15;
    private const int VAL_EXISTINGUNITS_INDEX = 16;

    /// <summary>
    /// Runs its setup only on the first request, binding the grid once with the default filter
    /// values. Postbacks go through the button and grid handlers instead.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!IsPostBack)
            {
                imgExcel.ImageUrl = LORVETRO.BasePage.IMAGESFolder + "excel.gif";
                divExcel.Visible = false;

                if (GenericConfigManager.IsAdminUser)
                {
                    divClientId.Visible = true;
                    ClientIdSearchUC.BindGroupId();
                    ClientIdSearchUC.TextFocus = "Y";
                    // Only admins get the permission check, so for other users the cancel button
                    // keeps its markup state unless the inactive check below turns it off.
                    SetACLRestrictions();
                }
                else
                {
                    ddlOrderStatus.Focus();
                }
                // Must run before GetTIBook, which converts ddlOrderStatus.SelectedValue to int.
                // The "All" item added here guarantees a value of "0" even when the status list
                // comes back empty.
                GetOrderStatusList();
                grdTIBook.PageSize = MFConfigManager.MF_TRANSFER_IN_PAGESIZE;
                btnBack.Text = "Advance Search";
                GetTIBook();
                // Runs after SetACLRestrictions, so an inactive user loses the cancel button even
                // when the permission check enabled it.
                if (IsInactiveUser)
                {
                    btnCancelOrders.Enabled = false;
                }
            }   
        }
        catch (Exception ex)
        {
           ErrorLog.WriteLog("frmTransferInBook.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Method to get the OrderStatus
    /// </summary>
    private void GetOrderStatusList()
    {
        DataTable odtOrderStatusList = MFManager.GetOrderStatusList(CacheManager.GetMFMasterFromCache(10, "MFOrderStatusMaster"), "OB");

        //Bind it to the status filter
        if (odtOrderStatusList != null && odtOrderStatusList.Rows.Count > 0)
        {
            ddlOrderStatus.DataSource = odtOrderStatusList;
            ddlOrderStatus.DataTextField = "sErrorDescription";
            ddlOrderStatus.DataValueField = "sErrorCode";
            ddlOrderStatus.DataBind();
        }

        // Inserted after DataBind, because binding replaces the list items and would otherwise
        // remove it. Its value 0 is sent to GetTransferInList as the status filter.
        ListItem itmAll = new ListItem();
        itmAll.Value = "0";
        itmAll.Text = "All";
        ddlOrderStatus.Items.Insert(0, itmAll);
        ddlOrderStatus.SelectedIndex = 0;

    }

    /// <summary>
    /// Decides whose orders to show, reads the date and status filters, calls
    /// MFManager.GetTransferInList and binds the first table of the result. The grid is hidden and
    /// the message cleared first, so an invalid client or a failed response leaves the grid hidden.
    /// </summary>
    private void GetTIBook()
    {
        lblMessage.Text = "";
        grdTIBook.Visible = false;

        string strUserId = string.Empty;
        string strGroupId = string.Empty;
        string strViewMode = string.Empty;
        bool IsSelfClient = false;

        if (GenericConfigManager.IsAdminUser)
        {
            // An admin with an empty client box sees their own orders, and IsSelfClient is passed
            // as true.
            if (ClientIdSearchUC.ClientId.Trim().Length == 0)
            {
                IsSelfClient = true;
                strUserId = SessionManager.GetLoggedinUser.UserId;
                strGroupId = SessionManager.GetLoggedinUser.GroupId;
            }
            else
            {
                strUserId = ClientIdSearchUC.ClientId.Trim();
                strGroupId = ClientIdSearchUC.GroupId.Trim();

                // For an unknown client the WA287 message is shown and the method returns before
                // any data is fetched.
                if (!ClientIdSearchUC.ValidateClientId(strUserId, strGroupId))
                {
                    lblMessage.Text = MsgManager.GetMsgCodeValue("WA287");
                    return;
                }

                strGroupId = ClientIdSearchUC.GroupId.Trim();
            }

            // For admins the view mode is the search control's group id, even when the logged-in
            // user's own orders are shown. For other users it equals their own group id.
            strViewMode = ClientIdSearchUC.GroupId.Trim();
        }
        else
        {
            strUserId = SessionManager.GetLoggedinUser.UserId;
            strGroupId = SessionManager.GetLoggedinUser.GroupId;
            strViewMode = strGroupId;
        }

        string strMFConnectionString = SessionManager.GetLoggedinUser.UserInfo.MFConString;
        string strFromDate = MFCommonMethods.ConvertToNormalDate(txtFromDate.Text);
        string strToDate = MFCommonMethods.ConvertToNormalDate(txtToDate.Text);

        // The status value is parsed with Convert.ToInt32, so "All" sends 0. The trailing false is
        // passed unchanged on every call.
        GenericResponse objResp = MFManager.GetTransferInList(strMFConnectionString, strUserId, strGroupId, Convert.ToInt32(ddlOrderStatus.SelectedValue), strFromDate, strToDate, strViewMode, IsSelfClient, false);

        if (objResp.ResponseStatus)
        {
            grdTIBook.Visible = true;
            grdTIBook.DataSource = objResp.ResponseDataset.Tables[0];
            grdTIBook.DataBind();

            // Stored in the page field so it keeps the category of the latest successful load.
            strCategoryId = Convert.ToString(SessionManager.GetLoggedinUser.Category);

            if (objResp.ResponseDataset.Tables[0].Rows.Count > 0)
            {
                // Only categories "1" and "2" with at least one row get the Excel link, the cancel
                // and back buttons, and a hidden filter panel. The return skips the hiding below,
                // so every other case, including an empty result, hides Excel and cancel and
                // leaves the filter visible.
                if (strCategoryId == "1" || strCategoryId == "2")
                {
                    divExcel.Visible = true;
                    btnCancelOrders.Visible = true;
                    btnBack.Visible = true;
                    btnBack.Focus();
                    divFilter.Style.Add("display", "none");
                    return;
                }
            }

            divExcel.Visible = false;
            btnCancelOrders.Visible = false;
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            GetTIBook();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "btnSubmit_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// The grid keeps no data source across postbacks, so the new page index is set first and the
    /// data is then fetched again.
    /// </summary>
    protected void grdTIBook_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            grdTIBook.PageIndex = e.NewPageIndex;
            GetTIBook();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "grdTIBook_PageIndexChanging", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    protected void grdTIBook_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // Pager and empty-data rows are skipped because they do not have the per-column cells
            // indexed below. Header, data and footer rows are all hidden the same way.
            if (e.Row.RowType != DataControlRowType.Pager && e.Row.RowType != DataControlRowType.EmptyDataRow)
            {
                // Client and group cells stay visible only to admins. The form number, status, AMC
                // code and existing-units cells are hidden for everyone.
                if (GenericConfigManager.IsAdminUser == false)
                {
                    e.Row.Cells[VAL_CLIENT_ID_INDEX].Style.Add("display", "none");
                    e.Row.Cells[VAL_GROUP_ID_INDEX].Style.Add("display", "none");
                }
                e.Row.Cells[VAL_FORM_NO_INDEX].Style.Add("display", "none");
                e.Row.Cells[VAL_STATUS_INDEX].Style.Add("display", "none");
                e.Row.Cells[VAL_AMCCODE_INDEX].Style.Add("display", "none");
                e.Row.Cells[VAL_EXISTINGUNITS_INDEX].Style.Add("display", "none");
            }

            if (e.Row.RowType == DataControlRowType.Header)
            {
                CheckBox chkSelectAll = (CheckBox)e.Row.Cells[VAL_CANCEL_INDEX].FindControl("chkSelectAll");
                chkSelectAll.Attributes.Add("onclick", "javascript:return SelectCancelOrders(this);");

                // Starts at 1 so the select-all checkbox cell is not overwritten with translated
                // text.
                for (int i = 1; i < e.Row.Cells.Count; i++)
                {
                    e.Row.Cells[i].Text = ResourceManager.GetCultureSpecificNames(e.Row.Cells[i].Text);
                }
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                CheckBox chkSelect = (CheckBox)e.Row.Cells[VAL_CANCEL_INDEX].FindControl("chk");
                chkSelect.Attributes.Add("onclick", "javascript:return MarkCancelAll(this);");
                LinkButton lnkView = (LinkButton)e.Row.Cells[VAL_VIEW_INDEX].FindControl("lnkView");

                // The view link shows the form number taken from its hidden cell. Its
                // CommandArgument holds the row index that RowCommand uses to look up DataKeys.
                lnkView.Text = e.Row.Cells[VAL_FORM_NO_INDEX].Text;
                lnkView.CommandArgument = Convert.ToString(e.Row.RowIndex);

                // A row with status "5" cannot be opened, and only rows with status "2" can be
                // checked for cancelling. The cancel handler also passes 5 to
                // UpdateTransferInRequest.
                if (e.Row.Cells[VAL_STATUS_INDEX].Text == "5")
                {
                    lnkView.Enabled = false;
                }
                if (e.Row.Cells[VAL_STATUS_INDEX].Text != "2")
                {
                    chkSelect.Enabled = false;
                }

                if (IsInactiveUser)
                {
                    chkSelect.Enabled = false;
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "grdTIBook_RowDataBound", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    protected void grdTIBook_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            // The argument is parsed before the command name is checked, so any command raised by
            // the grid must carry a numeric row index. DataKeys Values[0] is the form number.
            int intRowIndex = Convert.ToInt32(e.CommandArgument);
            DataKey dtKey = grdTIBook.DataKeys[intRowIndex];
            string strFormNo = dtKey.Values[0].ToString();

            if (e.CommandName == "View")
            {
                // The false argument lets the current request finish instead of ending it at once.
                // The target page gets Mode=VTIB and the form number.
                Response.Redirect("../MF/frmTransferInOrder.aspx?Mode=VTIB&FormNo=" + strFormNo, false);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "grdTIBook_RowCommand", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    protected void grdTIBook_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // Cancels every edit request, so the grid never enters edit mode.
        e.Cancel = true;
    }

    protected void grdTIBook_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {

    }

    protected void btnCancelOrders_Click(object sender, EventArgs e)
    {
        try
        {
            string strMFConString = SessionManager.GetLoggedinUser.UserInfo.MFConString;
            string strCreatedBy = string.Empty;
            if (GenericConfigManager.IsAdminUser)
            {
                // Non-admins send an empty created-by value.
                strCreatedBy = SessionManager.GetLoggedinUser.UserUniqueId;
            }
            int rowCount = grdTIBook.Rows.Count;         

            DataTable TIFormNo = new DataTable();
            TIFormNo.Columns.Add("FormNo", typeof(String));
            TIFormNo.Columns.Add("TransNo", typeof(String));                             
            DataRow drow = null;

            // Only rows on the current grid page are checked. For each ticked row, DataKeys
            // Values[0] and Values[1] become FormNo and TransNo.
            for (int i = 0; i < rowCount; i++)
            {
                CheckBox chk = (CheckBox)grdTIBook.Rows[i].Cells[VAL_CANCEL_INDEX].FindControl("chk");
                //Cancel the rows which are checked
                if (chk.Checked)
                {
                    DataKey key = grdTIBook.DataKeys[i];
                    drow = TIFormNo.NewRow();
                    drow["FormNo"] = key.Values[0].ToString().Trim();
                    drow["TransNo"] = key.Values[1].ToString().Trim();

                    TIFormNo.Rows.Add(drow);
                }
            }

            // This condition counts the grid rows on the page, not the checked rows.
            if (rowCount > 0)
            {
                GenericResponse objResp = MFManager.UpdateTransferInRequest(
                    strMFConString, 
                    5,
                    null, 
                    TIFormNo, 
                    false,
                    strCreatedBy
                    );

                // On success the grid is rebound so the new statuses show. On failure the message
                // for the first returned code is shown.
                if (objResp.ResponseStatus)
                {
                    GetTIBook();
                }
                else
                {
                    lblMessage.Text = MsgManager.GetMsgCodeValue(objResp.Messages[0].ToString());
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "btnCancelOrders_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    protected void btnBack_Click(object sender, EventArgs e)
    {
        try
        {
            // Going back shows the filter panel again and hides the results and the Excel link.
            // The same focus rules as the first load apply.
            btnBack.Visible = false;
            btnCancelOrders.Visible = false;
            divExcel.Visible = false;
            grdTIBook.Visible = false;
            divFilter.Style.Add("display", "block");

            if (GenericConfigManager.IsAdminUser)
            {
                ClientIdSearchUC.TextFocus = "Y";
            }
            else
            {
                ddlOrderStatus.Focus();
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "btnBack_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Clears the fields.
    /// </summary>
    protected void btnClear_Click(object sender, EventArgs e)
    {
        grdTIBook.Visible = false;
        lblMessage.Text = string.Empty;
        ddlOrderStatus.SelectedIndex = 0;
        ClientIdSearchUC.ClearFields();
        txtFromDate.TodayDate = "Y";
        txtToDate.TodayDate = "Y";
    }

    /// <summary>
    /// Empty until GetTIBook gets a successful response, and then it holds the logged-in user's
    /// category as text.
    /// </summary>
    protected string strCategoryId = string.Empty;

    /// <summary>
    /// Code to check whether permission is enabled.
    /// </summary>
    private void SetACLRestrictions()
    {
        // The cancel button's enabled state follows this permission result.
        bool aclCancelOrders = LORVETRO.ACLManager.IsACLAllowed(163);
        btnCancelOrders.Enabled = aclCancelOrders;
    }

    /// <summary>
    /// Left empty so that rendering the grid into a writer outside the form in imgExcel_Click does
    /// not raise the server-form check.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
        /* Tells .NET that control is rendered */
    }

    /// <summary>
    /// Code to download the Transfer In to Excel.
    /// </summary>
    protected void imgExcel_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            using (StringWriter sw = new StringWriter())
            {
                try
                {
                    // Paging is turned off before rebinding so the export contains every row, not
                    // just the current page.
                    grdTIBook.AllowPaging = false;
                    GetTIBook();
                    // The export drops the checkbox, view, status and remarks columns and shows
                    // client id, form number, AMC code and existing units.
                    grdTIBook.Columns[VAL_CANCEL_INDEX].Visible = false;
                    grdTIBook.Columns[VAL_VIEW_INDEX].Visible = false;
                    grdTIBook.Columns[VAL_CLIENT_ID_INDEX].Visible = true;
                    grdTIBook.Columns[VAL_FORM_NO_INDEX].Visible = true;

                    grdTIBook.Columns[VAL_AMCCODE_INDEX].Visible = true;
                    grdTIBook.Columns[VAL_EXISTINGUNITS_INDEX].Visible = true;

                    grdTIBook.Columns[VAL_STATUS_INDEX].Visible = false;
                    grdTIBook.Columns[VAL_REMARKS_INDEX].Visible = false;

                    // The file name carries the current date as day, abbreviated month and
                    // four-digit year.
                    string filename = "MFTransferInBook_" + DateTime.Now.ToString("ddMMMyyyy") + ".xls";

                    // The mso-number-format of \@ makes Excel treat cells with these classes as
                    // text, so values such as numbers with leading zeros stay as written.
                    string myCSS = "<style> .txtLf { mso-number-format:\\@; } .txtRt { mso-number-format:\\@; } .txtCt { mso-number-format:\\@; } </style>";
                    Response.ClearContent();
                    Response.AddHeader("content-disposition", "attachment; filename=" + filename);
                    Response.ContentType = "application/excel";

                    HtmlTextWriter htw = new HtmlTextWriter(sw);
                    grdTIBook.RenderControl(htw);

                    Response.Write(myCSS);
                    Response.Write(sw.ToString());
                    grdTIBook.AllowPaging = true;
                    // Response.End stops the request by throwing ThreadAbortException. The inner
                    // catch logs it, the lines after it do not run, and the finally block still
                    // runs.
                    Response.End();
                    htw.Close();
                    htw.Dispose();

                }
                catch (Exception ex)
                {
                    ErrorLog.WriteLog("frmTransferInBook.aspx", "imgExcel_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                }
                finally
                {
                    // Restores paging and re-hides only the AMC code and existing-units columns.
                    // The other column visibility changes made for the export are not reverted
                    // here.
                    grdTIBook.AllowPaging = true;
                    sw.Close();
                    sw.Dispose();
                    grdTIBook.Columns[VAL_AMCCODE_INDEX].Visible = false;
                    grdTIBook.Columns[VAL_EXISTINGUNITS_INDEX].Visible = false;
                }
            }
        }
        catch (Exception ex)
        {
            // Logs through a different WriteLog overload that takes the exception text instead of
            // the stack-trace setting.
            ErrorLog.WriteLog("frmTransferInBook.aspx", "imgExcel_Click", ex.ToString());
        }
    }

}
