using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using Model;

namespace BLL
{
    /// <summary>The business side of Service1: login, queries, layouts, audits, payment requests, jobs, exports and reports.</summary>
    public class bllService1 : bllBase
    {
        public bllService1(modUser user) : base(user)
        {
        }

        /// <summary>The newest version on record; lcOut gets its remarks.</summary>
        public string GetVersion(out string lcOut)
        {
            DataTable version = GetDataTable("select versionno, remarks from versionmaster order by versiondate desc fetch first 1 rows only");
            lcOut = version.Rows.Count == 0 ? "" : Convert.ToString(version.Rows[0]["remarks"]);
            return version.Rows.Count == 0 ? "" : Convert.ToString(version.Rows[0]["versionno"]);
        }

        /// <summary>Logs the user in to the firm: its menu rights, with the firm's and the user's settings in the outs.</summary>
        public clsZipFile getFirmRights(out string LoginDateTime, out clsZipFile clsDisclaimer, out bool OleClass, out string EmployeeID, out string Employeepass, out string HOLoginIpFilter, out string PassGrace, out List<SoftwareInstallRecord> tblOTPDet, out string p_Error)
        {
            DataTable login = GetDataTable("select m.oleclass, m.hologinipfilter, m.passgracedays - (current_date - u.passchangedate) as passgrace, u.employeeid, u.employeepass, u.lastlogin " +
                "from multicompany m join usermaster u on u.firmnumber = m.firmnumber where m.firmnumber = :firm and u.username = :usr",
                Param(":firm", User.FirmNumber), Param(":usr", User.UserName));
            tblOTPDet = GetList<SoftwareInstallRecord>("select username, computername, ipaddress, installdate, otpverified from softwareinstall where username = :usr", Param(":usr", User.UserName));
            clsDisclaimer = null;
            LoginDateTime = EmployeeID = Employeepass = HOLoginIpFilter = PassGrace = "";
            OleClass = false;
            if (login.Rows.Count == 0)
            {
                p_Error = string.Format("User {0} has no login in firm {1}", User.UserName, User.FirmNumber);
                return null;
            }
            DataRow row = login.Rows[0];
            p_Error = "";
            LoginDateTime = row.IsNull("lastlogin") ? "" : Convert.ToDateTime(row["lastlogin"]).ToString("dd/MM/yyyy HH:mm:ss");
            OleClass = Convert.ToBoolean(row["oleclass"]);
            EmployeeID = Convert.ToString(row["employeeid"]);
            Employeepass = Convert.ToString(row["employeepass"]);
            HOLoginIpFilter = Convert.ToString(row["hologinipfilter"]);
            PassGrace = Convert.ToString(row["passgrace"]);
            ExecuteNonQuery("update usermaster set lastlogin = now() where username = :usr", Param(":usr", User.UserName));
            clsDisclaimer = ToZipFile(GetDataTable("select firmname, disclaimer from multicompany where firmnumber = :firm and disclaimer is not null", Param(":firm", User.FirmNumber)));
            return ToZipFile(GetDataTable("select menuname, allowview, allowadd, allowedit, allowdelete from firmrights where firmnumber = :firm and username = :usr order by menuname",
                Param(":firm", User.FirmNumber), Param(":usr", User.UserName)));
        }

        /// <summary>Runs a query with the login given (the session's where none is).</summary>
        public DataTable LDDataTable(string p_UserName, string p_Password, string p_Datastring, string p_SQL)
        {
            UseLogin(p_UserName, p_Password, p_Datastring);
            return GetDataTable(p_SQL);
        }

        public clsZipFile LD_KYCDatatable(string p_SQL, string p_UserName, string p_Password, string p_Datastring, string tcFirmnumber, string tcFinancialyear, ref string p_Error)
        {
            try
            {
                return ToZipFile(LDDataTable(p_UserName, p_Password, p_Datastring, p_SQL));
            }
            catch (Exception error)
            {
                p_Error = error.Message;
                return null;
            }
        }

        /// <summary>p_value: the query, serialized and compressed by the client.</summary>
        public clsZipFile LD_Datatable(byte[] p_value, ref string p_Error)
        {
            try
            {
                return ToZipFile(GetDataTable(Compressor.DecompExecute<string>(p_value, "")));
            }
            catch (Exception error)
            {
                p_Error = error.Message;
                return null;
            }
        }

        /// <summary>p_value: one or more queries (separated by ';'), serialized and compressed; a table each.</summary>
        public clsZipFile LD_DataSet(byte[] p_value, ref string p_Error)
        {
            try
            {
                return ToZipFile(GetDataSet(Compressor.DecompExecute<string>(p_value, "")));
            }
            catch (Exception error)
            {
                p_Error = error.Message;
                return null;
            }
        }

        public string DeleteLayout(string lcSqluser, string lcSQlpassword, int lnReportId, string lcReportName, string lcDataString, ref string p_Error)
        {
            UseLogin(lcSqluser, lcSQlpassword, lcDataString);
            int deleted = ExecuteNonQuery("delete from reportlayout where reportid = :id and reportname = :name and username = :usr",
                Param(":id", lnReportId), Param(":name", lcReportName), Param(":usr", User.UserName));
            return deleted == 0 ? "No saved layout" : "Layout deleted";
        }

        public clsZipFile RestoreLayout(string lcSqluser, string lcSQlpassword, int lnReportId, string lcReportName, string lcDataString, ref string p_Error)
        {
            UseLogin(lcSqluser, lcSQlpassword, lcDataString);
            return ToZipFile(GetDataTable("select reportid, reportname, layoutdata, saveddate from reportlayout where reportid = :id and reportname = :name and username = :usr",
                Param(":id", lnReportId), Param(":name", lcReportName), Param(":usr", User.UserName)));
        }

        /// <summary>Menu audit of the period; tnSelectioncriteria 0 takes every operator, else only tcOperator.</summary>
        public clsZipFile Auditmenu(DateTime tdStartdate, DateTime tdEnddate, int tnSelectioncriteria, string tcOperator, string tcFirmnumber, string tcFinancialyear, string tcDatastring, string p_UserName, string p_Password, ref string p_Error)
        {
            UseLogin(p_UserName, p_Password, tcDatastring);
            return ToZipFile(GetDataTable("select auditdate, operator, menuname, operation from auditmenu where auditdate >= :startdate and auditdate < :enddate + interval '1 day' " +
                "and firmnumber = :firm and (:alloperators = 1 or operator = :operator) order by auditdate",
                Param(":startdate", tdStartdate.Date), Param(":enddate", tdEnddate.Date), Param(":firm", tcFirmnumber), Param(":alloperators", tnSelectioncriteria == 0 ? 1 : 0), Param(":operator", tcOperator ?? "")));
        }

        /// <summary>Database audit of the period, for one operator or (none given) all.</summary>
        public clsZipFile Auditdatabase(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, string tcDatastring, string p_UserName, string p_Password, string tcFirmnumber, string tcFinancialyear, ref string p_Error)
        {
            UseLogin(p_UserName, p_Password, tcDatastring);
            return ToZipFile(GetDataTable("select auditdate, operator, tablename, operation, oldvalue, newvalue from auditdatabase where auditdate >= :startdate and auditdate < :enddate + interval '1 day' " +
                "and (:operator = '' or operator = :operator) order by auditdate",
                Param(":startdate", tdStartdate.Date), Param(":enddate", tdEnddate.Date), Param(":operator", tcOperator ?? "")));
        }

        /// <summary>Branch master audit of the period; tnSelectioncriteria 0 takes every operator, else only tcOperator.</summary>
        public clsZipFile AuditBranchMaster(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, string tcDatastring, int tnSelectioncriteria, string p_UserName, string p_Password, string tcFirmnumber, string tcFinancialyear, ref string p_Error)
        {
            UseLogin(p_UserName, p_Password, tcDatastring);
            return ToZipFile(GetDataTable("select auditdate, operator, branchcode, fieldname, oldvalue, newvalue from auditbranchmaster where auditdate >= :startdate and auditdate < :enddate + interval '1 day' " +
                "and (:alloperators = 1 or operator = :operator) order by auditdate",
                Param(":startdate", tdStartdate.Date), Param(":enddate", tdEnddate.Date), Param(":alloperators", tnSelectioncriteria == 0 ? 1 : 0), Param(":operator", tcOperator ?? "")));
        }

        /// <summary>
        /// Saves payment requests. p_ComionStr: "entrydoneat|optioncalled"; p_Str: one request a line,
        /// "clientcode|productcode|amount|remarks".
        /// </summary>
        public string LD_PayrequestSave(string p_ComionStr, string p_Str, string lcDataString, string tcUserid, string tcUserpass, string tcFirmnumber, string tcFinancialyear, ref string p_Error)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, lcDataString);
                string[] common = (p_ComionStr ?? "").Split('|');
                int saved = 0;
                foreach (string line in (p_Str ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] field = line.Split('|');
                    saved += ExecuteNonQuery("insert into paymentrequest (firmnumber, financialyear, clientcode, productcode, amount, remarks, entrydoneat, optioncalled) " +
                        "values (:firm, :finyear, :client, :product, :amount, :remarks, :entrydoneat, :optioncalled)",
                        Param(":firm", tcFirmnumber), Param(":finyear", tcFinancialyear), Param(":client", field[0].Trim()), Param(":product", int.Parse(field[1])),
                        Param(":amount", decimal.Parse(field[2], System.Globalization.CultureInfo.InvariantCulture)), Param(":remarks", field.Length > 3 ? field[3] : null),
                        Param(":entrydoneat", common[0]), Param(":optioncalled", common.Length > 1 ? common[1] : null));
                }
                return saved + " payment request(s) saved";
            }
            catch (Exception error)
            {
                p_Error = error.Message;
                return "";
            }
        }

        /// <summary>
        /// Posts bank receipts as vouchers. p_ComionStr: "voucherdate (yyyy-MM-dd)|booktypecode"; p_Str: one receipt a line,
        /// "clientcode|amount|narration"; each credits the client's ledger under one new voucher number.
        /// </summary>
        public string AutoCashBank(string p_ComionStr, string p_LoginDet, string p_Str, string p_UserName, string p_Password, string lcDataString, string tcFirmnumber, string tcFinancialyear, ref string p_msg)
        {
            try
            {
                UseLogin(p_UserName, p_Password, lcDataString);
                string[] common = (p_ComionStr ?? "").Split('|');
                DateTime voucherDate = DateTime.ParseExact(common[0], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                int posted = 0;
                foreach (string line in (p_Str ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] field = line.Split('|');
                    posted += ExecuteNonQuery("insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, booktypecode, amount, narration) " +
                        "select :firm, :finyear, 'BR' || coalesce(max(entryid), 0) + 1, 'BR', :vdate, :client, :booktype, -:amount, :narration from ledger",
                        Param(":firm", tcFirmnumber), Param(":finyear", tcFinancialyear), Param(":vdate", voucherDate), Param(":client", field[0].Trim()),
                        Param(":booktype", common.Length > 1 ? common[1] : null), Param(":amount", decimal.Parse(field[1], System.Globalization.CultureInfo.InvariantCulture)),
                        Param(":narration", field.Length > 2 ? field[2] : null));
                }
                p_msg = posted + " voucher(s) posted";
                return p_msg;
            }
            catch (Exception error)
            {
                p_msg = error.Message;
                return "";
            }
        }

        /// <summary>
        /// Writes the ledger postings of a period for the Dalvezo interface. p_Str: "firmnumber|fromdate|todate" (yyyy-MM-dd);
        /// returns the file's name, P_Msg the count.
        /// </summary>
        public string LD_DalvezoInterface(string p_Str, string lcDataString, ref string P_Msg)
        {
            try
            {
                string[] field = p_Str.Split('|');
                DateTime from = DateTime.ParseExact(field[1], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                DateTime to = DateTime.ParseExact(field[2], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                DataTable postings = GetDataTable("select voucherno, to_char(voucherdate, 'dd/MM/yyyy') as voucherdate, clientcode, amount, narration from ledger " +
                    "where firmnumber = :firm and voucherdate between :fromdate and :todate order by voucherdate, entryid",
                    Param(":firm", field[0]), Param(":fromdate", from), Param(":todate", to));
                P_Msg = postings.Rows.Count + " posting(s) exported";
                return WriteExportFile("Dalvezo_" + field[0] + "_" + to.ToString("yyyyMMdd") + ".txt", postings, "|", true).ZipName;
            }
            catch (Exception error)
            {
                P_Msg = error.Message;
                return "";
            }
        }

        /// <summary>Schedules (or re-schedules) a job: the page the scheduler calls, when and how often.</summary>
        public string LD_SetJob(string tcJobName, string tcJobUrl, string tcStartDate, string tcHour, string tcMinuts, string tcUserid, string tcUserpass, string tcDatastring, string Freq)
        {
            int updated = ExecuteNonQuery("update jobscheduler set joburl = :url, startdate = :startdate, jobhour = :hour, jobminute = :minute, username = :usr, password = :pwd, datastring = :ds, frequency = :freq where jobname = :name",
                JobParams(tcJobName, tcJobUrl, tcStartDate, tcHour, tcMinuts, tcUserid, tcUserpass, tcDatastring, Freq));
            if (updated == 0)
                ExecuteNonQuery("insert into jobscheduler (jobname, joburl, startdate, jobhour, jobminute, username, password, datastring, frequency) values (:name, :url, :startdate, :hour, :minute, :usr, :pwd, :ds, :freq)",
                    JobParams(tcJobName, tcJobUrl, tcStartDate, tcHour, tcMinuts, tcUserid, tcUserpass, tcDatastring, Freq));
            return string.Format("Job {0} {1} for {2} {3}:{4}", tcJobName, updated == 0 ? "scheduled" : "rescheduled", tcStartDate, tcHour, tcMinuts);
        }

        static Oracle.ManagedDataAccess.Client.OracleParameter[] JobParams(string name, string url, string startDate, string hour, string minute, string user, string password, string dataString, string freq)
        {
            return new[] { Param(":name", name), Param(":url", url), Param(":startdate", DateTime.Parse(startDate, System.Globalization.CultureInfo.InvariantCulture).Date),
                Param(":hour", int.Parse(hour)), Param(":minute", int.Parse(minute)), Param(":usr", user), Param(":pwd", password), Param(":ds", dataString), Param(":freq", freq) };
        }

        /// <summary>Mails a liquidation letter to each client of the firm with a debit balance and an e-mail address; pResult gets the count.</summary>
        public string SendLiquidationLetterMail(string reportTypeName, ref string pResult)
        {
            DataTable debtors = GetDataTable("select c.clientcode, c.clientname, c.email, sum(l.amount) as balance from clientmaster c join ledger l on l.firmnumber = c.firmnumber and l.clientcode = c.clientcode " +
                "where c.firmnumber = :firm and coalesce(c.email, '') <> '' group by c.clientcode, c.clientname, c.email having sum(l.amount) > 0 order by c.clientcode",
                Param(":firm", User.FirmNumber));
            using (var smtp = new SmtpClient(WebConfigVal(User, "SMTPserver"), int.Parse(WebConfigVal(User, "SMTPport"))))
            {
                foreach (DataRow debtor in debtors.Rows)
                    smtp.Send(new MailMessage(WebConfigVal(User, "FromEmail"), Convert.ToString(debtor["email"]), reportTypeName + " - " + debtor["clientcode"],
                        string.Format("Dear {0},\r\nYour account {1} shows a debit balance of {2:0.00}. Please clear it, failing which your holdings may be liquidated.",
                            debtor["clientname"], debtor["clientcode"], debtor["balance"])));
            }
            pResult = debtors.Rows.Count.ToString();
            return debtors.Rows.Count + " liquidation letter(s) mailed";
        }

        /// <summary>The client master columns of the Norkom (AML) file; the methods add their WHERE.</summary>
        const string NorkomSelect = @"SELECT c.firmnumber, c.clientcode, c.clientname, c.branchcode, b.branchname,
       COALESCE(c.regioncode, b.regioncode) AS regioncode, c.familycode, c.category, c.pan, c.email,
       c.bankcode, c.bankaccount, c.isnri, c.nroaccount, c.active,
       to_char(c.createddate, 'DD/MM/YYYY') AS createddate, to_char(c.modifieddate, 'DD/MM/YYYY') AS modifieddate
  FROM clientmaster c
  LEFT JOIN branchmaster b ON b.firmnumber = c.firmnumber AND b.branchcode = c.branchcode
";

        /// <summary>NRI clients' trades between the dates, one row a client, day, scrip and side, for the bank code and the
        /// client/family/branch range; written as the bank's file (CSV when tcFileFormat says so, else '|'-separated text).
        /// Returns the file; loNriDetails = the rows; p_Date = the run date.</summary>
        public clsZipFile LD_GetNrifileExport(DateTime tdStartdate, DateTime tdEnddate, string tcBankCode, string tcStartClientCode, string tcEndClientCode, string tcFirmnumber, string tcBankAccount, String tcFileFormat, string tcFinancialyear, int tnUccClientCategory, string tcUserid, string tcUserpass, string lcDataString, out clsZipFile loNriDetails, ref string p_Error, ref string p_Date, int tnExportTerminalcode, int tnConsolidate, int tnClearing, int tnClubpurchasesales, string tcStartFamilyCode, string tcEndFamilyCode, string tcBranchCode, int tnIgnoreNROAccount, string tcCrBankAccount)
        {
            loNriDetails = null;
            try
            {
                UseLogin(tcUserid, tcUserpass, lcDataString);
                p_Date = DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                DataTable rows = GetDataTable(@"SELECT t.clientcode, c.clientname, c.pan, c.bankcode, c.bankaccount, :craccount AS creditaccount,
       to_char(t.tradedate, 'DD/MM/YYYY') AS tradedate, t.exchangecode,
       CASE WHEN :terminal = 1 THEN COALESCE(t.terminalcode, '') ELSE '' END AS terminalcode,
       t.scripcode, CASE WHEN t.quantity > 0 THEN 'BUY' ELSE 'SELL' END AS buysell,
       SUM(ABS(t.quantity)) AS quantity,
       ROUND(SUM(ABS(t.quantity) * t.rate) / SUM(ABS(t.quantity)), 4) AS rate,
       ROUND(SUM(ABS(t.quantity) * t.rate), 2) AS tradevalue,
       SUM(t.brokerage) AS brokerage,
       SUM(t.servicetax + t.trxcharges + t.sebifees + t.stampduty) AS charges
  FROM trades t
  JOIN clientmaster c ON c.firmnumber = t.firmnumber AND c.clientcode = t.clientcode
 WHERE c.isnri
   AND t.tradedate BETWEEN :fromdate AND :todate
   AND (:firms = '' OR t.firmnumber = ANY(string_to_array(:firms, ',')))
   AND (:bankcode = '' OR c.bankcode = :bankcode)
   AND (:fromclient = '' OR t.clientcode >= :fromclient)
   AND (:toclient = '' OR t.clientcode <= :toclient)
   AND (:fromfamily = '' OR c.familycode >= :fromfamily)
   AND (:tofamily = '' OR c.familycode <= :tofamily)
   AND (:branches = '' OR c.branchcode = ANY(string_to_array(:branches, ',')))
   AND (:category = 0 OR c.category = :category)
   AND (:ignorenro = 0 OR NOT c.nroaccount)
 GROUP BY t.clientcode, c.clientname, c.pan, c.bankcode, c.bankaccount, t.tradedate, t.exchangecode,
          CASE WHEN :terminal = 1 THEN COALESCE(t.terminalcode, '') ELSE '' END, t.scripcode, CASE WHEN t.quantity > 0 THEN 'BUY' ELSE 'SELL' END
 ORDER BY t.clientcode, t.tradedate, t.scripcode, buysell",
                    Param(":craccount", tcCrBankAccount ?? ""), Param(":terminal", tnExportTerminalcode),
                    Param(":fromdate", tdStartdate.Date), Param(":todate", tdEnddate.Date), Param(":firms", ListValue(tcFirmnumber)),
                    Param(":bankcode", (tcBankCode ?? "").Trim()), Param(":fromclient", (tcStartClientCode ?? "").Trim()),
                    Param(":toclient", (tcEndClientCode ?? "").Trim()), Param(":fromfamily", (tcStartFamilyCode ?? "").Trim()),
                    Param(":tofamily", (tcEndFamilyCode ?? "").Trim()), Param(":branches", ListValue(tcBranchCode)),
                    Param(":category", tnUccClientCategory), Param(":ignorenro", tnIgnoreNROAccount));
                loNriDetails = ToZipFile(rows);
                if (rows.Rows.Count == 0)
                    return null;
                bool csv = (tcFileFormat ?? "").IndexOf("CSV", StringComparison.OrdinalIgnoreCase) >= 0;
                string fileName = SafeFileName("NRI_" + tcBankCode + "_" + tdEnddate.ToString("yyyyMMdd") + (csv ? ".csv" : ".txt"), "NRI.txt");
                return WriteExportFile(fileName, rows, csv ? "," : "|", true);
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>Client master rows for the Norkom (AML) file: created in the period (tnEntireDate = 1: any date; tnEntireModified = 1:
        /// also those modified in the period), in the branches tcBrcode and regions tcRegCode unless the "entire" switch is 1.</summary>
        public clsZipFile LD_GetNorkomMast(int tnEntireDate, int tnEntireModified, DateTime tdFromDate, DateTime tdToDate, int tnEntireBranch, string tcBrcode, int tnEntireRegion, string tcRegCode, string tcFirmnumber, string tcDatastring, string tcUserid, string tcUserpass, string tcFinancialyear, string tcXmlFileName, ref string p_Error)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, tcDatastring);
                return ToZipFile(GetDataTable(NorkomSelect + @" WHERE (:firms = '' OR c.firmnumber = ANY(string_to_array(:firms, ',')))
   AND (:entiredate = 1 OR c.createddate BETWEEN :fromdate AND :todate
        OR (:entiremodified = 1 AND c.modifieddate BETWEEN :fromdate AND :todate))
   AND (:entirebranch = 1 OR c.branchcode = ANY(string_to_array(:branches, ',')))
   AND (:entireregion = 1 OR COALESCE(c.regioncode, b.regioncode) = ANY(string_to_array(:regions, ',')))
 ORDER BY c.firmnumber, c.clientcode",
                    Param(":firms", ListValue(tcFirmnumber)), Param(":entiredate", tnEntireDate), Param(":entiremodified", tnEntireModified),
                    Param(":fromdate", tdFromDate.Date), Param(":todate", tdToDate.Date), Param(":entirebranch", tnEntireBranch),
                    Param(":branches", ListValue(tcBrcode)), Param(":entireregion", tnEntireRegion), Param(":regions", ListValue(tcRegCode))));
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>Writes the Norkom (AML) file ('|'-separated, with a header) of the client codes in p_Str (separated by commas,
        /// '|' or new lines) and returns it; null when none of the codes is found.</summary>
        public clsZipFile LD_NorkomExport(string p_Str, string tcFirmnumber, string lcDataString, string tcUserid, string tcUserpass, string tcFinancialyear, ref string P_Msg)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, lcDataString);
                DataTable rows = GetDataTable(NorkomSelect + @" WHERE (:firms = '' OR c.firmnumber = ANY(string_to_array(:firms, ',')))
   AND c.clientcode = ANY(string_to_array(:clients, ','))
 ORDER BY c.firmnumber, c.clientcode",
                    Param(":firms", ListValue(tcFirmnumber)), Param(":clients", ListValue(p_Str)));
                if (rows.Rows.Count == 0)
                    return null;
                return WriteExportFile(SafeFileName("NORKOM_" + ListValue(tcFirmnumber).Replace(',', '_') + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt", "NORKOM.txt"), rows, "|", true);
            }
            catch (Exception ex)
            {
                P_Msg = ex.Message;
                return null;
            }
        }

        /// <summary>Writes the stock/position file tcStockOutputFilename: each client's net quantity per scrip from trades up to
        /// tdTransactiondate, for the firms in tcFirmFilter, the clients in tcClientFilter and the exchanges in tcExchangeCode
        /// (empty = all); tnIgnorenriclients / tnActiveclients = 1 leave out NRI / inactive clients, tnBranchsort = 1 sorts by branch.
        /// Returns the file; toGridVal = the rows.</summary>
        public clsZipFile LD_PositionFileExport(string tcDataString, string tcUserid, string tcUserpass, string tcDataCriteria, string tcFirmFilter, DateTime tdPOAdate, string tcStockfile, string tcPOAFile, string tcFilePath, string tcFirmnumber, string
            tcFinancialYear, string tcExportdatafor, int tnPoaSeperateFile, int tnTodelben, int tnPoaseperatefile, int tnIgnoresales, int tnVarmargin, double tnCreditforsalehaircut, string tcVersioncontrol, int tnBranchsort, int tnEntirestock, string tcStockOutputFilename, string tcPoaOutputFilename, int tnExternalpoa, int tnDeducttodayqty, int tnStocklogic, int tnCfshaircut, int tnIpaddress,
            string tcAppType, ref string p_Error, ref clsZipFile toGridVal, int tnLoginFirm, int tnSoftwareprovider, int tnActiveclients, int tnNricfs, int tnHasindicator, int tnProductcontrol, string tcBookType, string tcClientFilter, string tcExchangeCode, int tnIgnoreprovider, string tcSelectedFirms, int tnIgnoreFirm, bool tlMarginacrosscompanies,
            bool tlPoastockacrosscompanies, bool tlIgnoreprodr, int tnNriclearstocks, int tnIgnorePoabenefitflag, int tnPersonalhaircut, int tnIncludemarginstock, int tnIscollateral, int tnProductenabled, int tnCostaverageprice, int tnIgnoreSebimtfmarginstock, int
            tnIncludeSebimtfmarginstock, int tnSeperateT1stock, int tnStockbifurcation, int tnGlobalaverageprice, int tnPortfolioprice, int tnPoabankseperatefile, double tnPoabankhaircut, int tnClearstocksfornonpoa, int tnAboveage, int tnVaratcfhaircut,
            int tnPledgeinvocation, DateTime tdTransactiondate, int tnIgnoreofferforbuy, DateTime tdTranminusdate, int tnPledgenosell, int tnIncludenonpoa, int tnIgnorecusastocks, int tnIgnoreSebimtf, int tnOnlydefaultproduct, int tnIgnorenriclients,
            double tnSarsforsalehaircut, DateTime tdEndTransactiondate, int tnIncludenonpoafreestocks, int tnProductbreakup, int tnGlobalnetaverage, int tnDeliveryAveragePrice, int tnOnlybencusaccount, int Tplus5stockenabled, int tnFastmethod, int
            tnSegmentwise, int tnUsecommonscripmaster, int tnOptType, string tcOmnesysversioncontrol, string tcRupeeseedversioncontrol, int tnIgnoreCashapprovedscrip, int tnFreePoaseperatefile, string tcGreekversioncontrol, int tnProductwisefile,
            double tnCuspaCfshaircut, string tcItmsversioncontrol, string tcHawkeyeversioncontrol, int tnIncrementalfile, DateTime tdIncrementaldate, int tnCcCollateralbenefit, double tnCcAdditionalhaircut, FTPositionParam _param, string tcCumballaVersion,
            int tnIgnoreSuffix, int tn100Percenthaircut, int tnCollateralaspledge, int tnMtfSeperatecollateral, int tnSeperatenonpoafile, int tnCostMarketaverage, string tcSymphonyversioncontrol, int tnExportposition)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, tcDataString);
                clsZipFile grid;
                clsZipFile file = WritePositionFile(ListValue(tcFirmFilter), ListValue(tcExchangeCode), ListValue(tcClientFilter), FirstDate(tdTransactiondate, tdPOAdate),
                    tnIgnorenriclients, tnActiveclients, tnBranchsort, tcStockOutputFilename, out grid);
                toGridVal = grid;
                return file;
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>The ledger (PSGL) interface: ledger postings of the period summarised per day, exchange, book type and voucher type
        /// (debit, credit, net, entries) into a '|'-separated GL file in the download folder, which it returns.
        /// p_Str is "login|password|datastring|firm|option|filename|file2|file3|fromdate|todate" (empty login = the session's,
        /// empty file name = PSGL_firm_todate.txt; empty dates = today; dates dd/MMM/yyyy [hh:mm:ss tt], dd/MM/yyyy or yyyy-MM-dd), or the job page's
        /// "branch|firm|year|login|password|datastring|userid", which runs for today.</summary>
        public clsZipFile LD_PSGLInterface(string p_Str, string tcFinancialyear, ref string p_Error)
        {
            try
            {
                PsglRequest request = ParsePsgl(p_Str, tcFinancialyear);
                DataTable rows = PsglRows(request);
                return rows.Rows.Count == 0 ? null : WriteExportFile(request.FileName, rows, "|", true);
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>The scheduled ledger (PSGL) interface: as LD_PSGLInterface, and records the run (firm, period, file, rows and
        /// srvSendEmailDet, whom the file is to be mailed to) in psglinterfacerun.</summary>
        public clsZipFile LD_AutoPSGLInterface(string p_Str, string tcFinancialyear, string srvSendEmailDet, ref string p_Error)
        {
            try
            {
                PsglRequest request = ParsePsgl(p_Str, tcFinancialyear);
                DataTable rows = PsglRows(request);
                clsZipFile file = rows.Rows.Count == 0 ? null : WriteExportFile(request.FileName, rows, "|", true);
                ExecuteNonQuery(@"INSERT INTO psglinterfacerun (firmnumber, fromdate, todate, filename, totalrows, sendemaildet, runby)
VALUES (:firm, :fromdate, :todate, :filename, :totalrows, :sendemaildet, :runby)",
                    Param(":firm", request.Firms), Param(":fromdate", request.FromDate), Param(":todate", request.ToDate),
                    Param(":filename", file == null ? (object)DBNull.Value : file.ZipName), Param(":totalrows", rows.Rows.Count),
                    Param(":sendemaildet", srvSendEmailDet ?? ""), Param(":runby", request.RunBy ?? ""));
                return file;
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>Writes the PASM (surveillance) file: each client's net position per scrip as on today (client, PAN, scrip, net
        /// quantity, value at the last traded rate) for the firm of p_Str, the decoded job string
        /// "login|password|datastring|branch|firm|year". Returns the file name; "" when there are no positions.</summary>
        public string LD_AutoPASMfile(string p_Str, ref string p_Error, string tcOption)
        {
            try
            {
                string[] fields = (p_Str ?? "").Split('|');
                if (fields.Length > 2)
                    UseLogin(fields[0], fields[1], fields[2]);
                string firm = fields.Length > 4 ? fields[4] : User?.FirmNumber;
                DataTable rows = PositionRows(ListValue(firm), "", "", DateTime.Today, 0, 0, 0);
                if (rows.Rows.Count == 0)
                    return "";
                DataTable pasm = rows.DefaultView.ToTable(false, "firmnumber", "clientcode", "pan", "scripcode", "netqty", "marketvalue");
                return WriteExportFile(SafeFileName("PASM_" + ListValue(firm).Replace(',', '_') + "_" + DateTime.Today.ToString("yyyyMMdd") + ".txt", "PASM.txt"), pasm, "|", true).ZipName;
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return "";
            }
        }

        /// <summary>Saves the margin funding rows of lcXmlFileName (a text file in the download folder, one row a line:
        /// "clientcode|scripcode|quantity|rate[|fundedamount]", fundedamount defaulting to quantity x rate, an optional header line)
        /// for the date, firm and product group into marginfunding, replacing rows of the same client and scrip.
        /// Returns "n record(s) saved".</summary>
        public string LD_MarginFundingSave(DateTime tdStartdate, string tcDatastring, string tcUserid, string tcUserpass, string tcFirmnumber, string tcFinancialyear, string lcXmlFileName, int tnProductgroup, string tcOptionType, ref string p_Error)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, tcDatastring);
                var clients = new List<string>();
                var scrips = new List<string>();
                var quantities = new List<decimal>();
                var rates = new List<decimal>();
                var amounts = new List<decimal>();
                string[] lines = File.ReadAllLines(getDownloadPath(SafeFileName(lcXmlFileName, "")));
                for (int i = 0; i < lines.Length; i++)
                {
                    if (string.IsNullOrWhiteSpace(lines[i]))
                        continue;
                    string[] f = lines[i].Split('|');
                    decimal quantity;
                    if (i == 0 && (f.Length < 3 || !decimal.TryParse(f[2].Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out quantity)))
                        continue;
                    if (f.Length < 4)
                        throw new FormatException("Line " + (i + 1) + ": expected clientcode|scripcode|quantity|rate[|fundedamount]");
                    decimal rate = decimal.Parse(f[3].Trim(), NumberStyles.Number, CultureInfo.InvariantCulture);
                    quantity = decimal.Parse(f[2].Trim(), NumberStyles.Number, CultureInfo.InvariantCulture);
                    clients.Add(f[0].Trim());
                    scrips.Add(f[1].Trim());
                    quantities.Add(quantity);
                    rates.Add(rate);
                    amounts.Add(f.Length > 4 && f[4].Trim() != "" ? decimal.Parse(f[4].Trim(), NumberStyles.Number, CultureInfo.InvariantCulture) : quantity * rate);
                }
                if (clients.Count == 0)
                {
                    p_Error = "No margin funding rows in " + lcXmlFileName;
                    return "";
                }
                int saved = ExecuteNonQuery(@"INSERT INTO marginfunding (firmnumber, financialyear, fundingdate, productgroup, clientcode, scripcode, quantity, rate, fundedamount, optiontype, createdby)
SELECT :firm, :year, :fundingdate, :productgroup, r.clientcode, r.scripcode, r.quantity, r.rate, r.fundedamount, :optiontype, :createdby
  FROM unnest(:clients, :scrips, :quantities, :rates, :amounts) AS r(clientcode, scripcode, quantity, rate, fundedamount)
ON CONFLICT (firmnumber, fundingdate, productgroup, clientcode, scripcode) DO UPDATE
   SET quantity = EXCLUDED.quantity, rate = EXCLUDED.rate, fundedamount = EXCLUDED.fundedamount, financialyear = EXCLUDED.financialyear,
       optiontype = EXCLUDED.optiontype, createdby = EXCLUDED.createdby, createdon = now()",
                    Param(":firm", string.IsNullOrWhiteSpace(tcFirmnumber) ? User?.FirmNumber : tcFirmnumber.Trim()),
                    Param(":year", string.IsNullOrWhiteSpace(tcFinancialyear) ? User?.FinancialYear : tcFinancialyear.Trim()),
                    Param(":fundingdate", tdStartdate.Date), Param(":productgroup", tnProductgroup), Param(":optiontype", tcOptionType ?? ""),
                    Param(":createdby", User?.UserName ?? ""), Param(":clients", clients.ToArray()), Param(":scrips", scrips.ToArray()),
                    Param(":quantities", quantities.ToArray()), Param(":rates", rates.ToArray()), Param(":amounts", amounts.ToArray()));
                return saved + " record(s) saved";
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return "";
            }
        }

        /// <summary>Margin funding risk factor per client as on tdStartdate (else tdTransactiondate): ledger balance against the value of
        /// the net stock (held on tdPoadate, if given; last traded rate) after tnHaircut %, riskfactor = debit balance as % of that value; firms tcFirmFilter, exchanges
        /// tcExchangeFilter (empty = all). Returns the rows; ExpFileDet = the same written as a CSV file.</summary>
        public clsZipFile LD_MarginFundingriskfactor(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, String tcMainstring, String tcSubstring, Boolean tlCategoryclient, Int32 tnIgnorespan, Int32 tnClearbalance, double tnOssalesper, int tnClearStocks, String tcFirmFilter, String tcExchangeFilter, String tcDatastring, String tcUserid, String tcUserpass, string tcDatacriteria, String tcFirmnumber, Int32 tnBalancemargin, Int32 tnProductgroup, Int32 tnLoginFirmSetting, String lcXmlFileName, String tcFinancialyear, string OptionType, int tnFuturereceipt, ref string p_Error, out clsZipFile ExpFileDet, String tcFormulatype, Int32 tnExcludeSuspendedscrip, DateTime tdSpandate, Int32 tnIgnorePoabenefitflag, Int32 tnChargeInterest, Int32 tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, Int32 tnExcludefo,
            Int32 tnSetoff, string tcExchangecode, double tnChargeabove, Int32 tnIncludemargin, Int32 tnTransfermodeclearance, DateTime tdTransactiondate, Int32 tnIgnoreAdhoc, Int32 tnIgnorecusaaccount, Int32 tnage, Int32 tnIgnorePOAValuation, Int32 tnDeducttodayqty, DateTime tdPoadate, double tnOssalespercent, string tcOption, int tnIgnoreCashVarmargin, int tnFastmethod, int tnIgnoreFundedstocks, double tnRepledgevar, int tnIntradaymargin, int tnUserdefined1, int tnUserdefined2, int tnUserdefined3, int tnUserdefined4, int tninterestnetmethod, string tcComDerivativesdepositfile, int tnInterest5050mtf)
        {
            ExpFileDet = null;
            try
            {
                UseLogin(tcUserid, tcUserpass, tcDatastring);
                DateTime asOf = FirstDate(tdStartdate, tdTransactiondate);
                DataTable rows = RiskFactorRows(ListValue(tcFirmFilter), ListValue(tcExchangeFilter), asOf, tnHaircut, null, FirstDate(tdPoadate, asOf));
                if (rows.Rows.Count == 0)
                    return null;
                ExpFileDet = WriteExportFile("MarginFundingRiskFactor_" + asOf.ToString("yyyyMMdd") + ".csv", rows, ",", true);
                return ToZipFile(rows);
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>Writes the margin funding risk factor report (see LD_MarginFundingriskfactor) as on tdTransactiondate for the firms
        /// in tcFirmFilter, with tnRepledgevar as the haircut %, to FileName in the download folder; null when there are no rows.</summary>
        public clsZipFile LD_MarginFundingriskfactorExport(string FileName, string tcFirmFilter, string tcFormulatype, DateTime tdTransactiondate, double tnOssalespercent, string tcOption, double tnRepledgevar)
        {
            DateTime asOf = FirstDate(tdTransactiondate);
            DataTable rows = RiskFactorRows(ListValue(tcFirmFilter), "", asOf, tnRepledgevar);
            if (rows.Rows.Count == 0)
                return null;
            return WriteExportFile(SafeFileName(FileName, "MarginFundingRiskFactor_" + asOf.ToString("yyyyMMdd") + ".csv"), rows, ",", true);
        }

        /// <summary>The per-scrip breakup of the margin funding stock (held on tdPoadate, if given) as on tdStartdate for the client tcClientcode (or the branches in
        /// tcBranchcode when no client is given): net quantity, last traded rate, value and value after tnHaircut %.</summary>
        public clsZipFile LD_MarginFundingBreakup(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, String tcMainstring, String tcSubstring, Boolean tlCategoryclient, Int32 tnIgnorespan, Int32 tnClearbalance, int tnOssalesper, int tnClearStocks, String tcFirmFilter, String tcExchangeFilter, String tcDatastring, String tcUserid, String tcUserpass, String tcFinancialyear, string tcDatacriteria, String tcFirmnumber, Int32 tnBalancemargin, Int32 tnProductgroup, Int32 tnLoginFirmSetting, String tcClientcode, String tcBranchcode, String lcXmlFileName, DateTime tdSpandate, int tnTransfermodeclearance, int tnIgnorecusaaccount, int tnAboveage, int tnIgnorePoabenefitflag, DateTime tdPoadate, int tnFastmethod, ref string p_Error)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, tcDatastring);
                return ToZipFile(GetDataTable(HoldingsSql.Replace("t.tradedate <= :asof", "t.tradedate <= :poa") + @"SELECT p.firmnumber, p.clientcode, c.clientname, c.branchcode, p.scripcode, p.netqty,
       COALESCE(px.lastrate, 0) AS lastrate,
       ROUND(p.netqty * COALESCE(px.lastrate, 0), 2) AS stockvalue,
       ROUND(p.netqty * COALESCE(px.lastrate, 0) * (1 - CAST(:haircut AS numeric) / 100), 2) AS stockafterhaircut
  FROM pos p
  JOIN clientmaster c ON c.firmnumber = p.firmnumber AND c.clientcode = p.clientcode
  LEFT JOIN px ON px.scripcode = p.scripcode
 WHERE (:branches = '' OR c.branchcode = ANY(string_to_array(:branches, ',')))
 ORDER BY p.firmnumber, p.clientcode, p.scripcode",
                    Param(":asof", FirstDate(tdStartdate)), Param(":poa", FirstDate(tdPoadate, tdStartdate)), Param(":firms", ListValue(tcFirmFilter)), Param(":exchanges", ListValue(tcExchangeFilter)),
                    Param(":clients", ListValue(tcClientcode)), Param(":branches", string.IsNullOrWhiteSpace(tcClientcode) ? ListValue(tcBranchcode) : ""),
                    Param(":haircut", tnHaircut)));
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>A scheduled run: by tcOptionName (containing NORKOM, PSGL, POSITION or STOCK, MARGIN) runs that export for the firm(s),
        /// period and filters given and returns its file; an unknown option is an error in P_Error.</summary>
        public clsZipFile LD_AutoScheduler(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, DateTime tdStartdate, DateTime tdEnddate, String tcFirmnumber, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, String tchavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientmasterfilter, int tnIgnoreExtra, String tcDatastring, DateTime tdTransactiondate, string tcDatacriteria, Int32 tnTotaldays1, Int32 tnTotaldays2, Int32 tnTotaldays3, Int32 tnTotaldays4, Int32 tnTotaldays5, Int32 tnTotaldays6, int tnAmount, string tcDbfalias, Int32 tnEntiredate, Int32 tnEntirebranch, string tcBranchcode, string tcSegment, DateTime tdTodaydate, int tnSebiturnover, int tnAdjustrefund, string cLdParam1, string cLdParam2, string tcRkDataString, DateTime tdAsOnDate, string tcExchange, bool tbTradeOnsameTerm, string tcLocalOutPutDirectory, string tcCalledFrom, string tcRkBranchCode, string tcComputerName, string tcQuerySelection, bool tbTurnOnStrkPrice, bool tbEntireExchange, string tcScripCode, string tcSegmentType, string tcExpiryDate, string tcStrikePrice, string tcOptionType, string tcUserid, string
            tcUserpass, string tcFinancialyear, string tcOptionName, string tcOperationType, string tcFilePath, int tnCommodity, string tcStockOutputFilename, string tcPositionfile, int tnProductcontrol, int tnEntirecompanies, DateTime tdPoadate, bool tlMarginacrosscompanies, bool tlPoastockacrosscompanies, int tnListboxitem, string tcSelectedFirmnumber, bool tlIgnoreprodr, string tcExportdatafor, int tnIgnoresales, int tnVarmargin, int tnDealermaster, int tnDealerFrontendcode, string tcVersioncontrol, int tnRegionsorting, int tnEntirestock, int tnTodelbenefit, int tnHaircut, int tnProductwise, int tnchkPoa, string tcExchOperation, string tcBooktype, string tcGroupcode, double tnlosspercentage, double tnProfitpercentage, int
            tnExcludevb, DateTime tdCashpayindate, DateTime tdFopayindate, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, int tnBalancemargin, int tnProductgroup, DateTime tdSpandate, int tnIgnorePoabenefitflag, int lninterestnetmethod, ref string P_Error)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, tcDatastring);
                string option = (tcOptionName ?? "").ToUpperInvariant();
                string firms = ListValue(string.IsNullOrWhiteSpace(tcFirmFilter) ? tcFirmnumber : tcFirmFilter);
                if (option.Contains("NORKOM"))
                    return LD_GetNorkomMast(tnEntiredate, 1, tdStartdate, tdEnddate, tnEntirebranch, tcBranchcode, 1, "", firms, null, null, null, tcFinancialyear, null, ref P_Error);
                if (option.Contains("PSGL"))
                    return LD_PSGLInterface(string.Join("|", "", "", "", firms, tcOptionName, tcPositionfile, "", "", tdStartdate.ToString("yyyy-MM-dd"), tdEnddate.ToString("yyyy-MM-dd")), tcFinancialyear, ref P_Error);
                if (option.Contains("POSITION") || option.Contains("STOCK"))
                {
                    clsZipFile grid;
                    return WritePositionFile(firms, tnEntireexchange == 1 ? "" : ListValue(tcExchangecode), "", FirstDate(tdTransactiondate, tdEnddate),
                        0, 0, tnRegionsorting, tcStockOutputFilename, out grid);
                }
                if (option.Contains("MARGIN"))
                {
                    DateTime asOf = FirstDate(tdTransactiondate, tdEnddate);
                    DataTable rows = RiskFactorRows(firms, ListValue(tcExchangeFilter), asOf, tnHaircut, null, FirstDate(tdPoadate, asOf));
                    return rows.Rows.Count == 0 ? null : WriteExportFile("MarginFundingRiskFactor_" + asOf.ToString("yyyyMMdd") + ".csv", rows, ",", true);
                }
                P_Error = "Unknown scheduler option: " + tcOptionName;
                return null;
            }
            catch (Exception ex)
            {
                P_Error = ex.Message;
                return null;
            }
        }

        /// <summary>Net positions per client and scrip up to asOf with the client's name, branch, PAN and value at the last traded rate.</summary>
        DataTable PositionRows(string firms, string exchanges, string clients, DateTime asOf, int ignoreNri, int activeOnly, int branchSort)
        {
            return GetDataTable(HoldingsSql + @"SELECT p.firmnumber, p.clientcode, c.clientname, c.branchcode, c.pan, p.scripcode, p.netqty,
       COALESCE(px.lastrate, 0) AS lastrate, ROUND(p.netqty * COALESCE(px.lastrate, 0), 2) AS marketvalue
  FROM pos p
  JOIN clientmaster c ON c.firmnumber = p.firmnumber AND c.clientcode = p.clientcode
  LEFT JOIN px ON px.scripcode = p.scripcode
 WHERE (:ignorenri = 0 OR NOT c.isnri)
   AND (:activeonly = 0 OR c.active)
 ORDER BY CASE WHEN :branchsort = 1 THEN c.branchcode END, p.firmnumber, p.clientcode, p.scripcode",
                Param(":asof", asOf.Date), Param(":firms", firms), Param(":exchanges", exchanges), Param(":clients", clients),
                Param(":ignorenri", ignoreNri), Param(":activeonly", activeOnly), Param(":branchsort", branchSort));
        }

        /// <summary>Writes the position rows ('|'-separated, with a header) to fileName (default STOCK_date.txt); grid = the rows; null when none.</summary>
        clsZipFile WritePositionFile(string firms, string exchanges, string clients, DateTime asOf, int ignoreNri, int activeOnly, int branchSort, string fileName, out clsZipFile grid)
        {
            DataTable rows = PositionRows(firms, exchanges, clients, asOf, ignoreNri, activeOnly, branchSort);
            grid = ToZipFile(rows);
            if (rows.Rows.Count == 0)
                return null;
            return WriteExportFile(SafeFileName(fileName, "STOCK_" + asOf.ToString("yyyyMMdd") + ".txt"), rows, "|", true);
        }

        /// <summary>What a PSGL run covers, read from its p_Str.</summary>
        class PsglRequest
        {
            public string Firms;
            public string Year;
            public DateTime FromDate;
            public DateTime ToDate;
            public string FileName;
            public string RunBy;
        }

        /// <summary>Reads p_Str of the ledger interface (forms in LD_PSGLInterface) and uses the login it names.</summary>
        PsglRequest ParsePsgl(string p_Str, string tcFinancialyear)
        {
            string[] f = (p_Str ?? "").Split('|');
            var request = new PsglRequest { FromDate = DateTime.Today, ToDate = DateTime.Today };
            if (f.Length == 7)
            {
                UseLogin(f[3], f[4], f[5]);
                request.Firms = ListValue(f[1]);
                request.Year = f[2].Trim();
                request.RunBy = f[6].Trim();
            }
            else
            {
                if (f.Length > 2)
                    UseLogin(f[0], f[1], f[2]);
                request.Firms = ListValue(f.Length > 3 ? f[3] : User?.FirmNumber);
                request.Year = (tcFinancialyear ?? "").Trim();
                if (f.Length > 8 && f[8].Trim() != "")
                    request.FromDate = ParseDate(f[8]);
                if (f.Length > 9 && f[9].Trim() != "")
                    request.ToDate = ParseDate(f[9]);
                request.FileName = f.Length > 5 ? f[5] : null;
                request.RunBy = User?.UserName;
            }
            request.FileName = SafeFileName(request.FileName, "PSGL_" + request.Firms.Replace(',', '_') + "_" + request.ToDate.ToString("yyyyMMdd") + ".txt");
            return request;
        }

        /// <summary>Ledger postings of the request's firms, year and period summarised per day, exchange, book type and voucher type.</summary>
        DataTable PsglRows(PsglRequest request)
        {
            return GetDataTable(@"SELECT l.firmnumber, to_char(l.voucherdate, 'DD/MM/YYYY') AS voucherdate, COALESCE(l.exchangecode, '') AS exchangecode,
       COALESCE(l.booktypecode, '') AS booktypecode, COALESCE(l.vouchertype, '') AS vouchertype,
       SUM(CASE WHEN l.amount > 0 THEN l.amount ELSE 0 END) AS debitamount,
       SUM(CASE WHEN l.amount < 0 THEN -l.amount ELSE 0 END) AS creditamount,
       SUM(l.amount) AS netamount, COUNT(*) AS entries
  FROM ledger l
 WHERE l.voucherdate BETWEEN :fromdate AND :todate
   AND (:firms = '' OR l.firmnumber = ANY(string_to_array(:firms, ',')))
   AND (:year = '' OR l.financialyear = :year)
 GROUP BY l.firmnumber, l.voucherdate, COALESCE(l.exchangecode, ''), COALESCE(l.booktypecode, ''), COALESCE(l.vouchertype, '')
 ORDER BY l.firmnumber, l.voucherdate, 3, 4, 5",
                Param(":fromdate", request.FromDate.Date), Param(":todate", request.ToDate.Date), Param(":firms", request.Firms), Param(":year", request.Year ?? ""));
        }

        /// <summary>A date of a job string: dd/MMM/yyyy [hh:mm:ss tt], dd/MM/yyyy or yyyy-MM-dd, else as en-US reads it.</summary>
        static DateTime ParseDate(string text)
        {
            DateTime date;
            string[] formats = { "dd/MMM/yyyy hh:mm:ss tt", "dd/MMM/yyyy", "dd/MM/yyyy HH:mm:ss", "dd/MM/yyyy", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss" };
            if (DateTime.TryParseExact((text ?? "").Trim(), formats, new CultureInfo("en-US"), DateTimeStyles.None, out date))
                return date;
            return DateTime.Parse(text, new CultureInfo("en-US"));
        }

        /// <summary>The first date given (not DateTime.MinValue), else today.</summary>
        static DateTime FirstDate(params DateTime[] dates)
        {
            foreach (DateTime date in dates)
                if (date > DateTime.MinValue)
                    return date.Date;
            return DateTime.Today;
        }

        /// <summary>A list filter as comma-separated values without spaces or quotes (commas, '|', ';' or new lines between them); "" = all.</summary>
        static string ListValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return "";
            return string.Join(",", value.Split(new[] { ',', '|', ';', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => v.Trim().Trim('\'', '"').Trim()).Where(v => v != ""));
        }

        /// <summary>Brokerage per client from the trades between the dates, split into online and offline trades. tcFirmfilter,
        /// tcBranchFilter and tcProductFilter are comma-separated lists (empty: all). When lcXmlFileName has a file name the
        /// rows are written there (download folder; XML for .xml, else comma-separated) and that file is returned, else the
        /// rows come packed; null when there are none. p_Date = the run date and time (dd/MM/yyyy HH:mm:ss).</summary>
        public clsZipFile LD_GetbrokerageOnlineOffline(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, string tcUserid, string tcUserpass, string lcDataString, string tcFirmnumber, string tcFinancialyear, string lcXmlFileName, ref string p_Error, ref string p_Date)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, lcDataString);
                p_Error = string.Empty;
                p_Date = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                DataTable table = GetDataTable(@"SELECT t.firmnumber, t.clientcode, MAX(c.clientname) AS clientname, MAX(t.branchcode) AS branchcode,
       SUM(CASE WHEN t.online THEN t.brokerage ELSE 0 END) AS onlinebrokerage,
       SUM(CASE WHEN t.online THEN 0 ELSE t.brokerage END) AS offlinebrokerage,
       SUM(t.brokerage) AS totalbrokerage,
       SUM(CASE WHEN t.online THEN 1 ELSE 0 END) AS onlinetrades,
       SUM(CASE WHEN t.online THEN 0 ELSE 1 END) AS offlinetrades
  FROM trades t
  LEFT JOIN clientmaster c ON c.firmnumber = t.firmnumber AND c.clientcode = t.clientcode
 WHERE t.tradedate BETWEEN :startdate AND :enddate
   AND (:firms = '' OR t.firmnumber = ANY(string_to_array(:firms, ',')))
   AND (:branches = '' OR t.branchcode = ANY(string_to_array(:branches, ',')))
   AND (:products = '' OR t.productcode = ANY(string_to_array(:products, ',')))
 GROUP BY t.firmnumber, t.clientcode
 ORDER BY t.firmnumber, t.clientcode",
                    Param(":startdate", tdStartdate.Date),
                    Param(":enddate", tdEnddate.Date),
                    Param(":firms", tcFirmfilter ?? ""),
                    Param(":branches", tcBranchFilter ?? ""),
                    Param(":products", tcProductFilter ?? ""));
                if (SafeFileName(lcXmlFileName, "") == "")
                    return ToZipFile(table);
                return WriteReportFile(table, lcXmlFileName, "", "");
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>Service tax payable: per firm, exchange and segment, the brokerage and service tax of the trades between the
        /// dates, and the charges chosen by tcScripcharges (stamp duty), tcTrxCharges (transaction charges) and tcSebifees (SEBI
        /// fees); a charge is chosen by any value but empty, 0, N, NO, F, FALSE or .F.; unchosen charges are left out. total =
        /// service tax plus the chosen charges. tcMultifirm is a comma-separated firm list (empty: all). Packed rows, null when
        /// none. p_Date = the run date and time (dd/MM/yyyy HH:mm:ss).</summary>
        public clsZipFile LD_GetServicetaxPayable(DateTime tdFromdate, DateTime tdTodate, string tcScripcharges, string tcTrxCharges, string tcSebifees, string tcMultifirm, string tcUserid, string tcUserpass, string tcFinancialyear, string lcDataString, string tcFirmnumber, ref string p_Error, ref string p_Date)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, lcDataString);
                p_Error = string.Empty;
                p_Date = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                bool stamp = ReportsFlag(tcScripcharges), trx = ReportsFlag(tcTrxCharges), sebi = ReportsFlag(tcSebifees);
                DataTable table = GetDataTable(@"SELECT t.firmnumber, t.exchangecode, t.segment,
       COUNT(*) AS trades, SUM(t.brokerage) AS brokerage, SUM(t.servicetax) AS servicetax,
       SUM(t.stampduty) AS stampduty, SUM(t.trxcharges) AS trxcharges, SUM(t.sebifees) AS sebifees,
       SUM(t.servicetax + CASE WHEN :stamp = 1 THEN t.stampduty ELSE 0 END
                        + CASE WHEN :trx = 1 THEN t.trxcharges ELSE 0 END
                        + CASE WHEN :sebi = 1 THEN t.sebifees ELSE 0 END) AS total
  FROM trades t
 WHERE t.tradedate BETWEEN :fromdate AND :todate
   AND (:firms = '' OR t.firmnumber = ANY(string_to_array(:firms, ',')))
 GROUP BY t.firmnumber, t.exchangecode, t.segment
 ORDER BY t.firmnumber, t.exchangecode, t.segment",
                    Param(":fromdate", tdFromdate.Date),
                    Param(":todate", tdTodate.Date),
                    Param(":firms", tcMultifirm ?? ""),
                    Param(":stamp", stamp ? 1 : 0),
                    Param(":trx", trx ? 1 : 0),
                    Param(":sebi", sebi ? 1 : 0));
                if (!stamp)
                    table.Columns.Remove("stampduty");
                if (!trx)
                    table.Columns.Remove("trxcharges");
                if (!sebi)
                    table.Columns.Remove("sebifees");
                return ToZipFile(table);
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>Inactive clients: the firm's clients without a trade between the dates (any time when tnEntiredate is 1) in
        /// tcSegment (any segment when tnAcrosssegment is 1 or tcSegment is empty), of the branches in tcBranchcode (a
        /// comma-separated list; all when tnEntirebranch is 1 or it is empty), with their last trade date and the days from it
        /// to tdTodaydate. tcOperationType "EXPORT" writes the rows to tcFilePath's file name in the download folder (captions
        /// from tcColCaption, comma-separated, when they match the columns) and returns that file; else packed rows. Null when none.</summary>
        public clsZipFile LD_Clientinactive(Int32 tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, Int32 tnEntirebranch, String tcBranchcode, String tcSegment, DateTime tdTodaydate, String tcDatastring, String tcUserid, String tcUserpass, String tcFirmnumber, String tcFinancialyear, String tcColCaption, String tcOperationType, String tcFilePath, ref String p_Error, Int32 tnAcrosssegment)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, tcDatastring);
                p_Error = string.Empty;
                DataTable table = GetDataTable(@"SELECT c.firmnumber, c.clientcode, c.clientname, c.branchcode,
       MAX(t.tradedate) AS lasttradedate,
       CAST(:today AS date) - MAX(t.tradedate) AS inactivedays
  FROM clientmaster c
  LEFT JOIN trades t ON t.firmnumber = c.firmnumber AND t.clientcode = c.clientcode
                    AND (:acrosssegment = 1 OR :segment = '' OR t.segment = :segment)
 WHERE (:firm = '' OR c.firmnumber = :firm)
   AND (:entirebranch = 1 OR :branches = '' OR c.branchcode = ANY(string_to_array(:branches, ',')))
   AND NOT EXISTS (SELECT 1 FROM trades x
                    WHERE x.firmnumber = c.firmnumber AND x.clientcode = c.clientcode
                      AND (:acrosssegment = 1 OR :segment = '' OR x.segment = :segment)
                      AND (:entiredate = 1 OR x.tradedate BETWEEN :startdate AND :enddate))
 GROUP BY c.firmnumber, c.clientcode, c.clientname, c.branchcode
 ORDER BY c.firmnumber, c.clientcode",
                    Param(":today", tdTodaydate.Date),
                    Param(":acrosssegment", tnAcrosssegment),
                    Param(":segment", tcSegment ?? ""),
                    Param(":firm", ReportsFirm(tcFirmnumber)),
                    Param(":entirebranch", tnEntirebranch),
                    Param(":branches", tcBranchcode ?? ""),
                    Param(":entiredate", tnEntiredate),
                    Param(":startdate", tdStartdate.Date),
                    Param(":enddate", tdEnddate.Date));
                if (string.Equals((tcOperationType ?? "").Trim(), "EXPORT", StringComparison.OrdinalIgnoreCase))
                    return WriteReportFile(table, tcFilePath, "ClientInactive_" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".csv", tcColCaption);
                return ToZipFile(table);
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>Trading statistics: per client of the firm, the trades between the dates in tcSegment (any segment when
        /// tnAcrosssegment is 1 or tcSegment is empty): trade count, trading days, buy/sell value, turnover, brokerage, first
        /// and last trade date. tcOperationType "EXPORT" writes the rows to tcFilePath's file name in the download folder
        /// (captions from tcColCaption when they match) and returns that file; else packed rows. Null when none.</summary>
        public clsZipFile LD_TradingStatistics(DateTime tdStartdate, DateTime tdEnddate, Int32 tnDatasessionid, string tcBackend, String tcSegment, String tcMainstring, String tcDatastring, String tcUserid, String tcUserpass, String tcFirmnumber, String tcFinancialyear, String tcColCaption, String tcOperationType, String tcFilePath, Int32 tnAcrosssegment, ref String p_Error)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, tcDatastring);
                p_Error = string.Empty;
                DataTable table = GetDataTable(@"SELECT t.firmnumber, t.clientcode, MAX(c.clientname) AS clientname, MAX(c.branchcode) AS branchcode,
       COUNT(*) AS tradecount, COUNT(DISTINCT t.tradedate) AS tradingdays,
       SUM(CASE WHEN t.quantity > 0 THEN t.quantity * t.rate ELSE 0 END) AS buyvalue,
       SUM(CASE WHEN t.quantity < 0 THEN -t.quantity * t.rate ELSE 0 END) AS sellvalue,
       SUM(ABS(t.quantity) * t.rate) AS turnover,
       SUM(t.brokerage) AS brokerage,
       MIN(t.tradedate) AS firsttradedate, MAX(t.tradedate) AS lasttradedate
  FROM trades t
  LEFT JOIN clientmaster c ON c.firmnumber = t.firmnumber AND c.clientcode = t.clientcode
 WHERE t.tradedate BETWEEN :startdate AND :enddate
   AND (:firm = '' OR t.firmnumber = :firm)
   AND (:acrosssegment = 1 OR :segment = '' OR t.segment = :segment)
 GROUP BY t.firmnumber, t.clientcode
 ORDER BY t.firmnumber, t.clientcode",
                    Param(":startdate", tdStartdate.Date),
                    Param(":enddate", tdEnddate.Date),
                    Param(":firm", ReportsFirm(tcFirmnumber)),
                    Param(":acrosssegment", tnAcrosssegment),
                    Param(":segment", tcSegment ?? ""));
                if (string.Equals((tcOperationType ?? "").Trim(), "EXPORT", StringComparison.OrdinalIgnoreCase))
                    return WriteReportFile(table, tcFilePath, "TradingStatistics_" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".csv", tcColCaption);
                return ToZipFile(table);
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>Debit/credit ageing: each client's ledger balance as of tdTransactiondate with the postings aged into the
        /// buckets that tnTotaldays1..12 bound (the days above 0, ascending: 0-d1, d1+1-d2, ..., Above dn); see ReportsAgeing for
        /// the filters. Returns the rows packed; GridData = the same; ExportFile = the rows written as lcXmlFileName's file name
        /// (default DebtCredtAnalysis_...csv, captions from tcColumnHeader); tcCashpayindate/tcFopayindate = the CM/FO pay-in
        /// dates of the settlements covering the date; tcSebiageingdate = the date before which postings fall past the first
        /// bucket; the ...Malphodo outs repeat them and tcMalphodoExpFile names the export. Nulls when there are no balances.</summary>
        public clsZipFile getDebtCredtAnalysis(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, DateTime tdMarketDate, DateTime tdPoadate, string tcDatastring, string p_UserName, string p_Password, string tcFirmnumber, string tcFinancialyear, int tnAgeingasperLD, string tcOption, string tcBranchcode, string tcProductcode, string tcSegment, string lcXmlFileName, string tcFirmfilter, ref string p_Error, int tnIncludepreviousyear, out clsZipFile ExportFile, int tnIgnorebounced, int tnSebiAgeing, int tnExcludeInstitution, int tnonlyReconciledentries, int tnTerminalcodejoin, out clsZipFile GridData, out string tcCashpayindate, out string tcFopayindate, int tnIncludesetupaccount, int tnAgeingonTransactiondate, out string tcSebiageingdate, string tcBeneficiarydpid, string tcBeneficiarydpcode, out string tcSebiageingdateMalphodo, out string tcCashpayindateMalphodo, out string tcFopayindateMalphodo, out string tcMalphodoExpFile, string tcColumnHeader, string tcClientcode, int tnTplus2days, int tnCreatedate, int tnTransfermodeclearance, int tnAgeinginallbucket, int tnUserdefined1, int tnUserdefined2, int tnUserdefined3, int tnUserdefined4)
        {
            ExportFile = null;
            GridData = null;
            tcCashpayindate = tcFopayindate = tcSebiageingdate = string.Empty;
            tcSebiageingdateMalphodo = tcCashpayindateMalphodo = tcFopayindateMalphodo = tcMalphodoExpFile = string.Empty;
            try
            {
                UseLogin(p_UserName, p_Password, tcDatastring);
                p_Error = string.Empty;
                int[] days = { tnTotaldays1, tnTotaldays2, tnTotaldays3, tnTotaldays4, tnTotaldays5, tnTotaldays6, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12 };
                DataTable table = ReportsAgeing(tdTransactiondate, days, tnAmount, tnIgnorefirmnumber, tcFirmfilter, tcFirmnumber, tcFinancialyear, tnIncludepreviousyear, tcBranchcode, tcClientcode, tnIgnorebounced, tnonlyReconciledentries, out tcSebiageingdate);
                GridData = ToZipFile(table);
                ExportFile = WriteReportFile(table, lcXmlFileName, "DebtCredtAnalysis_" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".csv", tcColumnHeader);
                new bllPaymentDeterminationReport(User).GetDate(tdTransactiondate, out tcCashpayindate, out tcFopayindate);
                tcSebiageingdateMalphodo = tcSebiageingdate;
                tcCashpayindateMalphodo = tcCashpayindate;
                tcFopayindateMalphodo = tcFopayindate;
                tcMalphodoExpFile = ExportFile != null ? ExportFile.ZipName : string.Empty;
                return GridData;
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>The same debit/credit ageing as getDebtCredtAnalysis for the Malphodo run, with the same outs.</summary>
        public clsZipFile Malphodo(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, DateTime tdMarketDate, DateTime tdPoadate, string tcDatastring, string p_UserName, string p_Password, string tcFirmnumber, string tcFinancialyear, int tnAgeingasperLD, string tcOption, string tcBranchcode, string tcProductcode, string tcSegment, string lcXmlFileName, string tcFirmfilter, ref string p_Error, int tnIncludepreviousyear, out clsZipFile ExportFile, int tnIgnorebounced, int tnSebiAgeing, int tnExcludeInstitution, int tnonlyReconciledentries, int tnTerminalcodejoin, out clsZipFile GridData, out string tcCashpayindate, out string tcFopayindate, int tnIncludesetupaccount, int tnAgeingonTransactiondate, out string tcSebiageingdate, string tcBeneficiarydpid, string tcBeneficiarydpcode, out string tcSebiageingdateMalphodo, out string tcCashpayindateMalphodo, out string tcFopayindateMalphodo, out string tcMalphodoExpFile, string tcColumnHeader = "", string tcClientcode = "", int tnTplus2days = 0, int tnCreatedate = 0, int tnDefSqOff = 0)
        {
            return getDebtCredtAnalysis(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3, tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring, tnTotaldays4, tnTotaldays5, tnTotaldays6, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12, tdMarketDate, tdPoadate, tcDatastring, p_UserName, p_Password, tcFirmnumber, tcFinancialyear, tnAgeingasperLD, tcOption, tcBranchcode, tcProductcode, tcSegment, lcXmlFileName, tcFirmfilter, ref p_Error, tnIncludepreviousyear, out ExportFile, tnIgnorebounced, tnSebiAgeing, tnExcludeInstitution, tnonlyReconciledentries, tnTerminalcodejoin, out GridData, out tcCashpayindate, out tcFopayindate, tnIncludesetupaccount, tnAgeingonTransactiondate, out tcSebiageingdate, tcBeneficiarydpid, tcBeneficiarydpcode, out tcSebiageingdateMalphodo, out tcCashpayindateMalphodo, out tcFopayindateMalphodo, out tcMalphodoExpFile, tcColumnHeader, tcClientcode, tnTplus2days, tnCreatedate, 0, 0, 0, 0, 0, 0);
        }

        /// <summary>Saves debit/credit analysis rows for the firm (tcFirmnumber, else the user's) and dtTrans into
        /// debtcrdtanalysis. p_Str holds one row a line: <c>clientcode|amount|remarks</c> (remarks may be left out; the
        /// amount uses '.' for decimals; blank lines are skipped). A client already saved for that firm and date is
        /// replaced. Returns "N record(s) saved."; on a bad line or a database error p_Error says why and "" is returned.</summary>
        public string LD_DebtCrdtSave(string p_Str, string tcFirmnumber, string tcDatastring, string tcUserid, string tcUserpass, string tcFinancialyear, DateTime dtTrans, string tcDatacriteria, int tnsebiage, ref string p_Error)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, tcDatastring);
                p_Error = string.Empty;
                var clients = new List<string>();
                var amounts = new List<decimal>();
                var remarks = new List<string>();
                string[] lines = (p_Str ?? "").Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].Trim().Length == 0)
                        continue;
                    string[] parts = lines[i].Split(new[] { '|' }, 3);
                    decimal amount;
                    if (parts.Length < 2 || parts[0].Trim().Length == 0 || !decimal.TryParse(parts[1].Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out amount))
                        throw new FormatException("Line " + (i + 1) + " is not clientcode|amount|remarks: " + lines[i]);
                    if (clients.Contains(parts[0].Trim()))
                        throw new FormatException("Line " + (i + 1) + ": client " + parts[0].Trim() + " is given twice.");
                    clients.Add(parts[0].Trim());
                    amounts.Add(amount);
                    remarks.Add(parts.Length > 2 ? parts[2].Trim() : "");
                }
                if (clients.Count == 0)
                    return "0 record(s) saved.";
                int saved = ExecuteNonQuery(@"INSERT INTO debtcrdtanalysis (firmnumber, financialyear, transactiondate, clientcode, amount, remarks, datacriteria, sebiage, savedby, saveddate)
SELECT :firm, :year, CAST(:trandate AS date), r.clientcode, r.amount, r.remarks, :criteria, :sebiage, :savedby, now()
  FROM unnest(CAST(:clients AS text[]), CAST(:amounts AS numeric[]), CAST(:remarks AS text[])) AS r (clientcode, amount, remarks)
ON CONFLICT (firmnumber, transactiondate, clientcode) DO UPDATE
   SET financialyear = EXCLUDED.financialyear, amount = EXCLUDED.amount, remarks = EXCLUDED.remarks,
       datacriteria = EXCLUDED.datacriteria, sebiage = EXCLUDED.sebiage, savedby = EXCLUDED.savedby, saveddate = EXCLUDED.saveddate",
                    Param(":firm", ReportsFirm(tcFirmnumber)),
                    Param(":year", string.IsNullOrWhiteSpace(tcFinancialyear) ? (User != null ? User.FinancialYear ?? "" : "") : tcFinancialyear),
                    Param(":trandate", dtTrans.Date),
                    Param(":criteria", tcDatacriteria ?? ""),
                    Param(":sebiage", tnsebiage),
                    Param(":savedby", User != null ? User.UserName ?? "" : ""),
                    Param(":clients", clients.ToArray()),
                    Param(":amounts", amounts.ToArray()),
                    Param(":remarks", remarks.ToArray()));
                return saved + " record(s) saved.";
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return string.Empty;
            }
        }

        /// <summary>Settlement master rows of the firm (tcFirmnumber, else the user's) for the exchange and book type (empty:
        /// any) and the settlement number, or, when tnSettlement is 0, the settlements whose period covers tdTransactiondate
        /// (any date when it is DateTime.MinValue). Packed rows, null when none.</summary>
        public clsZipFile getSettlementmaster(int tnDatasessionid, int tnAngleselection, string tcDatacriteria, string p_UserName, string p_Password, string tcDatastring, string tcFirmnumber, string tcFinancialyear, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, ref string p_Error)
        {
            try
            {
                UseLogin(p_UserName, p_Password, tcDatastring);
                p_Error = string.Empty;
                DataTable table = SettlementRows(ReportsFirm(tcFirmnumber), tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tdTransactiondate);
                return ToZipFile(table);
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>The setup parameters (name, value) of the firm (tcFirmnumber, else the user's) and the financial year
        /// (tcFinancialyear, else the user's). Packed rows, null when none.</summary>
        public clsZipFile getsetupparameters(int tnDatasessionid, int tnAngleselection, string tcDatastring, string p_UserName, string p_Password, string tcFirmnumber, string tcFinancialyear, ref string p_Error)
        {
            try
            {
                UseLogin(p_UserName, p_Password, tcDatastring);
                p_Error = string.Empty;
                DataTable table = GetDataTable(@"SELECT firmnumber, financialyear, parametername, parametervalue
  FROM setupparameters
 WHERE firmnumber = :firm AND financialyear = :year
 ORDER BY parametername",
                    Param(":firm", ReportsFirm(tcFirmnumber)),
                    Param(":year", string.IsNullOrWhiteSpace(tcFinancialyear) ? (User != null ? User.FinancialYear ?? "" : "") : tcFinancialyear));
                return ToZipFile(table);
            }
            catch (Exception ex)
            {
                p_Error = ex.Message;
                return null;
            }
        }

        /// <summary>The date itself when it is a working day, else the next one: not a Saturday or Sunday and not a holiday
        /// of any exchange in holidaymaster (looked for up to a year ahead). The time of day is dropped.</summary>
        public DateTime GetCorrectDate(DateTime p_tdTransactiondate, string tcFirmnumber, string tcDatastring, string tcUserid, string tcUserpass, string tcFinancialyear)
        {
            UseLogin(tcUserid, tcUserpass, tcDatastring);
            object result = ExecuteScalar(@"SELECT MIN(d)::date
  FROM generate_series(CAST(:trandate AS date), CAST(:trandate AS date) + 366, interval '1 day') AS d
 WHERE EXTRACT(ISODOW FROM d) < 6
   AND NOT EXISTS (SELECT 1 FROM holidaymaster h WHERE h.holidaydate = d::date)",
                Param(":trandate", p_tdTransactiondate.Date));
            return Convert.ToDateTime(result);
        }

        /// <summary>The ageing rows behind getDebtCredtAnalysis and Malphodo: per firm and client, the ledger balance as of the
        /// date and the postings summed by age (days before the date) into the buckets that the positive days bound. Firms:
        /// all when ignoreFirm is 1, else the comma-separated firmFilter, else the firm; the financial year only unless
        /// includePrevYear is 1; branches and clients are comma-separated lists (empty: all); bounced postings left out when
        /// ignoreBounced is 1, only reconciled ones when onlyReconciled is 1. Clients with a zero balance or one smaller (in
        /// size) than minAmount are left out. sebiAgeingDate = the date minus the first bucket's days (dd/MM/yyyy).</summary>
        DataTable ReportsAgeing(DateTime asOf, int[] days, double minAmount, int ignoreFirm, string firmFilter, string firm, string year, int includePrevYear, string branches, string clients, int ignoreBounced, int onlyReconciled, out string sebiAgeingDate)
        {
            int[] limits = days.Where(d => d > 0).Distinct().OrderBy(d => d).ToArray();
            sebiAgeingDate = asOf.Date.AddDays(limits.Length > 0 ? -limits[0] : 0).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            string firms = ignoreFirm == 1 ? "" : !string.IsNullOrWhiteSpace(firmFilter) ? firmFilter : ReportsFirm(firm);
            DataTable postings = GetDataTable(@"SELECT l.firmnumber, l.clientcode, MAX(c.clientname) AS clientname, MAX(c.branchcode) AS branchcode,
       width_bucket(CAST(:asof AS date) - l.voucherdate, CAST(:limits AS int[])) AS bucket,
       SUM(l.amount) AS amount
  FROM ledger l
  LEFT JOIN clientmaster c ON c.firmnumber = l.firmnumber AND c.clientcode = l.clientcode
 WHERE l.voucherdate <= :asof
   AND (:firms = '' OR l.firmnumber = ANY(string_to_array(:firms, ',')))
   AND (:includeprev = 1 OR :year = '' OR l.financialyear = :year)
   AND (:branches = '' OR c.branchcode = ANY(string_to_array(:branches, ',')))
   AND (:clients = '' OR l.clientcode = ANY(string_to_array(:clients, ',')))
   AND (:ignorebounced <> 1 OR NOT l.bounced)
   AND (:onlyreconciled <> 1 OR l.reconciled)
 GROUP BY l.firmnumber, l.clientcode, 5
 ORDER BY l.firmnumber, l.clientcode, 5",
                Param(":asof", asOf.Date),
                Param(":limits", limits.Select(d => d + 1).ToArray()),
                Param(":firms", firms),
                Param(":includeprev", includePrevYear),
                Param(":year", year ?? ""),
                Param(":branches", branches ?? ""),
                Param(":clients", clients ?? ""),
                Param(":ignorebounced", ignoreBounced),
                Param(":onlyreconciled", onlyReconciled));

            var table = new DataTable("Table");
            table.Columns.Add("firmnumber", typeof(string));
            table.Columns.Add("clientcode", typeof(string));
            table.Columns.Add("clientname", typeof(string));
            table.Columns.Add("branchcode", typeof(string));
            table.Columns.Add("balance", typeof(decimal));
            int lower = 0;
            foreach (int limit in limits)
            {
                table.Columns.Add(lower + "-" + limit, typeof(decimal)).DefaultValue = 0m;
                lower = limit + 1;
            }
            table.Columns.Add(limits.Length > 0 ? "Above " + limits[limits.Length - 1] : "0 and above", typeof(decimal)).DefaultValue = 0m;

            DataRow current = null;
            foreach (DataRow posting in postings.Rows)
            {
                if (current == null || (string)current["firmnumber"] != Convert.ToString(posting["firmnumber"]) || (string)current["clientcode"] != Convert.ToString(posting["clientcode"]))
                {
                    current = table.NewRow();
                    current["firmnumber"] = Convert.ToString(posting["firmnumber"]);
                    current["clientcode"] = Convert.ToString(posting["clientcode"]);
                    current["clientname"] = Convert.ToString(posting["clientname"]);
                    current["branchcode"] = Convert.ToString(posting["branchcode"]);
                    current["balance"] = 0m;
                    table.Rows.Add(current);
                }
                decimal amount = Convert.ToDecimal(posting["amount"]);
                int column = 5 + Convert.ToInt32(posting["bucket"]);
                current[column] = (decimal)current[column] + amount;
                current["balance"] = (decimal)current["balance"] + amount;
            }
            foreach (DataRow row in table.Select())
            {
                decimal balance = (decimal)row["balance"];
                if (balance == 0 || Math.Abs(balance) < (decimal)minAmount)
                    table.Rows.Remove(row);
            }
            return table;
        }

        /// <summary>The firm a report is for: the one the call names, else the user's; empty when neither.</summary>
        string ReportsFirm(string tcFirmnumber)
        {
            if (!string.IsNullOrWhiteSpace(tcFirmnumber))
                return tcFirmnumber.Trim();
            return User != null ? User.FirmNumber ?? "" : "";
        }

        /// <summary>Whether a charge switch is on: any value but empty, 0, N, NO, F, FALSE or .F.</summary>
        static bool ReportsFlag(string value)
        {
            string flag = (value ?? "").Trim().ToUpperInvariant();
            return flag.Length > 0 && flag != "0" && flag != "N" && flag != "NO" && flag != "F" && flag != "FALSE" && flag != ".F.";
        }

        /// <summary>Each client's cash holding per scrip on tdPoadate (that day's own trades counted only with tnDeducttodayqty 1; buys only with tnIgnoresales 1) of the firms
        /// (the login's with tnLoginFirm 1), exchanges and book types listed ('' for all), valued at the cash segment's last rate less tnCreditforsalehaircut %, written to
        /// tcFirstexfile; active clients only, and SEBI MTF, NRI or (tnClearstocksfornonpoa 1) non-POA clients left out, as their flags ask.</summary>
        public clsZipFile Manualposition(string tcDatacriteria, string tcFirmfilter, DateTime tdPoadate, string tcFirstexfile, string tcSecondexfile, string tcExportdatafor, Int32 tnIgnoresales, Int32 tnVarmargin, double tnCreditforsalehaircut, string tcVersioncontrol, Int32 tnDeducttodayqty, Int32 tnStocklogic, Int32 tnCfshaircut, Int32 tnIpaddress, Int32 tnLoginFirm, Int32 tnSoftwareprovider, Int32 tnActiveclients, Int32 tnNricfs, Int32 tnNriclearstocks, Int32 tnIgnorePoabenefitflag, Int32 tnIgnoreprovider, Int32 tnPersonalhaircut, Int32 tnIncludemarginstock, Int32 tnIgnoreSebimtfmarginstock, Int32 tnClearstocksfornonpoa, Int32 tnAboveage, string tcExchangecode, string tcBooktypecode, string tcExchangeoperation, Int32 tnDealermaster, Int32 tnDealerfrontcode, Int32 tnIgnoreofferforbuy, out clsZipFile toGridVal, Int32 tnIgnoreSebimtf)
        {
            DataTable rows = GetDataTable(@"select t.firmnumber, t.clientcode, c.clientname, t.scripcode, sum(t.quantity) quantity, round(sum(t.quantity) * (select rate from trades p
 where p.scripcode = t.scripcode and p.segment = 'CM' and p.tradedate <= :d order by p.tradedate desc, p.tradeid desc limit 1) * (100 - cast(:hc as numeric)) / 100, 2) creditvalue
 from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 where t.segment = 'CM' and (t.tradedate < :d or :today = 1 and t.tradedate = :d) and (:nosale = 0 or t.quantity > 0) and (:firms = '' or t.firmnumber = any(string_to_array(:firms, ',')))
 and (:ex = '' or t.exchangecode = any(string_to_array(:ex, ','))) and (:bt = '' or t.booktypecode = any(string_to_array(:bt, ','))) and (:act = 0 or c.active)
 and (:nomtf = 0 or not c.sebimtf) and (:nri = 0 or not c.isnri) and (:poa = 0 or c.poa) group by 1, 2, 3, 4 having sum(t.quantity) > 0 order by 1, 2, 4",
                Param(":d", tdPoadate.Date), Param(":hc", tnCreditforsalehaircut), Param(":today", tnDeducttodayqty), Param(":nosale", tnIgnoresales),
                Param(":firms", tnLoginFirm == 1 ? User.FirmNumber : tcFirmfilter ?? ""), Param(":ex", tcExchangecode ?? ""), Param(":bt", tcBooktypecode ?? ""),
                Param(":act", tnActiveclients), Param(":nomtf", tnIgnoreSebimtf), Param(":nri", tnNriclearstocks), Param(":poa", tnClearstocksfornonpoa));
            toGridVal = ToZipFile(rows);
            return WriteReportFile(rows, tcFirstexfile, "ManualPosition.csv", null);
        }

        /// <summary>The firm's licence date on record; DateTime.MinValue when none.</summary>
        public DateTime getLicDate()
        {
            object date = ExecuteScalar("select licencedate from firmlicence where firmnumber = :firm", Param(":firm", User.FirmNumber));
            return date is DateTime ? (DateTime)date : DateTime.MinValue;
        }

        public string SetDirectLimit(string clientCode, double amount)
        {
            return new BLLClientMasterExport(User).setDirectLimit(clientCode, amount);
        }

        /// <summary>Adds to productmaster each numeric product code of the firm's trades (from the Odin front end) that it lacks.</summary>
        public string OdinProductSave()
        {
            return ExecuteNonQuery(@"insert into productmaster (productcode, productname) select distinct productcode::int, productcode from trades
 where firmnumber = :firm and productcode ~ '^[0-9]+$' on conflict (productcode) do nothing", Param(":firm", User.FirmNumber)) + " product(s) saved";
        }

        /// <summary>Posts today's brokerage of the firm's terminal (CTCL) trades to the ledger: one debit a client, exchange and terminal not yet posted today.</summary>
        public string CTCLFinEntries()
        {
            return ExecuteNonQuery(@"insert into ledger (firmnumber, financialyear, vouchertype, voucherdate, clientcode, exchangecode, amount, narration)
select t.firmnumber, :year, 'CTCL', current_date, t.clientcode, t.exchangecode, sum(t.brokerage), 'CTCL ' || t.terminalcode from trades t
 where t.firmnumber = :firm and t.tradedate = current_date and t.terminalcode <> '' and not exists (select 1 from ledger l where l.firmnumber = t.firmnumber
   and l.vouchertype = 'CTCL' and l.voucherdate = current_date and l.clientcode = t.clientcode and l.exchangecode = t.exchangecode and l.narration = 'CTCL ' || t.terminalcode)
 group by t.firmnumber, t.clientcode, t.exchangecode, t.terminalcode having sum(t.brokerage) <> 0", Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear)) + " entries posted";
        }

        /// <summary>Gives the firm's postings of the year that have no product the product of their client's trades in that exchange and settlement.</summary>
        public string AbmlProductupdation(string firmNumber, string financialYear)
        {
            return ExecuteNonQuery(@"update ledger l set productcode = t.product from (select clientcode, exchangecode, settlementno, min(productcode::int) as product from trades
 where firmnumber = :firm and productcode ~ '^[0-9]+$' group by 1, 2, 3) t where l.firmnumber = :firm and l.financialyear = :year and l.productcode is null
   and t.clientcode = l.clientcode and t.exchangecode = l.exchangecode and t.settlementno = l.settlementno", Param(":firm", firmNumber), Param(":year", financialYear)) + " posting(s) updated";
        }
    }
}
