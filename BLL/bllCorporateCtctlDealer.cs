using Model;

namespace BLL
{
    /// <summary>CTCL dealers grouped under a corporate CTCL group code.</summary>
    public class bllCorporateCtctlDealer : bllBase
    {
        public bllCorporateCtctlDealer(modUser user) : base(user)
        {
        }

        /// <summary>The branch codes that serve as dealer codes.</summary>
        public clsZipFile GetBranchDealerCode()
        {
            return ToZipFile(GetDataTable("select branchcode as dealercode, branchname from branchmaster where firmnumber = :firm order by branchcode", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile GetCorporateCTCLDealer(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(string.IsNullOrWhiteSpace(tcOptionType) ? "CorporateCTCLDealer" : tcOptionType);
            return PagedLoad(GetDataTable("select groupcode, dealercode from corporatectcldealer where firmnumber = :firm order by groupcode, dealercode", Param(":firm", User?.FirmNumber)),
                RecordNum, AllRecords, out count);
        }

        /// <summary>Adds the dealer to the group; a change moves the row of the current dealer code to the group and dealer code given; a delete removes the current (else the given) dealer.</summary>
        public string SetCorporateCTCLDealer(string CTCLGroupCode, string CTCLDealerCode, string CTCLCurrDealerCode, string UserAction)
        {
            string current = string.IsNullOrWhiteSpace(CTCLCurrDealerCode) ? CTCLDealerCode : CTCLCurrDealerCode;
            return SaveByAction("Dealer " + (UserActionOf(UserAction) == 'A' ? CTCLDealerCode : current), UserAction,
                "insert into corporatectcldealer values (:firm, :dealer, :grp) on conflict do nothing",
                "update corporatectcldealer set groupcode = :grp, dealercode = :dealer where firmnumber = :firm and dealercode = :cur",
                "delete from corporatectcldealer where firmnumber = :firm and dealercode = :cur",
                Param(":firm", User?.FirmNumber), Param(":dealer", CTCLDealerCode), Param(":grp", CTCLGroupCode), Param(":cur", current));
        }
    }
}
