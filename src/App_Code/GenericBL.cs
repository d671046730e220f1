using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Caching;
using Mono.Data.Sqlite;
using LORVETRO.UserBL;

namespace LORVETRO.GenericBL
{
    /// <summary>
    /// Runs SQL on the SQLite database; the values bind to @p0, @p1, ... in their order.
    /// </summary>
    public static class DBManager
    {
        public static string ConString
        {
            get { return ConfigurationManager.ConnectionStrings["MF"].ConnectionString; }
        }

        public static SqliteCommand Command(SqliteConnection con, string sql, params object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, con);
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd;
        }

        public static DataTable Fill(string conStr, string sql, params object[] values)
        {
            using (SqliteConnection con = new SqliteConnection(conStr))
            {
                DataTable dt = new DataTable();
                new SqliteDataAdapter(Command(con, sql, values)).Fill(dt);
                return dt;
            }
        }
    }

    public static class SessionManager
    {
        public static AdminUser GetLoggedinUser
        {
            get { return HttpContext.Current.Session["LoggedinUser"] as AdminUser; }
            set { HttpContext.Current.Session["LoggedinUser"] = value; }
        }
    }

    public static class GenericConfigManager
    {
        public static bool IsAdminUser
        {
            get { return SessionManager.GetLoggedinUser.IsAdmin; }
        }

        /// <summary>"Y" writes the stack trace of a logged exception, anything else its message.</summary>
        public static string EXCEPTION_STACKTRACE_STATUS
        {
            get { return ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]; }
        }
    }

    public static class ErrorLog
    {
        public static void WriteLog(string page, string method, string stackTraceStatus, Exception ex)
        {
            WriteLog(page, method, stackTraceStatus == "Y" ? ex.ToString() : ex.Message);
        }

        public static void WriteLog(string page, string method, string message)
        {
            File.AppendAllText(HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["ErrorLogPath"]),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + page + " " + method + ": " + message + Environment.NewLine);
        }
    }

    public class GenericResponse
    {
        public bool ResponseStatus;
        public DataSet ResponseDataset = new DataSet();
        /// <summary>Message codes, for MsgManager.</summary>
        public List<string> Messages = new List<string>();
    }

    public static class MsgManager
    {
        public static string GetMsgCodeValue(string code)
        {
            return Convert.ToString(HttpContext.GetGlobalResourceObject("Messages", code));
        }
    }

    public static class ResourceManager
    {
        /// <summary>
        /// The display name of a key in the current UI culture; a key without one comes back as given.
        /// </summary>
        public static string GetCultureSpecificNames(string key)
        {
            return Convert.ToString(HttpContext.GetGlobalResourceObject("Names", key) ?? key);
        }
    }

    public static class CacheManager
    {
        /// <summary>
        /// The named master table, read from the database and then kept in the cache for the given minutes.
        /// </summary>
        public static DataTable GetMFMasterFromCache(int minutes, string masterName)
        {
            DataTable dt = HttpRuntime.Cache[masterName] as DataTable;
            if (dt == null)
            {
                dt = DBManager.Fill(DBManager.ConString, "SELECT * FROM " + masterName);
                HttpRuntime.Cache.Insert(masterName, dt, null, DateTime.Now.AddMinutes(minutes), Cache.NoSlidingExpiration);
            }
            return dt;
        }
    }
}
