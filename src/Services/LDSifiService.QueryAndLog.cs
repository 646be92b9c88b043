/*
 * Looks up two text values for a token and admission number in an Oracle table and writes daily
 * text log entries. QuerySifiData builds the SQL from string-table fragments plus quote-doubled
 * parameters and reads the ACTIVE and ISSUED columns of the first row. It then replaces
 * placeholder tokens in both values with parts of a supplied date. AppendLogEntry appends a
 * message to a per-day file and swallows any failure.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Description;
using App.Packaging;
using Model;
using BLL;
using Oracle.ManagedDataAccess.Client;

namespace FenraTo.Web.Services
{
    public partial class LDSifiService : ILDSifiService
    {
        #region Check SifiGstReturn
        /// <summary>
        /// Returns results only through the ref strings, and both are empty when no row matches.
        /// Any database or string-table failure propagates to the caller, because nothing here
        /// catches it.
        /// </summary>
        private void QuerySifiData(string tocken, string admisionNo, string userId, string month,
            DateTime yoMDate, ref string ErrMsg, ref string ErrMsg2)
        {
            string _Sql = string.Empty;
            // Both outputs are cleared first, so a caller never sees values left over from a
            // previous call.
            ErrMsg = string.Empty;
            ErrMsg2 = string.Empty;
            _Sql = "";
            _Sql += StringTable.ReadString(26517);
            _Sql += StringTable.ReadString(26649);
            // Null becomes empty, and each single quote is doubled so the value stays inside the
            // quoted literal the format string places it in; for example, O'Neil becomes O''Neil.
            _Sql += string.Format(StringTable.ReadString(26704), (tocken ?? string.Empty).Replace("'", "''"));
            _Sql += string.Format(StringTable.ReadString(26781), (admisionNo ?? string.Empty).Replace("'", "''"));
            // The user and month filters are appended only when they hold non-whitespace text, so
            // omitting them widens the query.
            if (!string.IsNullOrWhiteSpace(userId)) _Sql += string.Format(StringTable.ReadString(26900), userId.Replace("'", "''"));
            if (!string.IsNullOrWhiteSpace(month)) _Sql += string.Format(StringTable.ReadString(27015), month.Replace("'", "''"));
            DataTable _Data = new DataTable();

            // Only the server name is upper-cased before the three settings are combined into one
            // connection string by the string-table format.
            string oracleServer = bllBase.WebConfigVal(null, "OracleServer").ToUpper();
            string oracleDB = bllBase.WebConfigVal(null, "OracleDB");
            string oarcleConnectionString = bllBase.WebConfigVal(null, "OracleConnectionString");
            using (var _DataAdapter = new OracleDataAdapter(_Sql, string.Format(StringTable.ReadString(27138), oarcleConnectionString, oracleServer, oracleDB)))
            {
                // The adapter opens and closes the connection itself during Fill.
                _DataAdapter.Fill(_Data);
                // With zero rows, both outputs keep the empty values set above.
                if (_Data != null && _Data.Rows.Count > 0)
                {
                    // Only the first row is read, and a DBNull ACTIVE converts to an empty string.
                    ErrMsg = Convert.ToString(_Data.Rows[0]["ACTIVE"]);
                    // Tokens come in groups of three that share one date format. Tokens 4149,
                    // 27278 and 27295 all become yoMDate formatted with format 4149, and the same
                    // pattern holds for 3657, 27338, 27389 and 27428. Order matters because a
                    // token that is a substring of a later one would be replaced first.
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(4149), yoMDate.ToString(StringTable.ReadString(4149)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27278), yoMDate.ToString(StringTable.ReadString(4149)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27295), yoMDate.ToString(StringTable.ReadString(4149)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(3657), yoMDate.ToString(StringTable.ReadString(3657)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27312), yoMDate.ToString(StringTable.ReadString(3657)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27325), yoMDate.ToString(StringTable.ReadString(3657)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27338), yoMDate.ToString(StringTable.ReadString(27338)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27355), yoMDate.ToString(StringTable.ReadString(27338)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27372), yoMDate.ToString(StringTable.ReadString(27338)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27389), yoMDate.ToString(StringTable.ReadString(27389)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27402), yoMDate.ToString(StringTable.ReadString(27389)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27415), yoMDate.ToString(StringTable.ReadString(27389)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27428), yoMDate.ToString(StringTable.ReadString(27428)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27437), yoMDate.ToString(StringTable.ReadString(27428)));
                    ErrMsg = ErrMsg.Replace(StringTable.ReadString(27446), yoMDate.ToString(StringTable.ReadString(27428)));
                    // ISSUED goes through exactly the same token replacement as ACTIVE, so the two
                    // sequences must be kept in step when one changes.
                    ErrMsg2 = Convert.ToString(_Data.Rows[0]["ISSUED"]);
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(4149), yoMDate.ToString(StringTable.ReadString(4149)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27278), yoMDate.ToString(StringTable.ReadString(4149)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27295), yoMDate.ToString(StringTable.ReadString(4149)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(3657), yoMDate.ToString(StringTable.ReadString(3657)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27312), yoMDate.ToString(StringTable.ReadString(3657)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27325), yoMDate.ToString(StringTable.ReadString(3657)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27338), yoMDate.ToString(StringTable.ReadString(27338)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27355), yoMDate.ToString(StringTable.ReadString(27338)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27372), yoMDate.ToString(StringTable.ReadString(27338)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27389), yoMDate.ToString(StringTable.ReadString(27389)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27402), yoMDate.ToString(StringTable.ReadString(27389)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27415), yoMDate.ToString(StringTable.ReadString(27389)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27428), yoMDate.ToString(StringTable.ReadString(27428)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27437), yoMDate.ToString(StringTable.ReadString(27428)));
                    ErrMsg2 = ErrMsg2.Replace(StringTable.ReadString(27446), yoMDate.ToString(StringTable.ReadString(27428)));

                    // The table is disposed only when rows were found. Otherwise only the
                    // reference below is dropped.
                    _Data.Dispose();
                }
                _Data = null;
            }
        }
        #endregion

        #region Wite to text file
        /// <summary>
        /// Wite to Text log
        /// </summary>
        private void AppendLogEntry(string AExMessage)
        {
            // Every exception, including a null message, is swallowed, so logging can never break
            // the calling operation.
            try
            {
                // Log files live in a fixed subfolder of the download path.
                string _FilePath = Path.Combine(BLL.bllBase.getDownloadPath("", false), @"Log\AddonModlues");
                // CreateDirectory also builds any missing parent folders, and the returned info is
                // not used.
                if (!Directory.Exists(_FilePath))
                {
                    DirectoryInfo _DirectoryInfo = Directory.CreateDirectory(_FilePath);
                }
                // Each calendar day gets its own file named with the day-month-year pattern, so
                // entries from one day accumulate together.
                String _FileName = Path.Combine(_FilePath, string.Format("{0:dd-MM-yyyy}.txt", DateTime.Today));
                // Newlines in the message are turned into spaces so each entry has the message on
                // one line, the timestamp on the next, and then a dashed separator line.
                File.AppendAllText(_FileName, string.Format("{0}{2}{1:dd-MM-yyyy HH:mm:ss}{2}------------------------------------------------------------------------------------{2}", AExMessage.Replace(Environment.NewLine, " "), DateTime.Now, Environment.NewLine));
            }
            catch { };
        }
        #endregion
    }
}
