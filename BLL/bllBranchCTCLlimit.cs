using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllBranchCTCLlimit : bllBase
    {
        public bllBranchCTCLlimit(modUser user) : base(user)
        {
        }

        // TODO getBranchCTCLimit (MasterService.getBranchCTCLimit in MasterService.2.svc.cs)
        public clsZipFile getBranchCTCLimit(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
