using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBuyInReversal : bllBase
    {
        public bllBuyInReversal(modUser user) : base(user)
        {
        }

        // TODO GetBuyInData (MasterService.getBuyInBookType in DayToDayService.5.svc.cs)
        public clsZipFile GetBuyInData(BuyInReversalparam param)
        {
            throw new NotImplementedException();
        }

        // TODO SaveBuyinReversal (MasterService.SaveBuyinReversal in DayToDayService.5.svc.cs)
        public string SaveBuyinReversal(List<BuyInReversal> listBuyinRev, BuyInReversalparam param)
        {
            throw new NotImplementedException();
        }
    }
}
