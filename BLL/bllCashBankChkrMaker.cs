/*
 * Lists cash/bank vouchers that are posted but not yet checked, as a grid or as a printed file.
 * Both methods call bllCashBankRegi.Register with the Unchecked condition in place of its default.
 * The filtering, order and running balance are therefore Register's.
 */
using System;
using Model;

namespace BLL
{
    /// <summary>Cash/bank vouchers awaiting their checker (ledger.checkedby), with the maker who entered them.</summary>
    public class bllCashBankChkrMaker : bllBase
    {
        public bllCashBankChkrMaker(modUser user) : base(user)
        {
        }

        /// <summary>
        /// This text is pasted into Register's SQL, so it must use Register's alias l. It leaves
        /// out vouchers a maker logged that still await processing, and those a checker has already
        /// signed.
        /// </summary>
        const string Unchecked = "not l.makerpending and l.checkedby is null";

        public clsZipFile getCashBankChkrMakerDeatils()
        {
            return new bllClientControl(User).ClientControlDetails();
        }

        public clsZipFile getCashbankcheckermakerRefresh(DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear)
        {
            // An empty account makes Register take every cash/bank row.
            return ToZipFile(new bllCashBankRegi(User).Register("", tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnEntireZone, tcZonefilter,
                tnEntireregion, tcRegionfilter, year: PreFinancialYear, product: tnProductcode, where: Unchecked));
        }

        public clsZipFile getDosCashbankcheckermaker(DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnFileType, int tncopies, string tcfilename, string tcVouchertyp, string PreFinancialYear, out string p_OutputType)
        {
            // A null voucher type becomes empty, which Register treats as any type.
            return PrintFile(new bllCashBankRegi(User).Register("", tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnEntireZone, tcZonefilter,
                tnEntireregion, tcRegionfilter, year: PreFinancialYear, product: tnProductcode, type: (tcVouchertyp ?? "").Trim(), where: Unchecked), tcfilename, tnFileType, "CashBankCheckerMaker", null, out p_OutputType, null, tncopies);
        }
    }
}
