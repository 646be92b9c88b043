/*
 * Lists the firm's unreconciled ledger rows whose voucher number starts with the given series,
 * ordered by date, as text lines from BLLFinBalances.Lines.
 */
using Model;

namespace BLL
{
    public class BLLUnRecoEntries : bllBase
    {
        public BLLUnRecoEntries(modUser user) : base(user)
        {
        }

        public string UnRecoEntries(string VoucherSer)
        {
            // A null series binds as empty, so the pattern becomes '%' and every unreconciled row
            // is listed.
            return BLLFinBalances.Lines(GetDataTable("select voucherno, to_char(voucherdate, 'dd/mm/yyyy'), clientcode, amount from ledger where firmnumber = :firm and not reconciled " +
                "and voucherno like :ser || '%' order by voucherdate, voucherno", Param(":firm", User.FirmNumber), Param(":ser", VoucherSer ?? "")));
        }
    }
}
