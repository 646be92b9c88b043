using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllProspClientMast : bllBase
    {
        public bllProspClientMast(modUser user) : base(user)
        {
        }

        // TODO ExProcProsClientMast (MasterService.ExProcProsClientMast in MasterService.3.svc.cs)
        public string ExProcProsClientMast(ProspClientMastParam vGetProcPrClientParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getProspClientDetails (MasterService.getProspClientDetails in MasterService.3.svc.cs)
        public clsZipFile getProspClientDetails(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
