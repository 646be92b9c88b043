using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllShortageDelivery : bllBase
    {
        public bllShortageDelivery(modUser user) : base(user)
        {
        }

        // TODO getExchProbableBreak (MasterService.getExchProbableBreak in QweryDataService.cs)
        public clsZipFile getExchProbableBreak(ShortageDeliveryEntity param)
        {
            throw new NotImplementedException();
        }

        // TODO getProbableBreak (MasterService.getProbableBreak in QweryDataService.cs)
        public clsZipFile getProbableBreak(ShortageDeliveryEntity param)
        {
            throw new NotImplementedException();
        }

        // TODO getProbableShortDosFile (MasterService.getProbableShortDosFile in QweryDataService.cs)
        public clsZipFile getProbableShortDosFile(ShortageDeliveryEntity objShortageDeliveryEntity)
        {
            throw new NotImplementedException();
        }

        // TODO getProbableShortage (MasterService.getProbableShortage in QweryDataService.cs)
        public clsZipFile getProbableShortage(ShortageDeliveryEntity param)
        {
            throw new NotImplementedException();
        }

        // TODO getSettlementDetails (MasterService.getSettlementDetails in QweryDataService.cs)
        public clsZipFile getSettlementDetails(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string OptionName)
        {
            throw new NotImplementedException();
        }

        // TODO getShortDeliveryDosFile (MasterService.getShortDeliveryDosFile in QweryDataService.cs)
        public clsZipFile getShortDeliveryDosFile(ShortageDeliveryEntity objShortageDeliveryEntity)
        {
            throw new NotImplementedException();
        }

        // TODO getShortageDelivery (MasterService.getShortageDelivery in QweryDataService.cs)
        public clsZipFile getShortageDelivery(int tnAngleselection, int tnDatasessionid, string tcBackEnd, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcExcelFileName, string tcFirmFilter, string tcProductfilter, DateTime tdMarketdate)
        {
            throw new NotImplementedException();
        }

        // TODO getShortageDeliveryRpt (MasterService.GetShortageReportName in QweryDataService.cs)
        public string getShortageDeliveryRpt(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, int tnEntireexchange, string tcTransactiontype, string tcExchangecode, string tcBooktype, int tnSettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcProductfilter, DateTime tdMarketdate, ShortageDeliveryEntity objShortageDeliveryEntity)
        {
            throw new NotImplementedException();
        }
    }
}
