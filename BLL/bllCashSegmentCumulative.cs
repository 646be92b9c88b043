using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCashSegmentCumulative : bllBase
    {
        public bllCashSegmentCumulative(modUser user) : base(user)
        {
        }

        // TODO getAccountaddress (MasterService.getAccountaddress in QweryDataService.cs)
        public string getAccountaddress(string tcMainstring, string tcAccountFilter)
        {
            throw new NotImplementedException();
        }

        // TODO getActualprofitloss (MasterService.getActualprofitloss in QweryDataService.cs)
        public clsZipFile getActualprofitloss(ModTurnoverSC _ActualprofitlossParam, string OptType)
        {
            throw new NotImplementedException();
        }

        // TODO getBillsummaryInformation (MasterService.getBillsummaryInformation in QweryDataService.cs)
        public clsZipFile getBillsummaryInformation(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, string MainString, DateTime tdStartDate, DateTime tdEndDate, string OptionType)
        {
            throw new NotImplementedException();
        }

        // TODO getCashCumulativeDetails (MasterService.getCashSegmentDetails in QweryDataService.cs)
        public clsZipFile getCashCumulativeDetails(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcFirmFilter, string tcProductfilter, string tcScripFilter, string OptType, int EntireAccounts, string tnReportOutType, bool IncludeCharges, int tnExcludeOptionsbf, out string tcOutputfile)
        {
            tcOutputfile = default(string);
            throw new NotImplementedException();
        }

        // TODO getCashPlustTransDetails (MasterService.getCashPlustTransaction in QweryDataService.cs)
        public clsZipFile getCashPlustTransDetails(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, string tcFirmFilter, string tcProductfilter, string tcScripFilter, string OptType, out string tcFullFilePath)
        {
            tcFullFilePath = default(string);
            throw new NotImplementedException();
        }

        // TODO getCashSegmentClientList (MasterService.getCashSegClientList in QweryDataService.cs)
        public clsZipFile getCashSegmentClientList(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter)
        {
            throw new NotImplementedException();
        }

        // TODO getCashSegmentClientPDFList (MasterService.getCashSegmentClientPDFList in QweryDataService.cs)
        public clsZipFile getCashSegmentClientPDFList(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter, out clsZipFile _ClientDet, out string p_OutFile)
        {
            _ClientDet = default(clsZipFile);
            p_OutFile = default(string);
            throw new NotImplementedException();
        }

        // TODO getCashSegmentCostBasis (MasterService.getCashSegmentCostBasisDetails in QweryDataService.cs)
        public clsZipFile getCashSegmentCostBasis(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring, string tchavingfilter, string tcFirmFilter, int tnMarkethistory, DateTime tdMarketdate, string tcProductfilter, int tnShowpendingtrades)
        {
            throw new NotImplementedException();
        }

        // TODO getCashSegmentCostBasisDos (MasterService.getCashSegCostBasisDosReport in QweryDataService.cs)
        public clsZipFile getCashSegmentCostBasisDos(string ClientCode, CashSegmentClientEntitySC objCashSegmentFilterCriteria, CashSegListParam _listParam, System.Collections.Generic.List<getClientlisttable> _ClientList)
        {
            throw new NotImplementedException();
        }

        // TODO getCashSegmentDosFile (MasterService.getCashSegmentDosReport in QweryDataService.cs)
        public clsZipFile getCashSegmentDosFile(string ClientCode, CashSegmentClientEntitySC objCashSegmentFilterCriteria, CashSegListParam _listParam, System.Collections.Generic.List<getClientlisttable> _ClientList, string vClientListFileName)
        {
            throw new NotImplementedException();
        }

        // TODO getCashSegmentFill (MasterService.getCashSegmentCumul in QweryDataService.cs)
        public clsZipFile getCashSegmentFill(string _OptionType)
        {
            throw new NotImplementedException();
        }

        // TODO getDerBillBreakup (MasterService.getDerBillBreakup in QweryDataService.cs)
        public clsZipFile getDerBillBreakup(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, string tcProductfilter, string tcScripfilter, int tnExcludeOptionsbf)
        {
            throw new NotImplementedException();
        }

        // TODO getDosActualprofitloss (MasterService.getDosActualprofitloss in QweryDataService.cs)
        public clsZipFile getDosActualprofitloss(ModTurnoverSC _ActualprofitlossParam, string tcfilename, int tncopies, int tnFileType, string OptType, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO getGlobalposadd (MasterService.getGlobalposadd in QweryDataService.cs)
        public clsZipFile getGlobalposadd(string tcXmlfile, string OptionType, out string ExpFileName)
        {
            ExpFileName = default(string);
            throw new NotImplementedException();
        }

        // TODO getJobbingDelivery (MasterService.getJobbingDelivery in QweryDataService.cs)
        public clsZipFile getJobbingDelivery(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, int tnFirmselection, string tcFirmFilter, string OptType)
        {
            throw new NotImplementedException();
        }

        // TODO getPortfolioDosFile (MasterService.getPortfolioDosFile in QweryDataService.cs)
        public clsZipFile getPortfolioDosFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, int tnFileType, int tncopies, string tcfilename, string tcOptionType, string tcCriteria, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO getPortfolioposition (MasterService.getPortfolioposition in QweryDataService.cs)
        public clsZipFile getPortfolioposition(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, string OptType)
        {
            throw new NotImplementedException();
        }

        // TODO getTransactionDetailsDosFile (MasterService.getGlobalNetPostionDosReport in QweryDataService.cs)
        public clsZipFile getTransactionDetailsDosFile(string ClientCode, CashSegmentClientEntitySC objCashPlusFilterCriteria, CashSegListParam _listParam, string tnReportOutType)
        {
            throw new NotImplementedException();
        }
    }
}
