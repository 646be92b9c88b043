using Model;

namespace BLL
{
    public class bllDematCharges : bllBase
    {
        public bllDematCharges(modUser user) : base(user)
        {
        }

        /// <summary>Each exchange with the beneficiary charge rate the firm set for it (0 when none).</summary>
        public clsZipFile bllBenChargesFill()
        {
            return ToZipFile(GetDataTable("select e.exchangecode, e.exchangename, e.segment, coalesce(max(b.chargerate), 0) chargerate from exchangemaster e " +
                "left join benchargesetup b on b.exchangecode = e.exchangecode and b.firmnumber = :firm group by 1, 2, 3 order by 1", Param(":firm", User?.FirmNumber)));
        }
    }
}
