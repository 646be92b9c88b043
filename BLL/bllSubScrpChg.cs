using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSubScrpChg : bllBase
    {
        public bllSubScrpChg(modUser user) : base(user)
        {
        }

        // TODO FillSubscriptionCharges (MasterService.FillSubscriptionCharges in DayToDayService.2.svc.cs)
        public clsZipFile FillSubscriptionCharges()
        {
            throw new NotImplementedException();
        }

        // TODO GetSubScrpCharge (MasterService.GetSubScrpCharge in DayToDayService.2.svc.cs)
        public clsZipFile GetSubScrpCharge(DateTime tdTransactiondate, int tnDatasessionid, string tcFilepath, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, DateTime tdJournaldate, string tcSpecialbooktypecode, int tnSpecialvallan, out string tcOutputfile, string tcChargesfilter)
        {
            tcOutputfile = default(string);
            throw new NotImplementedException();
        }

        // TODO getlookup (MasterService.getlookup in DayToDayService.2.svc.cs)
        public clsZipFile getlookup()
        {
            throw new NotImplementedException();
        }
    }
}
