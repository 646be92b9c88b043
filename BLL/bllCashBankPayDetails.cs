/*
 * Enters, edits and reads cash, bank and journal vouchers in the ledger table, one signed amount a
 * row with debits positive. CashBankProcedure and JournalProcedure parse Details with Lines and
 * Amount into rows (account, amount, narration, cash/bank flag). They hand these rows to Post,
 * which numbers a new voucher or replaces an old one's rows; bllCashBankRegi also posts through
 * Post. The remaining methods read ledger, clientmaster and setupaccounts for edit screens,
 * balances and cheque numbers, returning extra values as '|'-joined out strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Cash, bank and journal vouchers: ledger rows under one voucher number. Details hold one line a row, fields split at '|'.</summary>
    public class bllCashBankPayDetails : bllBase
    {
        public bllCashBankPayDetails(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Blank text counts as 0. Anything else is parsed with the invariant culture, so "12.50"
        /// gives 12.50 whatever the server's locale, and text that is not a number throws.
        /// </summary>
        static decimal Amount(string text)
        {
            return string.IsNullOrWhiteSpace(text) ? 0 : decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Dates come out as yyyy-MM-dd and everything else in invariant form; DBNull gives an
        /// empty string.
        /// </summary>
        static string Text(object value)
        {
            return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd") : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        static List<string[]> Lines(string details)
        {
            // Splits on CR and LF, dropping blank lines, then splits each line at '|'. Callers
            // read fields by position, so a line with fewer fields than they index throws.
            return (details ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split('|')).ToList();
        }

        /// <summary>Posts rows (account, amount, narration, cash/bank row) as one voucher, new (type and next entry id) or replacing voucherNo's rows.</summary>
        /// <summary>Writes the voucher's rows (account, amount, narration, cash/bank row); the cash/bank row takes its account's bank (setupaccounts) as bankcode.</summary>
        internal string Post(string voucherNo, string type, DateTime date, List<Tuple<string, decimal, string, bool>> rows, string chequeNo, string series, string branch, string invoiceNo, string exchange = null)
        {
            // A blank number makes a new voucher: the type followed by one more than the highest
            // entryid in the whole ledger. For example, type BP with highest entryid 41 gives
            // BP42. A given number is an edit, so the firm's existing rows under it are deleted
            // first and the rows below replace them.
            if (string.IsNullOrWhiteSpace(voucherNo))
                voucherNo = type + ExecuteScalar("select coalesce(max(entryid), 0) + 1 from ledger");
            else
                ExecuteNonQuery("delete from ledger where firmnumber = :firm and voucherno = :no", Param(":firm", User.FirmNumber), Param(":no", voucherNo));
            // Optional fields go in as DBNull when null. bankcode is set only on the cash/bank
            // row: it takes the lowest bankcode setupaccounts holds for that account, or the
            // account code itself when there is none. Other rows get null.
            foreach (var row in rows)
                ExecuteNonQuery("insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, amount, narration, cashbank, chequeno, seriescode, branchcode, invoiceno, enteredby, exchangecode, bankcode) " +
                    "values (:firm, :year, :no, :type, :vdate, :code, :amount, :narration, :cashbank, :cheque, :series, :branch, :invoice, :usr, :exch, case when :cashbank then " +
                    "coalesce((select min(bankcode) from setupaccounts where firmnumber = :firm and accountcode = :code), :code) end)",
                    Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear), Param(":no", voucherNo), Param(":type", type), Param(":vdate", date.Date),
                    Param(":code", row.Item1.Trim()), Param(":amount", row.Item2), Param(":narration", row.Item3), Param(":cashbank", row.Item4),
                    Param(":cheque", (object)chequeNo ?? DBNull.Value), Param(":series", (object)series ?? DBNull.Value),
                    Param(":branch", (object)branch ?? DBNull.Value), Param(":invoice", (object)invoiceNo ?? DBNull.Value), Param(":usr", User.UserName), Param(":exch", (object)exchange ?? DBNull.Value));
            return voucherNo;
        }

        /// <summary>Details lines "account|amount|narration" are debited (payments, type ending in P) or credited; the cash/bank account takes the total.</summary>
        public string CashBankProcedure(CashBankParam vCashBankParam, string exchange = null)
        {
            CashBankParam v = vCashBankParam;
            // Payment types (ending in P, any case) keep line amounts positive as debits; any
            // other type makes them credits.
            int sign = (v.VoucherType ?? "").EndsWith("P", StringComparison.OrdinalIgnoreCase) ? 1 : -1;
            var rows = Lines(v.Details).Select(f => Tuple.Create(f[0], sign * Amount(f[1]), f.Length > 2 ? f[2] : v.Narration, false)).ToList();
            // The cash/bank row takes minus the lines' total, so the voucher nets to zero. A
            // payment with lines of 100 and 50 adds a cash/bank row of -150.
            rows.Add(Tuple.Create(v.CashBankCode, -rows.Sum(r => r.Item2), v.Narration, true));
            // Cheque number 0 is stored as no cheque.
            string voucherNo = Post(v.VoucherNo, v.VoucherType, v.VoucherDate, rows, v.ChequeNo == 0 ? null : v.ChequeNo.ToString(), v.SeriesCode, v.BranchCode, null, exchange);
            return "Voucher " + voucherNo + " saved";
        }

        /// <summary>Posts the journal's Details lines "account|debit|credit|narration" when its debits equal its credits.</summary>
        public string JournalProcedure(JournalParam vJournalParam, string series = null)
        {
            // Each line's amount is debit minus credit, so "A|100|0" gives +100 and "B|0|100"
            // gives -100. A line without a fourth field takes the journal's narration.
            var rows = Lines(vJournalParam.Details).Select(f => Tuple.Create(f[0], Amount(f[1]) - Amount(f[2]), f.Length > 3 ? f[3] : vJournalParam.Narration, false)).ToList();
            decimal debits = rows.Where(r => r.Item2 > 0).Sum(r => r.Item2), credits = -rows.Where(r => r.Item2 < 0).Sum(r => r.Item2);
            // An unbalanced journal, or one whose debits are zero, is refused with a message and
            // nothing is written. With the two lines above, debits and credits are both 100 and
            // the journal posts.
            if (debits != credits || debits == 0)
                return "Debits " + debits + " and credits " + credits + " differ: journal not saved";
            return "Voucher " + Post(vJournalParam.VoucherNo, "JV", vJournalParam.VoucherDate, rows, null, series, null, vJournalParam.InvoiceNo) + " saved";
        }

        /// <summary>The client's ledger: debits, credits and balance.</summary>
        public clsZipFile Personalbalance(string vClientCode)
        {
            // greatest and least split each signed amount into debit and credit. The left join
            // keeps ledger rows of a code missing from clientmaster, with a null name. A code
            // without ledger rows returns no row.
            return ToZipFile(GetDataTable("select l.clientcode, max(c.clientname) as clientname, sum(greatest(l.amount, 0)) as debit, -sum(least(l.amount, 0)) as credit, sum(l.amount) as balance " +
                "from ledger l left join clientmaster c on c.firmnumber = l.firmnumber and c.clientcode = l.clientcode where l.firmnumber = :firm and l.clientcode = :code group by l.clientcode",
                Param(":firm", User.FirmNumber), Param(":code", vClientCode ?? "")));
        }

        /// <summary>A voucher line's account (client or firm account): its name, lcCode, AccBankDet (default bank "bank|account|IFSC") and,
        /// with ApplyGST 1, GSTDet ("state|GSTIN|IGST", CGST+SGST in ServiceSate); else p_msg.</summary>
        public string fnVoucherClientValidate(string p_str, ref string p_msg, out string lcCode, out string AccBankDet, out string GSTDet, bool VouIncFirst, string Mode, int ApplyGST, string ServiceSate)
        {
            // Only the text before the first '|' is the code.
            string code = (p_str ?? "").Split('|')[0].Trim();
            // Looks the code up among active clients and the firm's accounts, where accounts carry
            // a null state. The joins add the default bank account and the state's GSTIN, and only
            // the first row found is used.
            DataTable found = GetDataTable("select a.code, a.name, a.state, b.bankcode, b.accountno, b.ifsccode, g.gstin from (" +
                "select clientcode as code, clientname as name, state from clientmaster where firmnumber = :firm and clientcode = :code and active " +
                "union all select accountcode, accountname, null from setupaccounts where firmnumber = :firm and accountcode = :code) a " +
                "left join clientbankaccount b on b.firmnumber = :firm and b.clientcode = a.code and b.isdefault " +
                "left join stategstaccount g on g.firmnumber = :firm and g.statecode = a.state", Param(":firm", User.FirmNumber), Param(":code", code));
            // The out values are cleared first, so the not-found return leaves them empty.
            lcCode = AccBankDet = GSTDet = "";
            if (found.Rows.Count == 0)
            {
                p_msg = "Account code " + code + " does not exist";
                return "";
            }
            DataRow row = found.Rows[0];
            lcCode = Text(row["code"]);
            AccBankDet = row.IsNull("bankcode") ? "" : string.Join("|", row["bankcode"], row["accountno"], row["ifsccode"]);
            if (ApplyGST == 1)
                GSTDet = string.Join("|", row["state"], row["gstin"], Text(row["state"]) == (ServiceSate ?? "") ? "CGST+SGST" : "IGST");
            p_msg = "";
            return Text(row["name"]);
        }

        /// <summary>The voucher's lines (tcFilter: one account's); vCBDetail "type|date|cash/bank account|series|cheque|branch",
        /// ContraDetail "cash/bank account|amount paid", CheckerMaker who entered it.</summary>
        public clsZipFile getCashBankEdit(string vVoucherNO, string Mode, string tcFinyear, out string vCBDetail, out string ContraDetail, out string CheckerMaker, string tcFilter)
        {
            // The cash/bank row is always fetched, even when tcFilter picks one account, because
            // the header and contra details come from it. An empty year means any year.
            DataTable rows = GetDataTable("select clientcode, amount, narration, cashbank, vouchertype, voucherdate, seriescode, chequeno, branchcode, enteredby from ledger " +
                "where firmnumber = :firm and voucherno = :no and (:year = '' or financialyear = :year) and (cashbank or :filter = '' or clientcode = :filter) order by entryid",
                Param(":firm", User.FirmNumber), Param(":no", vVoucherNO ?? ""), Param(":year", tcFinyear ?? ""), Param(":filter", tcFilter ?? ""));
            DataRow bank = rows.Select("cashbank = true").FirstOrDefault();
            vCBDetail = bank == null ? "" : string.Join("|", new[] { "vouchertype", "voucherdate", "clientcode", "seriescode", "chequeno", "branchcode" }.Select(c => Text(bank[c])));
            // The cash/bank row holds minus the amount paid, so negating it gives the paid figure:
            // -150 shows as 150.
            ContraDetail = bank == null ? "" : Text(bank["clientcode"]) + "|" + Text(-(decimal)bank["amount"]);
            // The maker is read from the first row by entryid.
            CheckerMaker = rows.Rows.Count == 0 ? "" : Text(rows.Rows[0]["enteredby"]);
            // The cash/bank row is removed so the grid holds only the voucher's other lines.
            if (bank != null)
                rows.Rows.Remove(bank);
            return ToZipFile(rows);
        }

        /// <summary>The account vOpt: vCBDetail "account|name|bank|account no", its balance, AllowSplJv (setup parameter 1), the user's branch.</summary>
        public clsZipFile getCashBankPayDetails(string vOpt, string Mode, out string vCBDetail, out bool AllowSplJv, out string BankBalance, out string DefBranch)
        {
            DataTable account = GetDataTable("select a.accountcode, a.accountname, a.bankcode, a.bankaccountno from setupaccounts a where a.firmnumber = :firm and a.accountcode = :code",
                Param(":firm", User.FirmNumber), Param(":code", vOpt ?? ""));
            vCBDetail = account.Rows.Count == 0 ? "" : string.Join("|", new[] { "accountcode", "accountname", "bankcode", "bankaccountno" }.Select(c => Text(account.Rows[0][c])));
            // Only a stored value of exactly "1" for the firm and year allows it; a missing
            // parameter reads as false.
            AllowSplJv = Convert.ToString(ExecuteScalar("select parametervalue from setupparameters where firmnumber = :firm and financialyear = :year and parametername = 'AllowSplJv'",
                Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear ?? ""))) == "1";
            // showCash sums all of the account's ledger rows, across every year.
            BankBalance = Text(showCash(vOpt));
            DefBranch = User.BranchID ?? "";
            return ToZipFile(account);
        }

        /// <summary>The journal's lines by voucher number, or by invoice number when given; vJVDetail "voucher|date|invoice|total debit".</summary>
        public clsZipFile getJournalEdit(string vVoucherNO, string Mode, string InvoiceNo, string tcFinyear, out string vJVDetail)
        {
            // A non-empty InvoiceNo replaces the voucher number as the key, so every JV row of
            // that invoice is returned.
            DataTable rows = GetDataTable("select voucherno, voucherdate, invoiceno, clientcode, greatest(amount, 0) as debit, -least(amount, 0) as credit, narration from ledger " +
                "where firmnumber = :firm and vouchertype = 'JV' and (:year = '' or financialyear = :year) and (case when :invoice = '' then voucherno = :no else invoiceno = :invoice end) order by entryid",
                Param(":firm", User.FirmNumber), Param(":year", tcFinyear ?? ""), Param(":no", vVoucherNO ?? ""), Param(":invoice", InvoiceNo ?? ""));
            // The header is taken from the first row, and the total counts debits alone; in a
            // balanced journal it equals the credits.
            vJVDetail = rows.Rows.Count == 0 ? "" : string.Join("|", Text(rows.Rows[0]["voucherno"]), Text(rows.Rows[0]["voucherdate"]), Text(rows.Rows[0]["invoiceno"]),
                Text(rows.Rows.Cast<DataRow>().Sum(r => (decimal)r["debit"])));
            return ToZipFile(rows);
        }

        /// <summary>The cheque number last used in the account's series (0 when none); returns "DR" or "CR", its side.</summary>
        public string getLastChqNoWithDRCR(string AccountCode, string SeriesCode, out long LastChqNo, out string ErrorMsg)
        {
            // Picks the latest row by entryid that has a cheque in the series. A positive amount
            // is DR; zero or negative is CR.
            DataTable last = GetDataTable("select chequeno, case when amount > 0 then 'DR' else 'CR' end as drcr from ledger where firmnumber = :firm and clientcode = :code " +
                "and seriescode = :series and chequeno is not null order by entryid desc limit 1", Param(":firm", User.FirmNumber), Param(":code", AccountCode ?? ""), Param(":series", SeriesCode ?? ""));
            LastChqNo = last.Rows.Count == 0 ? 0 : Convert.ToInt64(last.Rows[0]["chequeno"]);
            ErrorMsg = last.Rows.Count == 0 ? "No cheque of series " + SeriesCode + " on " + AccountCode : "";
            return last.Rows.Count == 0 ? "" : Text(last.Rows[0]["drcr"]);
        }

        /// <summary>A cash or bank account's ledger balance (debit positive).</summary>
        public double showCash(string tcCashbankcode)
        {
            // coalesce makes an account without rows read 0 rather than null.
            return Convert.ToDouble(ExecuteScalar("select coalesce(sum(amount), 0) from ledger where firmnumber = :firm and clientcode = :code",
                Param(":firm", User.FirmNumber), Param(":code", tcCashbankcode ?? "")));
        }

        /// <summary>The exchange's file, lines settlement|date|R (receipt) or P (payment)|amount, as the bank's lines.</summary>
        public clsZipFile Exchangerecpayconversion(string tcRecpayfile, string tcExchangeOperation, string tcBankcode, string tcBankname)
        {
            // The columns are untyped, so every value stays a string.
            var rows = new DataTable("Table");
            foreach (string column in "bankcode,bankname,settlementno,valuedate,type,amount,narration".Split(','))
                rows.Columns.Add(column);
            // Each line needs at least four fields. A third field starting with R, in any case, is
            // a receipt; anything else is a payment.
            foreach (string[] l in ReadUpload(tcRecpayfile))
                rows.Rows.Add(tcBankcode, tcBankname, l[0].Trim(), l[1].Trim(), l[2].Trim().ToUpper().StartsWith("R") ? "Receipt" : "Payment", l[3].Trim(), tcExchangeOperation + " settlement " + l[0].Trim());
            return WriteReportFile(rows, "RecPay_" + tcBankcode + ".csv", "RecPay.csv", null);
        }
    }
}
