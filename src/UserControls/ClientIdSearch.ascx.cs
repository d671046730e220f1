using System;
using LORVETRO.GenericBL;

/// <summary>
/// Client id and group of the client an admin searches for.
/// </summary>
public partial class UserControls_ClientIdSearch : System.Web.UI.UserControl
{
    public string ClientId
    {
        get { return txtClientId.Text; }
    }

    public string GroupId
    {
        get { return ddlGroupId.SelectedValue; }
    }

    /// <summary>"Y" puts the focus in the client id box.</summary>
    public string TextFocus
    {
        set { if (value == "Y") txtClientId.Focus(); }
    }

    public void BindGroupId()
    {
        ddlGroupId.DataSource = DBManager.Fill(DBManager.ConString, "SELECT DISTINCT GroupId FROM Users ORDER BY GroupId");
        ddlGroupId.DataTextField = "GroupId";
        ddlGroupId.DataValueField = "GroupId";
        ddlGroupId.DataBind();
    }

    public bool ValidateClientId(string clientId, string groupId)
    {
        return DBManager.Fill(DBManager.ConString, "SELECT UserId FROM Users WHERE UserId = @p0 AND GroupId = @p1", clientId, groupId).Rows.Count > 0;
    }

    public void ClearFields()
    {
        txtClientId.Text = string.Empty;
        ddlGroupId.SelectedIndex = 0;
    }
}
