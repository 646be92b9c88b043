using System;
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
            DataTable rows = GetDataTable("select 'B' as kind, branchcode as code, branchname as name, null as branchcode from branchmaster where firmnumber = :firm " +
                "union all select 'F', familycode, familyname, branchcode from familymaster where firmnumber = :firm order by 1, 2", Param(":firm", User?.FirmNumber));
            return PagedLoad(rows, vRecordnumber, AllRecords || Combo, out Count);
        }

        // TODO ExProcPoacatMast (MasterService.ExProcPoacatMast in MasterService.3.svc.cs)
        public string ExProcPoacatMast(PoacategoryParam vGetProcPoacatParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getPoacategory (MasterService.getPoacategory in MasterService.3.svc.cs)
        public clsZipFile getPoacategory(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
