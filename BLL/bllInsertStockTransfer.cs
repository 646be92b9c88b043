using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllInsertStockTransfer : bllBase
    {
        public bllInsertStockTransfer(modUser user) : base(user)
        {
        }

        // TODO SaveInsertStockDetails (MasterService.SaveInsertStockDetails in DayToDayService.5.svc.cs)
        public string SaveInsertStockDetails(List<InsertStockDetails> lstInsertStockDetails, List<DematshareInOutEditDetZoom> listallocategrid, InsertStockTransferparam param)
        {
            throw new NotImplementedException();
        }

        // TODO getInsertStockDetails (MasterService.getInsertStockDetails in DayToDayService.5.svc.cs)
        public clsZipFile getInsertStockDetails(InsertStockTransferparam param)
        {
            throw new NotImplementedException();
        }
    }
}
