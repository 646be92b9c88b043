using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllRunningBalance : bllBase
    {
        public bllRunningBalance(modUser user) : base(user)
        {
        }

        // TODO getClientListDetails (MasterService.getClientListDetails in QweryDataService.cs)
        public clsZipFile getClientListDetails(string tcMainString, string tcOrderCriteria, int tnAngleselection, int tnMarkettype)
        {
            throw new NotImplementedException();
        }

        // TODO getInterestCalculation (MasterService.getInterestCalculation in QweryDataService.cs)
        public clsZipFile getInterestCalculation(RunningBalanceCriteria objRunningBalanceCriteria, string tcClientFilter)
        {
            throw new NotImplementedException();
        }

        // TODO getRunningBalanceDosFile (MasterService.getRunningBalanceDosFile in QweryDataService.cs)
        public clsZipFile getRunningBalanceDosFile(RunningBalanceCriteria objRunningBalanceCriteria, string tcClientFilter)
        {
            throw new NotImplementedException();
        }
    }
}
