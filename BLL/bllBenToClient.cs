using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBenToClient : bllBase
    {
        public bllBenToClient(modUser user) : base(user)
        {
        }

        // TODO BentoClExpExcl (MasterService.BentoClExpExcl in DayToDayService.cs)
        public clsZipFile BentoClExpExcl(string tcXmlFile, string lcFileName)
        {
            throw new NotImplementedException();
        }

        // TODO beneficiarytoclient (MasterService.beneficiarytoclient in DayToDayService.cs)
        public clsZipFile beneficiarytoclient(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnAngleselection, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, int tnHaircut, DateTime tdTransferdate, DateTime tdPayoutdate, DateTime tdTodaydate, DateTime tdHoldingupto, DateTime tdExecutiondate, string tcBendetails, string tcBackend, Int16 tnDisplayledgerbalances, Int16 tnClearbalance, Int16 tnIgnorefirmnumber, Int16 tnIncludefobal, string tcBranchFilter, string tcStatus, Int16 tnProcessrequest, string tcDematdetails, string tcDpid, string tcBencolldetails, string tcGrossdetails, int tnIncludemargin, string tcFirmfilter, int tnMarformula, string ExcelFileName, int tnIsincheck, DateTime tdPledgedate, int tnTransfermodeclearance, string tcOption, string tcBenidxmlfile, int tnDonotSquareoff, int tnShortageAcoss, int tnOnlyCuspaaccount, int tnReleasevirtualentries)
        {
            throw new NotImplementedException();
        }

        // TODO bentoclientDetails (MasterService.bentoclientDetails in DayToDayService.cs)
        public clsZipFile bentoclientDetails(DateTime TranDate, string Option, string lcSubOption, out string POADate, out string FinDrCr)
        {
            POADate = default(string);
            FinDrCr = default(string);
            throw new NotImplementedException();
        }

        // TODO bentocliformula (MasterService.bentocliformula in DayToDayService.cs)
        public clsZipFile bentocliformula(DateTime tdFinupto, Int16 tnIncludefobal, DateTime tdEffectivedate, int tnIgnorefirmnumber, int tnProductselection, int tnProductcode, int tnClearbalance, DateTime tdHoldingupto, double tnHaircut, DateTime tdPoadate, DateTime tdPayoutdate, string tcXmlFile, string tcReqXmlfile, string tcDematdetails, int tnIgnorevalfactor, double tnIgnoreamount, double tnStockholddr, string tcFirmFilter, bool tlRequested, string ExcelFileName, int tnExcludeMutualfund, int tnPoaEffectivedate, DateTime tdPoaEffectivedate, int tnIncludemargin, int tnIncludecollateral, int tnAddPurchasehaircut, int tnExcludespanfortimes, int tnOnlyFinance, int tnIgnorepursales, int tnValfactorfirst, int tnTransfermodeclearance, DateTime tdSpandate, bool tnCusaccount, string lcOptionName, int tnAscendingorder, int tnchkExcludeSEBIMTFLedger, int tnIncludecashmargin, int tnIgnorePartialdelivery, int tnOnlyCuspaaccount, int tnReleasevirtualentries)
        {
            throw new NotImplementedException();
        }

        // TODO bentocliinsert (MasterService.bentocliinsert in DayToDayService.cs)
        public string bentocliinsert(string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdExecutiondate, string tcReasonfortransfer, DateTime tdTransferdate, string tcXmlFile, int tnMarformula, string tcOption, DateTime tdTodaydate, bool tlGeneratepledgerequest, bool tlGenerateonlyotp)
        {
            throw new NotImplementedException();
        }

        // TODO bentoclimarginformula (MasterService.bentoclimarginformula in DayToDayService.cs)
        public clsZipFile bentoclimarginformula(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic, int tnExcludepoa, string tcXmlFile, string tcReqXmlfile, bool tlRequested, string ExcelFileName, int tnSpanchargecode, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnTransfermodeclearance, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin, int tnMembernetMargin, string[] _value, int tninterestnetmethod)
        {
            throw new NotImplementedException();
        }
    }
}
