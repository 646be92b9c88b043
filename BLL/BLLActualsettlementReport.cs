using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BLLActualsettlementReport : bllBase
    {
        public BLLActualsettlementReport(modUser user) : base(user)
        {
        }

        // TODO SaveUpdateActualsettlementofclFund (MasterService.SaveUpdateActualsettlementofclFund in QweryDataService.cs)
        public string SaveUpdateActualsettlementofclFund(ActualSettlementReportParam mdataParam)
        {
            throw new NotImplementedException();
        }

        // TODO getActualsettlementofclfund (MasterService.getActualsettlementofclfund in QweryDataService.cs)
        public clsZipFile getActualsettlementofclfund(DateTime dTransactionDate, DateTime dMarketDate)
        {
            throw new NotImplementedException();
        }

        // TODO getDateforFundAndSecurity (MasterService.getDateforFundAndSecurity in QweryDataService.cs)
        public clsZipFile getDateforFundAndSecurity(DateTime dTransactionDate)
        {
            throw new NotImplementedException();
        }
    }
}
