using System;
using System.Collections.Generic;
using Model;

namespace BLL.DayToDay.Demat_Stock_Transfer
{
    public class bllJvForReversalFinance : bllBase
    {
        public bllJvForReversalFinance(modUser user) : base(user)
        {
        }

        // TODO GetJvForReversalFinance (MasterService.GetJvForReversalFinance in DayToDayService.6.svc.cs)
        public clsZipFile GetJvForReversalFinance(string tcStartJvnumber, string tcEndJvnumber, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, out clsZipFile vFileDetail)
        {
            vFileDetail = default(clsZipFile);
            throw new NotImplementedException();
        }
    }
}
