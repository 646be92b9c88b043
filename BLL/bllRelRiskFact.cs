using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllRelRiskFact : bllBase
    {
        public bllRelRiskFact(modUser user) : base(user)
        {
        }

        // TODO GetDates (MasterService.GetDates in QweryDataService.cs)
        public clsZipFile GetDates(DateTime tdTransactiondate, string OptionName)
        {
            throw new NotImplementedException();
        }

        // TODO GetStockLimit (MasterService.SaveStockLimitFile in QweryDataService.cs)
        public string GetStockLimit(string tcFirmnumber, string tcFilename, DateTime tdStartdate)
        {
            throw new NotImplementedException();
        }

        // TODO RelRiskFact (MasterService.RelRiskFact in QweryDataService.cs)
        public clsZipFile RelRiskFact(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, string p_Opt, int tnDelayedpaycharges, int tnDpCharges, DateTime tdDpStartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnExcludepoa, string tcFinancialYear, out string lcXmlFileName, int tnLoginFirm, int tnSpanchargecode, int tnFuturereceipt, DateTime tdSpandate, int tnIgnorecusaaccount, int tnIgnorePoabenefitflag, int tnage, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin)
        {
            lcXmlFileName = default(string);
            throw new NotImplementedException();
        }

        // TODO RelRiskFactBreakup (MasterService.RelRiskFactBreakup in QweryDataService.cs)
        public clsZipFile RelRiskFactBreakup(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, string tcClientcode, string tcBranchcode, DateTime tdCommoditydate, string tcComFirmnumber, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdSpandate, int tnIgnorecusaaccount, int tnAboveage, int tnIgnorePoabenefitflag, DateTime tdPoadate, int tnIgnoreFundedstocks, int tnFastmethod)
        {
            throw new NotImplementedException();
        }

        // TODO getExchangeDetails (MasterService.GetExchangeDetails in QweryDataService.cs)
        public clsZipFile getExchangeDetails(DateTime tdTransactiondate, string OptionName)
        {
            throw new NotImplementedException();
        }

        // TODO getFormAssignSetting (MasterService.getFormAssignSetting in QweryDataService.cs)
        public clsZipFile getFormAssignSetting(DateTime tdTransactiondate, string OptionName)
        {
            throw new NotImplementedException();
        }
    }
}
