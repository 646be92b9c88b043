using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllInterSettlementTransfer : bllBase
    {
        public bllInterSettlementTransfer(modUser user) : base(user)
        {
        }

        // TODO GetExchanges (MasterService.GetExchanges in QweryDataService.cs)
        public clsZipFile GetExchanges()
        {
            throw new NotImplementedException();
        }
    }
}
