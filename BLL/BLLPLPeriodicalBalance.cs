/*
 * Produces schedule, balance-sheet and profit-and-loss figures from one SQL query built by
 * getSchedule. The two statement methods overwrite the instance fields (name, since, keys, year,
 * types) and then call getSchedule. Nothing resets these fields, so a later call on the same
 * instance keeps the last settings. Filters come from BLLTrialBalance.Where, and each result is
 * also written as an XML file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Balances by account group (grouptype A asset, L liability, I income, E expense); assets' debits positive, the rest's credits.</summary>
    public class BLLPLPeriodicalBalance : bllBase
    {
        /// <summary>
        /// Defaults for the schedule: assets and liabilities sum from inception and other groups
        /// from the start date, and rows are grouped per group and account.
        /// </summary>
        string name = "Schedule", since = "(g.grouptype in ('A', 'L') or l.voucherdate >= :d1)", keys = "1, 2, 3, 4, 5", year = "", types = "'A', 'L', 'I', 'E'";

        public BLLPLPeriodicalBalance(modUser user) : base(user)
        {
        }

        /// <summary>Per group (code, angle 1: name, from main, holding sub) and account: postings up to the end (I, E from the start); with compare 1 those a year back
        /// (of prevYear when given). Also written as XML.</summary>
        public clsZipFile getSchedule(int angle, int session, string main, string sub, DateTime start, DateTime end, string firms, string products, int allBr, string br, int allZn, string zn, int allRg, string rg, int allExch, string exch, int compare, out string xmlFile)
        {
            // :p1 and :p2 are the period moved back one year; :pfy empty means the comparison uses
            // those dates instead of a financial year.
            var b = new List<OracleParameter> { Param(":d1", start.Date), Param(":d2", end.Date), Param(":p1", start.Date.AddYears(-1)), Param(":p2", end.Date.AddYears(-1)),
                Param(":pfy", year ?? ""), Param(":main", main ?? ""), Param(":sub", sub ?? "") };
            // Where adds its own parameters to b and returns the condition that follows the ledger
            // join.
            string where = BLLTrialBalance.Where(b, User?.FirmNumber, 0, firms, "", BLLTrialBalance.All(allExch, exch), products, allBr, br, allZn, zn, allRg, rg);
            // In the balance sheet, income and expense groups collapse to the constants L, PL and
            // Profit and loss, so they sum into one liability row; for other reports the real
            // column is kept.
            Func<string, string, string> h = (pl, col) => name == "BalanceSheet" ? "case when g.grouptype in ('I', 'E') then '" + pl + "' else " + col + " end" : col;
            string g = angle == 1 ? "g.groupname" : "g.groupcode", amount = "sum(l.amount * case when g.grouptype = 'A' then 1 else -1 end) filter (where ";
            // The Replace adds the accountgroup join and relies on BLLTrialBalance.Ledger
            // containing the text "l.clientcode left". main filters groups as a prefix and sub as
            // a substring. previousamount either repeats the date test with :p1 and :p2 or matches
            // financialyear to :pfy. The coalesce to NET and Net profit fills the grand-total row
            // that the profit-and-loss grouping sets produce.
            DataTable rows = GetDataTable("select " + h("L", "g.grouptype") + " grouptype, coalesce(" + h("PL", "g.groupcode") + ", 'NET') groupcode, coalesce(" + h("Profit and loss", "g.groupname") +
                ", 'Net profit') groupname" + (name == "Schedule" ? ", l.clientcode accountcode, a.accountname" : "") + ", coalesce(" + amount + "l.voucherdate <= :d2 and " + since + "), 0) amount" +
                (compare == 1 ? ", coalesce(" + amount + "case when :pfy = '' then l.voucherdate <= :p2 and " + since.Replace(":d1", ":p1") + " else l.financialyear = :pfy end), 0) previousamount" : "") +
                BLLTrialBalance.Ledger.Replace("l.clientcode left", "l.clientcode join accountgroup g on g.firmnumber = a.firmnumber and g.groupcode = a.groupcode left") + where +
                " and g.grouptype in (" + types + ") and " + g + " ilike :main || '%' and " + g + " ilike '%' || :sub || '%' group by " + keys + " order by 1 nulls last, 2", b.ToArray());
            // A copy is written so the XML output does not share the returned table; a failed
            // write gives an empty name.
            xmlFile = WriteReportFile(rows.Copy(), name + ".xml", name + ".xml", null)?.ZipName ?? "";
            return ToZipFile(rows);
        }

        /// <summary>Assets and liabilities, with income less expenses as one liability (PL).</summary>
        public clsZipFile getBalanceSheet(int angle, int session, string main, string sub, DateTime start, DateTime end, string firms, string products, int allBr, string br, int allZn, string zn, int allRg, string rg, int allExch, string exch, int compare, string prevYear, out string xmlFile)
        {
            name = "BalanceSheet";
            // "true" lifts the start-date test, so every group, income and expense included, sums
            // from inception up to the end date.
            since = "true";
            // Groups only by type, code and name, so there are no account columns.
            keys = "1, 2, 3";
            year = prevYear;
            return getSchedule(angle, session, main, sub, start, end, firms, products, allBr, br, allZn, zn, allRg, rg, allExch, exch, compare, out xmlFile);
        }

        /// <summary>Income (positive) and expenses (negative) of the period, and their sum (NET).</summary>
        public clsZipFile getProfitloss(int angle, int session, string main, string sub, DateTime start, DateTime end, string firms, string products, int allBr, string br, int allZn, string zn, int allRg, string rg, int allExch, string exch, int compare, string prevYear, out string xmlFile)
        {
            name = "ProfitLoss";
            since = "l.voucherdate >= :d1";
            types = "'I', 'E'";
            // Per-group rows plus one grand-total row whose null keys become NET and sort last.
            // Example: income credited 1000 shows as 1000, expense debited 400 shows as -400, and
            // NET is 600.
            keys = "grouping sets ((g.grouptype, g.groupcode, g.groupname), ())";
            year = prevYear;
            return getSchedule(angle, session, main, sub, start, end, firms, products, allBr, br, allZn, zn, allRg, rg, allExch, exch, compare, out xmlFile);
        }
    }
}
