using System;
using Model;

namespace BLL
{
    public class bllBranchCTCLlimit : bllBase
    {
        public bllBranchCTCLlimit(modUser user) : base(user)
        {
        }

        public clsZipFile getBranchCTCLimit(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Branch CTCL Limit");
            return ToZipFile(GetDataTable("select l.branchcode, b.branchname, l.exchangecode, l.segment, l.buylimit, l.selllimit, l.netlimit, l.effectivedate from branchctcllimit l"
                + " left join branchmaster b on b.firmnumber = l.firmnumber and b.branchcode = l.branchcode where l.firmnumber = :firm order by l.branchcode, l.exchangecode, l.segment",
                Param(":firm", User?.FirmNumber)));
        }

        // TODO ExProcBranchCTCLimit (MasterService.ExProcBranchCTCLimit in MasterService.3.svc.cs)
        public string ExProcBranchCTCLimit(BranchCTCLimitParam vGetProcBranchCTCLimit, string UserAction)
        {
            throw new NotImplementedException();
        }
    }
}
