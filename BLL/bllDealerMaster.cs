/*
 * Maintains the firm's dealer list. One search query feeds the grid, the paged view and the search
 * screens. SaveByAction receives insert, update and delete statements that share one parameter
 * set.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllDealerMaster : bllBase
    {
        public bllDealerMaster(modUser user) : base(user)
        {
        }

        /// <summary>The firm's dealers whose code and name, joined by a space, hold both strings.</summary>
        DataTable Dealers(string main = "", string sub = "")
        {
            // ilike with % on both sides makes each string a case-insensitive substring test, and
            // a blank string matches every dealer. coalesce keeps dealers without a name
            // searchable by code. Example: main ab and sub del match AB01 Delta.
            return GetDataTable(@"select dealercode, dealername, branchcode, mobileno from dealermaster
 where firmnumber = :firm and dealercode || ' ' || coalesce(dealername, '') ilike '%' || :main || '%' and dealercode || ' ' || coalesce(dealername, '') ilike '%' || :sub || '%'
 order by dealercode", Param(":firm", User?.FirmNumber), Param(":main", main ?? ""), Param(":sub", sub ?? ""));
        }

        public clsZipFile GetDealerMasterDetails(out string[] RoleButton)
        {
            // Role buttons for the Dealer Master screen are set before the rows are read.
            RoleButton = RoleButtons("Dealer Master");
            return ToZipFile(Dealers());
        }

        public string GetDealerMasterUpdate(DealerMasterParam vDealerMasterParam, string UserAction)
        {
            // Because the insert has on conflict do nothing, an add for an existing code changes
            // nothing. The dealer code is the key for the update and the delete.
            return SaveByAction("Dealer " + vDealerMasterParam.DealerCode, UserAction,
                "insert into dealermaster values (:firm, :code, :name, :branch, :mobile) on conflict do nothing",
                "update dealermaster set dealername = :name, branchcode = :branch, mobileno = :mobile where firmnumber = :firm and dealercode = :code",
                "delete from dealermaster where firmnumber = :firm and dealercode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", vDealerMasterParam.DealerCode), Param(":name", vDealerMasterParam.DealerName),
                Param(":branch", vDealerMasterParam.BranchCode), Param(":mobile", vDealerMasterParam.MobileNo));
        }

        public clsZipFile GetDealerMasterView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string lcOptionType, out int SearchRecNo)
        {
            return ViewLoad(Dealers(), vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out SearchRecNo);
        }

        public clsZipFile SearchDealerMaster(string lcSearchstring, string lcSubString)
        {
            return ToZipFile(Dealers(lcSearchstring, lcSubString));
        }
    }
}
