using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSearchDetails : bllBase
    {
        public bllSearchDetails(modUser user) : base(user)
        {
        }

        // TODO CashBankPay (MasterService.CashBankPaySearch in DayToDayService.cs)
        public clsZipFile CashBankPay(string vFilter, string vBranchCode)
        {
            throw new NotImplementedException();
        }
    }
}
