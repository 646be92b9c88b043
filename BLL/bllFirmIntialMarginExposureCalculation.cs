using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllFirmIntialMarginExposureCalculation : bllBase
    {
        public bllFirmIntialMarginExposureCalculation(modUser user) : base(user)
        {
        }

        // TODO DosFONOPLFileCreation (MasterService.DosFONOPLFileCreation in QweryDataService.cs)
        public clsZipFile DosFONOPLFileCreation(string cZipFileName, string calledFor, int tnCopies, string CompName, string TranDate, string LedgerDate, string Exchange, string OutputFileName)
        {
            throw new NotImplementedException();
        }

        // TODO OmnenowRisklimitfile (MasterService.OmnenowRisklimitfile in QweryDataService.cs)
        public clsZipFile OmnenowRisklimitfile(string tcFilepath, string tcDeposxmlfile, string tcVersionnumber, bool tlOmnesysfile, string tcExchangeoperation, int tnIgnoreProvider, out string tcRiskfile)
        {
            tcRiskfile = default(string);
            throw new NotImplementedException();
        }

        // TODO derpossummary (MasterService.derpossummary in QweryDataService.cs)
        public clsZipFile derpossummary(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnVallan, DateTime tdTransactiondate, string tcDbfalias, int tnAngleselection, string tcBackend, int tnOnlyfofa, DateTime tdFinancedate, int tnExcludebillspan, bool tlFamily, int tnOnlyviolation, double tnViolationamount, string tcOrderdataby, int tnIgnoresubbroker, int tnClienttrades, int tnFoStocks, int tnMarginstock, string tcSettlementfilter, int tnIlliquidpickup, DateTime tdIlliquiddate, int tnAllSms, int tnCorporateCollateralfactor, out string vXmlFileName, int tnPickupltp, DateTime tdMarketdate)
        {
            vXmlFileName = default(string);
            throw new NotImplementedException();
        }
    }
}
