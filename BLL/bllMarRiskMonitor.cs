/*
 * Serves a margin funding risk monitor: the firms it can run over, dates taken from the related
 * risk-factor logic, and the risk-factor rows themselves. The main method logs in with the
 * supplied credentials, fetches rows for the chosen firms and exchanges as on the start date, and
 * drops rows that fail the client filters. It writes the rest to CSV and XML report files and also
 * returns them, reporting failures through p_Error instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllMarRiskMonitor : bllBase
    {
        public bllMarRiskMonitor(modUser user) : base(user)
        {
        }

        /// <summary>The firms the risk monitor may be run across.</summary>
        public clsZipFile CreateTable()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany order by 1"));
        }

        public clsZipFile GetDates(DateTime tdTransactiondate)
        {
            return new bllRelRiskFact(User).GetDates(tdTransactiondate, "");
        }

        /// <summary>The margin funding risk factor (RiskFactorRows) as on tdStartdate, of the client tcClientcode and those tcMainstring and tcSubstring pick
        /// when given, without nil balances (tnClearbalance 1) or stocks (tnClearStocks 1); ExpFileDet the CSV,
        /// lcExpXmlFileName the XML (named lcXmlFileName when given) of the same rows; an error in p_Error.</summary>
        public clsZipFile MarginFundingriskfactor(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatastring, string tcUserid, string tcUserpass, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnLoginFirmSetting, string lcXmlFileName, string tcFinancialyear, string OptionType, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, int tnTransfermodeclearance, int tnIgnoreAdhoc, ref string p_Error, out clsZipFile ExpFileDet, bool tlCallingfromDashBoard, string tcClientcode, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation, int tnDeducttodayqty, DateTime tdPoadate, out string lcExpXmlFileName, int tnIgnoreCashVarmargin, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIgnoreFundedstocks, int tnIntradaymargin, int tnUserdefined1, int tnUserdefined2, int tnUserdefined3, int tnUserdefined4, int tninterestnetmethod, int tnInterest5050mtf)
        {
            ExpFileDet = null;
            lcExpXmlFileName = null;
            try
            {
                UseLogin(tcUserid, tcUserpass, tcDatastring);
                // A blank firm filter falls back to the single firm tcFirmnumber.
                DataTable rows = RiskFactorRows(bllRelRiskFact.Codes(string.IsNullOrWhiteSpace(tcFirmFilter) ? tcFirmnumber : tcFirmFilter), bllRelRiskFact.Codes(tcExchangeFilter), tdStartdate.Date, tnHaircut);
                // The pick list is always built, but it is consulted only when tcMainstring or
                // tcSubstring is non-empty.
                var picked = new HashSet<string>(ClientPickList(tnAngleselection, tcMainstring, tcSubstring).Rows.Cast<DataRow>().Select(r => (string)r["clientcode"]));
                // The loop walks the array returned by Select(), so removing rows inside it does
                // not disturb the enumeration. Because && binds tighter than ||, a row is removed
                // if any one of four tests holds. The tests are: a client code was given and
                // differs once trimmed; a main or sub string was given and the client is not
                // picked; tnClearbalance is 1 and the ledger balance is zero; or tnClearStocks is
                // 1 and the stock value is zero.
                foreach (DataRow row in rows.Select())
                    if (!string.IsNullOrWhiteSpace(tcClientcode) && (string)row["clientcode"] != tcClientcode.Trim() || tcMainstring + tcSubstring != "" && !picked.Contains((string)row["clientcode"])
                        || tnClearbalance == 1 && (decimal)row["ledgerbalance"] == 0 || tnClearStocks == 1 && (decimal)row["stockvalue"] == 0)
                        rows.Rows.Remove(row);
                // The date part is yyyyMMdd, and it is shared by the CSV and the default XML name.
                string name = "MarginFundingRiskFactor_" + tdStartdate.ToString("yyyyMMdd");
                ExpFileDet = WriteReportFile(rows, name + ".csv", name + ".csv", null);
                // A blank lcXmlFileName uses the default name. The out value is null when no file
                // comes back.
                lcExpXmlFileName = WriteReportFile(rows, string.IsNullOrWhiteSpace(lcXmlFileName) ? name + ".xml" : lcXmlFileName, name + ".xml", null)?.ZipName;
                return ToZipFile(rows);
            }
            catch (Exception ex)
            {
                // Any exception ends the run with its message in p_Error and a null result.
                // ExpFileDet keeps its value if the CSV had already been written, and is null
                // otherwise.
                p_Error = ex.Message;
                return null;
            }
        }
    }
}
