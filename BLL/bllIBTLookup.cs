using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllIBTLookup : bllBase
    {
        public bllIBTLookup(modUser user) : base(user)
        {
        }

        // TODO GetIBTLookup (MasterService.GetIBTLookup in DayToDayService.3.svc.cs)
        public clsZipFile GetIBTLookup()
        {
            throw new NotImplementedException();
        }

        // TODO UpdateIBT (MasterService.UpdateIBT in DayToDayService.3.svc.cs)
        public string UpdateIBT(ScIBTLookup vIBT)
        {
            throw new NotImplementedException();
        }
    }
}
