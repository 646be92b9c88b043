using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>What the business classes share: settings, paths, logs, the user's connection, queries and packing results.</summary>
    public class bllBase : IDisposable
    {
        protected modUser User;

        public bllBase(modUser user)
        {
            User = user;
        }

        public static string WebConfigVal(modUser user, string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>The download folder (a setting, else App_Data/Download under the site), ending with a separator, with the file name after it.</summary>
        public static string getDownloadPath(string fileName = "", bool createFolder = true)
        {
            string folder = WebConfigVal(null, "DownloadPath");
            if (string.IsNullOrWhiteSpace(folder))
                folder = PathCombine(AppDomain.CurrentDomain.BaseDirectory, "App_Data/Download");
            if (!folder.EndsWith("/") && !folder.EndsWith("\\"))
                folder += Path.DirectorySeparatorChar;
            if (createFolder || !Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            return folder + fileName;
        }

        public static string PathCombine(string path1, string path2)
        {
            return Path.Combine(path1, path2.TrimStart('/', '\\'));
        }

        /// <summary>The folder's files whose names match the pattern; none when the folder isn't there.</summary>
        public static string[] getFileDet(string folder, string pattern)
        {
            return Directory.Exists(folder) ? Directory.GetFiles(folder, pattern) : new string[0];
        }

        /// <summary>A row value as text: "" for a null or DBNull value, trimmed when asked.</summary>
        public static string String(object value, bool trim)
        {
            string text = value == null || value == DBNull.Value ? "" : Convert.ToString(value);
            return trim ? text.Trim() : text;
        }

        /// <summary>A row value as a number: 0 for a null or DBNull value.</summary>
        public static int Int32(object value)
        {
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        /// <summary>The financial year (April to March) that today falls in, as "2026-2027".</summary>
        public static string getCurFinYear()
        {
            int start = DateTime.Today.Month >= 4 ? DateTime.Today.Year : DateTime.Today.Year - 1;
            return start + "-" + (start + 1);
        }

        /// <summary>Appends a line to today's log in the folder under the site; only when logging is on or the write is forced.</summary>
        public static bool WriteLog(string folder, string text, string textFileName = ".txt", bool blnstacktrace = false, bool isForceWrite = false)
        {
            if (!isForceWrite && WebConfigVal(null, "WriteLog") != "true")
                return false;
            try
            {
                string dir = PathCombine(AppDomain.CurrentDomain.BaseDirectory, folder);
                Directory.CreateDirectory(dir);
                string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + (blnstacktrace ? Environment.NewLine + Environment.StackTrace : "");
                File.AppendAllText(Path.Combine(dir, DateTime.Today.ToString("yyyyMMdd") + textFileName), line + Environment.NewLine);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public static bool WriteErrorLog(Exception error, string message, string className, string methodName)
        {
            return WriteLog("App_Data/ErrorLog/", string.Join(" | ", message, className, methodName, error.ToString()), isForceWrite: true);
        }

        /// <summary>Uses the login that a call names instead of the session's, where it names one.</summary>
        protected void UseLogin(string userName, string password, string dataString)
        {
            if (string.IsNullOrWhiteSpace(userName))
                return;
            User = new modUser
            {
                UserName = userName,
                Password = password,
                DataString = string.IsNullOrWhiteSpace(dataString) ? User?.DataString : dataString,
                FirmNumber = User?.FirmNumber,
                FinancialYear = User?.FinancialYear,
                BranchID = User?.BranchID
            };
        }

        /// <summary>An open connection with the user's database login; without a user, the site's own login from the settings.</summary>
        protected OracleConnection GetConnection()
        {
            string dataString = User != null ? User.DataString : WebConfigVal(null, "DataString");
            string userName = User != null ? User.UserName : WebConfigVal(null, "UserName");
            string password = User != null ? User.Password : WebConfigVal(null, "Password");
            if (string.IsNullOrWhiteSpace(dataString))
                dataString = WebConfigVal(null, "DataString");
            var connection = new OracleConnection(string.Format("Data Source={0};User Id={1};Password={2}", dataString, userName, password));
            connection.Open();
            return connection;
        }

        protected static OracleParameter Param(string name, object value)
        {
            return new OracleParameter(name, value);
        }

        static OracleCommand Command(OracleConnection connection, string sql, OracleParameter[] parameters)
        {
            var command = new OracleCommand(sql, connection) { BindByName = true };
            foreach (OracleParameter parameter in parameters)
                command.Parameters.Add(parameter);
            return command;
        }

        protected DataTable GetDataTable(string sql, params OracleParameter[] parameters)
        {
            var table = new DataTable("Table");
            using (OracleConnection connection = GetConnection())
            using (OracleCommand command = Command(connection, sql, parameters))
            using (var adapter = new OracleDataAdapter(command))
                adapter.Fill(table);
            return table;
        }

        protected DataSet GetDataSet(string sql, params OracleParameter[] parameters)
        {
            var dataSet = new DataSet();
            using (OracleConnection connection = GetConnection())
            using (OracleCommand command = Command(connection, sql, parameters))
            using (var adapter = new OracleDataAdapter(command))
                adapter.Fill(dataSet);
            return dataSet;
        }

        /// <summary>The rows of a query as objects, each column set on the property of the same name.</summary>
        protected List<T> GetList<T>(string sql, params OracleParameter[] parameters) where T : new()
        {
            var list = new List<T>();
            DataTable table = GetDataTable(sql, parameters);
            foreach (DataRow row in table.Rows)
            {
                var item = new T();
                foreach (DataColumn column in table.Columns)
                {
                    PropertyInfo property = typeof(T).GetProperty(column.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (property == null || row.IsNull(column))
                        continue;
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(item, Convert.ChangeType(row[column], type));
                }
                list.Add(item);
            }
            return list;
        }

        protected int ExecuteNonQuery(string sql, params OracleParameter[] parameters)
        {
            using (OracleConnection connection = GetConnection())
            using (OracleCommand command = Command(connection, sql, parameters))
                return command.ExecuteNonQuery();
        }

        protected object ExecuteScalar(string sql, params OracleParameter[] parameters)
        {
            using (OracleConnection connection = GetConnection())
            using (OracleCommand command = Command(connection, sql, parameters))
                return command.ExecuteScalar();
        }

        /// <summary>Writes the result compressed into the download folder; null when there are no rows.</summary>
        protected static clsZipFile ToZipFile(object data)
        {
            if (data == null || (data is DataTable && ((DataTable)data).Rows.Count == 0) || (data is ICollection && ((ICollection)data).Count == 0))
                return null;
            string zipName = Guid.NewGuid().ToString("N") + ".zip";
            File.WriteAllBytes(getDownloadPath(zipName), Compressor.getCompressByteArray(Serialization.Server.Serialize(data), ""));
            return new clsZipFile { ZipName = zipName };
        }

        /// <summary>
        /// Writes rows to a delimited text file in the download folder and names it in a clsZipFile: dates as dd/MM/yyyy,
        /// numbers with '.' for decimals, a value holding the separator or a quote quoted.
        /// </summary>
        protected static clsZipFile WriteExportFile(string fileName, DataTable table, string separator, bool header)
        {
            var lines = new List<string>();
            if (header)
            {
                var names = new List<string>();
                foreach (DataColumn column in table.Columns)
                    names.Add(column.ColumnName);
                lines.Add(string.Join(separator, names));
            }
            foreach (DataRow row in table.Rows)
            {
                var values = new List<string>();
                foreach (object value in row.ItemArray)
                {
                    string text = value is DateTime ? ((DateTime)value).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)
                        : value is IFormattable ? ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture)
                        : Convert.ToString(value);
                    values.Add(text.Contains(separator) || text.Contains("\"") ? "\"" + text.Replace("\"", "\"\"") + "\"" : text);
                }
                lines.Add(string.Join(separator, values));
            }
            File.WriteAllLines(getDownloadPath(fileName), lines);
            return new clsZipFile { ZipName = fileName };
        }

        /// <summary>A file name for the download folder: only letters, digits, '.', '_' and '-' (others become '_'), no folder part; fallback when empty.</summary>
        protected static string SafeFileName(string name, string fallback)
        {
            if (string.IsNullOrWhiteSpace(name))
                return fallback;
            var safe = new StringBuilder();
            foreach (char c in Path.GetFileName(name.Replace('\\', '/')).Trim())
                safe.Append(char.IsLetterOrDigit(c) || c == '.' || c == '_' || c == '-' ? c : '_');
            string result = safe.ToString().TrimStart('.');
            return result == "" ? fallback : result;
        }

        /// <summary>Writes the rows into the download folder under the file-name part of requestedName (defaultName when it
        /// has none): XML when it ends in .xml, else comma-separated with a header row, whose captions come from the
        /// comma-separated captions when their count matches the columns. Returns the file; null when there are no rows.</summary>
        protected static clsZipFile WriteReportFile(DataTable table, string requestedName, string defaultName, string captions)
        {
            if (table.Rows.Count == 0)
                return null;
            string fileName = SafeFileName(requestedName, defaultName);
            string[] names = (captions ?? "").Split(',').Select(n => n.Trim()).ToArray();
            if (!string.IsNullOrWhiteSpace(captions) && names.Length == table.Columns.Count && names.Distinct().Count() == names.Length)
                for (int i = 0; i < names.Length; i++)
                    table.Columns[i].ColumnName = names[i];
            if (!fileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                return WriteExportFile(fileName, table, ",", true);
            table.WriteXml(getDownloadPath(fileName));
            return new clsZipFile { ZipName = fileName };
        }

        /// <summary>A master's print file: the rows as WriteReportFile writes them (defaultName.csv when fileName has no name), as XML when fileType is 2;
        /// outputType says which (XML or CSV; "" when there are no rows). A report's CSV given a company name opens with it and the run date and time,
        /// and holds its rows as many times as copies asks.</summary>
        protected static clsZipFile PrintFile(DataTable rows, string fileName, int fileType, string defaultName, string captions, out string outputType,
            string companyName = null, int copies = 1)
        {
            clsZipFile file = WriteReportFile(rows, fileType == 2 ? Path.ChangeExtension(SafeFileName(fileName, defaultName), ".xml") : fileName, defaultName + ".csv", captions);
            outputType = file == null ? "" : file.ZipName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? "XML" : "CSV";
            if (outputType == "CSV" && (!string.IsNullOrEmpty(companyName) || copies > 1))
            {
                string[] lines = File.ReadAllLines(getDownloadPath(file.ZipName));
                var report = new List<string>();
                if (!string.IsNullOrEmpty(companyName))
                    report.Add(companyName + "," + DateTime.Now.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture));
                for (int copy = 0; copy < Math.Max(copies, 1); copy++)
                    report.AddRange(lines);
                File.WriteAllLines(getDownloadPath(file.ZipName), report);
            }
            return file;
        }

        /// <summary>A print selection's where-clause, its binds added to binds: all rows (chkEntAcc 1), alphaColumn from alphaFrom to alphaTo (redAlpha 1),
        /// nameColumn from nameFrom to nameTo, the upper bound comparing as many letters as it has (redRange 1), or codeColumn in the codes listed in uds,
        /// split at commas and spaces (redUds 1); else none. The ranges ignore case.</summary>
        protected static string Selection(List<OracleParameter> binds, string alphaColumn, string nameColumn, string codeColumn, string alphaFrom, string alphaTo,
            string nameFrom, string nameTo, string uds, int redAlpha, int redRange, int redUds, int chkEntAcc)
        {
            string[] codes = (uds ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            binds.Add(Param(":lo", redAlpha == 1 ? alphaFrom : nameFrom));
            binds.Add(Param(":hi", redAlpha == 1 ? alphaTo : nameTo));
            binds.AddRange(codes.Select((code, i) => Param(":u" + i, code)));
            return chkEntAcc == 1 ? "true"
                : redAlpha == 1 ? "upper(" + alphaColumn + ") between upper(:lo) and upper(:hi)"
                : redRange == 1 ? "upper(" + nameColumn + ") >= upper(:lo) and upper(left(" + nameColumn + ", length(:hi))) <= upper(:hi)"
                : redUds == 1 && codes.Length > 0 ? codeColumn + " in (" + string.Join(", ", codes.Select((code, i) => ":u" + i)) + ")" : "false";
        }

        /// <summary>The user's rights on a screen (its firmrights row, menuname = screen): the buttons allowed, of View, Add, Edit, Delete.</summary>
        protected string[] RoleButtons(string screen)
        {
            DataTable rights = GetDataTable("select allowview, allowadd, allowedit, allowdelete from firmrights where firmnumber = :firm and username = :usr and menuname = :screen",
                Param(":firm", User?.FirmNumber), Param(":usr", User?.UserName), Param(":screen", screen ?? ""));
            var buttons = new List<string>();
            if (rights.Rows.Count == 1)
                foreach (string button in new[] { "View", "Add", "Edit", "Delete" })
                    if (Convert.ToBoolean(rights.Rows[0]["allow" + button]))
                        buttons.Add(button);
            return buttons.ToArray();
        }

        /// <summary>RoleButtons of the screen named, or of ownScreen when none is named.</summary>
        protected string[] RoleButtons(string screen, string ownScreen) => RoleButtons(string.IsNullOrEmpty(screen) ? ownScreen : screen);

        /// <summary>Settlements whose period meets from..to ('' or 0: all).</summary>
        protected DataTable SettlementRows(string firm, string exchange, string booktype, int settlement, DateTime from, DateTime to)
        {
            return GetDataTable(@"SELECT firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate, payindate, payoutdate FROM settlementmaster
 WHERE :firm IN ('', firmnumber) AND :ex IN ('', exchangecode) AND :bt IN ('', booktypecode) AND :st IN (0, settlementno)
   AND (:st <> 0 OR :any = 1 OR (startdate <= CAST(:to AS date) AND enddate >= CAST(:from AS date))) ORDER BY 2, 3, 4",
                Param(":firm", firm ?? ""), Param(":ex", exchange ?? ""), Param(":bt", booktype ?? ""), Param(":st", settlement), Param(":any", from == DateTime.MinValue ? 1 : 0), Param(":from", from.Date), Param(":to", to.Date));
        }

        /// <summary>A master's paged load: all its rows, or (allRecords false) only the one at the 1-based record number (the first when none);
        /// count is the number of rows in all.</summary>
        protected static clsZipFile PagedLoad(DataTable rows, int? recordNumber, bool allRecords, out int count)
        {
            count = rows.Rows.Count;
            if (!allRecords)
            {
                int index = (recordNumber ?? 1) - 1;
                for (int i = rows.Rows.Count - 1; i >= 0; i--)
                    if (i != index)
                        rows.Rows.RemoveAt(i);
            }
            return ToZipFile(rows);
        }

        /// <summary>A master's View: with searchRecord, only the rows whose first column is the code, else as PagedLoad gives them;
        /// count is the number of rows in all, searchRecNo the 1-based number of the code's first row (0 when it has none).</summary>
        protected static clsZipFile ViewLoad(DataTable rows, int? recordNumber, bool allRecords, bool searchRecord, string code, out int count, out int searchRecNo)
        {
            searchRecNo = 0;
            for (int i = 0; i < rows.Rows.Count && searchRecNo == 0; i++)
                if (Convert.ToString(rows.Rows[i][0]) == code)
                    searchRecNo = i + 1;
            if (!searchRecord)
                return PagedLoad(rows, recordNumber, allRecords, out count);
            count = rows.Rows.Count;
            for (int i = rows.Rows.Count - 1; i >= 0; i--)
                if (Convert.ToString(rows.Rows[i][0]) != code)
                    rows.Rows.RemoveAt(i);
            return ToZipFile(rows);
        }

        /// <summary>What a UserAction asks for: 'A' add (Add, Insert, New, Save), 'E' change (Edit, Modify, Update, Change), 'D' delete; ' ' for anything else.</summary>
        protected static char UserActionOf(string userAction)
        {
            char first = char.ToUpperInvariant((userAction ?? "").Trim().FirstOrDefault());
            return "AINS".IndexOf(first) >= 0 ? 'A' : "EMUC".IndexOf(first) >= 0 ? 'E' : first == 'D' ? 'D' : ' ';
        }

        /// <summary>The lines of a file the client uploaded into the download folder, each split at '|'; blank lines left out.</summary>
        protected static List<string[]> ReadUpload(string fileName)
        {
            return File.ReadAllLines(getDownloadPath(SafeFileName(fileName, ""))).Where(line => line.Trim() != "").Select(line => line.Split('|')).ToList();
        }

        /// <summary>The whole text of an uploaded file in the download folder; empty when no file is named.</summary>
        protected static string FileText(string fileName)
        {
            return string.IsNullOrWhiteSpace(fileName) ? "" : File.ReadAllText(getDownloadPath(SafeFileName(fileName, "")));
        }

        /// <summary>The highest brokerage the firm allows (MaxBrokAllowed of its software behaviour); 0 when none is saved.</summary>
        protected double MaxBrokerage()
        {
            return Convert.ToDouble(ExecuteScalar("select coalesce(max(maxbrokallowed), 0) from softwarebehaviour where firmnumber = :firm", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>Each client's net quantity per scrip from trades up to :asof (pos), and each scrip's last cash-segment rate up to then (px).
        /// Binds :asof and the comma-separated lists :firms, :exchanges, :clients (empty = all).</summary>
        protected const string HoldingsSql = @"WITH pos AS (
    SELECT t.firmnumber, t.clientcode, t.scripcode, SUM(t.quantity) AS netqty
      FROM trades t
     WHERE t.tradedate <= :asof AND t.segment = 'CM'
       AND (:firms = '' OR t.firmnumber = ANY(string_to_array(:firms, ',')))
       AND (:exchanges = '' OR t.exchangecode = ANY(string_to_array(:exchanges, ',')))
       AND (:clients = '' OR t.clientcode = ANY(string_to_array(:clients, ',')))
     GROUP BY t.firmnumber, t.clientcode, t.scripcode
    HAVING SUM(t.quantity) <> 0),
px AS (
    SELECT DISTINCT ON (scripcode) scripcode, rate AS lastrate
      FROM trades t
     WHERE tradedate <= :asof AND t.segment = 'CM'
     ORDER BY scripcode, tradedate DESC, tradeid DESC)
";

        /// <summary>Per client: ledger balance up to asOf (financeDate), value of the net long stock (up to poaDate) at the last traded rate, that value after the
        /// haircut %, and riskfactor = the debit balance as % of the value after haircut (empty without a debit or stock).</summary>
        protected DataTable RiskFactorRows(string firms, string exchanges, DateTime asOf, double haircut, DateTime? financeDate = null, DateTime? poaDate = null)
        {
            return GetDataTable(HoldingsSql.Replace("t.tradedate <= :asof", "t.tradedate <= :poa") + @", stock AS (
    SELECT p.firmnumber, p.clientcode, SUM(p.netqty * COALESCE(px.lastrate, 0)) AS stockvalue
      FROM pos p
      LEFT JOIN px ON px.scripcode = p.scripcode
     WHERE p.netqty > 0
     GROUP BY p.firmnumber, p.clientcode),
bal AS (
    SELECT l.firmnumber, l.clientcode, SUM(l.amount) AS ledgerbalance
      FROM ledger l
     WHERE l.voucherdate <= :fin
       AND (:firms = '' OR l.firmnumber = ANY(string_to_array(:firms, ',')))
     GROUP BY l.firmnumber, l.clientcode),
r AS (
    SELECT COALESCE(b.firmnumber, s.firmnumber) AS firmnumber, COALESCE(b.clientcode, s.clientcode) AS clientcode,
           COALESCE(b.ledgerbalance, 0) AS ledgerbalance, ROUND(COALESCE(s.stockvalue, 0), 2) AS stockvalue,
           ROUND(COALESCE(s.stockvalue, 0) * (1 - CAST(:haircut AS numeric) / 100), 2) AS stockafterhaircut
      FROM bal b
      FULL JOIN stock s ON s.firmnumber = b.firmnumber AND s.clientcode = b.clientcode)
SELECT r.firmnumber, r.clientcode, c.clientname, c.branchcode, r.ledgerbalance, r.stockvalue, r.stockafterhaircut,
       CASE WHEN r.ledgerbalance > 0 AND r.stockafterhaircut > 0 THEN ROUND(r.ledgerbalance * 100 / r.stockafterhaircut, 2) END AS riskfactor
  FROM r
  JOIN clientmaster c ON c.firmnumber = r.firmnumber AND c.clientcode = r.clientcode
 ORDER BY riskfactor DESC NULLS LAST, r.firmnumber, r.clientcode",
                Param(":asof", asOf.Date), Param(":firms", firms), Param(":exchanges", exchanges), Param(":clients", ""), Param(":haircut", haircut),
                Param(":fin", (financeDate ?? asOf).Date), Param(":poa", (poaDate ?? asOf).Date));
        }

        /// <summary>A pick-list of the firm's clients: those whose code (with angle selection 1, name) starts with main and holds sub; blank takes any.</summary>
        protected DataTable ClientPickList(int angleSelection, string main, string sub)
        {
            string column = angleSelection == 1 ? "clientname" : "clientcode";
            return GetDataTable("select clientcode, clientname, branchcode, familycode from clientmaster where firmnumber = :firm and " + column + " ilike :main || '%' and " +
                column + " ilike '%' || :sub || '%' order by " + column, Param(":firm", User?.FirmNumber), Param(":main", main ?? ""), Param(":sub", sub ?? ""));
        }

        /// <summary>A pick-list of companies (scripmaster): those whose code (with angle selection 1, name) starts with main and holds sub; blank takes any.</summary>
        protected DataTable CompanyPickList(int angleSelection, string main, string sub)
        {
            string column = angleSelection == 1 ? "scripname" : "scripcode";
            return GetDataTable("select scripcode, scripname, isin, exchangecode from scripmaster where " + column + " ilike :main || '%' and " +
                column + " ilike '%' || :sub || '%' order by " + column, Param(":main", main ?? ""), Param(":sub", sub ?? ""));
        }

        /// <summary>A save's message: what was added, changed or deleted (action 'A', 'E', 'D'), or, when no row was, why.</summary>
        protected static string Outcome(string what, char action, int rows)
        {
            if (rows == 0)
                return what + (action == 'A' ? " already exists" : " not found");
            return what + (action == 'A' ? " added" : action == 'E' ? " changed" : " deleted");
        }

        /// <summary>"Client code not found" when the firm has no such client, else null.</summary>
        protected string MissingClient(string code)
        {
            return ExecuteScalar("select 1 from clientmaster where firmnumber = :firm and clientcode = :code", Param(":firm", User?.FirmNumber), Param(":code", code ?? "")) == null
                ? "Client " + code + " not found" : null;
        }

        /// <summary>Runs the add, change or delete statement that the UserAction asks for, with the values; its message, as Outcome gives it.</summary>
        protected string SaveByAction(string what, string userAction, string add, string change, string delete, params OracleParameter[] values)
        {
            char action = UserActionOf(userAction);
            string sql = action == 'A' ? add : action == 'E' ? change : action == 'D' ? delete : null;
            return sql == null ? what + ": unknown action " + userAction : Outcome(what, action, ExecuteNonQuery(sql, values));
        }

        /// <summary>An SMS list's web-service form: the rows as the file NDT....txt ("|" between values, a header line); null when there are none.</summary>
        protected static clsZipFile SmsFile(DataTable rows)
        {
            return rows.Rows.Count == 0 ? null : WriteExportFile(Statements.SuccessfulMessage + getFileName() + ".txt", rows, "|", true);
        }

        /// <summary>An SMS list's web-service form for the lists also mailed from the pool: the rows compressed in NDT....zip; null when none.</summary>
        protected static clsZipFile SmsList(DataTable rows)
        {
            if (rows.Rows.Count == 0)
                return null;
            string name = Statements.SuccessfulMessage + getFileName() + ".zip";
            File.WriteAllBytes(getDownloadPath(name), Compressor.getCompressByteArray(Serialization.Server.Serialize(rows), ""));
            return new clsZipFile { ZipName = name };
        }

        public void Dispose()
        {
            User = null;
        }

        /// <summary>A fresh file name, without extension.</summary>
        public static string getFileName()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
