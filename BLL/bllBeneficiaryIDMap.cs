using Model;

namespace BLL
{
    public class bllBeneficiaryIDMap : bllBase
    {
        public bllBeneficiaryIDMap(modUser user) : base(user)
        {
        }

        /// <summary>Maps an exchange and branch to a DP ID and DP code (a new map or a change).</summary>
        public string SetBeneFiciaryIDMap(string ExchangeCode, string BranchCode, string DPID, string DPCODE)
        {
            ExecuteNonQuery("insert into beneficiaryidmap values (:firm, :exch, :branch, :dpid, :dpcode) on conflict (firmnumber, exchangecode, branchcode) do update set dpid = :dpid, dpcode = :dpcode",
                Param(":firm", User?.FirmNumber), Param(":exch", ExchangeCode), Param(":branch", BranchCode), Param(":dpid", DPID), Param(":dpcode", DPCODE));
            return "Beneficiary ID of " + ExchangeCode + " " + BranchCode + " saved";
        }

        /// <summary>Every exchange with every branch of the firm, with the DP ID and code mapped to the pair.</summary>
        public clsZipFile getExchangesBranch()
        {
            return ToZipFile(GetDataTable("select e.exchangecode, b.branchcode, b.branchname, m.dpid, m.dpcode from exchangemaster e cross join branchmaster b " +
                "left join beneficiaryidmap m on m.firmnumber = b.firmnumber and m.exchangecode = e.exchangecode and m.branchcode = b.branchcode where b.firmnumber = :firm order by 1, 2",
                Param(":firm", User?.FirmNumber)));
        }
    }
}
