using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllMFRiskMonitoringView : bllBase
    {
        public bllMFRiskMonitoringView(modUser user) : base(user)
        {
        }

        // TODO GetStocklimitViewdetails (MasterService.GetStocklimitViewdetails in QweryDataService.cs)
        public clsZipFile GetStocklimitViewdetails(DateTime dTransactionDate, int nAngleSelection)
        {
            throw new NotImplementedException();
        }

        // TODO getTransDateDt (MasterService.getTransDateDt in QweryDataService.cs)
        public string getTransDateDt(out DateTime dTransdate)
        {
            dTransdate = default(DateTime);
            throw new NotImplementedException();
        }
    }
}
