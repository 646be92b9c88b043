using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Model;

namespace BLL
{
    /// <summary>Payment determination: the pay-in dates that payments are determined against.</summary>
    public class bllPaymentDeterminationReport : bllBase
    {
        public bllPaymentDeterminationReport(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The pay-in dates (dd/MM/yyyy, empty when there is none) of the settlements whose period covers the date, for the
        /// user's firm: the cash market's (CM) and the F&amp;O segment's (FO). settlementmaster has no segment column, so a
        /// settlement is F&amp;O when its exchange or book type code ends with "FO" (FO, NFO, BFO, NSEFO ...), cash market
        /// otherwise; where several settlements of a segment cover the date, the earliest pay-in date counts.
        /// </summary>
        public void GetDate(DateTime tdTransactiondate, out string CMPayindate, out string FOPayindate)
        {
            CMPayindate = string.Empty;
            FOPayindate = string.Empty;
            DataTable table = GetDataTable(
                "select case when upper(exchangecode) like '%FO' or upper(booktypecode) like '%FO' then 'FO' else 'CM' end as segment, " +
                "min(payindate) as payindate " +
                "from settlementmaster " +
                "where cast(:trandate as date) between startdate and enddate and payindate is not null " +
                "and (:firm = '' or firmnumber = :firm) " +
                "group by 1",
                Param(":trandate", tdTransactiondate.Date),
                Param(":firm", User?.FirmNumber ?? ""));
            foreach (DataRow row in table.Rows)
            {
                string date = Convert.ToDateTime(row["payindate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                if (Convert.ToString(row["segment"]) == "FO")
                    FOPayindate = date;
                else
                    CMPayindate = date;
            }
        }

        // TODO PaymentDeterminationDetails (MasterService.PaymentDeterminationDetails in DayToDayService.2.svc.cs)
        public clsZipFile PaymentDeterminationDetails()
        {
            throw new NotImplementedException();
        }

        // TODO Paytoreleasenormal (MasterService.Paytoreleasenormal in DayToDayService.2.svc.cs)
        public clsZipFile Paytoreleasenormal(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic, int tnRtgsgeneratechequeno, string tcRtgsseries, int tnExcludepoa, List<DefaultBankDetails> loDefBank, List<DefaultBankDetails> loTrsBank, string CsvFileName, int tnOnlyIntraday, int tnSpanchargecode, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnTransfermodeclearance, int tnIgnoreAdhoc, int tnIgnorecusaaccount, int tnage, int tnIgnoreNriclient, int tnIgnorePOAValuation, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreCashVarmargin, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin, int tnMembernetMargin, int tninterestnetmethod, int tnInterest5050mtf)
        {
            throw new NotImplementedException();
        }

        // TODO Paytoreleasesave (MasterService.Paytoreleasesave in DayToDayService.2.svc.cs)
        public clsZipFile Paytoreleasesave(string tcPayxmlfile, string tcExchangecode, DateTime tdVoucherdate, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, int tnRtgsgeneratechequeno, int tnUseCommonsequence, int tnPurpose, bool lbFiltered)
        {
            throw new NotImplementedException();
        }

        // TODO getLastChqNo (MasterService.getLastChqNo in DayToDayService.2.svc.cs)
        public List<DefaultBankDetails> getLastChqNo(List<DefaultBankDetails> lotrfBank)
        {
            throw new NotImplementedException();
        }

        // TODO getPayDetLastChqNo (MasterService.getPayDetLastChqNo in DayToDayService.2.svc.cs)
        public clsZipFile getPayDetLastChqNo(List<DefaultBankDetails> listBank)
        {
            throw new NotImplementedException();
        }

        // TODO getRTGSLastCheqNo (MasterService.getRTGSLastCheqNo in DayToDayService.2.svc.cs)
        public string getRTGSLastCheqNo()
        {
            throw new NotImplementedException();
        }
    }
}
