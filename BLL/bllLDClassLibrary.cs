/*
 * Gathers services many screens share. These cover opening a session, ledger summaries of accrued
 * against realized amounts and SEBI purchase blocks, settlement and trading-day lookups, role
 * buttons, and saved layouts, mail bodies and mail logs. Most queries are limited to the login's
 * firm, while firm, exchange, holiday and version lists are read whole. Files pass through the
 * download folder: stored layouts and updater files are written there, uploads and lists are read
 * from there, and zips are made beside them. Letter (L) and grid (G) layouts share one table,
 * keyed by report code, name and software type, and are saved by trying an update first and then
 * an insert.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Shared back-office queries: accrued against realized amounts, SEBI purchase blocking, the firms.</summary>
    public class bllLDClassLibrary : bllBase
    {
        public bllLDClassLibrary(modUser user) : base(user)
        {
        }

        /// <summary>The rows of the query the job pages give, under this login.</summary>
        public DataTable LD_DataTable(string sql)
        {
            // The text runs as given, with no bind parameters, under this object's login.
            return GetDataTable(sql);
        }

        /// <summary>The last connection's fault; empty when it opened.</summary>
        public string gcErrormessage { get; private set; } = "";

        /// <summary>Opens a session with the login on the data source: gcErrormessage takes the fault when it can't, and the
        /// session's client address (ipAddress) comes back.</summary>
        public string Initconnection(string dataString, string userName, string password, string firmNumber, string financialYear, string ipAddress,
            string buildNoGateway, short buildNo, DateTime date, string branchPrefix, bool isDemoMode, string connectionVia, int connectTimeout)
        {
            // UseLogin must succeed before any query can run. If it or the address query throws,
            // the message is kept and an empty string comes back.
            try
            {
                UseLogin(userName, password, dataString);
                // The server's view of the client address is used. It is null on a local socket
                // connection, and then the ipAddress passed in comes back instead.
                return Convert.ToString(ExecuteScalar("select coalesce(host(inet_client_addr()), :ip)", Param(":ip", ipAddress)));
            }
            catch (Exception e)
            {
                gcErrormessage = e.Message;
                return "";
            }
        }

        /// <summary>
        /// Accrued against realized, per client of the user's firm: the ledger's debits (accrued) and credits (realized)
        /// posted between the dates, and what is still open. The exchange and book type codes (comma-separated lists, empty
        /// meaning all) filter unless their "entire" switch is 1; a settlement range applies when tnEndvallan is above 0.
        /// Null when there are no postings.
        /// </summary>
        public clsZipFile Accruedrealized(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, DateTime tdStartdate, DateTime tdEnddate, string tcDatacriteria, string tcExchangeoperation)
        {
            // Debits count as accrued, credits as realized, and the net as outstanding. For
            // example, postings of 500, -200 and 100 give accrued 600, realized 200 and
            // outstanding 400. An empty firm number takes every firm, and the settlement range is
            // skipped while tnEndvallan is 0 or less.
            DataTable table = GetDataTable(
                "select l.firmnumber, l.clientcode, max(c.clientname) as clientname, max(c.branchcode) as branchcode, " +
                "sum(case when l.amount > 0 then l.amount else 0 end) as accrued, " +
                "sum(case when l.amount < 0 then -l.amount else 0 end) as realized, " +
                "sum(l.amount) as outstanding " +
                "from ledger l " +
                "left join clientmaster c on c.firmnumber = l.firmnumber and c.clientcode = l.clientcode " +
                "where l.voucherdate between :startdate and :enddate " +
                "and (:firm = '' or l.firmnumber = :firm) " +
                "and (:entireexchange = 1 or :exchanges = '' or l.exchangecode = any(string_to_array(:exchanges, ','))) " +
                "and (:entirebooktype = 1 or :booktypes = '' or l.booktypecode = any(string_to_array(:booktypes, ','))) " +
                "and (:endvallan <= 0 or l.settlementno between :startvallan and :endvallan) " +
                "group by l.firmnumber, l.clientcode " +
                "order by l.firmnumber, l.clientcode",
                Param(":startdate", tdStartdate.Date),
                Param(":enddate", tdEnddate.Date),
                Param(":firm", User?.FirmNumber ?? ""),
                Param(":entireexchange", tnEntireexchange),
                Param(":exchanges", tcExchangecode ?? ""),
                Param(":entirebooktype", tnEntirebooktype),
                Param(":booktypes", tcBooktypecode ?? ""),
                Param(":startvallan", tnStartvallan),
                Param(":endvallan", tnEndvallan));
            return ToZipFile(table);
        }

        /// <summary>
        /// Clients to be blocked from new purchases (SEBI): those whose ledger debit from before the finance date is not yet
        /// cleared, i.e. their balance before tdFinancedate and their balance now are both debits; the block amount is the
        /// smaller of the two. tcFirmfilter is a comma-separated firm list (empty: all firms). The rows are written to the
        /// download folder as lcXmlFileName (its file-name part; XML when it ends in .xml, else comma-separated with a header)
        /// and that file is returned; without a file name the rows come packed. Null when no client is to be blocked.
        /// </summary>
        public clsZipFile Sebiblocknewpurchase(string tcFirmfilter, string lcXmlFileName, string OptionName, int tnIgnoreprovider, DateTime tdFinancedate)
        {
            // The old debit counts only postings dated strictly before the finance date. For
            // example, an old debit of 1000 with a current balance of 600 blocks 600, while a
            // current balance of -50 drops the client.
            DataTable table = GetDataTable(
                "select l.firmnumber, l.clientcode, max(c.clientname) as clientname, max(c.branchcode) as branchcode, " +
                "sum(case when l.voucherdate < :financedate then l.amount else 0 end) as olddebit, " +
                "sum(l.amount) as currentbalance, " +
                "least(sum(case when l.voucherdate < :financedate then l.amount else 0 end), sum(l.amount)) as blockamount " +
                "from ledger l " +
                "left join clientmaster c on c.firmnumber = l.firmnumber and c.clientcode = l.clientcode " +
                "where (:firms = '' or l.firmnumber = any(string_to_array(:firms, ','))) " +
                "group by l.firmnumber, l.clientcode " +
                "having sum(case when l.voucherdate < :financedate then l.amount else 0 end) > 0 and sum(l.amount) > 0 " +
                "order by l.firmnumber, l.clientcode",
                Param(":financedate", tdFinancedate.Date),
                Param(":firms", tcFirmfilter ?? ""));
            if (table.Rows.Count == 0)
                return null;
            // A name that SafeFileName reduces to empty sends the rows packed rather than writing
            // any file.
            if (SafeFileName(lcXmlFileName, "") == "")
                return ToZipFile(table);
            return WriteReportFile(table, lcXmlFileName, "", "");
        }

        public clsZipFile GetFirmMaster()
        {
            // Lists every firm, not just the login's.
            return ToZipFile(GetDataTable("select firmnumber, firmname, financialyear from multicompany order by firmnumber"));
        }

        public string getDepository(string Dpcode)
        {
            // No matching row, or a null depository, gives an empty string.
            return Convert.ToString(ExecuteScalar("select depository from dpmaster where firmnumber = :firm and kind = 'D' and dpcode = :dp", Param(":firm", User.FirmNumber), Param(":dp", Dpcode ?? "")));
        }

        /// <summary>Outs: previous trading day, bank day (any exchange's holiday), trading day two back.</summary>
        public clsZipFile getSettlementmaster(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTranDate, out string PreTrdDate, out string PreBankDate, out string PreTrd2Date, out string DateSetting, out string[] RoleButton)
        {
            // Builds the 40 calendar days before the date, keeping Monday to Friday. A day counts
            // as a trading day when the chosen exchange has no holiday on it, and as a bank day
            // when no exchange does. The query has no FROM clause, so it always returns one row. A
            // day not found within the window, or a missing DateSetting parameter, comes back as
            // an empty string.
            DataRow days = GetDataTable(@"WITH t AS (SELECT d::date AS d, NOT EXISTS (SELECT 1 FROM holidaymaster h WHERE h.holidaydate = d::date AND h.exchangecode = :ex) AS tr,
 NOT EXISTS (SELECT 1 FROM holidaymaster h WHERE h.holidaydate = d::date) AS bk FROM generate_series(CAST(:d AS date) - 40, CAST(:d AS date) - 1, interval '1 day') d WHERE EXTRACT(isodow FROM d) < 6)
SELECT (SELECT max(d) FROM t WHERE tr) || '', (SELECT max(d) FROM t WHERE bk) || '', (SELECT d FROM t WHERE tr ORDER BY d DESC OFFSET 1 LIMIT 1) || '',
 (SELECT parametervalue FROM setupparameters WHERE firmnumber = :firm AND financialyear = :year AND parametername = 'DateSetting')",
                Param(":ex", tcExchangecode ?? ""), Param(":d", tdTranDate.Date), Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear ?? "")).Rows[0];
            // Example: if the date is a Monday and the Friday before is an exchange holiday, the
            // previous trading day is Thursday and the one two back is Wednesday.
            PreTrdDate = Convert.ToString(days[0]);
            PreBankDate = Convert.ToString(days[1]);
            PreTrd2Date = Convert.ToString(days[2]);
            DateSetting = Convert.ToString(days[3]);
            RoleButton = RoleButtons("Settlement Master");
            // The transaction date serves as both the start and the end of the settlement range.
            return ToZipFile(SettlementRows(User.FirmNumber, tcExchangecode, tcBooktypecode, tnSettlement, tdTranDate, tdTranDate));
        }

        public clsZipFile getSettlementmasterwithtwodates(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdstartdate, DateTime tdendDate)
        {
            return ToZipFile(SettlementRows(User.FirmNumber, tcExchangecode, tcBooktypecode, tnSettlement, tdstartdate, tdendDate));
        }

        public clsZipFile getOtherFirmSettlementmaster(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTranDate, string OtherFirmNumber)
        {
            // Reads another firm's settlements; a null firm number is sent as empty text.
            return ToZipFile(SettlementRows(OtherFirmNumber ?? "", tcExchangecode, tcBooktypecode, tnSettlement, tdTranDate, tdTranDate));
        }

        /// <summary>The add, edit and delete roles named (a screen each) that the user's firmrights allow, as "Add", "Edit", "Delete".</summary>
        public string CommonRolesDetails(string AddRole, string EditRole, string DeleteRole, out string[] RoleButton)
        {
            // For example, when only the add and delete roles allow their buttons, the result is
            // "Add,Delete".
            RoleButton = GetRolesDetails(AddRole, EditRole, DeleteRole).ToArray();
            return string.Join(",", RoleButton);
        }

        public List<string> GetRolesDetails(string AddRole, string EditRole, string DeleteRole)
        {
            var allowed = new List<string>();
            string[] roles = { AddRole, EditRole, DeleteRole }, buttons = { "Add", "Edit", "Delete" };
            // Each role is checked only for its own button, so an edit screen that allows "Add"
            // still contributes only "Edit".
            for (int i = 0; i < roles.Length; i++)
                if (RoleButtons(roles[i]).Contains(buttons[i]))
                    allowed.Add(buttons[i]);
            return allowed;
        }
            public clsZipFile GetExchangeDetails()
        {
            // The left join keeps an exchange with no book types as one row with empty book type
            // columns.
            return ToZipFile(GetDataTable("select e.exchangecode, e.exchangename, e.segment, b.booktypecode, b.booktypename from exchangemaster e " +
                "left join booktypemaster b on b.exchangecode = e.exchangecode order by e.exchangecode, b.booktypecode"));
        }

        /// <summary>A layout file's keys from its name: reportcode_reportname_softwaretype.ext (missing parts empty).</summary>
        static string[] LayoutKeys(string fileName)
        {
            // The split stops at three parts, so the software type may contain underscores. For
            // example, "R01_Ledger_Win_X.xml" gives R01, Ledger and Win_X, and "R01.xml" gives R01
            // with two empty keys.
            string[] parts = Path.GetFileNameWithoutExtension(SafeFileName(fileName, "")).Split(new[] { '_' }, 3);
            return new[] { parts[0], parts.Length > 1 ? parts[1] : "", parts.Length > 2 ? parts[2] : "" };
        }

        /// <summary>
        /// In update mode a missing row is never inserted, and the message reports that no saved
        /// layout exists.
        /// </summary>
        string StoreLayout(string fileName, string kind, bool update)
        {
            string name = SafeFileName(fileName, "");
            string[] k = LayoutKeys(name);
            // The whole file in the download folder is stored as the layout's bytes.
            byte[] data = File.ReadAllBytes(getDownloadPath(name));
            // Each statement is given a new set of parameter objects built from the same values.
            Func<OracleParameter[]> binds = () => new[] { Param(":code", k[0]), Param(":name", k[1]), Param(":sw", k[2]), Param(":kind", kind), Param(":file", name), Param(":data", data), Param(":firm", User.FirmNumber) };
            int rows = ExecuteNonQuery("update layoutfile set filename = :file, layoutdata = :data, saveddate = now() where firmnumber = :firm and kind = :kind and reportcode = :code and reportname = :name and softwaretype = :sw", binds());
            if (rows == 0 && !update)
                rows = ExecuteNonQuery("insert into layoutfile (firmnumber, kind, reportcode, reportname, softwaretype, filename, layoutdata) values (:firm, :kind, :code, :name, :sw, :file, :data)", binds());
            return rows == 0 ? "No saved layout of " + k[0] + " " + k[1] : "Layout " + k[0] + " " + k[1] + (update ? " updated" : " saved");
        }

        DataTable LayoutRow(string kind, string reportCode, string reportName, string softwareType)
        {
            // A null software type sets :allsw to 1, which matches the layout under every software
            // type.
            return GetDataTable("select filename, layoutdata from layoutfile where firmnumber = :firm and kind = :kind and reportcode = :code and reportname = :name and (:allsw = 1 or softwaretype = :sw)",
                Param(":firm", User.FirmNumber), Param(":kind", kind), Param(":code", reportCode ?? ""), Param(":name", reportName ?? ""), Param(":allsw", softwareType == null ? 1 : 0), Param(":sw", softwareType ?? ""));
        }

        /// <summary>Writes the stored layout back into the download folder under its file name; null when none is saved.</summary>
        clsZipFile LayoutFile(DataTable row)
        {
            // Only the first row returned is used. The query has no ordering, so when several
            // software types match, which one wins is not fixed.
            if (row.Rows.Count == 0)
                return null;
            string name = Convert.ToString(row.Rows[0]["filename"]);
            // Overwrites any file of that name already in the download folder.
            File.WriteAllBytes(getDownloadPath(name), (byte[])row.Rows[0]["layoutdata"]);
            return new clsZipFile { ZipName = name };
        }

        public clsZipFile ExecuteGetLayoutLetter(string reportCode, string reportName)
        {
            // Letter layouts are looked up across all software types.
            return LayoutFile(LayoutRow("L", reportCode, reportName, null));
        }

        public clsZipFile GetLayoutStreamLetter(string reportCode, string reportName)
        {
            DataTable row = LayoutRow("L", reportCode, reportName, null);
            // Packs the stored bytes directly, without writing a file.
            return row.Rows.Count == 0 ? null : ToZipFile(row.Rows[0]["layoutdata"]);
        }

        /// <summary>
        /// Saves a letter layout, inserting it when no row for its keys exists yet.
        /// </summary>
        public string SaveLaoyout(string path) => StoreLayout(path, "L", false);

        /// <summary>
        /// Only replaces an existing letter layout and never adds one.
        /// </summary>
        public string UpdateLayout(string path) => StoreLayout(path, "L", true);

        /// <summary>
        /// Saves a grid layout, inserting it when it is new.
        /// </summary>
        public string SaveLaoyoutGrid(string fileName) => StoreLayout(fileName, "G", false);

        public string DeleteLayout(LetterLayout layout)
        {
            // Removes the letter layout of that code and name under every software type. A null
            // layout matches empty keys.
            int rows = ExecuteNonQuery("delete from layoutfile where firmnumber = :firm and kind = 'L' and reportcode = :code and reportname = :name",
                Param(":firm", User.FirmNumber), Param(":code", layout?.ReportCode ?? ""), Param(":name", layout?.ReportName ?? ""));
            return rows == 0 ? "No saved layout" : "Layout deleted";
        }

        public string DeleteLayout(string fileName)
        {
            // The grid layout to delete is named by the keys in its file name, including the
            // software type.
            string[] k = LayoutKeys(fileName);
            int rows = ExecuteNonQuery("delete from layoutfile where firmnumber = :firm and kind = 'G' and reportcode = :code and reportname = :name and softwaretype = :sw",
                Param(":firm", User.FirmNumber), Param(":code", k[0]), Param(":name", k[1]), Param(":sw", k[2]));
            return rows == 0 ? "No saved layout" : "Layout deleted";
        }

        public clsZipFile ExecuteGetLayout(string reportCode, string reportName, string cSoftwareType)
        {
            // Unlike letters, a null software type becomes "", so only layouts saved with an empty
            // software type match.
            return LayoutFile(LayoutRow("G", reportCode, reportName, cSoftwareType ?? ""));
        }

        public byte[] GetLayoutStream(string reportCode, string reportName, string cSoftwaretype)
        {
            DataTable row = LayoutRow("G", reportCode, reportName, cSoftwaretype ?? "");
            return row.Rows.Count == 0 ? null : (byte[])row.Rows[0]["layoutdata"];
        }

        public string SaveMailBody(string MailBody, string reportCode)
        {
            Func<OracleParameter[]> binds = () => new[] { Param(":firm", User.FirmNumber), Param(":code", reportCode ?? ""), Param(":body", MailBody ?? "") };
            // Tries an update first and inserts only when no row changed, so each firm keeps one
            // body per report code.
            if (ExecuteNonQuery("update mailbody set body = :body where firmnumber = :firm and reportcode = :code", binds()) == 0)
                ExecuteNonQuery("insert into mailbody (firmnumber, reportcode, body) values (:firm, :code, :body)", binds());
            return "Mail body of " + reportCode + " saved";
        }

        /// <summary>Logs the mails a download-folder file lists, a line each: reportcode|to|cc|bcc|subject|attachment|status (Y sent, N not).</summary>
        public string InsertEmailLog(string folder, string fileName)
        {
            int count = 0;
            // Blank lines are skipped, and missing trailing fields are stored as null. Any status
            // other than "N", including a missing one, is logged as "Y". The result counts the
            // rows inserted.
            foreach (string[] f in File.ReadAllLines(PathCombine(folder, SafeFileName(fileName, ""))).Where(l => l.Trim() != "").Select(l => l.Split('|')))
                count += ExecuteNonQuery(@"insert into emaillog (firmnumber, username, reportcode, toaddress, ccaddress, bccaddress, subject, attachmentpath, sendstatus)
values (:firm, :usr, :code, :to, :cc, :bcc, :subj, :att, :st)", Param(":firm", User.FirmNumber), Param(":usr", User.UserName),
                    Param(":code", f[0]), Param(":to", f.ElementAtOrDefault(1)), Param(":cc", f.ElementAtOrDefault(2)), Param(":bcc", f.ElementAtOrDefault(3)),
                    Param(":subj", f.ElementAtOrDefault(4)), Param(":att", f.ElementAtOrDefault(5)), Param(":st", (f.ElementAtOrDefault(6) ?? "Y").Trim() == "N" ? "N" : "Y"));
            return count + " mail(s) logged";
        }

        /// <summary>Packs a download-folder file into a zip archive beside it (name.zip) and names that.</summary>
        public clsZipFile DownloadFileBll(string FileName)
        {
            string name = SafeFileName(FileName, "");
            // The whole file is read into memory before the archive is created.
            byte[] bytes = File.ReadAllBytes(getDownloadPath(name, false));
            // Leaving the using block closes the zip stream, which finishes the archive. The
            // file's only entry carries the original name.
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(getDownloadPath(name + ".zip"))))
            {
                zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(name));
                zip.Write(bytes, 0, bytes.Length);
            }
            return new clsZipFile { ZipName = name + ".zip" };
        }

        /// <summary>The turnover screen's choices: exchanges, products, branches.</summary>
        public clsZipFile getAdvanceSelection()
        {
            // Returns three result tables in this order, and only the branches are limited to the
            // login's firm.
            return ToZipFile(GetDataSet("select exchangecode, exchangename, segment from exchangemaster order by 1; select productcode, productname from productmaster order by 1; " +
                "select branchcode, branchname from branchmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>The rows of a download-folder file written by getFirmTurnplusbrok (XML, or CSV with a header), columns to properties by name.</summary>
        public List<getFirmTurnplusbrok> getChartData(string vFileName)
        {
            string name = SafeFileName(vFileName, "");
            var table = new DataTable();
            // For an XML file the first table read is used, and a file with no tables gives an
            // empty list.
            if (name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
            {
                var set = new DataSet();
                set.ReadXml(getDownloadPath(name, false));
                table = set.Tables.Count > 0 ? set.Tables[0] : table;
            }
            else
            {
                string[] lines = File.ReadAllLines(getDownloadPath(name, false));
                // A text file's first line supplies the column names, and every later line is
                // split on commas into one row.
                foreach (string column in lines[0].Split(','))
                    table.Columns.Add(column);
                foreach (string line in lines.Skip(1))
                    table.Rows.Add(line.Split(','));
            }
            var rows = new List<getFirmTurnplusbrok>();
            foreach (DataRow row in table.Rows)
            {
                var item = new getFirmTurnplusbrok();
                foreach (var prop in typeof(getFirmTurnplusbrok).GetProperties())
                {
                    // Columns are matched to properties by name, ignoring case. Properties without
                    // a matching column, or whose value is DBNull, keep their defaults.
                    DataColumn column = table.Columns.Cast<DataColumn>().FirstOrDefault(c => c.ColumnName.Equals(prop.Name, StringComparison.OrdinalIgnoreCase));
                    if (column != null && row[column] != DBNull.Value)
                        prop.SetValue(item, prop.PropertyType == typeof(double) ? Convert.ToDouble(row[column], System.Globalization.CultureInfo.InvariantCulture) : (object)Convert.ToString(row[column]));
                }
                rows.Add(item);
            }
            return rows;
        }

        public clsZipFile getKycDoc(string ClientCode, string FileType)
        {
            // No scan stored under that client and document ID sends null on to ToZipFile.
            return ToZipFile(ExecuteScalar("select image from clientscandocument where firmnumber = :firm and clientcode = :code and documentid = :doc",
                Param(":firm", User.FirmNumber), Param(":code", ClientCode ?? ""), Param(":doc", FileType ?? "")) as byte[]);
        }

        public byte[] getSampleFiles(string cFileType, string cInternalFileFormat)
        {
            // Matches the format against the exchangecode column. When several files match, the
            // first by name is used.
            string name = Convert.ToString(ExecuteScalar("select filename from samplefile where optionname = :opt and exchangecode = :fmt order by filename limit 1",
                Param(":opt", cFileType ?? ""), Param(":fmt", cInternalFileFormat ?? "")));
            // An empty name, meaning no sample file is registered, gives null and reads no file.
            return name == "" ? null : File.ReadAllBytes(getDownloadPath(SafeFileName(name, ""), false));
        }

        /// <summary>Saves the login's default setting of a report, which GetFormDefaultParam reads back.</summary>
        public string SaveDefSetting(LayoutSC mParam)
        {
            // One default is kept per report ID, report name and user, and saving again replaces
            // it.
            ExecuteNonQuery("insert into reportlayout (reportid, reportname, username, layoutdata) values (:id, :name, :usr, :data) " +
                "on conflict (reportid, reportname, username) do update set layoutdata = :data, saveddate = now()",
                Param(":id", mParam.ReportID), Param(":name", mParam.ReportName), Param(":usr", User?.UserName), Param(":data", mParam.LayoutData));
            return "Default setting of " + mParam.ReportName + " saved";
        }

        public string getExchfilename(string tcExchange, DateTime tdTransactiondate, string tcFileType, string tcBooktypecode, string tcBankcode, string tcBankfileformat, int tnSettlement, out string tcFileFormat)
        {
            // Empty book type, bank or format values act as wildcards. Sorting descending puts
            // non-empty values before empty ones, so the most specific row wins, with the book
            // type matched first, then the bank, then the format.
            DataTable row = GetDataTable("select namepattern, fileformat from exchfilename where exchangecode = :ex and filetype = :ft and booktypecode in ('', :bt) and bankcode in ('', :bank) " +
                "and bankformat in ('', :bf) order by booktypecode desc, bankcode desc, bankformat desc limit 1", Param(":ex", tcExchange ?? ""), Param(":ft", tcFileType ?? ""),
                Param(":bt", tcBooktypecode ?? ""), Param(":bank", tcBankcode ?? ""), Param(":bf", tcBankfileformat ?? ""));
            tcFileFormat = row.Rows.Count == 0 ? "" : String(row.Rows[0][1], true);
            // The pattern is a .NET composite format in which {0} takes the transaction date and
            // {1} the settlement number. For example, a pattern "X{0:ddMMyy}_{1}.csv" gets the
            // date as ddMMyy and then the settlement number.
            return row.Rows.Count == 0 ? "" : string.Format(System.Globalization.CultureInfo.InvariantCulture, String(row.Rows[0][0], true), tdTransactiondate, tnSettlement);
        }

        public string GetNewVersionNo(string vApplicationName, string vVersionFolderName, string DevDllVer, string vCurrentVersionNo, string lcDevexVer, out string vVersionZipName, out int vNoOfFilesInZip)
        {
            // Versions are compared part by part as integers, so "1.10.0" ranks above "1.9.5". The
            // highest version newer than the current one is returned.
            string version = Convert.ToString(ExecuteScalar("select versionno from versionmaster where string_to_array(versionno, '.')::int[] > string_to_array(:cur, '.')::int[] " +
                "order by string_to_array(versionno, '.')::int[] desc limit 1", Param(":cur", vCurrentVersionNo ?? "")));
            string zip = SafeFileName(vVersionFolderName, "") + "/" + SafeFileName(vApplicationName, "") + "_" + version + ".zip";
            // With no newer version, or no zip named folder/application_version.zip in the
            // download folder, the zip name comes back empty and the count 0.
            bool found = version != "" && File.Exists(getDownloadPath(zip, false));
            vVersionZipName = found ? zip : "";
            vNoOfFilesInZip = found ? (int)new ICSharpCode.SharpZipLib.Zip.ZipFile(getDownloadPath(zip, false)).Count : 0;
            return version;
        }

        public void Logout(string cOperator)
        {
            // Removes every session of that operator in the firm. A null operator means the login
            // user.
            ExecuteNonQuery("delete from loginsession where firmnumber = :firm and username = :op", Param(":firm", User.FirmNumber), Param(":op", cOperator ?? User.UserName));
        }

        public void OptionHistory(string MainMenu, string MenuName, int nAspUniqueid, string Visible, string Param1, string Param2, int Param3, bool Param4, int Param5)
        {
            // Records one "Open" row per menu opened.
            ExecuteNonQuery("insert into auditmenu (firmnumber, financialyear, operator, mainmenu, menuname, aspuniqueid, operation) values (:firm, :year, :op, :main, :menu, :asp, 'Open')",
                Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear), Param(":op", User.UserName), Param(":main", MainMenu), Param(":menu", MenuName), Param(":asp", nAspUniqueid));
        }

        public void OptionHistoryBase(string vMenuName, string vState)
        {
            // The operation stored is whatever state text the caller passes.
            ExecuteNonQuery("insert into auditmenu (firmnumber, financialyear, operator, menuname, operation) values (:firm, :year, :op, :menu, :state)",
                Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear), Param(":op", User.UserName), Param(":menu", vMenuName), Param(":state", vState));
        }

        public clsZipFile FiletoClszip(string mZipFileLocation)
        {
            // Backslashes become slashes before the full path is resolved. The path must lie under
            // the application's base directory and keep a file name, or the call throws.
            string path = Path.GetFullPath((mZipFileLocation ?? "").Replace('\\', '/')), name = SafeFileName(path, "");
            if (!path.StartsWith(AppDomain.CurrentDomain.BaseDirectory) || name == "")
                throw new ArgumentException("Invalid file name.");
            // Copies the file into the download folder, replacing any file of the same name.
            File.Copy(path, getDownloadPath(name), true);
            return new clsZipFile { ZipName = name };
        }

        public void DuplicateChequeNo(string CashBank, string ChequeNo, string VoucherNo)
        {
            // Counts only payments (negative amounts) on the cash or bank book's own account rows.
            ChequeUsed("clientcode = :bank and cashbank and amount < 0", CashBank, ChequeNo, VoucherNo);
        }

        public void DuplClientChqNo(string CashBank, string ChequeNo, string VoucherNo)
        {
            // Counts non-cash-book payment rows whose bank code or book type equals the bank
            // given.
            ChequeUsed(":bank in (bankcode, booktypecode) and not cashbank and amount < 0", CashBank, ChequeNo, VoucherNo);
        }

        public bool IsAuthenticatedBll()
        {
            try
            {
                // Any fault, including a failed connection, gives false instead of an exception.
                return Convert.ToInt32(ExecuteScalar("select count(*) from usermaster where firmnumber = :firm and username = :usr", Param(":firm", User.FirmNumber), Param(":usr", User.UserName))) > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public clsZipFile GetFirmDetailsBll(String cUpdaterVersionNo, out String p_Error, out string p_DllVersion, out string ReportURI, out string ChatURI, out string tcBrokerName, out string RegAdd1, out string RegAdd2, out string RegAdd3, out string CorrAdd1, out string CorrAdd2, out string CorrAdd3, out bool DuplexEnable, out bool MultiLogin, out int NetTCPPort, out List<SoftwareInstallRecord> lotblLd, out clsZipFile oUpdaterBytes)
        {
            // The DLL version comes from the most recently dated row in versionmaster, whatever
            // the firm.
            DataTable firm = GetDataTable("select firmnumber, firmname, regadd1, regadd2, regadd3, corradd1, corradd2, corradd3, " +
                "(select versionno from versionmaster order by versiondate desc limit 1) dllversion from multicompany where firmnumber = :firm", Param(":firm", User.FirmNumber));
            // Parameter names become dictionary keys, so two rows with the same name make
            // ToDictionary throw.
            var set = GetDataTable("select parametername, parametervalue from setupparameters where firmnumber = :firm and financialyear = :year", Param(":firm", User.FirmNumber),
                Param(":year", User.FinancialYear ?? "")).Rows.Cast<DataRow>().ToDictionary(r => String(r[0], true), r => String(r[1], true));
            Func<string, string> s = k => set.ContainsKey(k) ? set[k] : "";
            Func<int, string> f = i => firm.Rows.Count == 0 ? "" : String(firm.Rows[0][i], true);
            // An unknown firm sends empty address fields and a message in p_Error, not an
            // exception.
            p_Error = firm.Rows.Count == 0 ? "Firm " + User.FirmNumber + " not found" : "";
            tcBrokerName = f(1); RegAdd1 = f(2); RegAdd2 = f(3); RegAdd3 = f(4); CorrAdd1 = f(5); CorrAdd2 = f(6); CorrAdd3 = f(7); p_DllVersion = f(8);
            // A flag is true only when its value is exactly "Y"; a missing or non-numeric port
            // gives 0.
            ReportURI = s("ReportURI"); ChatURI = s("ChatURI"); DuplexEnable = s("DuplexEnable") == "Y"; MultiLogin = s("MultiLogin") == "Y";
            NetTCPPort = int.TryParse(s("NetTCPPort"), out int port) ? port : 0;
            lotblLd = GetList<SoftwareInstallRecord>("select username, computername, ipaddress, installdate, otpverified from softwareinstall where username = :usr", Param(":usr", User.UserName));
            string updater = getDownloadPath("LDUpdater.exe", false);
            // The updater is sent, zipped, whenever its assembly version text differs from the
            // client's, whether it is older or newer.
            oUpdaterBytes = File.Exists(updater) && System.Reflection.AssemblyName.GetAssemblyName(updater).Version.ToString() != cUpdaterVersionNo ? DownloadFileBll("LDUpdater.exe") : null;
            return ToZipFile(firm);
        }

        public clsZipFile getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            DataTable rows = ClientPickList(tnAngleselection, tcMainstring, tcSubstring);
            // The sort is applied only when the first word of the criteria is a column name. For
            // example, "clientname desc" checks "clientname", and an unknown name keeps the list's
            // own order.
            if (rows.Columns.Contains((tcOrdercriteria ?? "").Split(' ')[0]))
                rows.DefaultView.Sort = tcOrdercriteria;
            return ToZipFile(rows.DefaultView.ToTable());
        }

        public string getstockexhcangecode(string tcOperationtype)
        {
            // Joins the codes with commas in code order; when there are none the result is empty.
            return Convert.ToString(ExecuteScalar("select string_agg(cexchangecode, ',' order by cexchangecode) from exchangesetup where firmnumber = :firm and coperation = :op",
                Param(":firm", User.FirmNumber), Param(":op", tcOperationtype)));
        }

        /// <summary>Faults when the bank's cheque is already on another voucher than voucherNo (where: which ledger rows count).</summary>
        void ChequeUsed(string where, string bank, string cheque, string voucherNo)
        {
            // A null voucher number lets the cheque match any voucher, because "is distinct from"
            // treats null as a value. Only the first voucher found is reported.
            object used = ExecuteScalar("select voucherno from ledger where firmnumber = :firm and chequeno = :chq and voucherno is distinct from :vno and " + where + " limit 1",
                Param(":firm", User.FirmNumber), Param(":bank", bank), Param(":chq", cheque), Param(":vno", voucherNo));
            if (used != null)
                throw new InvalidOperationException("Cheque " + cheque + " already used in voucher " + used);
        }

        /// <summary>The n-th trading day (a weekday that is no holiday of any exchange) before the date; for n below 0, after it.</summary>
        public DateTime TradedDate(DateTime date, int days)
        {
            // Loads the holidays of every exchange on each call.
            var holidays = new HashSet<DateTime>();
            foreach (DataRow row in GetDataTable("select distinct holidaydate from holidaymaster").Rows)
                holidays.Add(Convert.ToDateTime(row[0]));
            // Steps one day at a time and counts only weekdays that are not holidays. Days of 0
            // returns the date unchanged. For example, from a Monday with 1, a non-holiday Friday
            // before it is returned, and from a Friday with -1, the following Monday.
            for (int n = Math.Abs(days); n > 0;)
            {
                date = date.AddDays(days < 0 ? 1 : -1);
                // Holidays are compared by calendar day, so a date that carries a time still
                // matches.
                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday && !holidays.Contains(date.Date))
                    n--;
            }
            return date;
        }

        /// <summary>The n-th trading day before the date, as dd-MMM-yyyy.</summary>
        public string LastTradedDate(DateTime date, int days)
        {
            // The time is dropped before counting, and the month is written in invariant-culture
            // abbreviated form.
            return TradedDate(date.Date, days).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>The n-th trading day after the date, at its time, as dd/MMM/yyyy hh:mm:ss tt.</summary>
        public string NextTradedDate(DateTime date, int days)
        {
            // Days is negated, so a positive count moves forward. The time of day is kept and
            // printed on a 12-hour clock.
            return TradedDate(date, -days).ToString("dd/MMM/yyyy hh:mm:ss tt", new CultureInfo("en-US"));
        }

        /// <summary>Copies the file at the path given into the download folder under its own name.</summary>
        public string Serverfileupload(string fileName)
        {
            // Only the file-name part of the path names the copy. The source is read from the path
            // exactly as given, and an existing copy is overwritten.
            string target = getDownloadPath(SafeFileName(fileName, ""));
            File.Copy(fileName, target, true);
            return Path.GetFileName(target) + " saved";
        }

        /// <summary>The firm's stock holdings as of stockDate (client, scrip, net quantity, last rate, value) into table1 and the file fileName1; its name, "" when none.</summary>
        public string Omnesys_Stockfile(string firmNumber, DateTime stockDate, string fileName1, string fileName2, string param, int recordType, string accountCode, ref DataTable table1, ref DataTable table2, int option1, int option2, ref DataTable table3, int option3, int option4, string fileName3, string fileName4, string fileName5, string fileName6, string fileName7, string fileName8, int option5, ref DataTable table4, string fileName9, string fileName10, int option6, int option7, string fileName11, bool includeAll, int stockFile, int option8, int option9, int option10, string fileName12, int option11, string fileName13, int cashSegment, int option12, int option15, int option13, int option14, int option16)
        {
            // HoldingsSql supplies the pos and px sets, and the empty exchange and client lists
            // are bound as empty strings. Value is quantity times last rate, rounded to 2 places.
            // For example, 150 × 12.345 = 1851.75, and a scrip with no rate shows a null rate and
            // a value of 0.
            table1 = GetDataTable(HoldingsSql + @"select p.clientcode, p.scripcode, p.netqty, px.lastrate, round(p.netqty * coalesce(px.lastrate, 0), 2) as value
  from pos p left join px on px.scripcode = p.scripcode order by 1, 2", Param(":asof", stockDate.Date), Param(":firms", firmNumber ?? ""), Param(":exchanges", ""), Param(":clients", ""));
            // Uses OmnesysStock.txt when the name given reduces to empty. No file is written when
            // there are no holdings.
            return table1.Rows.Count == 0 ? "" : WriteExportFile(SafeFileName(fileName1, "OmnesysStock.txt"), table1, ",", true).ZipName;
        }
    }
}
