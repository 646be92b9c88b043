using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllPoaMarginPledgeRequest : bllBase
    {
        public bllPoaMarginPledgeRequest(modUser user) : base(user)
        {
        }

        // TODO OTPNonConfSqOffsave (MasterService.OTPNonConfSqOffsave in DayToDayService.6.svc.cs)
        public string OTPNonConfSqOffsave(string tcSebimtfxmlfile, string tcProducttype, DateTime tdTransactiondate, int tnProductcode, string tcSqExchangecode, string tcSqBooktype, string tcSqBooktypecode, int tnSqSettlement, string tcSqExchangeOperation)
        {
            throw new NotImplementedException();
        }

        // TODO UpdatePoatoMarginPledge (MasterService.UpdatePoatoMarginPledge in DayToDayService.6.svc.cs)
        public string UpdatePoatoMarginPledge(string tcPledgeeDpcode, string tcPledgeeDpid, string tcMarginreqfile, string tcMachinIP, string tcEntryDoneAt, DateTime tdExecutiondate, int tnProductcode)
        {
            throw new NotImplementedException();
        }

        // TODO getPledgeExecutiondt (MasterService.getPledgeExecutiondt in DayToDayService.6.svc.cs)
        public string getPledgeExecutiondt()
        {
            throw new NotImplementedException();
        }

        // TODO getPoatoMarginPledge (MasterService.getPoatoMarginPledge in DayToDayService.6.svc.cs)
        public clsZipFile getPoatoMarginPledge(DateTime tdPoadate, string tcScripfilter, string tcClientfilter, DateTime tdMarketdate, string tcPledgeedpcode, string tcPledgeedpid, int tnAngleselection, string tcOptiontype, string tcXmlfile, DateTime tdFromdte, DateTime tdTodate)
        {
            throw new NotImplementedException();
        }
    }
}
