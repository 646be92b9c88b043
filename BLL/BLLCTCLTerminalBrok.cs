/*
 * Reports on trading terminals and on client turnover, and updates the status of payment requests.
 * Trades and Turnover are shared pieces: Trades appends its binds to the caller's list and returns
 * the FROM/WHERE text. Turnover reads the :stk bind that Trades adds, so Trades has to fill the
 * list before a query using Turnover runs. The IT turnover table feeds both a screen report and a
 * printed file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class BLLCTCLTerminalBrok : bllBase
    {
        public BLLCTCLTerminalBrok(modUser user) : base(user)
        {
        }

        /// <summary>FROM/WHERE over trades t of the period, firms (comma list; the user's when none), branches and products (comma lists; none: all).
        /// Also binds :stk for Turnover: with inclStrike 1 an option's turnover adds its strike price (strikeprice) to the rate.</summary>
        internal static string Trades(List<OracleParameter> b, string userFirm, string firms, DateTime from, DateTime to, string branches, string products, int inclStrike)
        {
            // An empty firm list falls back to the user's firm, and a null user firm becomes an
            // empty string.
            string f = bllRelRiskFact.Codes(firms);
            b.AddRange(new[] { Param(":firms", f == "" ? userFirm ?? "" : f), Param(":d1", from.Date), Param(":d2", to.Date), Param(":brs", bllRelRiskFact.Codes(branches)),
                Param(":prs", bllRelRiskFact.Codes(products)), Param(":stk", inclStrike) });
            // An empty branch or product list turns that filter off. The left join keeps trades of
            // clients that are missing from the client master.
            return " from trades t left join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode where t.tradedate between :d1 and :d2 " +
                "and t.firmnumber = any(string_to_array(:firms, ',')) and (:brs = '' or t.branchcode = any(string_to_array(:brs, ','))) " +
                "and (:prs = '' or t.productcode = any(string_to_array(:prs, ','))) ";
        }

        /// <summary>
        /// With :stk 1, each trade's rate gains the latest strike price dated on or before the
        /// trade date, or 0 when there is none. For example, 100 units at rate 5 with strike 200
        /// add 20500 instead of 500.
        /// </summary>
        internal const string Turnover = "round(sum(abs(t.quantity) * (t.rate + case when :stk = 1 then coalesce((select s.strikeprice from strikeprice s where s.firmnumber = t.firmnumber " +
            "and s.scripcode = t.scripcode and s.transdate <= t.tradedate order by s.transdate desc limit 1), 0) else 0 end)), 2)";

        /// <summary>Per trading terminal: trades, clients, turnover and brokerage.</summary>
        public clsZipFile getCtclMaster(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            var b = new List<OracleParameter>();
            string from = Trades(b, User?.FirmNumber, tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);
            // The terminal-master join is inserted by replacing " where " in the shared text,
            // which contains it once. Trades with no terminal code group under an empty code.
            return ToZipFile(GetDataTable("select t.firmnumber, coalesce(t.terminalcode, '') terminalcode, max(m.terminalname) terminalname, count(*) trades, count(distinct t.clientcode) clients, " +
                Turnover + " turnover, sum(t.brokerage) brokerage" + from.Replace(" where ", " left join terminalmaster m on m.firmnumber = t.firmnumber and m.terminalcode = t.terminalcode where ") +
                "group by 1, 2 order by 1, 2", b.ToArray()));
        }

        /// <summary>The report's choices: products traded by the firms of the product filter (all products when none) and branches of the branch filter's firms (the user's when none).</summary>
        public clsZipFile getMasterDetails(string lcProductFirmFilter, string lcBranchFirmFilter)
        {
            string branchFirms = bllRelRiskFact.Codes(lcBranchFirmFilter);
            // Product codes are compared as text. An empty product-firm filter lists every
            // product, while an empty branch-firm filter falls back to the user's firm.
            return ToZipFile(GetDataTable("select 'PRODUCT' kind, p.productcode::text code, p.productname codename from productmaster p where :pf = '' or exists (select 1 from trades t " +
                "where t.productcode = p.productcode::text and t.firmnumber = any(string_to_array(:pf, ','))) union all select 'BRANCH', branchcode, branchname from branchmaster " +
                "where firmnumber = any(string_to_array(:bf, ',')) order by 1, 2", Param(":pf", bllRelRiskFact.Codes(lcProductFirmFilter)),
                Param(":bf", branchFirms == "" ? User?.FirmNumber ?? "" : branchFirms)));
        }

        /// <summary>Per client and segment: buys, sells, turnover and brokerage of the period, of the products offered on the option type (productmaster.optiontype; none: all).</summary>
        System.Data.DataTable ITTurnover(DateTime from, DateTime to, string optionType)
        {
            // buyvalue sums the positive quantities and sellvalue negates the sum of the negative
            // ones, so both come out positive, and turnover adds both sides. A trade whose product
            // has no master row or no option type passes any option filter.
            return GetDataTable("select t.clientcode, max(c.clientname) clientname, max(c.pan) pan, t.segment, round(coalesce(sum(t.quantity * t.rate) filter (where t.quantity > 0), 0), 2) buyvalue, " +
                "round(coalesce(-sum(t.quantity * t.rate) filter (where t.quantity < 0), 0), 2) sellvalue, round(sum(abs(t.quantity) * t.rate), 2) turnover, sum(t.brokerage) brokerage " +
                "from trades t left join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode left join productmaster p on p.productcode::text = t.productcode " +
                "where t.firmnumber = :firm and t.tradedate between :d1 and :d2 and (:opt = '' or p.optiontype is null or p.optiontype = :opt) group by 1, 4 order by 1, 4",
                Param(":firm", User?.FirmNumber), Param(":d1", from.Date), Param(":d2", to.Date), Param(":opt", (optionType ?? "").Trim()));
        }

        public clsZipFile getITTurnoverReport(DateTime tdStartdate, DateTime tdEnddate, string tcOptionType)
        {
            return ToZipFile(ITTurnover(tdStartdate, tdEnddate, tcOptionType));
        }

        public clsZipFile DosITTurnover(DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tnCopies, string tcFilename, string tcOptionType, string tcReportOutput, out string p_OutputType)
        {
            // The same table goes to PrintFile under the report name ITTurnover, with the
            // requested file type and copy count.
            return PrintFile(ITTurnover(tdStartdate, tdEnddate, tcOptionType), tcFilename, tnFileType, "ITTurnover", null, out p_OutputType, null, tnCopies);
        }

        public clsZipFile getChangePymtReqStatus(DateTime tdStartdate, DateTime tdEnddate)
        {
            // The end date counts in full: any request before midnight after tdEnddate is
            // included.
            return ToZipFile(new bllPaymentDetail(User).Requests("r.requestdate >= :d1 and r.requestdate < :d2 + interval '1 day'", Param(":d1", tdStartdate.Date), Param(":d2", tdEnddate.Date)));
        }

        /// <summary>p_Str: a line a request, "requestid|status" (P pending, I in process, A processed). Saves nothing when a line is wrong: p_Error names it.</summary>
        public string SaveChangePymtReqStatus(string p_Str, ref string p_Error)
        {
            // Blank lines are dropped and fields are trimmed. Every line is checked before any
            // update runs, so one bad line saves nothing.
            var lines = (p_Str ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split('|').Select(v => v.Trim()).ToArray()).ToList();
            for (int i = 0; i < lines.Count; i++)
            {
                string[] f = lines[i];
                if (f.Length < 2 || !int.TryParse(f[0], out int id) || f[1].Length == 0 || "PIA".IndexOf(char.ToUpperInvariant(f[1][0])) < 0
                    || ExecuteScalar("select 1 from paymentrequest where requestid = :id and firmnumber = :firm", Param(":id", id), Param(":firm", User?.FirmNumber)) == null)
                {
                    p_Error = "Line " + (i + 1) + " is wrong: " + string.Join("|", f);
                    return "";
                }
            }
            // processdate is set to now for status A and set to null for any other status. An id
            // that appears on several lines is updated once per line.
            int saved = lines.Sum(f => ExecuteNonQuery("update paymentrequest set status = :st, processdate = case when :st = 'A' then now() end where requestid = :id and firmnumber = :firm",
                Param(":st", f[1].Substring(0, 1).ToUpperInvariant()), Param(":id", int.Parse(f[0])), Param(":firm", User?.FirmNumber)));
            return saved + " payment request(s) changed";
        }
    }
}
