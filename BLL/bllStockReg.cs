/*
 * Serves the stock register: client, depository and branch lookups for the login's firm, and a
 * balance per client and scrip.
 */
using Model;

namespace BLL
{
    public class bllStockReg : bllBase
    {
        public bllStockReg(modUser user) : base(user)
        {
        }

        /// <summary>The firm's clients whose code or name holds the filter.</summary>
        public clsZipFile ClientList(string lcFilter)
        {
            // The filter is matched case-insensitively anywhere in the code or name, and a null
            // filter matches every client.
            return ToZipFile(GetDataTable("select clientcode, clientname, branchcode from clientmaster where firmnumber = :firm and (clientcode ilike '%' || :f || '%' or clientname ilike '%' || :f || '%') order by 1",
                Param(":firm", User.FirmNumber), Param(":f", lcFilter ?? "")));
        }

        public clsZipFile DPIDMaster()
        {
            // Only participants of kind 'D' are listed.
            return ToZipFile(GetDataTable("select dpcode, dpname, depository, dpid from dpmaster where firmnumber = :firm and kind = 'D' order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile BranchMaster()
        {
            return ToZipFile(GetDataTable("select branchcode, branchname, regioncode from branchmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Per client and scrip: opening stock, demat/physical in and out, and the balance.</summary>
        public clsZipFile StockRegister()
        {
            // Opening stock and demat movements are stacked, each source filling its own column
            // with zeros in the others, then summed. Opening 50, in 30 and out 20 give a balance
            // of 60. Any trantype other than 'I' counts as out.
            return ToZipFile(GetDataTable(@"select clientcode, scripcode, sum(o) opening, sum(i) inqty, sum(x) outqty, sum(o + i - x) balance from (
select clientcode, scripcode, quantity o, 0 i, 0 x from openingstock where firmnumber = :firm
union all select clientcode, scripcode, 0, case trantype when 'I' then quantity else 0 end, case trantype when 'I' then 0 else quantity end from dematinout where firmnumber = :firm) s
group by 1, 2 order by 1, 2", Param(":firm", User.FirmNumber)));
        }
    }
}
