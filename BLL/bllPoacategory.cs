/*
 * Serves the POA category screen. It manages the firm's category master by code and gives a
 * combined branch and family list for picking.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllPoacategory : bllBase
    {
        public bllPoacategory(modUser user) : base(user)
        {
        }

        /// <summary>The firm's branches (kind B) and families (kind F, with their branch): the combo list is all of them, else a paged load.</summary>
        public clsZipFile getContentBranchFamily(int? vRecordnumber, bool AllRecords, bool Combo, out int Count)
        {
            // Branch rows carry a null branchcode, so both parts of the union have the same
            // columns. Sorting by kind then code puts all branches before the families.
            DataTable rows = GetDataTable("select 'B' as kind, branchcode as code, branchname as name, null as branchcode from branchmaster where firmnumber = :firm " +
                "union all select 'F', familycode, familyname, branchcode from familymaster where firmnumber = :firm order by 1, 2", Param(":firm", User?.FirmNumber));
            // The combo asks for every row, so Combo has the same effect as AllRecords.
            return PagedLoad(rows, vRecordnumber, AllRecords || Combo, out Count);
        }

        public string ExProcPoacatMast(PoacategoryParam vGetProcPoacatParam, string UserAction)
        {
            var o = vGetProcPoacatParam;
            // The insert depends on the table's column order being firm, code, name. An existing
            // code is left unchanged.
            return SaveByAction("POA category " + o.CategoryCode, UserAction,
                "insert into poacategory values (:firm, :code, :name) on conflict do nothing",
                "update poacategory set categoryname = :name where firmnumber = :firm and categorycode = :code",
                "delete from poacategory where firmnumber = :firm and categorycode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", o.CategoryCode), Param(":name", o.CategoryName));
        }

        public clsZipFile getPoacategory(out string[] RoleButton)
        {
            RoleButton = RoleButtons("POA Category Master");
            // Only the firm's own categories are returned, ordered by code.
            return ToZipFile(GetDataTable("select categorycode, categoryname from poacategory where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }
    }
}
