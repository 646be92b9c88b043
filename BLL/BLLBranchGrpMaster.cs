/*
 * Maintains the mapping of CTCL branches to admin groups for the user's firm. It can delete, add
 * or change one mapping, and list all mappings with their branch names and the option's role
 * buttons.
 */
using System.Data;
using Model;

namespace BLL
{
    public class BLLBranchGrpMaster : bllBase
    {
        public BLLBranchGrpMaster(modUser user) : base(user)
        {
        }

        public string DelBranchGrp(string tcCtclBrCode, string OptionName)
        {
            // The firm and the branch code alone select the row. Outcome receives the affected
            // count, so it gets 0 when the branch had no group.
            int rows = ExecuteNonQuery("delete from branchgroup where firmnumber = :firm and ctclbranchcode = :branch", Param(":firm", User?.FirmNumber), Param(":branch", tcCtclBrCode));
            return Outcome("Branch group " + tcCtclBrCode, 'D', rows);
        }

        /// <summary>Puts the CTCL branch in the admin group: a new row (add) or a change of its group (change).</summary>
        public string InsertBrGroup(string tcCtclBrCode, string tcAdminGrpCode, string OptionName, string tcAction)
        {
            // Adding a branch that already has a row does nothing instead of failing. A change
            // touches only an existing row. No delete statement is passed.
            return SaveByAction("Branch group " + tcCtclBrCode, tcAction, "insert into branchgroup values (:firm, :branch, :grp) on conflict do nothing",
                "update branchgroup set admingroupcode = :grp where firmnumber = :firm and ctclbranchcode = :branch", null,
                Param(":firm", User?.FirmNumber), Param(":branch", tcCtclBrCode), Param(":grp", tcAdminGrpCode));
        }

        /// <summary>The firm's branch groups, with the branch names; lcResult says how many.</summary>
        public clsZipFile getBranchGrpMaster(string OptionName, out string[] RoleButton, out string lcResult)
        {
            RoleButton = RoleButtons(OptionName, "Branch Group Master");
            // The left join keeps groups whose branch is missing from branchmaster, with a null
            // branch name.
            DataTable rows = GetDataTable("select g.ctclbranchcode, b.branchname, g.admingroupcode from branchgroup g left join branchmaster b on b.firmnumber = g.firmnumber " +
                "and b.branchcode = g.ctclbranchcode where g.firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber));
            lcResult = rows.Rows.Count + " branch group(s)";
            return ToZipFile(rows);
        }
    }
}
