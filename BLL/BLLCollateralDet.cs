/*
 * Sums pledged stock per client and scrip for the user's firm, counting only margin-account
 * pledges not unmarked, and passes the grouped table to BLLFinBalances.Lines.
 */
using Model;

namespace BLL
{
    public class BLLCollateralDet : bllBase
    {
        public BLLCollateralDet(modUser user) : base(user)
        {
        }

        public string CollateralDet()
        {
            return BLLFinBalances.Lines(GetDataTable("select clientcode, scripcode, sum(quantity) from pledgestock where firmnumber = :firm and marginaccount and not unmarked group by 1, 2 order by 1, 2",
                Param(":firm", User.FirmNumber)));
        }
    }
}
