using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllRegionalMaster : bllBase
    {
        public bllRegionalMaster(modUser user) : base(user)
        {
        }

        // TODO ExProcRegionalMast (MasterService.ExProcRegionalMast in MasterService.8.svc.cs)
        public string ExProcRegionalMast(RegionalMasterParam vGetProcRegionalParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getRegionalDetails (MasterService.getRegionalDetails in MasterService.8.svc.cs)
        public clsZipFile getRegionalDetails(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getZonalCode (MasterService.getZonalCode in MasterService.8.svc.cs)
        public clsZipFile getZonalCode(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
