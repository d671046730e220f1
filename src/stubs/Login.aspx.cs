// Stand-in for the sign-in service: signs in any user id of the Users table, with no password.
using System;
using System.Data;
using LORVETRO.GenericBL;
using LORVETRO.UserBL;

public partial class stubs_Login : System.Web.UI.Page
{
    /// <summary>
    /// Looks up the trimmed id and builds the session user from the first matching row; the flags
    /// are true only when the stored value is exactly 1, so 0 or 2 both give false.
    /// </summary>
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        DataTable dtUser = DBManager.Fill(DBManager.ConString, "SELECT * FROM Users WHERE UserId = @p0", txtUserId.Text.Trim());
        if (dtUser.Rows.Count == 0)
        {
            lblMessage.Text = "Unknown user id.";
            return;
        }
        DataRow row = dtUser.Rows[0];
        AdminUser objUser = new AdminUser();
        objUser.UserId = row["UserId"].ToString();
        objUser.GroupId = row["GroupId"].ToString();
        objUser.Category = Convert.ToInt32(row["Category"]);
        objUser.UserUniqueId = row["UserUniqueId"].ToString();
        objUser.IsAdmin = Convert.ToInt32(row["IsAdmin"]) == 1;
        objUser.IsActive = Convert.ToInt32(row["IsActive"]) == 1;
        objUser.ACLIds = row["ACLIds"].ToString();
        // The fund connection string is the configured MF one, so pages reading either string
        // reach one database.
        objUser.UserInfo.MFConString = DBManager.ConString;
        SessionManager.GetLoggedinUser = objUser;
        Response.Redirect("~/MF/frmTransferInBook.aspx");
    }
}
