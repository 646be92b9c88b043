/*
 * Shows and processes cash/bank vouchers a maker logged, which ledger marks with makerpending.
 * Listing and printing read them through bllCashBankRegi.Register with the condition
 * l.makerpending. Processing gives each selected voucher a number from NextVoucher and rewrites
 * its rows. Finish then applies narration, reconciliation and product and writes the file of
 * posted vouchers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    /// <summary>Cash/bank vouchers that a maker logged (ledger.makerpending) and that wait for the checker to process them into numbered vouchers.</summary>
    public class bllCashBankLOGreg : bllBase
    {
        public bllCashBankLOGreg(modUser user) : base(user)
        {
        }

        public clsZipFile getCashBankLOGRegiDeatils()
        {
            return ToZipFile(new bllCashBankRegi(User).Accounts(0, ""));
        }

        /// <summary>The logged rows of the cash/bank account (all when empty), by account (angle selection 1) or date; IsSMS: as an SMS file.</summary>
        public clsZipFile getCashCankLOGregRefresh(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnAngleselection, string PreFinancialYear, bool IsSMS)
        {
            // The exchange filter is turned off when no exchange code is given, whatever
            // tnParticularexchange says.
            DataTable rows = new bllCashBankRegi(User).Register(tcCashbankcode, tdStartdate, tdEnddate, string.IsNullOrEmpty(tcExchangecode) ? 0 : tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnEntireZone,
                tcZonefilter, tnEntireregion, tcRegionfilter, year: PreFinancialYear, product: tnProductcode, where: "l.makerpending");
            // Angle 1 re-sorts the rows by account, then date, through the default view. Otherwise
            // Register's order by date, voucher and entry stays.
            if (tnAngleselection == 1)
            {
                rows.DefaultView.Sort = "account, voucherdate";
                rows = rows.DefaultView.ToTable();
            }
            return IsSMS ? SmsFile(rows) : ToZipFile(rows);
        }

        /// <summary>Each logged voucher selected takes the next number of the series picked and is checked by the user; LcFileNamePath names their file.</summary>
        public string UpdateProcessCashbankLog(List<GetCashBankDetail> selectItem, int BancrecoYN, int nchkEntNarr, string loNarration1, string loNarration2, string loNarration3, string loNarration4, string NPRODUCTCODE, List<getSeriesmaster> PickupSearies, out string LcFileNamePath)
        {
            var regi = new bllCashBankRegi(User);
            var nos = new List<string>();
            foreach (GetCashBankDetail d in selectItem ?? new List<GetCashBankDetail>())
            {
                // Sums only the voucher's pending cash/bank rows. A voucher number with none,
                // whether already processed or unknown, gives a null sum and is skipped.
                object amount = ExecuteScalar("select sum(amount) from ledger where firmnumber = :firm and voucherno = :no and makerpending and cashbank", Param(":firm", User.FirmNumber), Param(":no", d.VoucherNo ?? ""));
                if (amount is DBNull || amount == null)
                    continue;
                // A positive sum makes it a receipt, so the receipt series is preferred.
                string type, series, no = regi.NextVoucher(PickupSearies, Convert.ToDecimal(amount) > 0, out type, out series);
                // Every pending row of the old number, not just the cash/bank one, takes the new
                // number, type and series and is signed by the user. The update lands before the
                // next NextVoucher call, which reads the ledger's highest number, so each voucher
                // in the loop gets the next one.
                ExecuteNonQuery("update ledger set voucherno = :new, vouchertype = :type, seriescode = :series, makerpending = false, checkedby = :usr where firmnumber = :firm and voucherno = :no and makerpending",
                    Param(":new", no), Param(":type", type), Param(":series", series), Param(":usr", User.UserName), Param(":firm", User.FirmNumber), Param(":no", d.VoucherNo));
                nos.Add(no);
            }
            // Finish sees only the numbers actually assigned, so skipped vouchers are left as they
            // were.
            return regi.Finish(nos, BancrecoYN, nchkEntNarr, new[] { loNarration1, loNarration2, loNarration3, loNarration4 }, NPRODUCTCODE, "CashBankLogProcessed", out LcFileNamePath);
        }

        public clsZipFile getCashBankLOGReport(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tncopgReportoutput, int tnFileType, int tncopies, string tcFirmname, string tcfilename, string PreFinancialYear, out string p_OutputType)
        {
            return PrintFile(new bllCashBankRegi(User).Register(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnEntireZone,
                tcZonefilter, tnEntireregion, tcRegionfilter, year: PreFinancialYear, product: tnProductcode, where: "l.makerpending"), tcfilename, tnFileType, "CashBankLog", null, out p_OutputType, tcFirmname, tncopies);
        }
    }
}
