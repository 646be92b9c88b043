using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllStockRecoBenToDel : bllBase
    {
        public bllStockRecoBenToDel(modUser user) : base(user)
        {
        }

        // TODO Stockreco (MasterService.Stockreco in QweryDataService.cs)
        public clsZipFile Stockreco(DateTime tdPayindate, int tnAngleselection, DateTime tdAuctionPayindate, DateTime tdCloseoutdate, string OptionType)
        {
            throw new NotImplementedException();
        }

        // TODO StockrecoBreakup (MasterService.StockrecoBreakup in QweryDataService.cs)
        public clsZipFile StockrecoBreakup(DateTime tdPayindate, int tnAngleselection, string tcClientcode, string tcBranchcode, string tcScripcode, DateTime tdAuctionPayindate, DateTime tdCloseoutdate)
        {
            throw new NotImplementedException();
        }

        // TODO getDosStockValuation (MasterService.getDosStockValuation in QweryDataService.cs)
        public clsZipFile getDosStockValuation(int tnAngleselection, DateTime tdHoldingupto, int tnFileType, int tncopies, string tcfilename, string OptionType, string tcReportOutput, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO getStockValuation (MasterService.getStockValuation in QweryDataService.cs)
        public clsZipFile getStockValuation(int tnAngleselection, DateTime tdHoldingupto)
        {
            throw new NotImplementedException();
        }
    }
}
