using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllOfflineOrderEntry : bllBase
    {
        public bllOfflineOrderEntry(modUser user) : base(user)
        {
        }

        // TODO RefereshData (MasterService.RefreshOfflineData in DayToDayService.4.svc.cs)
        public clsZipFile RefereshData(DateTime previuosDate)
        {
            throw new NotImplementedException();
        }

        // TODO SaveOfflineEntry (MasterService.SaveOfflineEntry in DayToDayService.4.svc.cs)
        public string SaveOfflineEntry(ModOfflineOrderEntry formParam, List<ModOfflineOrderEntryGrid> gridParam)
        {
            throw new NotImplementedException();
        }

        // TODO getBenHolding (MasterService.getBenHolding in DayToDayService.4.svc.cs)
        public clsZipFile getBenHolding(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, DateTime tdMarketdate)
        {
            throw new NotImplementedException();
        }

        // TODO getExchnageAndClosingMarket (MasterService.getExchnageAndClosingMarket in DayToDayService.4.svc.cs)
        public string getExchnageAndClosingMarket(string exchange, string booktype, int settlement, string tcScripCode, out string Marketrate)
        {
            Marketrate = default(string);
            throw new NotImplementedException();
        }

        // TODO getSetupParameters (MasterService.getSetupParameter in DayToDayService.4.svc.cs)
        public clsZipFile getSetupParameters(string Option)
        {
            throw new NotImplementedException();
        }
    }
}
