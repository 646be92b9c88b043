/*
 * Lists and maintains the firm's branches. Branches() is the one query behind both the plain list,
 * returned with the screen's role buttons, and the record view, so both show branches in
 * branch-code order. The update method adds, changes or deletes a single branch by its code.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllBranchMaster : bllBase
    {
        public bllBranchMaster(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Scoped to the signed-in user's firm, with code, name and region only.
        /// </summary>
        DataTable Branches()
        {
            return GetDataTable("select branchcode, branchname, regioncode from branchmaster where firmnumber = :firm order by branchcode", Param(":firm", User?.FirmNumber));
        }

        public clsZipFile GetBranchMasterDetails(string OptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons(OptionType, "Branch Master");
            return ToZipFile(Branches());
        }

        /// <summary>Adds, changes or deletes a branch; adding a code the firm already has is refused ("... already exists") and leaves its row.</summary>
        public string GetBranchMasterUpdate(BranchMasterParam vBranchMasterParam, string UserAction)
        {
            // Update and delete key on firm and branch code only, so name and region are the only
            // fields a change can alter.
            return SaveByAction("Branch " + vBranchMasterParam.BranchCode, UserAction,
                "insert into branchmaster (firmnumber, branchcode, branchname, regioncode) values (:firm, :code, :name, :region) on conflict do nothing",
                "update branchmaster set branchname = :name, regioncode = :region where firmnumber = :firm and branchcode = :code",
                "delete from branchmaster where firmnumber = :firm and branchcode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", vBranchMasterParam.BranchCode), Param(":name", vBranchMasterParam.BranchName), Param(":region", vBranchMasterParam.RegionCode));
        }

        public clsZipFile GetBranchMasterView(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount, bool SearchRecord, string lcOownCode)
        {
            int searchRecNo;
            // The search record number that ViewLoad reports is dropped; only the view and the
            // count reach the caller.
            return ViewLoad(Branches(), vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out searchRecNo);
        }
    }
}
