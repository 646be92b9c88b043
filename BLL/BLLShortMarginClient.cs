using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BLLShortMarginClient : bllBase
    {
        public BLLShortMarginClient(modUser user) : base(user)
        {
        }

        // TODO getShortMarginCli (MasterService.getShortMarginCli in DayToDayService.4.svc.cs)
        public clsZipFile getShortMarginCli(DateTime ldStartDate, DateTime ldEndDate)
        {
            throw new NotImplementedException();
        }
    }
}
