using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllMastDetSynchronization : bllBase
    {
        public bllMastDetSynchronization(modUser user) : base(user)
        {
        }

        // TODO GetSynchDetails (MasterService.GetSynchDetails in MasterService.8.svc.cs)
        public modMastDetSynch GetSynchDetails(string tcCompFilter, int tcncliadddet, int tcncliuccdet, int tcncliemaildet, int tcncliuserdeffield, int tcnclicontropt, int tcncliremissierdet)
        {
            throw new NotImplementedException();
        }

        // TODO getFirm (MasterService.getFirm in MasterService.8.svc.cs)
        public clsZipFile getFirm()
        {
            throw new NotImplementedException();
        }
    }
}
