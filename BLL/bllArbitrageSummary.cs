using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllArbitrageSummary : bllBase
    {
        public bllArbitrageSummary(modUser user) : base(user)
        {
        }

        // TODO GetDates (MasterService.getLastTradeDate in QweryDataService.cs)
        public clsZipFile GetDates(DateTime tdTransactiondate)
        {
            throw new NotImplementedException();
        }

        // TODO getArbitrageSummary (MasterService.getArbitrageSummary in QweryDataService.cs)
        public clsZipFile getArbitrageSummary(DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, DateTime tdProfitStartdate, DateTime tdProfitEnddate, DateTime tdProfitmarketdate, int tnAngleselection)
        {
            throw new NotImplementedException();
        }

        // TODO getDosArbitrageSmry (MasterService.getDosArbitrageSmry in QweryDataService.cs)
        public clsZipFile getDosArbitrageSmry(DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, DateTime tdProfitStartdate, DateTime tdProfitEnddate, DateTime tdProfitmarketdate, int tnAngleselection, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }
    }
}
