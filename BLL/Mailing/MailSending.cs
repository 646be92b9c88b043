/*
 * Serves the mail screens and jobs: it reads and saves mail job settings, inserts mail log rows,
 * and reads firms, settlements, contracts, trades and FII formats for contract mails. Most methods
 * log in first with UseLogin or set User, then run one parameterized query, and Serialize turns a
 * result into bytes through Serialization.Server. TradeRows is the shared trade filter behind the
 * US report, the trade export and the ETL schema file. FiiText fills a format's placeholders with
 * ReplaceParams values, and GetFiiConfirmation uses it to write text files into the download
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL.Mailing
{
    public class MailSending : bllBase
    {
        public MailSending() : base(null)
        {
        }

        public MailSending(modUser modUser) : base(modUser)
        {
        }

        public byte[] Getjobs(string UserName, string Password, string DataString)
        {
            UseLogin(UserName, Password, DataString);
            return Serialize("select jobname, jobtype from mailjobmaster where firmnumber = :firm order by 1, 2", Param(":firm", User.FirmNumber));
        }

        public byte[] insertMailLog(string UserName, string Password, string DataString, EmailLog emailLog, string FinYear)
        {
            UseLogin(UserName, Password, DataString);
            EmailLog l = emailLog;
            // The recipient fills both toaddress and recipient, a minimum TradeDate is stored as
            // null, and returning * sends the inserted row back, serialized like a query result.
            return Serialize(@"insert into emaillog (firmnumber, username, reportcode, toaddress, sendstatus, jobname, jobtype, clientcode, familycode, exchangecode,
 booktypecode, settlementno, contractno, segment, formatno, recipient, tradedate, useraction, financialyear)
 values (:firm, :usr, :job, :to, :status, :job, :type, :client, :family, :exchange, :book, :settlement, :contract, :segment, :format, :to, :trade, :action, :year)
 returning *", Param(":firm", l.FirmNumber ?? User.FirmNumber), Param(":usr", l.UserName ?? User.UserName), Param(":job", l.JobName), Param(":to", l.Recipient),
                Param(":status", l.Status ? "Y" : "N"), Param(":type", l.JobType), Param(":client", l.ClientCode), Param(":family", l.FamilyCode), Param(":exchange", l.ExchangeCode),
                Param(":book", l.BookTypeCode), Param(":settlement", l.SettlementNo), Param(":contract", l.ContractNo), Param(":segment", l.Segment), Param(":format", l.FormatNo),
                Param(":trade", l.TradeDate == DateTime.MinValue ? (object)null : l.TradeDate.Date), Param(":action", l.UserAction), Param(":year", FinYear));
        }

        public byte[] GetFirmDetails(string UserName, string Password, string DataString)
        {
            UseLogin(UserName, Password, DataString);
            // Lists every firm, with no firm filter.
            return Serialize("select firmnumber, firmname, financialyear from multicompany order by 1");
        }

        public string InsertJobMaster(modUser modUser, MailClientParameter MailClientParameter)
        {
            MailClientParameter p = MailClientParameter;
            // This is an upsert keyed on firm, job type and job name, so saving the same job again
            // overwrites its settings, the financial year included, rather than adding a row. With
            // no column list, the values must follow the table's column order.
            ExecuteNonQuery(@"insert into mailjobmaster values (:firm, :year, :name, :type, :sender, :subject, :body, :time, :single, :period, :usr)
 on conflict (firmnumber, jobtype, jobname) do update set financialyear = :year, sender = :sender, subject = :subject, body = :body, jobtime = :time, username = :usr,
 issingle = :single, transreportperiod = :period",
                Param(":firm", p.FirmName ?? modUser.FirmNumber), Param(":year", p.FinancialYear), Param(":name", p.JobName), Param(":type", p.jobType.ToString()),
                Param(":sender", p.SenderAddress), Param(":subject", p.MailSubject), Param(":body", p.MailBody), Param(":time", p.JobTime), Param(":usr", modUser.UserName),
                Param(":single", p.IsSingle), Param(":period", p.TransReportPeriod));
            // The same text comes back whether the row was inserted or updated.
            return "Job saved.";
        }

        public byte[] getJobMaster(string UserName, string Password, string DataString, string FirmNumber, string FinancialYear)
        {
            UseLogin(UserName, Password, DataString);
            // FinancialYear must be numeric text: Convert.ToInt32 throws otherwise and turns null
            // into 0.
            return Serialize("select * from mailjobmaster where firmnumber = :firm and financialyear = :year order by jobname", Param(":firm", FirmNumber), Param(":year", Convert.ToInt32(FinancialYear)));
        }

        public byte[] getJobMasterDetails(string UserName, string Password, string DataString, string JobName, string JobType, string FirmName)
        {
            UseLogin(UserName, Password, DataString);
            return Serialize("select * from mailjobmaster where jobname = :name and jobtype = :type and firmnumber = :firm", Param(":name", JobName), Param(":type", JobType), Param(":firm", FirmName));
        }

        public string deleteJob(modUser modUser, string jobType, string JobName)
        {
            User = modUser;
            // Returns the deleted row count as text, e.g. "0 job(s) deleted." when nothing
            // matched.
            return ExecuteNonQuery("delete from mailjobmaster where firmnumber = :firm and jobtype = :type and jobname = :name", Param(":firm", modUser.FirmNumber),
                Param(":type", jobType), Param(":name", JobName)) + " job(s) deleted.";
        }

        public List<SettementDetails> getSettelmentMaster(string uid, string pass, string datastring, string FirmNumber, string FinancialYear, DateTime currDate)
        {
            UseLogin(uid, pass, datastring);
            // A settlement qualifies when currDate falls within its span and it starts between
            // April 1 of FinancialYear and March 31 of the next year; int.Parse throws on a
            // non-numeric FinancialYear.
            return GetList<SettementDetails>(@"select firmnumber, exchangecode, booktypecode as groupcode, settlementno as vallan from settlementmaster
 where firmnumber = :firm and :d between startdate and enddate and startdate >= make_date(:yr, 4, 1) and startdate < make_date(:yr + 1, 4, 1) order by 2, 3, 4",
                Param(":firm", FirmNumber), Param(":d", currDate.Date), Param(":yr", int.Parse(FinancialYear)));
        }

        public DataTable getClientDetails(string uid, string pass, string datastring, string FirmNumber, string FinancialYear, DateTime currDate, int Vallan, string ExchangeCode, string GroupCode)
        {
            UseLogin(uid, pass, datastring);
            // distinct folds a client's many trades into one row, only trades with a contract
            // number count, and the mail settings are null for clients without a contractmail row.
            return GetDataTable(@"select distinct t.clientcode, t.exchangecode, t.settlementno, m.contractnote, m.contractnotepath, m.marginnote, m.billmemo, m.billing,
 m.iscontractemail, m.isothercontractemail, c.email as emailaddress, m.emailaddress2 from trades t
 join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 left join contractmail m on m.firmnumber = t.firmnumber and m.clientcode = t.clientcode
 where t.firmnumber = :firm and t.financialyear = :yr and t.tradedate = :d and t.settlementno = :st and t.exchangecode = :ex and t.booktypecode = :bt and t.contractno is not null",
                Param(":firm", FirmNumber), Param(":yr", FinancialYear), Param(":d", currDate.Date), Param(":st", Vallan), Param(":ex", ExchangeCode), Param(":bt", GroupCode));
        }

        public DataTable getDetail(string uid, string pass, string datastring, string FirmNumber)
        {
            UseLogin(uid, pass, datastring);
            return GetDataTable("select firmnumber, firmname from multicompany where firmnumber = :firm", Param(":firm", FirmNumber));
        }

        public DataSet getCLientContractDetail(string uid, string pass, string datastring, string FirmNumber, string FinancialYear, string SettlementNo, string ExchangeCode, string GroupCode, int Vallan, DateTime currDate)
        {
            UseLogin(uid, pass, datastring);
            // :st is matched against either the settlement number as text or the client code, so
            // SettlementNo may hold a client code to narrow the result to one client. An empty
            // value is not a wildcard here.
            return GetDataSet(@"select distinct contractno::numeric as contractid, clientcode from trades where firmnumber = :firm and financialyear = :yr and exchangecode = :ex
 and booktypecode = :bt and settlementno = :vallan and tradedate = :d and contractno is not null and :st in (settlementno::text, clientcode) order by 1",
                Param(":firm", FirmNumber), Param(":yr", FinancialYear), Param(":ex", ExchangeCode), Param(":bt", GroupCode), Param(":vallan", Vallan), Param(":d", currDate.Date),
                Param(":st", SettlementNo ?? ""));
        }

        public DataTable getDailyReportUSDetail(string Usrename, string Password, string Datastring, string FirmNumber, string ExchCode, string Egroup, int Settlement, string ClientCode, DateTime date)
        {
            UseLogin(Usrename, Password, Datastring);
            return TradeRows(FirmNumber, ExchCode, Egroup, Settlement, ClientCode, date);
        }

        public DataTable getUsMseXLS(string FirmNumber, string ExchCode, string Egroup, int Settlement, string ClientCode)
        {
            // No UseLogin call is made, and DateTime.MinValue matches trades of any date.
            return TradeRows(FirmNumber, ExchCode, Egroup, Settlement, ClientCode, DateTime.MinValue);
        }

        public string GetETLSchema(string uid, string pass, string datastring, string FirmNumber, string ExchCode, string Egroup, int Settlement, string path)
        {
            UseLogin(uid, pass, datastring);
            // Every client's trades of the settlement for any date are exported, and renaming the
            // table to ETL names the row elements in the XML.
            DataTable rows = TradeRows(FirmNumber, ExchCode, Egroup, Settlement, "", DateTime.MinValue);
            rows.TableName = "ETL";
            System.IO.Directory.CreateDirectory(path);
            // path is joined as text, so it needs a trailing separator; e.g. exchange X and
            // settlement 5 give ETLSchema_X_5.xml inside it.
            string file = path + "ETLSchema_" + ExchCode + "_" + Settlement + ".xml";
            rows.WriteXml(file, XmlWriteMode.WriteSchema);
            return file;
        }

        public DataSet GetFiiParams(string UserName, string Password, string DataString, string FirmNumber, int FinancialYear, string ClientCode, int Format, string Segment)
        {
            UseLogin(UserName, Password, DataString);
            return GetDataSet(@"select buysellseparate, splfmts, exchangewisefile from fiiconfformat where firmnumber = :firm and owncode = :cl and formatno = :fmt and segment = :seg",
                Param(":firm", FirmNumber), Param(":cl", ClientCode), Param(":fmt", Format), Param(":seg", Segment));
        }

        public void GetFiiConfirmation(string UserName, string Password, string Datastring, string FirmNumber, int FinancialYear, int Calender, ReplaceParams replaceparams, DateTime etlDate, out List<string> retstrs, out FiiXls ret, int cmbDuration, List<string> ETlLinklist, string ETLLink, bool Email, bool UserType, bool dateset, List<string> excludeclient, bool exceldata)
        {
            UseLogin(UserName, Password, Datastring);
            retstrs = new List<string>();
            ret = new FiiXls();
            // Calender is the format number; with no matching format, both outs stay empty: no
            // files and a blank FiiXls.
            DataTable format = GetDataTable(@"select * from fiiconfformat where firmnumber = :firm and owncode = :cl and segment = :seg and formatno = :fmt", Param(":firm", FirmNumber), Param(":cl", replaceparams.ClientCode),
                Param(":seg", replaceparams.Segment), Param(":fmt", Calender));
            if (format.Rows.Count == 0)
                return;
            DataRow f = format.Rows[0];
            ret = new FiiXls { EmailID = String(f["emailid"], true), EmailSubject = FiiText(f["emailsubject"], replaceparams), EmailBody = FiiText(f["emailbody"], replaceparams),
                VerticalContract = String(f["verticalcontract"], true) };
            // Groups the day's trades by exchange, contract and side (negative quantity S, else
            // B), summing the absolute quantity and value. Clients come from ETlLinklist or else
            // the one client, an empty ETLLink takes every exchange, and a non-empty excludeclient
            // keeps only the contract numbers it lists.
            DataTable rows = GetDataTable(@"select exchangecode, contractno, case when quantity < 0 then 'S' else 'B' end bs, sum(abs(quantity)) qty, sum(abs(quantity) * rate) amount
 from trades where firmnumber = :firm and tradedate = :d and clientcode = any(string_to_array(:cl, ',')) and :ex in ('', exchangecode)
 and (:nos = '' or contractno::text = any(string_to_array(:nos, ','))) group by 1, 2, 3 order by 1, 2, 3", Param(":firm", FirmNumber), Param(":d", etlDate.Date),
                Param(":cl", string.Join(",", ETlLinklist ?? new List<string> { replaceparams.ClientCode })), Param(":ex", ETLLink ?? ""), Param(":nos", string.Join(",", excludeclient ?? new List<string>())));
            string name = FiiText(f["filename"], replaceparams);
            foreach (DataRow row in rows.Rows)
            {
                // The exchange is added to the name when dateset is true and the side when
                // UserType is true; e.g. conf.csv, exchange X and side B with both set give
                // conf_X_B.csv. Rows with the same name share one file.
                string file = getDownloadPath(System.IO.Path.GetFileNameWithoutExtension(name) + (dateset ? "_" + row[0] : "") + (UserType ? "_" + row[2] : "") + System.IO.Path.GetExtension(name));
                // The first row for a file creates it with the format's content as its opening
                // line, replacing any earlier file of that name; later rows only append.
                if (!retstrs.Contains(file))
                {
                    retstrs.Add(file);
                    System.IO.File.WriteAllText(file, FiiText(f["content"], replaceparams) + Environment.NewLine);
                }
                // Each row is written as its values joined by commas, with no quoting.
                System.IO.File.AppendAllText(file, string.Join(",", row.ItemArray) + Environment.NewLine);
            }
        }

        public string GetNextTradeDate(DateTime date, modUser modUser)
        {
            User = modUser;
            // Searches the next 30 days for the first weekday (ISO day 1 to 5) that is not in
            // holidaymaster; e.g. after a Friday this is the Monday, unless that Monday is a
            // holiday.
            return Convert.ToDateTime(ExecuteScalar(@"select min(d) from generate_series(:d::date + 1, :d::date + 30, interval '1 day') d
 where extract(isodow from d) < 6 and not exists (select 1 from holidaymaster h where h.holidaydate = d::date)", Param(":d", date.Date))).ToString("dd-MM-yyyy");
        }

        public List<string> GetClientFormats(modUser modUser, string ClientCode, string Segment)
        {
            User = modUser;
            var formats = new List<string>();
            // Format numbers come back as strings, in ascending order.
            foreach (DataRow row in GetDataTable("select formatno from fiiconfformat where firmnumber = :firm and owncode = :cl and segment = :seg order by 1",
                Param(":firm", modUser.FirmNumber), Param(":cl", ClientCode), Param(":seg", Segment)).Rows)
                formats.Add(row[0].ToString());
            return formats;
        }

        public List<FiiFormats> GetFamilyFormats(modUser modUser, string FamilyCode)
        {
            User = modUser;
            // owncode is compared here with a family code, so a family's formats are stored under
            // the family's code.
            return GetList<FiiFormats>("select owncode clientcode, formatno::text formats, segment from fiiconfformat where firmnumber = :firm and owncode = :fam order by 3, 2",
                Param(":firm", modUser.FirmNumber), Param(":fam", FamilyCode));
        }

        public List<FiiFormats> GetFiiStatus(modUser modUser, DateTime rptDate)
        {
            User = modUser;
            // Each client, segment, book type and exchange that has a mail logged for the date,
            // listed once.
            return GetList<FiiFormats>(@"select distinct clientcode, segment, booktypecode booktype, exchangecode exchange from emaillog where firmnumber = :firm and tradedate = :d",
                Param(":firm", modUser.FirmNumber), Param(":d", rptDate.Date));
        }

        byte[] Serialize(string sql, params Oracle.ManagedDataAccess.Client.OracleParameter[] binds)
        {
            return Serialization.Server.Serialize(GetDataTable(sql, binds));
        }

        /// <summary>Trades by firm, exchange, book type, settlement (0 all), client ("" all) and date (MinValue: any).</summary>
        DataTable TradeRows(string firm, string exchange, string group, int settlement, string client, DateTime date)
        {
            // Exchange and book type also take an empty or null value as all; :d is still bound
            // when :any is 1 but is then ignored.
            return GetDataTable(@"select clientcode, exchangecode, settlementno, tradedate, scripcode, quantity, rate from trades where firmnumber = :firm and :ex in ('', exchangecode)
 and :bt in ('', booktypecode) and :st in (0, settlementno) and :cl in ('', clientcode) and (:any = 1 or tradedate = :d) order by tradeid",
                Param(":firm", firm), Param(":ex", exchange ?? ""), Param(":bt", group ?? ""), Param(":st", settlement), Param(":cl", client ?? ""),
                Param(":any", date == DateTime.MinValue ? 1 : 0), Param(":d", date.Date));
        }

        /// <summary>The text with each {ReplaceParams member} replaced.</summary>
        static string FiiText(object text, ReplaceParams values)
        {
            string result = String(text, false);
            // Each property value is cast to string, so a property holding a non-string value
            // throws and a null value removes its placeholder; e.g. "{ClientCode}" becomes the
            // ClientCode value.
            foreach (var property in typeof(ReplaceParams).GetProperties())
                result = result.Replace("{" + property.Name + "}", (string)property.GetValue(values));
            return result;
        }
    }
}
