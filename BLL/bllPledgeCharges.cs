using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllPledgeCharges : bllBase
    {
        public bllPledgeCharges(modUser user) : base(user)
        {
        }

        // TODO ExProcPldgeeCharges (MasterService.ExProcPldgeeCharges in DayToDayService.5.svc.cs)
        public clsZipFile ExProcPldgeeCharges(WriteOffExProcParam vGetWriteOffExProcExeParm)
        {
            throw new NotImplementedException();
        }

        // TODO getPledgeChargesDetail (MasterService.getPledgeChargesDetail in DayToDayService.5.svc.cs)
        public clsZipFile getPledgeChargesDetail(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
