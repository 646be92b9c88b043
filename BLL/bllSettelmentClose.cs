using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSettelmentClose : bllBase
    {
        public bllSettelmentClose(modUser user) : base(user)
        {
        }

        // TODO getExchangeBookTypeDetails (MasterService.getSettlementClose in DayToDayService.cs)
        public clsZipFile getExchangeBookTypeDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getSettlement (MasterService.getSettlementDetails in DayToDayService.cs)
        public clsZipFile getSettlement(SettlementClose o, out string tcExportfile)
        {
            tcExportfile = default(string);
            throw new NotImplementedException();
        }
    }
}
