using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllMarRiskMonitor : bllBase
    {
        public bllMarRiskMonitor(modUser user) : base(user)
        {
        }

        // TODO CreateTable (MasterService.CreateCriteria in QweryDataService.cs)
        public clsZipFile CreateTable()
        {
            throw new NotImplementedException();
        }

        // TODO GetDates (MasterService.getDateCriteria in QweryDataService.cs)
        public clsZipFile GetDates(DateTime tdTransactiondate)
        {
            throw new NotImplementedException();
        }

        // TODO MarginFundingriskfactor (MasterService.MarginFundingriskfactor in QweryDataService.cs)
        public clsZipFile MarginFundingriskfactor(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatastring, string tcUserid, string tcUserpass, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnLoginFirmSetting, string lcXmlFileName, string tcFinancialyear, string OptionType, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, int tnTransfermodeclearance, int tnIgnoreAdhoc, ref string p_Error, out clsZipFile ExpFileDet, bool tlCallingfromDashBoard, string tcClientcode, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation, int tnDeducttodayqty, DateTime tdPoadate, out string lcExpXmlFileName, int tnIgnoreCashVarmargin, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIgnoreFundedstocks, int tnIntradaymargin, int tnUserdefined1, int tnUserdefined2, int tnUserdefined3, int tnUserdefined4, int tninterestnetmethod, int tnInterest5050mtf)
        {
            ExpFileDet = default(clsZipFile);
            lcExpXmlFileName = default(string);
            throw new NotImplementedException();
        }
    }
}
