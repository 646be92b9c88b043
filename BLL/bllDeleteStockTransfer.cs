using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllDeleteStockTransfer : bllBase
    {
        public bllDeleteStockTransfer(modUser user) : base(user)
        {
        }

        // TODO getDeleteStockTransfer (MasterService.getDeleteStockTransfer in DayToDayService.5.svc.cs)
        public clsZipFile getDeleteStockTransfer(int nAngleselection, string cDematsettlementfilter, DateTime dStartdate, DateTime dEnddate, string cScripfilter)
        {
            throw new NotImplementedException();
        }

        // TODO setDeleteStockTransfer (MasterService.setDeleteStockTransfer in DayToDayService.5.svc.cs)
        public string setDeleteStockTransfer(string cTradexmlfile)
        {
            throw new NotImplementedException();
        }
    }
}
