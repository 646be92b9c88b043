/*
 * Builds trial-balance reports from the ledger, one balance per account split into debit and
 * credit, filtered by firm, year, exchange, product, branch, zone, region and segment. Where turns
 * the filters into a where clause, and Balances runs the grouped query. Both add binds to the
 * shared list b, and Balances keeps its result in rows. Each screen method adds its own columns,
 * cut-off or binds, while each DosFile method sets select, check or breakup, calls its screen
 * counterpart and then prints rows through File.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Trial balances of the ledger (debits positive), per client or firm account (setupaccounts).</summary>
    public class BLLTrialBalance : bllBase
    {
        /// <summary>
        /// Shared by every call on the instance and never cleared, so Where, Balances and the
        /// public methods all add their binds here, and each report call adds to those of earlier
        /// calls.
        /// </summary>
        readonly List<OracleParameter> b = new List<OracleParameter>();
        /// <summary>
        /// Holds the last result of Balances. File and getCurForthDosFile read it, so it is empty
        /// until a report has run.
        /// </summary>
        DataTable rows;
        /// <summary>
        /// Set only by the DosFile methods before they call getExchangewisedrcr or
        /// getMultiFirmTrial, which pass them to Balances as select and check. Left empty, they
        /// admit clients and firm accounts alike and keep non-zero balances.
        /// </summary>
        string select = "", check = "";
        /// <summary>
        /// Adds the exchange code as a fourth column and grouping, giving one row per account and
        /// exchange.
        /// </summary>
        bool breakup;

        public BLLTrialBalance(modUser user) : base(user)
        {
        }

        /// <summary>Ledger l, client c, account a, exchange e, branch b (else the client's), region r.</summary>
        internal const string Ledger = " from ledger l left join clientmaster c using (firmnumber, clientcode) left join setupaccounts a on a.firmnumber = l.firmnumber and a.accountcode = l.clientcode" +
            " left join exchangemaster e using (exchangecode) left join branchmaster b on b.firmnumber = l.firmnumber and b.branchcode = coalesce(l.branchcode, c.branchcode)" +
            " left join regionmaster r on r.firmnumber = l.firmnumber and r.regioncode = coalesce(b.regioncode, c.regioncode)";

        /// <summary>
        /// An entire of 1 gives the empty string, which Where treats as no filter on that list; any
        /// other value keeps the list as given.
        /// </summary>
        internal static string All(int entire, string list)
        {
            return entire == 1 ? "" : list;
        }

        /// <summary>Ledger's where-clause: firms (all with ignoreFirm 1, else those listed, else the user's), year, the lists (empty: all).</summary>
        internal static string Where(List<OracleParameter> binds, string userFirm, int ignoreFirm, string firms, string year, string exchanges, string products, int allBr, string br,
            int allZn, string zn, int allRg, string rg, string segments = "")
        {
            // Paired by index with values: firm, exchange, product as text, branch (the posting's,
            // else the client's), zone, region and segment.
            string[] columns = { "l.firmnumber", "l.exchangecode", "l.productcode::text", "coalesce(l.branchcode, c.branchcode)", "r.zonecode", "coalesce(b.regioncode, c.regioncode)", "e.segment" };
            firms = bllRelRiskFact.Codes(firms);
            // With ignoreFirm 1 the firm filter is empty, so all firms are read; otherwise the
            // listed firms, or the user's firm when none are listed.
            string[] values = { ignoreFirm == 1 ? "" : firms == "" ? userFirm : firms, exchanges, products, All(allBr, br), All(allZn, zn), All(allRg, rg), segments };
            // Each value is bound as :f0 to :f6 after passing through bllRelRiskFact.Codes.
            binds.AddRange(values.Select((v, i) => Param(":f" + i, bllRelRiskFact.Codes(v))));
            binds.Add(Param(":py", (year ?? "").Trim()));
            // Each pair adds a clause that an empty value switches off, so a bound value X1,X2
            // gives l.exchangecode = any of X1 and X2. The text starts with where, so callers
            // append their own conditions with and.
            return " where (:py = '' or l.financialyear = :py)" + string.Concat(values.Select((v, i) => " and (:f" + i + " = '' or " + columns[i] + " = any(string_to_array(:f" + i + ", ',')))"));
        }

        /// <summary>Per account (code, angle 1: name, from main, holding sub): the balance of postings from..to (to only, noStart 1) that upTo admits. select C/G: clients/firm accounts;
        /// check D/C: debits/credits, Z: zeros too; noSub: no sub-brokers' clients; club: firm accounts on a line; latest margin shown (incMargin), taken off (clubMargin).</summary>
        clsZipFile Balances(string where, string cols, string upTo, DateTime from, DateTime to, int noStart, int angle, string main, string sub, string select, string check,
            int noSub = 0, string clients = "", bool join = false, int club = 0, int clubMargin = 0, int incMargin = 0)
        {
            // The name is the client's, else 'Other accounts' when clubbing or the firm account's
            // name, else empty. Angle 1 matches main and sub against that name, otherwise against
            // the code. The margin is wrapped in max so the grouped query takes one value per
            // account group.
            string name = "coalesce(c.clientname, " + (club == 1 ? "'Other accounts'" : "a.accountname") + ", '')", filter = angle == 1 ? name : "l.clientcode", margin = "max(coalesce(m.marginamount, 0))";
            // Select and check are trimmed and upper-cased first. noStart 1 drops the from bound,
            // so balances run from the first posting up to upTo. :sel C keeps clients only and G
            // firm accounts only. :bal D keeps debit balances, C credit ones, Z all including
            // zero, and anything else non-zero ones.
            b.AddRange(new[] { Param(":d1", from.Date), Param(":d2", to.Date), Param(":nostart", noStart == 1), Param(":main", main ?? ""), Param(":sub", sub ?? ""), Param(":sel", (select ?? "").Trim().ToUpper()),
                Param(":bal", (check ?? "").Trim().ToUpper()), Param(":nosub", noSub == 1), Param(":clients", bllRelRiskFact.Codes(clients)) });
            // Debit and credit split the balance: 250 gives debit 250 and credit 0, and -80 gives
            // 0 and 80. join lists the firm numbers and groups one row per account across firms,
            // and club gathers every non-client account under OTHERS. The margin subquery keeps
            // one latest row per client on or before the end date, so ledger rows are not
            // repeated. main is a case-insensitive prefix and sub a substring. Rows sort by firm,
            // then name with angle 1, else code.
            rows = GetDataTable("select t.*, greatest(balance, 0) debit, greatest(-balance, 0) credit from (select " + (join ? "string_agg(distinct l.firmnumber, ',')" : "l.firmnumber") + " firmnumber, " +
                (club == 1 ? "coalesce(c.clientcode, 'OTHERS')" : "l.clientcode") + " accountcode, " + name + " accountname" + (breakup ? ", l.exchangecode" : "") + cols +
                ", sum(l.amount)" + (clubMargin == 1 ? " - " + margin : "") + " balance, " + (incMargin == 1 ? margin : "0") + " margin" + Ledger +
                " left join (select distinct on (firmnumber, clientcode) * from clientmargin where margindate <= :d2 order by firmnumber, clientcode, margindate desc) m on m.firmnumber = l.firmnumber and m.clientcode = l.clientcode" +
                where + " and l.voucherdate <= " + upTo + " and (:nostart or l.voucherdate >= :d1) and (:sel not in ('C', 'G') or (c.clientname is not null) = (:sel = 'C'))" +
                " and not (:nosub and l.clientcode in (select clientcode from subbrokvariation s where s.firmnumber = l.firmnumber)) and (:clients = '' or l.clientcode = any(string_to_array(:clients, ',')))" +
                " and " + filter + " ilike :main || '%' and " + filter + " ilike '%' || :sub || '%' group by " + (join ? "2, 3" : "1, 2, 3") + (breakup ? ", 4" : "") +
                ") t where case :bal when 'D' then balance > 0 when 'C' then balance < 0 when 'Z' then true else balance <> 0 end order by 1, " + (angle == 1 ? "3" : "2"), b.ToArray());
            // rows stays on the instance, so File can print this same result after the return.
            return ToZipFile(rows);
        }

        /// <summary>
        /// PrintFile gets format 2 for XML and 1 for anything else, and the output type it reports
        /// back is not used.
        /// </summary>
        clsZipFile File(string fileName, string type, string name, string companyName = null, int copies = 1)
        {
            string outputType;
            return PrintFile(rows, fileName, (type ?? "").Trim().ToUpper() == "XML" ? 2 : 1, name, null, out outputType, companyName, copies);
        }

        /// <summary>
        /// Only CSV or XML, in any case, replaces the packed result with a file printed from rows,
        /// named after the report with the upper-cased extension: "csv" gives
        /// ExchangewiseBalance.CSV.
        /// </summary>
        clsZipFile Output(clsZipFile packed, string output, string name)
        {
            output = (output ?? "").Trim().ToUpper();
            return output == "CSV" || output == "XML" ? File(name + "." + output, output, name) : packed;
        }

        /// <summary>Products offered on the screen OptionType or on all.</summary>
        public clsZipFile getTrialBalanceDetails(string OptionType)
        {
            // Products with no option type are offered on every screen.
            return ToZipFile(GetDataTable("select productcode, productname from productmaster where optiontype is null or optiontype = :opt order by 1", Param(":opt", OptionType ?? "")));
        }

        public clsZipFile getFinancialsummary(DateTime start, DateTime end, int noFirm, int angle, int session, string backend, string alias, string main, string sub, int noStart, int noExch, string exch, int allBr, string br, string firms, int allZn, string zn, int allRg, string rg, string company, string report, string balance, string optType, int clubOthers, int clubMargin, string prevYear, int noSubBrok, int summary, int incMargin)
        {
            // There is no product filter here, and the exchange list is dropped when noExch is 1.
            // prevYear becomes the financial-year filter.
            return Balances(Where(b, User?.FirmNumber, noFirm, firms, prevYear, All(noExch, exch), "", allBr, br, allZn, zn, allRg, rg), "", ":d2", start, end, noStart, angle, main, sub, report, balance,
                noSubBrok, "", false, clubOthers, clubMargin, incMargin);
        }

        /// <summary>breakupFlag 1 or Y: a row an exchange.</summary>
        public clsZipFile getDosFile(DateTime start, DateTime end, int noFirm, int angle, int session, string backend, string alias, string main, string sub, int noStart, int noExch, string exch, int allBr, string br, string firms, int allZn, string zn, int allRg, string rg, string products, string file, int copies, string company, string report, string balance, bool setupDate, bool setupTime, string reportNo, string breakupFlag, string type, string prevYear)
        {
            // Only a first character of '1' or upper-case 'Y' sets breakup. The appended space
            // keeps an empty or null flag from failing the index and reads as no breakup.
            breakup = "1Y".Contains((breakupFlag + " ")[0]);
            // The returned zip is discarded, since only rows is needed for printing.
            Balances(Where(b, User?.FirmNumber, noFirm, firms, prevYear, All(noExch, exch), products, allBr, br, allZn, zn, allRg, rg), "", ":d2", start, end, noStart, angle, main, sub, report, balance);
            return File(file, type, "TrialBalance", company, copies);
        }

        /// <summary>Cash-segment (CM) postings taken up to the cash bill date, F&amp;O ones up to the F&amp;O bill date.</summary>
        public clsZipFile getFinforsummary(DateTime start, DateTime end, int noFirm, int angle, int session, string backend, string alias, string main, string sub, int allExch, string exch, int allBr, string br, string firms, int allZn, string zn, int allRg, string rg, DateTime cashBill, DateTime foBill, string company, string report, string balance, string optType)
        {
            // :cash and :fo must be in b before Balances runs the query whose cut-off expression
            // names them.
            b.AddRange(new[] { Param(":cash", cashBill.Date), Param(":fo", foBill.Date) });
            // The cut-off depends on the posting's exchange segment: CM postings count up to the
            // cash bill date, FO ones up to the F&O bill date, and others up to end. No year
            // filter applies. The cash and fo columns split the balance by segment.
            return Balances(Where(b, User?.FirmNumber, noFirm, firms, "", All(allExch, exch), "", allBr, br, allZn, zn, allRg, rg),
                ", coalesce(sum(l.amount) filter (where e.segment = 'CM'), 0) cash, coalesce(sum(l.amount) filter (where e.segment = 'FO'), 0) fo", "case e.segment when 'CM' then :cash when 'FO' then :fo else :d2 end",
                start, end, 0, angle, main, sub, report, balance);
        }

        public clsZipFile getFinsummaryDosFile(DateTime start, DateTime end, int noFirm, int angle, int session, string backend, string alias, string main, string sub, int allExch, string exch, int allBr, string br, string firms, int allZn, string zn, int allRg, string rg, DateTime cashBill, DateTime foBill, string company, string report, string balance, string reportNo, string type, string file, int copies, bool setupDate, bool setupTime, string optType)
        {
            // Runs on this instance, so its rows are the ones File prints.
            getFinforsummary(start, end, noFirm, angle, 0, "", "", main, sub, allExch, exch, allBr, br, firms, allZn, zn, allRg, rg, cashBill, foBill, "", report, balance, "");
            return File(file, type, "FinanceSummary", company, copies);
        }

        /// <summary>Dues up to the last date (without holidays: the working day on or before it) and after it.</summary>
        public clsZipFile getcurrentandfuturedrcr(DateTime start, DateTime end, int noFirm, int angle, int session, string backend, string alias, string main, string sub, DateTime last, int noExch, string segments, string firms, string products, int allZn, string zn, int allRg, string rg, int allBr, string br, int allExch, string exch, string report, string balance, int holidays, string prevYear)
        {
            // Unless holidays is 1, last moves to the latest weekday not in holidaymaster among
            // the sixteen days ending on last. A last that falls on a Sunday becomes the Friday
            // before, when that Friday is not a holiday.
            if (holidays != 1)
                last = Convert.ToDateTime(ExecuteScalar("select max(d)::date from generate_series(:last::date - 15, :last::date, '1 day') d where extract(isodow from d) < 6 " +
                    "and d::date not in (select holidaydate from holidaymaster)", Param(":last", last.Date)));
            // Bound once and used by both dues columns.
            b.Add(Param(":last", last.Date));
            // Either exchange flag at 1 makes the bitwise or equal 1, which drops the exchange
            // filter. currentdues sums postings up to last, and futuredues those after it up to
            // end.
            return Balances(Where(b, User?.FirmNumber, noFirm, firms, prevYear, All(noExch | allExch, exch), products, allBr, br,
                allZn, zn, allRg, rg, segments), ", coalesce(sum(l.amount) filter (where l.voucherdate <= :last), 0) currentdues," +
                " coalesce(sum(l.amount) filter (where l.voucherdate > :last), 0) futuredues", ":d2", start, end, 0, angle, main, sub, report, balance);
        }

        public clsZipFile getCurForthDosFile(DateTime start, DateTime end, int noFirm, int angle, int session, string backend, string alias, string main, string sub, DateTime last, int noExch, string segments, string firms, string products, int allZn, string zn, int allRg, string rg, int allBr, string br, int allExch, string exch, string file, int copies, string company, string report, string balance, bool setupDate, bool setupTime, string reportNo, string type, string statusOrder, int holidays, string prevYear)
        {
            getcurrentandfuturedrcr(start, end, noFirm, angle, 0, "", "", main, sub, last, noExch, segments, firms,
                products, allZn, zn, allRg, rg, allBr, br, allExch, exch, report, balance, holidays, prevYear);
            // A statusOrder naming a result column in any case, such as FutureDues, re-sorts rows
            // by that column descending; any other value keeps the query's order.
            string order = (statusOrder ?? "").Trim().ToLower();
            if (rows.Columns.Contains(order))
                rows = new DataView(rows, "", "[" + order + "] desc", DataViewRowState.CurrentRows).ToTable();
            return File(file, type, "CurrentFutureDues", company, copies);
        }

        public clsZipFile getExchangewisedrcr(DateTime start, DateTime end, int noFirm, int angle, int session, string backend, string clients, string firms, string products, string ex1, string ex2, string ex3, string ex4, string ex5, string ex6, int allZn, string zn, int allRg, string rg, int allBr, string br, int noSubBrok, string output, string prevYear, bool webService)
        {
            // Blank and repeated exchange codes are dropped, keeping first-seen order, so at most
            // six exchange columns follow.
            string[] named = new[] { ex1, ex2, ex3, ex4, ex5, ex6 }.Select(x => (x ?? "").Trim()).Where(x => x != "").Distinct().ToArray();
            // With no exchange named the joined list is empty, which Where treats as all
            // exchanges.
            string where = Where(b, User?.FirmNumber, noFirm, firms, prevYear, string.Join(",", named), products, allBr, br, allZn, zn, allRg, rg);
            // One bind per named exchange, :x0 upward, matching the column filters built next.
            b.AddRange(named.Select((x, i) => Param(":x" + i, x)));
            // Each named exchange gets a column x0, x1 and so on that sums only its postings. main
            // and sub are empty, so no code or name filter applies, and select and check come from
            // the fields.
            Balances(where, string.Concat(named.Select((x, i) => ", coalesce(sum(l.amount) filter (where l.exchangecode = :x" + i + "), 0) x" + i)), ":d2", start, end, 0, angle,
                "", "", select, check, noSubBrok, clients);
            // Renames x0 to the first named code and so on, so an exchange code that would not
            // work as an SQL alias still heads its column.
            for (int i = 0; i < named.Length; i++)
                rows.Columns["x" + i].ColumnName = named[i];
            // With webService the rows go through SmsList instead of ToZipFile, and Output can
            // still replace either with a CSV or XML file.
            return Output(webService ? SmsList(rows) : ToZipFile(rows), output, "ExchangewiseBalance");
        }

        public clsZipFile getExchangewisedrcrDosFile(DateTime start, DateTime end, int noFirm, int angle, int session, string backend, string clients, string firms, string products, string ex1, string ex2, string ex3, string ex4, string ex5, string ex6, int allZn, string zn, int allRg, string rg, int allBr, string br, string file, int copies, string company, string report, string balance, bool setupDate, bool setupTime, string reportNo, string breakupFlag, string type, int noSubBrok, string prevYear)
        {
            // getExchangewisedrcr takes no report or balance argument, so they travel through the
            // fields and must be set before the call.
            select = report;
            check = balance;
            breakup = "1Y".Contains((breakupFlag + " ")[0]);
            // An empty output stops Output from writing a file itself, and File prints rows below.
            getExchangewisedrcr(start, end, noFirm, angle, 0, "", clients, firms, products, ex1, ex2, ex3, ex4, ex5, ex6, allZn, zn, allRg, rg, allBr, br, noSubBrok, "", prevYear, false);
            return File(file, type, "ExchangewiseBalance", company, copies);
        }

        /// <summary>One balance an account across the firms listed (all with none); zeros too unless nonZero 1 or a side is checked.</summary>
        public clsZipFile getMultiFirmTrial(int session, DateTime start, DateTime end, int angle, string alias, string backend, string having, int nonZero, string main, string sub, string products, string firms, int allZn, string zn, int allRg, string rg, int allBr, string br, string output, string balance, string prevYear)
        {
            // The side and nonZero choose check. D or C pass as given, nonZero 1 with any other
            // side reaches Balances' non-zero case, and otherwise Z keeps zero balances too.
            string side = (balance ?? "").Trim().ToUpper();
            // Firms that come out empty from Codes set ignoreFirm to 1, so every firm is read.
            // join gives one row per account with its firms listed.
            return Output(Balances(Where(b, User?.FirmNumber, bllRelRiskFact.Codes(firms) == "" ? 1 : 0, firms, prevYear, "", products, allBr, br, allZn, zn,
                allRg, rg), "", ":d2", start, end, 0, angle, main, sub, select, side == "D" || side == "C" || nonZero == 1 ? side : "Z", 0, "", true), output, "MultiFirmTrial");
        }

        public clsZipFile getMultiFirmDosFile(int session, DateTime start, DateTime end, int angle, string alias, string backend, string having, int nonZero, string main, string sub, string products, string firms, int allZn, string zn, int allRg, string rg, int allBr, string br, string file, int copies, string company, string report, string balance, bool setupDate, bool setupTime, string reportNo, string breakupFlag, string type, string prevYear)
        {
            // Only report travels through a field here, since balance is passed directly.
            select = report;
            breakup = "1Y".Contains((breakupFlag + " ")[0]);
            // An empty output means no file is written in that call, and rows is then printed by
            // File.
            getMultiFirmTrial(0, start, end, angle, "", "", "", nonZero, main, sub, products, firms, allZn, zn, allRg, rg, allBr, br, "", balance, prevYear);
            return File(file, type, "MultiFirmTrial", company, copies);
        }
    }
}
