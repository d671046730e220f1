namespace LORVETRO.UserBL
{
    /// <summary>
    /// The signed-in user, as the sign-in puts it in the session.
    /// </summary>
    public class AdminUser
    {
        public string UserId;
        public string GroupId;
        public int Category;
        public string UserUniqueId;
        public bool IsAdmin;
        public bool IsActive;
        /// <summary>Comma-separated ACL ids.</summary>
        public string ACLIds;
        public UserInfo UserInfo = new UserInfo();
    }

    public class UserInfo
    {
        public string MFConString;
    }
}
