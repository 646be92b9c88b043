using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllTradingmemberMaster : bllBase
    {
        public bllTradingmemberMaster(modUser user) : base(user)
        {
        }

        // TODO ExProcTradingmemberMast (MasterService.ExProcTradingmemberMast in MasterService.3.svc.cs)
        public string ExProcTradingmemberMast(TradingMemberParam vGetProcsTradingMemParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getTradingmemberMaster (MasterService.getTradingmemberdetails in MasterService.3.svc.cs)
        public clsZipFile getTradingmemberMaster(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getTraidingClientDetails (MasterService.getTraidingClientDetails in MasterService.3.svc.cs)
        public clsZipFile getTraidingClientDetails(string tcMainstring)
        {
            throw new NotImplementedException();
        }
    }
}
