using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllUnpledgeRequest : bllBase
    {
        public bllUnpledgeRequest(modUser user) : base(user)
        {
        }

        // TODO GetPledgeDetails (MasterService.GetPledgeDetails in DayToDayService.5.svc.cs)
        public clsZipFile GetPledgeDetails(string tcoption)
        {
            throw new NotImplementedException();
        }

        // TODO SavePledgeResponce (MasterService.SavePledgeResponce in DayToDayService.5.svc.cs)
        public string SavePledgeResponce(string fileName)
        {
            throw new NotImplementedException();
        }

        // TODO SavepledgeSummaryDetails (MasterService.SavepledgeSummaryDetails in DayToDayService.5.svc.cs)
        public string SavepledgeSummaryDetails(string fileName)
        {
            throw new NotImplementedException();
        }

        // TODO UpdateUnpledgerequest (MasterService.UpdateUnpledgerequest in DayToDayService.5.svc.cs)
        public string UpdateUnpledgerequest(string fileName)
        {
            throw new NotImplementedException();
        }

        // TODO getUnpledgeReqDetails (MasterService.getUnpledgeReqDetails in DayToDayService.5.svc.cs)
        public clsZipFile getUnpledgeReqDetails(modPledgeRequestparam param)
        {
            throw new NotImplementedException();
        }

        // TODO getpledgeSummaryDetails (MasterService.getpledgeSummaryDetails in DayToDayService.5.svc.cs)
        public clsZipFile getpledgeSummaryDetails(modPledgeRequestparam param)
        {
            throw new NotImplementedException();
        }
    }
}
