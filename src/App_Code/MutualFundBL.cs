/*
 * Business calls behind the transfer-in book: a date converter turns dd/MM/yyyy box text into
 * yyyy-MM-dd, a filter picks status-master rows by type, and three database calls list, update and
 * read orders. The list and update calls return a GenericResponse whose ResponseStatus becomes
 * true only after the database work succeeds; on any exception Fail adds the ER001 code and writes
 * the error log, leaving the status false. The single-order read returns its table directly, so
 * its exceptions reach the caller.
 */
using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using Mono.Data.Sqlite;
using LORVETRO.GenericBL;

namespace LORVETRO.MutualFundBL
{
    public static class MFConfigManager
    {
        public static int MF_TRANSFER_IN_PAGESIZE
        {
            // A missing key gives 0, since Convert.ToInt32 of a null string returns 0; a
            // non-numeric value throws FormatException.
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["MF_TRANSFER_IN_PAGESIZE"]); }
        }
    }

    public static class MFCommonMethods
    {
        /// <summary>
        /// dd/MM/yyyy, as the date boxes show it, to yyyy-MM-dd; an empty date stays empty.
        /// </summary>
        public static string ConvertToNormalDate(string date)
        {
            if (date.Trim().Length == 0)
            {
                return string.Empty;
            }
            // Day, month and year are reordered so that comparing two results as text follows
            // calendar order; any other layout, such as a one-digit day, throws FormatException.
            return DateTime.ParseExact(date.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }
    }

    public static class MFManager
    {
        /// <summary>The message code of a failed database call.</summary>
        private const string DB_ERROR_CODE = "ER001";

        /// <summary>
        /// The rows of the status master of the given type, or null when the master is empty.
        /// </summary>
        public static DataTable GetOrderStatusList(DataTable statusMaster, string statusType)
        {
            if (statusMaster == null || statusMaster.Rows.Count == 0)
            {
                return null;
            }
            // Clone copies only the columns, so when no row matches, an empty table with the
            // master's schema comes back, not null.
            DataTable dt = statusMaster.Clone();
            foreach (DataRow row in statusMaster.Rows)
            {
                // string.Equals(object) matches only a string cell with exactly the same
                // case-sensitive text, so a DBNull type never matches.
                if (statusType.Equals(row["sType"]))
                {
                    dt.ImportRow(row);
                }
            }
            return dt;
        }

        /// <summary>
        /// The transfer-in orders, newest first: every order of the viewMode group for a self client,
        /// else the orders of userId in groupId. Status 0 and empty dates do not filter.
        /// </summary>
        public static GenericResponse GetTransferInList(string conStr, string userId, string groupId, int status,
            string fromDate, string toDate, string viewMode, bool isSelfClient, bool unusedFlag)
        {
            GenericResponse objResp = new GenericResponse();
            try
            {
                // Values bind in order: p0 is 1 for a self client else 0, then viewMode, userId,
                // groupId, status and the two dates. AND binds tighter than OR, so the first
                // clause picks either the whole viewMode group or one client's orders in groupId.
                // The dates compare as text, and the LEFT JOIN keeps an order without an 'OB'
                // status row, its description then null.
                objResp.ResponseDataset.Tables.Add(DBManager.Fill(conStr,
                    "SELECT o.*, s.sErrorDescription FROM TransferInOrders o LEFT JOIN MFOrderStatusMaster s" +
                    " ON s.sErrorCode = o.Status AND s.sType = 'OB'" +
                    " WHERE (@p0 = 1 AND o.GroupId = @p1 OR @p0 = 0 AND o.ClientId = @p2 AND o.GroupId = @p3)" +
                    " AND (@p4 = 0 OR o.Status = @p4) AND (@p5 = '' OR o.RequestDate >= @p5) AND (@p6 = '' OR o.RequestDate <= @p6)" +
                    " ORDER BY o.RequestDate DESC, o.FormNo DESC",
                    isSelfClient ? 1 : 0, viewMode, userId, groupId, status, fromDate, toDate));
                objResp.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                // Nothing is added to the dataset on failure, so callers see zero tables.
                Fail(objResp, "GetTransferInList", ex);
            }
            return objResp;
        }

        /// <summary>
        /// Sets the status on each order of the FormNo/TransNo table in one transaction.
        /// </summary>
        public static GenericResponse UpdateTransferInRequest(string conStr, int status, string unusedText,
            DataTable forms, bool unusedFlag, string modifiedBy)
        {
            GenericResponse objResp = new GenericResponse();
            try
            {
                using (SqliteConnection con = new SqliteConnection(conStr))
                {
                    con.Open();
                    using (SqliteTransaction tran = con.BeginTransaction())
                    {
                        // Each row is matched by its FormNo and TransNo pair; an exception before
                        // Commit leaves the transaction uncommitted, so no row's change is kept,
                        // while an empty table commits nothing and still reports success.
                        foreach (DataRow row in forms.Rows)
                        {
                            DBManager.Command(con, "UPDATE TransferInOrders SET Status = @p0, ModifiedBy = @p1 WHERE FormNo = @p2 AND TransNo = @p3",
                                status, modifiedBy, row["FormNo"], row["TransNo"]).ExecuteNonQuery();
                        }
                        tran.Commit();
                    }
                }
                objResp.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                Fail(objResp, "UpdateTransferInRequest", ex);
            }
            return objResp;
        }

        public static DataTable GetTransferInOrder(string conStr, string formNo)
        {
            return DBManager.Fill(conStr, "SELECT * FROM TransferInOrders WHERE FormNo = @p0", formNo);
        }

        private static void Fail(GenericResponse objResp, string method, Exception ex)
        {
            objResp.Messages.Add(DB_ERROR_CODE);
            ErrorLog.WriteLog("MFManager", method, GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
}
