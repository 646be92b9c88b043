using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllPositionLimit : bllBase
    {
        public bllPositionLimit(modUser user) : base(user)
        {
        }

        // TODO GetExchange (MasterService.getExchange in MasterService.8.svc.cs)
        public clsZipFile GetExchange()
        {
            throw new NotImplementedException();
        }

        // TODO GetPositionLimitlst (MasterService.getPosLimit in MasterService.8.svc.cs)
        public clsZipFile GetPositionLimitlst(string ldExchange, DateTime ldExpirydate)
        {
            throw new NotImplementedException();
        }

        // TODO UpdatePosLimit (MasterService.UpdatePosLimit in MasterService.8.svc.cs)
        public string UpdatePosLimit(string tcFileName, DateTime tdTrandate)
        {
            throw new NotImplementedException();
        }
    }
}
