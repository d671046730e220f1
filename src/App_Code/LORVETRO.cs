using System;
using LORVETRO.GenericBL;

namespace LORVETRO
{
    /// <summary>
    /// Base of the pages that need a signed-in user: a request without one goes to the sign-in page.
    /// </summary>
    public class BasePage : System.Web.UI.Page
    {
        public static readonly string IMAGESFolder = "~/Images/";

        protected bool IsInactiveUser
        {
            get { return !SessionManager.GetLoggedinUser.IsActive; }
        }

        protected override void OnInit(EventArgs e)
        {
            if (SessionManager.GetLoggedinUser == null)
            {
                Response.Redirect("~/stubs/Login.aspx");
            }
            base.OnInit(e);
        }
    }

    public static class ACLManager
    {
        /// <summary>
        /// Whether the signed-in user holds the ACL id.
        /// </summary>
        public static bool IsACLAllowed(int aclId)
        {
            return Array.IndexOf(SessionManager.GetLoggedinUser.ACLIds.Split(','), aclId.ToString()) >= 0;
        }
    }
}
