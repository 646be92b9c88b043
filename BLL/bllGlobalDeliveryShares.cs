using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllGlobalDeliveryShares : bllBase
    {
        public bllGlobalDeliveryShares(modUser user) : base(user)
        {
        }

        // TODO getClientList (MasterService.getGlobalDelSharesClList in QweryDataService.cs)
        public clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, DateTime tdPoadate)
        {
            throw new NotImplementedException();
        }

        // TODO getDelSharesDemat (MasterService.getGlobalDelSharesDemat in QweryDataService.cs)
        public clsZipFile getDelSharesDemat(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcScripfilter, int tnDematAngleSelection, string tcFirmFilter, string tcProductFilter, DateTime tdMarketdate)
        {
            throw new NotImplementedException();
        }

        // TODO getGlobalSharesDosFile (MasterService.getGlobalDelSharesDosFile in QweryDataService.cs)
        public clsZipFile getGlobalSharesDosFile(string ClientCode, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcScripfilter, int tnDematAngleSelection, string tcFirmFilter, UltimateStatusDeliveryCriteria objUltimateStatusDeliveryCriteria, string result)
        {
            throw new NotImplementedException();
        }

        // TODO getSettleDate (MasterService.getSettleDate in QweryDataService.cs)
        public clsZipFile getSettleDate(string tcExchange, string tcBooktype, int tnSettlement)
        {
            throw new NotImplementedException();
        }
    }
}
