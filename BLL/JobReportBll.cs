/*
 * Reads trade, contract, statement and mail-job data for the mail jobs and marks contracts as
 * sent. Each method that queries first logs in, either through UseLogin with the passed user name,
 * password and data string or by setting User from a modUser, and then runs one parameterized
 * query. Contract lists for all clients and for FII clients share the single query in Contracts,
 * which its fii flag switches. The period overload of getStatement takes its start date from
 * GetNewFromDate and passes it to the full overload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class JobReportBll : bllBase
    {
        /// <summary>
        /// Starts with no user; every querying method supplies one before it runs SQL.
        /// </summary>
        public JobReportBll() : base(null)
        {
        }

        public List<Contract> getContract(string UserName, string Password, string DataString, string FirmNumber, DateTime rptDate, int FinancialYear)
        {
            // fii 0 makes the query's last filter true for every row, so type, code and segment
            // are ignored and no format is joined.
            return Contracts(UserName, Password, DataString, FirmNumber, rptDate, FinancialYear, 0, "", "", "");
        }

        public List<Contract> getContractFii(string UserName, string Password, string DataString, string FirmNumber, DateTime rptDate, int FinancialYear, string FilterType, string Code, string segment)
        {
            // fii 1 keeps only institution clients, filters by segment and code, and joins the FII
            // formats, so a contract can return once per format.
            return Contracts(UserName, Password, DataString, FirmNumber, rptDate, FinancialYear, 1, FilterType, Code, segment);
        }

        public void updateContract(modUser modUser, string Exchange, string GroupCode, int SettlementNumber, string ClientCode, DateTime rptDate, int ContractNo)
        {
            User = modUser;
            // The match includes the trade date, so the same contract number on another day is
            // left unmarked.
            ExecuteNonQuery(@"update trades set contractsent = true where firmnumber = :firm and exchangecode = :ex and booktypecode = :bt and settlementno = :st
 and clientcode = :cl and tradedate = :d and contractno = :no", Param(":firm", modUser.FirmNumber), Param(":ex", Exchange), Param(":bt", GroupCode), Param(":st", SettlementNumber),
                Param(":cl", ClientCode), Param(":d", rptDate.Date), Param(":no", ContractNo));
        }

        public DateTime getLastTrade(DateTime rptDate, string UserName, string Password, string DataString, string FirmNumber)
        {
            UseLogin(UserName, Password, DataString);
            // max over no rows gives a single null value, which the next line maps to
            // DateTime.MinValue.
            object last = ExecuteScalar("select max(tradedate) from trades where firmnumber = :firm and tradedate <= :d", Param(":firm", FirmNumber), Param(":d", rptDate.Date));
            return last == DBNull.Value || last == null ? DateTime.MinValue : Convert.ToDateTime(last);
        }

        public DataSet UkUSReportInitialData(string UserName, string Password, string DataString, string FirmNumber, DateTime rptDate)
        {
            UseLogin(UserName, Password, DataString);
            // Lists each of the firm's report groups that has at least one trade on the date, one
            // row per group code, with the largest email id among that group's rows.
            return GetDataSet(@"select g.exchangegrpcode, max(g.emailid) as emailid from ukusreportgroup g where g.firmnumber = :firm
 and exists (select 1 from trades t where t.firmnumber = g.firmnumber and t.exchangecode = g.exchangecode and t.tradedate = :d) group by 1 order by 1",
                Param(":firm", FirmNumber), Param(":d", rptDate.Date));
        }

        public DataTable getUkUsReport(string UserName, string Password, string DataString, string FirmNumber, string ExchangeGroup, string Settlement, DateTime? rptDate = null)
        {
            UseLogin(UserName, Password, DataString);
            // An empty :st matches any settlement, and a null date matches any trade date through
            // coalesce; e.g. a null Settlement and a null rptDate return every trade of the group.
            return GetDataTable(@"select t.clientcode, c.clientname, coalesce(c.city, '') as location, t.exchangecode, t.scripcode, t.quantity, t.rate
 from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 join ukusreportgroup g on g.firmnumber = t.firmnumber and g.exchangecode = t.exchangecode
 where t.firmnumber = :firm and g.exchangegrpcode = :grp and :st in ('', t.settlementno::text) and t.tradedate = coalesce(cast(:d as date), t.tradedate) order by t.tradeid",
                Param(":firm", FirmNumber), Param(":grp", ExchangeGroup), Param(":st", Settlement ?? ""), Param(":d", rptDate?.Date));
        }

        public DataTable getOrderreport(string UserName, string Password, string DataString, string FirmNumber, string Operator, DateTime? stDate)
        {
            UseLogin(UserName, Password, DataString);
            // The left join keeps orders whose client is absent from clientmaster, with a null
            // name; an empty or null Operator matches every operator.
            return GetDataTable(@"select o.orderno, o.clientcode, c.clientname as name, o.scripcode, o.buysell, o.quantity, o.rate from offlineorder o
 left join clientmaster c on c.firmnumber = o.firmnumber and c.clientcode = o.clientcode
 where o.firmnumber = :firm and o.orderdate = coalesce(cast(:d as date), o.orderdate) and :op in ('', o.operator) order by o.orderno, o.lineno",
                Param(":firm", FirmNumber), Param(":d", stDate?.Date), Param(":op", Operator ?? ""));
        }

        /// <summary>The firm's clients (ClientCode, or all when empty) with ledger postings of the financial year between the dates,
        /// with their statement addresses; a client without a family is its own family.</summary>
        public List<MonthlyTransectionDetail> getStatement(modUser modUser, DateTime ToDate, string ClientCode, int FinancialYear, DateTime FromDate)
        {
            User = modUser;
            // The year is passed as a range text, so a year Y is matched against ledger rows of
            // financialyear "Y-(Y+1)"; ordering by familycode keeps a family's clients together.
            List<MonthlyTransectionDetail> rows = GetList<MonthlyTransectionDetail>(@"select c.clientcode, c.clientname, c.clientcode keyclientid,
 coalesce(c.familycode, c.clientcode) familycode, coalesce(c.email, '') clientemail, coalesce(c.ccemail, '') clientcc, coalesce(c.bccemail, '') clientbcc,
 coalesce(f.email, '') famemail from clientmaster c left join familymaster f on f.firmnumber = c.firmnumber and f.familycode = c.familycode
 where c.firmnumber = :firm and :client in ('', c.clientcode) and exists (select 1 from ledger l where l.firmnumber = c.firmnumber
 and l.clientcode = c.clientcode and l.financialyear = :fy and l.voucherdate between :fromdt and :todt) order by familycode, 1",
                Param(":firm", User.FirmNumber), Param(":client", ClientCode ?? ""), Param(":fy", FinancialYear + "-" + (FinancialYear + 1)),
                Param(":fromdt", FromDate.Date), Param(":todt", ToDate.Date));
            // Copies each row's flat columns into a ClientDetail, changing the list in place
            // before returning it.
            rows.ForEach(r => r.ClientDetails = new ClientDetail { CLientCode = r.ClientCode, Clientname = r.ClientName, FamilyCode = r.FamilyCode,
                ClientEmail = r.ClientEmail, ClientCC = r.ClientCC, ClientBCC = r.ClientBCC, FamEmail = r.FamEmail });
            return rows;
        }

        /// <summary>The firm's mail jobs of the year by name and type (either blank: all), as the job runner takes them; a statement job's period ends today.</summary>
        public List<MailClientParameter> chkJob(string UserName, string Password, string DataString, string jobName, string jobtype, string FirmNumber, int FinancialYear)
        {
            UseLogin(UserName, Password, DataString);
            DataTable jobs = GetDataTable(@"select * from mailjobmaster where firmnumber = :firm and financialyear = :year and :name in ('', jobname) and :type in ('', jobtype) order by jobname",
                Param(":firm", FirmNumber), Param(":year", FinancialYear), Param(":name", jobName ?? ""), Param(":type", jobtype ?? ""));
            // Enum.Parse throws when a jobtype text is not a JobType name, and the direct casts
            // throw on null firm, job name, year or issingle.
            return jobs.Rows.Cast<DataRow>().Select(r => new MailClientParameter
            {
                FirmName = (string)r["firmnumber"], FinancialYear = (int)r["financialyear"], JobName = (string)r["jobname"], jobType = (JobType)Enum.Parse(typeof(JobType), (string)r["jobtype"]),
                SenderAddress = String(r["sender"], false), MailSubject = String(r["subject"], false), MailBody = String(r["body"], false), JobTime = String(r["jobtime"], false),
                IsSingle = (bool)r["issingle"], TransReportPeriod = String(r["transreportperiod"], false), TransReportDate = DateTime.Today
            }).ToList();
        }

        /// <summary>The first day of the period (Monthly, Quarterly, HalfYearly, Yearly; else a month) that ends on date.</summary>
        public DateTime GetNewFromDate(DateTime date, string period)
        {
            // Only the first letter counts, case-insensitively: Q gives 3 months, H 6, Y 12, and
            // anything else, null included, gives 1.
            int months = (period ?? "").StartsWith("Q", StringComparison.OrdinalIgnoreCase) ? 3 : (period ?? "").StartsWith("H", StringComparison.OrdinalIgnoreCase) ? 6
                : (period ?? "").StartsWith("Y", StringComparison.OrdinalIgnoreCase) ? 12 : 1;
            // The start is the same day-of-month that many months back, plus one day; e.g. a
            // day-15 date with a monthly period starts on day 16 of the month before. AddMonths
            // clamps to a shorter month's last day.
            return date.Date.AddMonths(-months).AddDays(1);
        }

        /// <summary>Every client's statement rows of the period ending on ToDate.</summary>
        public List<MonthlyTransectionDetail> getStatement(modUser modUser, DateTime ToDate, string Period, int FinancialYear)
        {
            // An empty client code selects every client.
            return getStatement(modUser, ToDate, "", FinancialYear, GetNewFromDate(ToDate, Period));
        }

        /// <summary>The day's contracts with mail settings; fii 1: FII clients' by segment and code (type Family: family code), a row a format.</summary>
        List<Contract> Contracts(string userName, string password, string dataString, string firm, DateTime date, int year, int fii, string type, string code, string segment)
        {
            UseLogin(userName, password, dataString);
            // The inner select sums abs(quantity) * rate per client, exchange, book type,
            // settlement, contract, segment and date, so each contract is one row before the
            // joins. Only trades that have a contract number and whose financial year text starts
            // with the given year count.
            List<Contract> list = GetList<Contract>(@"select t.clientcode, t.clientcode contractclientcode, c.clientname, c.clientname contractclientname, c.familycode,
 c.familycode contractfamcode, f.familyname, f.familyname contractfamname, coalesce(f.email, '') familyemailid, f.email famemail, coalesce(c.email, '') clientemailid,
 c.email clientemail, coalesce(c.ccemail, '') clientemailcc, c.ccemail clientcc, coalesce(c.bccemail, '') clientemailbcc, c.bccemail clientbcc, coalesce(m.scbemail, '') scbemailid,
 m.mailsubject clientmailsubject, m.mailbody clientmailbody, m.mailsubject familymailsubject, m.mailbody familymailbody, dc.countrycode cclientdomicilecountry,
 df.countrycode cfamilydomicilecountry, m.optout opt_out, m.clientukus, m.scbukus, m.familyukus, t.firmnumber, t.exchangecode exchange, t.booktypecode booktype,
 t.booktypecode groupcode, t.settlementno::text settlementnumber, t.contractno::text contractno, t.contractno::text contractnumber, t.segment segmentfii, t.tradedate contractdate,
 t.amount contractamount, x.formatno::text formats
 from (select firmnumber, clientcode, exchangecode, booktypecode, settlementno, contractno, segment, tradedate, sum(abs(quantity) * rate) amount from trades
 where firmnumber = :firm and tradedate = :d and left(financialyear, 4) = :yr and contractno is not null group by 1, 2, 3, 4, 5, 6, 7, 8) t
 join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode left join familymaster f on f.firmnumber = c.firmnumber and f.familycode = c.familycode
 left join contractmail m on m.firmnumber = t.firmnumber and m.clientcode = t.clientcode
 left join domicilecountry dc on dc.firmnumber = t.firmnumber and left(dc.financialyear, 4) = :yr and not dc.isfamily and dc.code = t.clientcode
 left join domicilecountry df on df.firmnumber = t.firmnumber and left(df.financialyear, 4) = :yr and df.isfamily and df.code = c.familycode
 left join fiiconfformat x on :fii = 1 and x.firmnumber = t.firmnumber and x.owncode = t.clientcode and x.segment = t.segment
 where :fii = 0 or c.isinstitution and :seg in ('', t.segment) and :code in ('', case when upper(:type) = 'FAMILY' then c.familycode else t.clientcode end)
 order by t.clientcode, t.contractno", Param(":firm", firm), Param(":d", date.Date), Param(":yr", year.ToString()), Param(":fii", fii), Param(":type", type ?? ""),
                Param(":code", code ?? ""), Param(":seg", segment ?? ""));
            // Wraps the flat UkUs flags into Permissions objects for the client, SCB and family
            // recipients.
            foreach (Contract c in list)
            {
                c.Client = new Permissions { UkUs = c.ClientUkUs };
                c.SCB = new Permissions { UkUs = c.ScbUkUs };
                c.Family = new Permissions { UkUs = c.FamilyUkUs };
            }
            return list;
        }
    }
}
