/*
 * Builds cash/bank registers and summaries from the ledger, and posts selected grid rows as
 * vouchers. Register is the shared query: the report methods here and the checker/maker and
 * logged-voucher screens call it with their own filters and a where condition pasted into its SQL.
 * NextVoucher numbers a voucher from the series picked. Finish sets narration, reconciliation and
 * product on a batch and writes its file; processing here and in bllCashBankLOGreg calls
 * NextVoucher once per voucher, then Finish once per batch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllCashBankRegi : bllBase
    {
        public bllCashBankRegi(modUser user) : base(user)
        {
        }

        /// <summary>The account's rows (no account: all cash/bank rows) in the dates, receipts (debits), payments (credits), each voucher's other accounts and a
        /// balance running from opening; side R or P keeps receipts or payments; where (fixed) takes or leaves makers' logged vouchers. With a unit (day, month), totals a unit.</summary>
        internal DataTable Register(string account, DateTime start, DateTime end, int particularExchange, string exchange, int entireBranch, string branches, int entireZone, string zones,
            int entireRegion, string regions, string unit = null, string year = "", int product = 0, double opening = 0, string side = "", string type = "", string where = "not l.makerpending", bool allFirms = false)
        {
            // A filter is sent as empty, meaning no filter, when its entire flag is 1; otherwise
            // its keys are sent.
            Func<int, string, string> list = (entire, filter) => entire == 1 ? "" : bllTransactionDeletion.Keys(filter);
            // Without a unit each kept row is listed; with one (day or month), rows are grouped by
            // date_trunc period. account lists the other accounts of the voucher, comma-joined.
            // The window sum runs after the where clause, so balance builds from opening over kept
            // rows only: opening 1000, a receipt of 200 and then a payment of 50 give 1200 and
            // 1150. An empty account keeps only cash/bank rows. Side R keeps positive amounts and
            // P the rest. Zones are reached through the branch's region, and where is joined in as
            // SQL text using alias l.
            return GetDataTable((unit == null ? "select * " : "select date_trunc(:unit, voucherdate)::date as period, sum(receipt) as receipt, sum(payment) as payment, sum(receipt - payment) as net ") +
                @"from (select l.voucherdate, l.voucherno, l.vouchertype, l.chequeno, (select string_agg(o.clientcode, ',') from ledger o where o.firmnumber = l.firmnumber
 and o.voucherno = l.voucherno and o.entryid <> l.entryid) as account, l.narration, greatest(l.amount, 0) as receipt, greatest(-l.amount, 0) as payment,
 :opening + sum(l.amount) over (order by l.voucherdate, l.voucherno, l.entryid) as balance, l.clientcode as cashbankcode, l.enteredby, l.checkedby, l.entryid
 from ledger l left join branchmaster b on b.firmnumber = l.firmnumber and b.branchcode = l.branchcode left join regionmaster r on r.firmnumber = b.firmnumber and r.regioncode = b.regioncode
 where :firm in ('', l.firmnumber) and (l.clientcode = :account or :account = '' and l.cashbank) and l.voucherdate between :start and :end and (:particular = 0 or l.exchangecode = :ex)
 and (:branches = '' or l.branchcode = any(string_to_array(:branches, ','))) and (:zones = '' or r.zonecode = any(string_to_array(:zones, ',')))
 and (:regions = '' or b.regioncode = any(string_to_array(:regions, ','))) and (:year = '' or l.financialyear = :year) and (:product = '' or l.productcode::text = :product)
 and (:side = '' or (l.amount > 0) = (:side = 'R')) and (:type = '' or l.vouchertype = :type) and " + where + ") r " + (unit == null ? "order by voucherdate, voucherno, entryid" : "group by 1 order by 1"),
                Param(":firm", allFirms ? "" : User.FirmNumber), Param(":account", account ?? ""), Param(":start", start.Date), Param(":end", end.Date), Param(":particular", particularExchange),
                Param(":ex", exchange ?? ""), Param(":branches", list(entireBranch, branches)), Param(":zones", list(entireZone, zones)), Param(":regions", list(entireRegion, regions)), Param(":unit", unit ?? ""),
                Param(":year", year ?? ""), Param(":product", product == 0 ? "" : product.ToString()), Param(":opening", (decimal)opening), Param(":side", side ?? ""), Param(":type", type ?? ""));
        }

        /// <summary>The cash/bank accounts with their balance of the year (all when empty), by name (angle 1) or code.</summary>
        internal DataTable Accounts(int angle, string year)
        {
            // The year filter sits in the join, so an account with a bank code but no rows that
            // year still shows, with balance 0. An account without a bank code shows only when it
            // has cash/bank rows. Angle 1 orders by name, anything else by code.
            return GetDataTable("select a.accountcode, a.accountname, a.bankcode, a.bankaccountno, coalesce(sum(l.amount), 0) as balance from setupaccounts a left join ledger l on l.firmnumber = a.firmnumber " +
                "and l.clientcode = a.accountcode and l.cashbank and (:year = '' or l.financialyear = :year) where a.firmnumber = :firm and (a.bankcode is not null or l.entryid is not null) " +
                "group by 1, 2, 3, 4 order by " + (angle == 1 ? "2" : "1"), Param(":firm", User.FirmNumber), Param(":year", year ?? ""));
        }

        /// <summary>The next number in the series picked for a receipt (type ending in R) or payment (P), at least its start; BR or BP when none is.</summary>
        internal string NextVoucher(List<getSeriesmaster> picked, bool receipt, out string type, out string series)
        {
            // Takes the first series whose type ends in R for a receipt or P for a payment. When
            // none does, the first picked series is used anyway; with none picked, an empty series
            // is used.
            getSeriesmaster s = (picked ?? new List<getSeriesmaster>()).OrderBy(x => (x.VoucherType ?? "").EndsWith(receipt ? "R" : "P") ? 0 : 1).FirstOrDefault() ?? new getSeriesmaster();
            // An empty type falls back to BR or BP, and an empty series code falls back to the
            // type.
            type = string.IsNullOrWhiteSpace(s.VoucherType) ? (receipt ? "BR" : "BP") : s.VoucherType.Trim();
            series = string.IsNullOrWhiteSpace(s.SeriesCode) ? type : s.SeriesCode.Trim();
            // Strips the series prefix from the firm's numbers that start with it, keeps their
            // digits and adds one to the highest, but never goes below the series' start. Series
            // BR with BR7 and BR12 gives BR13; with start 100 it gives BR100. The number is
            // appended without padding.
            return series + ExecuteScalar(@"select greatest(:start - 1, coalesce(max(nullif(regexp_replace(substr(voucherno, length(:s) + 1), '\D', '', 'g'), '')::int), 0)) + 1
 from ledger where firmnumber = :firm and voucherno like :s || '%'", Param(":start", s.StartNo), Param(":s", series), Param(":firm", User.FirmNumber));
        }

        /// <summary>The vouchers posted take the narration lines (enterNarration 1), the bank reconciled (reco 1) and the product; file names their file.</summary>
        internal string Finish(List<string> nos, int reco, int enterNarration, string[] lines, string product, string name, out string file)
        {
            int code;
            // With enterNarration 1, each row of the vouchers takes the non-blank narration lines,
            // trimmed and joined by spaces. With reco 1, the cash/bank rows become reconciled and
            // cleared on their voucher date; rows already reconciled stay so. A product that is
            // not a non-zero integer is passed as null and leaves productcode as it was.
            ExecuteNonQuery("update ledger set narration = case when :enter = 1 then :narration else narration end, reconciled = reconciled or (:reco = 1 and cashbank), " +
                "clearancedate = case when :reco = 1 and cashbank then voucherdate else clearancedate end, productcode = coalesce(:product, productcode) where firmnumber = :firm and voucherno = any(:nos)",
                Param(":enter", enterNarration), Param(":narration", string.Join(" ", lines.Where(n => !string.IsNullOrWhiteSpace(n)).Select(n => n.Trim()))), Param(":reco", reco),
                Param(":product", int.TryParse(product, out code) && code != 0 ? code : (int?)null), Param(":firm", User.FirmNumber), Param(":nos", nos.ToArray()));
            // The file is named after the first voucher posted; when WriteReportFile returns null,
            // the name is empty.
            file = WriteReportFile(GetDataTable("select voucherno, vouchertype, voucherdate, clientcode, amount, chequeno, narration from ledger where firmnumber = :firm and voucherno = any(:nos) " +
                "order by voucherno, entryid", Param(":firm", User.FirmNumber), Param(":nos", nos.ToArray())), name + "_" + nos.FirstOrDefault() + ".csv", name + ".csv", null)?.ZipName ?? "";
            // The count is of the numbers passed in, not of rows changed.
            return nos.Count + " voucher(s) posted";
        }

        public clsZipFile getCashBankRegi(int tnClientAngleselection, string OptionName, string PreFinancialYear)
        {
            return ToZipFile(Accounts(tnClientAngleselection, PreFinancialYear));
        }

        /// <summary>The register as a grid with tncopgReportoutput 1, else as the file named.</summary>
        public clsZipFile getcashbankdetails(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, out string p_OutputType, string p_XmlFileName, string lcDosFileName, int tnCopies, string ctxtFileName, int tncopgReportoutput, string tcPreFinYear)
        {
            DataTable rows = Register(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter,
                year: tcPreFinYear, product: tnProductcode);
            // GRID marks a non-empty result; for a file, PrintFile sets the value again.
            p_OutputType = rows.Rows.Count == 0 ? "" : "GRID";
            if (tncopgReportoutput == 1)
                return ToZipFile(rows);
            // The first non-blank of the three names given is used, and the file type is always 1.
            string name = new[] { ctxtFileName, lcDosFileName, p_XmlFileName }.FirstOrDefault(n => !string.IsNullOrWhiteSpace(n));
            return PrintFile(rows, name, 1, "CashBankRegister", null, out p_OutputType, null, tnCopies);
        }

        public clsZipFile getcashbankDos(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, string tcBranchcode, int tnProductcode, string p_OutputType, string p_XmlFileName, string lcDosFileName, int tnCopies, string tcCashbankName, int tncopgReportoutput, int tnEntireexchange, int tnEntirebranch, string CompanyName, int tnEntFirm, string Firmname, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcproductDisp, string PreFinancialYear)
        {
            // The title joins the non-blank names with spaces.
            string outputType, title = string.Join(" ", new[] { CompanyName, Firmname, tcCashbankName, tcproductDisp }.Where(t => !string.IsNullOrWhiteSpace(t)));
            // Entire exchange turns the exchange filter off, and tnEntFirm 1 spans every firm. An
            // XML output type prints file type 2; anything else prints type 1.
            return PrintFile(Register(tcCashbankcode, tdStartdate, tdEnddate, tnEntireexchange == 1 ? 0 : tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnEntireZone, tcZonefilter,
                tnEntireregion, tcRegionfilter, year: PreFinancialYear, product: tnProductcode, allFirms: tnEntFirm == 1), string.IsNullOrWhiteSpace(lcDosFileName) ? p_XmlFileName : lcDosFileName,
                p_OutputType == "XML" ? 2 : 1, "CashBankRegister", null, out outputType, title, tnCopies);
        }

        /// <summary>Posts each row as a voucher of the series picked between its account and the cash/bank account ccboCbcode; LcFileNamePath names their file.</summary>
        public string UpdateProcessGrid(List<GetCashBankDetail> selectItem, int BancrecoYN, int nchkEntNarr, string ccboCbcode, string loNarration1, string loNarration2, string loNarration3, string loNarration4, string NPRODUCTCODE, bool RevDtEntDt, List<getSeriesmaster> PickupSearies, out string LcFileNamePath)
        {
            var nos = new List<string>();
            foreach (GetCashBankDetail d in selectItem ?? new List<GetCashBankDetail>())
            {
                // A positive net is a receipt: the row's account is credited and the cash/bank
                // account debited by it. Receipt 500 with payment 0 gives -500 and +500.
                decimal net = d.Receipt - d.Payment;
                string type, series, no = NextVoucher(PickupSearies, net > 0, out type, out series);
                // Post inserts each voucher before the next NextVoucher call, so the numbers in a
                // batch follow on. A blank cheque number is stored as null.
                nos.Add(new bllCashBankPayDetails(User).Post(no, type, d.VoucherDate, new List<Tuple<string, decimal, string, bool>> { Tuple.Create(d.Account, -net, d.Narration, false),
                    Tuple.Create(ccboCbcode, net, d.Narration, true) }, string.IsNullOrWhiteSpace(d.ChequeNo) ? null : d.ChequeNo, series, null, null));
            }
            return Finish(nos, BancrecoYN, nchkEntNarr, new[] { loNarration1, loNarration2, loNarration3, loNarration4 }, NPRODUCTCODE, "CashBankProcessed", out LcFileNamePath);
        }

        public clsZipFile getCBankSummary(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear)
        {
            // No year is passed, so the summary covers every financial year within the dates.
            return ToZipFile(Register(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, product: tnProductcode));
        }

        public clsZipFile getCBankSummaryDos(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, string tcBranchcode, int tnProductcode, string p_OutputType, string p_XmlFileName, string lcDosFileName, int tnCopies, string tcCashbankName, int tncopgReportoutput, int tnEntireexchange, int tnEntirebranch, string CompanyName, int tnEntFirm, string Firmname, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcproductDisp, string tcPrOption)
        {
            string outputType;
            return PrintFile(Register(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, product: tnProductcode),
                string.IsNullOrWhiteSpace(lcDosFileName) ? p_XmlFileName : lcDosFileName, p_OutputType == "XML" ? 2 : 1, "CashBankRegister", null, out outputType, CompanyName, tnCopies);
        }

        public clsZipFile getCashBankSummary(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, string tcOption, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear, out string p_OutputType)
        {
            // M in any case gives month and anything else gives day. The word is Register's
            // date_trunc unit and is also returned.
            p_OutputType = (tcOption ?? "").Trim().ToUpper() == "M" ? "month" : "day";
            return ToZipFile(Register(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnEntireZone, tcZonefilter, tnEntireregion,
                tcRegionfilter, p_OutputType, product: tnProductcode));
        }
    }
}
