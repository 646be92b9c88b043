using System;
using System.Collections.Generic;
using Model;

namespace BLL.DayToDay.General_Deductions
{
    public class bllSebiMTFEnrichmentStatus : bllBase
    {
        public bllSebiMTFEnrichmentStatus(modUser user) : base(user)
        {
        }

        // TODO GetSebiMtfEnrichmentStatus (MasterService.GetSebiMtfEnrichmentStatus in DayToDayService.6.svc.cs)
        public clsZipFile GetSebiMtfEnrichmentStatus(DateTime dTransactionDate, DateTime dTminus1Date, string cExchangeOperation)
        {
            throw new NotImplementedException();
        }
    }
}
