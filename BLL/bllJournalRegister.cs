/*
 * Builds the journal voucher register and budget views for the login's firm.
 * getJournalvoucherRefresh fills the rows field, and getDosReportJournalvoucher calls it first and
 * then prints those same rows. Filters are built with BLLTrialBalance helpers that add bind values
 * to a shared list. Budgets are uploaded per month and shown beside the month's ledger postings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllJournalRegister : bllBase
    {
        /// <summary>
        /// Holds the last register query's result. It stays null until getJournalvoucherRefresh
        /// runs on this instance.
        /// </summary>
        DataTable rows;

        public bllJournalRegister(modUser user) : base(user)
        {
        }

        public clsZipFile getJournalRegister(string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType);
            // An empty prefix lists every JV series.
            return getJVSeries("");
        }

        /// <summary>The JV series (voucherseries) whose code starts with main.</summary>
        public clsZipFile getJVSeries(string main)
        {
            // The code filter is a case-insensitive prefix match, so "A" finds series "A1" and
            // "ab2", and an empty prefix matches all.
            return ToZipFile(GetDataTable("select bankcode seriescode, prefix, startno, endno from voucherseries where firmnumber = :firm and vouchertype = 'JV' and bankcode ilike :main || '%' order by 1", Param(":firm", User?.FirmNumber), Param(":main", main ?? "")));
        }

        /// <summary>JV lines of the series listed in sub (all when blank); exchanges and branches filtered when particular (1).</summary>
        public clsZipFile getJournalvoucherRefresh(string sub, int noStart, int noFirm, DateTime start, DateTime end, int oneExch, string exch, int oneBr, string br, int specialJv, int allZn, string zn, int allRg, string rg, string firms, string prevYear)
        {
            // With noStart equal to 1, the start date is ignored and every JV up to the end date
            // is listed. Codes(sub) turns the series selection into a comma list, and an empty
            // list means all series.
            var b = new List<OracleParameter> { Param(":d1", start.Date), Param(":d2", end.Date), Param(":nostart", noStart == 1), Param(":series", bllRelRiskFact.Codes(sub)) };
            // The "one" switches are flipped into "all" switches, so oneExch = 1 passes 0, which
            // limits the rows to the named exchanges. Where appends its own bind values to b, so b
            // must be complete before the query runs.
            string where = BLLTrialBalance.Where(b, User?.FirmNumber, noFirm, firms, prevYear, BLLTrialBalance.All(1 - oneExch, exch), "", 1 - oneBr, br, allZn, zn, allRg, rg);
            // Signed amounts are split into two columns: 150 gives debit 150 and credit 0, and -40
            // gives debit 0 and credit 40. Lines come in voucher order, with entryid keeping each
            // voucher's lines in the order they were posted.
            rows = GetDataTable("select l.voucherno, l.voucherdate, l.seriescode, l.clientcode accountcode, coalesce(c.clientname, a.accountname) accountname, greatest(l.amount, 0) debit, " +
                "greatest(-l.amount, 0) credit, l.narration, l.exchangecode, l.branchcode" + BLLTrialBalance.Ledger + where + " and l.vouchertype = 'JV' and l.voucherdate <= :d2 and (:nostart or l.voucherdate >= :d1) " +
                "and (:series = '' or l.seriescode = any(string_to_array(:series, ','))) order by l.voucherdate, l.voucherno, l.entryid", b.ToArray());
            return ToZipFile(rows);
        }

        public clsZipFile getDosReportJournalvoucher(string sub, int noStart, int noFirm, DateTime start, DateTime end, int oneExch, string exch, int oneBr, string br, int specialJv, int allZn, string zn, int allRg, string rg, string firms, int reportOutput, int fileType, int copies, string firmName, string file, string prevYear, out string outputType)
        {
            // Must run first, because PrintFile reads the rows field this call fills.
            getJournalvoucherRefresh(sub, noStart, noFirm, start, end, oneExch, exch, oneBr, br, specialJv, allZn, zn, allRg, rg, firms, prevYear);
            return PrintFile(rows, file, fileType, "JournalRegister", null, out outputType, firmName, copies);
        }

        public byte[] GetVoucherSignature(string vVoucherNO)
        {
            // Gives null when there is no signature row or the value is not a byte array.
            return ExecuteScalar("select signature from vouchersignature where firmnumber = :firm and voucherno = :no", Param(":firm", User?.FirmNumber), Param(":no", vVoucherNO ?? "")) as byte[];
        }

        /// <summary>The budgets of the months and accounts asked, beside the month's postings.</summary>
        public clsZipFile getBudgetDetails(ModTurnoverSC p)
        {
            // The ledger join is a left join, so a budget month with no postings shows 0 actual.
            // The start date is cut back to its month's first day, so a mid-month start still
            // takes in that month. AngleSelection 1 sorts by account name, and anything else sorts
            // by code.
            return ToZipFile(GetDataTable("select g.accountcode, coalesce(c.clientname, a.accountname) accountname, g.budgetmonth, g.amount budget, coalesce(sum(l.amount), 0) actual " +
                "from budget g left join setupaccounts a using (firmnumber, accountcode) left join clientmaster c on c.firmnumber = g.firmnumber and c.clientcode = g.accountcode left join ledger l on " +
                "l.firmnumber = g.firmnumber and l.clientcode = g.accountcode and date_trunc('month', l.voucherdate) = g.budgetmonth and :ex in ('', l.exchangecode) where g.firmnumber = :firm " +
                "and g.budgetmonth between date_trunc('month', :d1::date) and :d2 and (:acc = '' or g.accountcode = any(string_to_array(:acc, ','))) group by 1, 2, 3, 4 order by " +
                (p.AngleSelection == 1 ? "2" : "1") + ", 3", Param(":ex", (p.ExchangeCode ?? "").Trim()), Param(":firm", User?.FirmNumber), Param(":d1", p.StartDate), Param(":d2", p.EndDate.Date),
                Param(":acc", bllRelRiskFact.Codes(p.ClientFilter))));
        }

        /// <summary>Lines "account|amount|...": an amount a month from the start month (a date, or a month of the financial year); overwrites with inapplybudget 1.</summary>
        public string SaveBudget(string tcFilename, int inapplybudget, string icstartmonth)
        {
            // The financial year's first four characters are read as its starting calendar year.
            // The login's year is used when there is one, and getCurFinYear otherwise.
            int month, year = int.Parse((User?.FinancialYear ?? getCurFinYear()).Substring(0, 4));
            // A month number falls in the financial year: with starting year 2023, month 5 gives
            // May 2023, and month 2 gives February 2024. Any other text is parsed as an
            // invariant-culture date.
            DateTime start = int.TryParse(icstartmonth, out month) ? new DateTime(month < 4 ? year + 1 : year, month, 1) : DateTime.Parse(icstartmonth, CultureInfo.InvariantCulture);
            // Snaps a parsed date to the first day of its month.
            start = start.AddDays(1 - start.Day);
            int saved = 0;
            // Field i after the account goes to the start month plus i - 1, and blank fields are
            // skipped. With inapplybudget other than 1, the conflict update's WHERE is false, so
            // existing months are kept and not counted in saved. A non-numeric amount throws.
            foreach (string[] f in ReadUpload(tcFilename))
                for (int i = 1; i < f.Length; i++)
                    saved += f[i].Trim() == "" ? 0 : ExecuteNonQuery("insert into budget values (:firm, :acc, :mon, :amt) on conflict (firmnumber, accountcode, budgetmonth) do update set amount = :amt where :apply",
                        Param(":firm", User?.FirmNumber), Param(":acc", f[0].Trim()), Param(":mon", start.AddMonths(i - 1)), Param(":amt", decimal.Parse(f[i], CultureInfo.InvariantCulture)), Param(":apply", inapplybudget == 1));
            return saved + " budget figure(s) saved";
        }
    }
}
