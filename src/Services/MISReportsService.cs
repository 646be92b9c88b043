/*
 * Exposes a WCF service whose operations build MIS, compliance, audit and ledger reports, manage
 * layout files and save a few records, returning clsZipFile payloads, strings or byte arrays. The
 * service runs per call, so each request gets a new instance whose constructor loads the current
 * user into Session2. Most operations then create a fresh business-layer object from that user,
 * pass their arguments on in order and return the result untouched. A few operations add steps of
 * their own: turning a null result into a fault, checking that a requested CSV lies inside the
 * download folder before zipping it, reading export progress through a ref value, and disposing a
 * scheduler object in a finally block. Private helpers near the end turn DataTables into chart
 * point lists by grouping rows on a formatted date and summing their values.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Web;
using Model;
using BLL;
using System.Linq;
using FenraTo.Web.Helper;
using System.Web.Configuration;
using App.Packaging;

namespace FenraTo.Web.Services
{
    /// <summary>
    /// Service contract with an empty namespace. ServiceKnownType makes WCF call the static
    /// GetKnownTypes method on KnownTypesProvider to learn extra types the serializer may meet in
    /// parameters and results. Because InstanceContextMode is PerCall, every operation call runs on
    /// a new instance, so Session2 is filled again for each request and no field value carries over
    /// between calls. ASP.NET compatibility is allowed but not required, so the service starts
    /// under either hosting mode.
    /// </summary>
    [ServiceContract(Namespace = "")]
    [SilverlightFaultBehavior]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceKnownType("GetKnownTypes", typeof(System.Web.ApplicationServices.KnownTypesProvider))]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class MISReportsService
    {
        #region Constructor

        /// <summary>
        /// User object handed to every business-layer constructor in this class. The inline new
        /// modUser() is only a starting value; the constructor overwrites it before any operation
        /// runs.
        /// </summary>
        modUser Session2 = new modUser();

        /// <summary>
        /// Runs before the operation method on each call, because of the PerCall instance mode.
        /// </summary>
        public MISReportsService()
        {
            // Replaces the placeholder user with whatever AppUser.GetUserObj returns for this
            // request; every business object created later in the call receives this value.
            Session2 = AppUser.GetUserObj();
        }

        #endregion

        #region settlement details
        /// <summary>
        /// Passes the date category, transaction date and segment to a new BLLSettlementDetails in
        /// the same order and returns its zip unchanged. Any exception it raises reaches WCF
        /// unaltered.
        /// </summary>
        [OperationContract]
        public clsZipFile getSettlementDetails(string tcDateCategory, DateTime tdTransactionDate, string tcSegment)
        {
            return new BLL.BLLSettlementDetails(Session2).getSettlementDetails(tcDateCategory, tdTransactionDate, tcSegment);
        }
        #endregion

        #region MIS Dash Board
        /// <summary>
        /// Builds the MIS dashboard through bllMISDash, giving it the transaction date and the
        /// selection string in that order.
        /// </summary>
        [OperationContract]
        public clsZipFile fnMISDash(DateTime tdTransactiondate, string lcSelection)
        {
            return new BLL.bllMISDash(Session2).fnMISDash(tdTransactiondate, lcSelection);
        }
        #endregion

        /// <summary>
        /// Saves a SEBI report through BLLClientLedger and returns its string result as it is. The
        /// seven values are passed positionally in the order declared here, so the two DateTime
        /// pairs must not be swapped by the caller.
        /// </summary>
        [OperationContract]
        public string SebiReportSave(DateTime TransDate, DateTime PayinDate, string ModeofSettle, int TotalClient, string lcFileName, DateTime tdVoucherDate, string BatchNo)
        {
            return new BLLClientLedger(Session2).SebiReportSave(TransDate, PayinDate, ModeofSettle, TotalClient, lcFileName, tdVoucherDate, BatchNo);
        }

        /// <summary>
        /// Takes no arguments; the report scope comes entirely from the user object the business
        /// layer receives.
        /// </summary>
        [OperationContract]
        public clsZipFile getClientLedgerAndStockClearanceDetails()
        {
            clsZipFile objclsZipFile = new BLL.BLLClientLedger(Session2).getClientLedgerAndStockClearanceDetails();

            // A null zip is turned into a bare FaultException with no detail, so the client gets a
            // generic fault instead of an empty response. No FaultContract is declared for this
            // operation.
            if (objclsZipFile == null)
                throw new FaultException();

            return objclsZipFile;
        }

        /// <summary>
        /// Takes a very long positional argument list and passes all of it, in the same order, to
        /// BLLClientLedger.fundsecflushout. Many neighbouring parameters are int flags or
        /// DateTimes, so adding, removing or reordering one here must be matched exactly in the
        /// business method, or values will shift into the wrong slots without a compile error.
        /// </summary>
        [OperationContract]
        public clsZipFile fundsecflushout(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, int tnClearstocks, int Collateraladd, double tnStocktimes, int tnEntirebank, string tcBankcode, short tnIgnorespanmaster, short tnIgnoreInstitution, int tnIngoreInactiveClient, short tnConsideralldone, int tnProcessall, int tnIncludeTurnover, DateTime tdIlliquiddate, int tnIgnoresebimtfclient, int tnTotaldays, int tnIgnoreProaccounts, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnoreAdhoc, double tnMaximumretentionamount, int tnIgnorecusaaccount, int tnZeroAccount, DateTime tdSettlementdate, int tnOnlycreditaccount, double tnAdditionalpercentage, DateTime tdPayindate, int tnExcludeExceptionalclients, string tcFilename, int tnFastmethod, string tcCashbankcode, int tnUseCommonSequence, int tnSpecialRiskpolicy, int tnSaveProvisional, int tnOddlotnetoff, int tnTransfermodeclearance, int tnIgnorecashmargin, int tnIntradaymargin)
        {
            return new BLL.BLLClientLedger(Session2).fundsecflushout(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter, tdTodaydate, tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin, tnClearbalance, tnEntireexchange, tdMarketdate, tdPoadate, tdMaxdate, tnIgnoreIlliquid, tnCloseout, tnAdditionalmargin, tcDatacriteria, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, interestAbove, tnIgnoreHaircut, tnClearstocks, Collateraladd, tnStocktimes, tnEntirebank, tcBankcode, tnIgnorespanmaster, tnIgnoreInstitution, tnIngoreInactiveClient, tnConsideralldone, tnProcessall, tnIncludeTurnover, tdIlliquiddate, tnIgnoresebimtfclient, tnTotaldays, tnIgnoreProaccounts, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate, tnExcludeFutureoffmarket, tnIgnoreAdhoc, tnMaximumretentionamount, tnIgnorecusaaccount, tnZeroAccount, tdSettlementdate, tnOnlycreditaccount, tnAdditionalpercentage, tdPayindate, tnExcludeExceptionalclients, tcFilename, tnFastmethod, tcCashbankcode, tnUseCommonSequence, tnSpecialRiskpolicy, tnSaveProvisional, tnOddlotnetoff, tnTransfermodeclearance, tnIgnorecashmargin, tnIntradaymargin);
        }

        /// <summary>
        /// Like fundsecflushout but with a shorter tail and an out parameter, xmlFileName, in the
        /// middle of the list. WCF sends out values back in the reply alongside the returned zip,
        /// so the client receives both from one call.
        /// </summary>
        [OperationContract]
        public clsZipFile ClientSEBIComplianceQTR(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, int tnClearstocks, int Collateraladd, double tnStocktimes, int tnEntirebank, string tcBankcode, short tnIgnorespanmaster, short tnIgnoreInstitution, int tnIngoreInactiveClient, short tnConsideralldone, int tnProcessall, int tnIncludeTurnover, DateTime tdIlliquiddate, int tnIgnoresebimtfclient, int tnTotaldays, int tnIgnoreProaccounts, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnoreAdhoc, double tnMaximumretentionamount, int tnIgnorecusaaccount, int tnZeroAccount, DateTime tdSettlementdate, int tnOnlycreditaccount, double tnAdditionalpercentage, DateTime tdPayindate, int tnExcludeExceptionalclients, string tcFilename, int tnFastmethod, string tcCashbankcode, int tnUseCommonSequence, out string xmlFileName, int tnOddlotnetoff, int tnIncludePrevYearBal, int tnOnlyZeroFund, int tnIgnorecashmargin)
        {
            return new BLLClientLedger(Session2).ClientSEBIComplianceQTR(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter, tdTodaydate, tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin, tnClearbalance, tnEntireexchange, tdMarketdate, tdPoadate, tdMaxdate, tnIgnoreIlliquid, tnCloseout, tnAdditionalmargin, tcDatacriteria, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, interestAbove, tnIgnoreHaircut, tnClearstocks, Collateraladd, tnStocktimes, tnEntirebank, tcBankcode, tnIgnorespanmaster, tnIgnoreInstitution, tnIngoreInactiveClient, tnConsideralldone, tnProcessall, tnIncludeTurnover, tdIlliquiddate, tnIgnoresebimtfclient, tnTotaldays, tnIgnoreProaccounts, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate, tnExcludeFutureoffmarket, tnIgnoreAdhoc, tnMaximumretentionamount, tnIgnorecusaaccount, tnZeroAccount, tdSettlementdate, tnOnlycreditaccount, tnAdditionalpercentage, tdPayindate, tnExcludeExceptionalclients, tcFilename, tnFastmethod, tcCashbankcode, tnUseCommonSequence, out  xmlFileName, tnOddlotnetoff, tnIncludePrevYearBal, tnOnlyZeroFund, tnIgnorecashmargin);
        }

        /// <summary>
        /// Uses a subset of the fund and securities parameters plus tnApplyhaircuttorelstock and
        /// tnBatchnumber, and returns the annexure zip built by BLLClientLedger.fundsecannexure.
        /// </summary>
        [OperationContract]
        public clsZipFile fundsecannexure(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, short tnConsideralldone, DateTime tdPayindate, int tnApplyhaircuttorelstock, int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnIgnoreAdhoc, DateTime tdSettlementdate, int tnIgnorespanmaster, int tnFastmethod, int tnOddlotnetoff, int tnIgnorecashmargin)
        {
            return new BLL.BLLClientLedger(Session2).fundsecannexure(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter, tdTodaydate, tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin, tnClearbalance, tnEntireexchange, tdMarketdate, tdPoadate, tdMaxdate, tnIgnoreIlliquid, tnCloseout, tnAdditionalmargin, tcDatacriteria, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, interestAbove, tnIgnoreHaircut, tnConsideralldone, tdPayindate, tnApplyhaircuttorelstock, tnBatchnumber, tdIlliquiddate, tnIgnoreSebimtfproduct, tnIgnoreAdhoc, tdSettlementdate, tnIgnorespanmaster, tnFastmethod, tnOddlotnetoff, tnIgnorecashmargin);
        }

        /// <summary>
        /// Client-level variant that adds tcFinancialyear, tcClientcode and tcBranchcode, and takes
        /// tnChargeabove where the other flush-out operations take interestAbove. Arguments keep
        /// their declared order in the call.
        /// </summary>
        [OperationContract]
        public clsZipFile clifundsecflushout(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, string tcFinancialyear, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, string tcClientcode, string tcBranchcode, int tnIgnoreHaircut, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, DateTime tdPayindate)
        {
            return new BLL.BLLClientLedger(Session2).clifundsecflushout(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter, tdTodaydate, tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin, tnClearbalance, tnEntireexchange, tdMarketdate, tdPoadate, tdMaxdate, tnIgnoreIlliquid, tnCloseout, tnAdditionalmargin, tcDatacriteria, tcFinancialyear, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tcClientcode, tcBranchcode, tnIgnoreHaircut, tdIlliquiddate, tnIgnoreSebimtfproduct, tdPayindate);
        }

        /// <summary>
        /// Passes the voucher date, the finance, stock and margin file names, today's date and the
        /// batch number to BLLClientLedger.CopyFiletoServer and returns its string.
        /// </summary>
        [OperationContract]
        public string CopyFiletoServer(DateTime tdVoucherdate, string tcFinfilename, string tcStkfilename, string tcMarFilename, DateTime tdTodaydate, int tnBatchnumber)
        {
            return new BLL.BLLClientLedger(Session2).CopyFiletoServer(tdVoucherdate, tcFinfilename, tcStkfilename, tcMarFilename, tdTodaydate, tnBatchnumber);
        }

        /// <summary>
        /// Declares tnBatchnumber as an out parameter in the middle of the list; the business
        /// method must assign it, and WCF returns it to the client with the zip.
        /// </summary>
        [OperationContract]
        public clsZipFile findemexport(DateTime tdVoucherdate, DateTime tdStartdate, string lcFileName, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno, DateTime tdTodaydate, DateTime tdPoadate, DateTime tdMarketDate, string tcDatacriteria, int tnClearstocks, int tnCollateralAdd, int tnApplyHaircut, bool IsBradeLin, int tnLowestratefirst, int tnConsideralldone, int tnScripvarmargin, int tnRtgsgeneratechequeno, int tnIgnoreinactive, string tcCliTransferfile, out int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnUppersideqty, int tnTransfertodefault, int tnIgnorecusaaccount, DateTime tdPayindate, int tnUsecommonsequence, int tnFastmethod, int tnProcessall, int tnExcludeExceptionalclients)
        {
            return new BLL.BLLClientLedger(Session2).findemexport(tdVoucherdate, tdStartdate, lcFileName, tcSeriescode, tcSeriestag, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcCashbankcode, tcExchangecode, tnCqddno, tdTodaydate, tdPoadate, tdMarketDate, tcDatacriteria, tnClearstocks, tnCollateralAdd, tnApplyHaircut, IsBradeLin, tnLowestratefirst, tnConsideralldone, tnScripvarmargin, tnRtgsgeneratechequeno, tnIgnoreinactive, tcCliTransferfile, out tnBatchnumber, tdIlliquiddate, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate, tnExcludeFutureoffmarket, tnUppersideqty, tnTransfertodefault, tnIgnorecusaaccount, tdPayindate, tnUsecommonsequence, tnFastmethod, tnProcessall, tnExcludeExceptionalclients);
        }

        /// <summary>
        /// Declares a string fault contract, so clients built from the contract can catch
        /// FaultException&lt;string&gt;. The List&lt;string&gt; of file names is carried as a
        /// serialized collection and passed on as received, and tnBatchnumber comes back through
        /// out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile BradeLinfindemexport(string lcFileName, DateTime tdStartdate, string tcBenholdingxmlfile, string tcExchangecode, DateTime tdVoucherdate, DateTime tdTodaydate, DateTime tdPoadate, DateTime tdMarketdate, string tcDatacriteria, int tnClearstocks, int tnCollateraladd, int tnApplyhaircut, short tnConsideralldone, int tnScripvarmargin, List<string> fileName, out int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnorecusaaccount, DateTime tdPayindate)
        {
            return new BLL.BLLClientLedger(Session2).BradeLinfindemexport(lcFileName, tdStartdate, tcBenholdingxmlfile, tcExchangecode, tdVoucherdate, tdTodaydate, tdPoadate, tdMarketdate, tcDatacriteria, tnClearstocks, tnCollateraladd, tnApplyhaircut, tnConsideralldone, tnScripvarmargin, fileName, out tnBatchnumber, tdIlliquiddate, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate, tnExcludeFutureoffmarket, tnIgnorecusaaccount, tdPayindate);
        }

        /// <summary>
        /// Returns a string array instead of a zip, built by BLLClientLedger from the account type,
        /// cash or bank code, series code and voucher number.
        /// </summary>
        [OperationContract]
        public string[] lastchequenoAndShowCash(string tcAccounttype, string tcCashbankcode, string tcSeriescode, int tnVoucherno)
        {
            // The variable name says zip file but the value is the string array returned by the
            // business call.
            string[] objclsZipFile = new BLL.BLLClientLedger(Session2).lastchequenoAndShowCash(tcAccounttype, tcCashbankcode, tcSeriescode, tnVoucherno);

            // A null array becomes a bare FaultException, as in
            // getClientLedgerAndStockClearanceDetails.
            if (objclsZipFile == null)
                throw new FaultException();

            return objclsZipFile;
        }

        /// <summary>
        /// Looks up settlement master data for an exchange, book type, settlement number and
        /// transaction date through BLLClientLedger.
        /// </summary>
        [OperationContract]
        public clsZipFile getSettlementmaster(string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate)
        {
            return new BLL.BLLClientLedger(Session2).getSettlementmaster(tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate);
        }

        /// <summary>
        /// Builds letter output through BLLClientLedger.getLetterTheme and returns the body text
        /// through the out parameter messageBody together with the zip.
        /// </summary>
        [OperationContract]
        public clsZipFile getLetterTheme(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, DateTime tdVoucherDate, short tnConsideralldone, int addCollateral, int benHolding, DateTime DematTranDate, int tnLowestratefirst, out string messageBody, bool tlFinanceIncludemarginaccount, int tnApplyhaircuttorelstock, int tnPrintFinStat, int tnPrintDematStat, int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnIncludepreviousyear, int tnIgnoreAdhoc, DateTime tdSettlementdate, int tnIgnorespanmaster, int tnFastmethod, int tnProcessall, int tnOddlotnetoff, int tnIgnorecashmargin)
        {
            // The argument order here differs from this method's own signature: out messageBody is
            // passed before tnLowestratefirst, because the business method declares them in that
            // order. Keep this mapping when either signature changes.
            return new BLL.BLLClientLedger(Session2).getLetterTheme(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter, tdTodaydate, tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin, tnClearbalance, tnEntireexchange, tdMarketdate, tdPoadate, tdMaxdate, tnIgnoreIlliquid, tnCloseout, tnAdditionalmargin, tcDatacriteria, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, interestAbove, tnIgnoreHaircut, tdVoucherDate, tnConsideralldone, addCollateral, benHolding, DematTranDate, out messageBody, tnLowestratefirst, tlFinanceIncludemarginaccount, tnApplyhaircuttorelstock, tnPrintFinStat, tnPrintDematStat, tnBatchnumber, tdIlliquiddate, tnIgnoreSebimtfproduct, tnIncludepreviousyear, tnIgnoreAdhoc, tdSettlementdate, tnIgnorespanmaster, tnFastmethod, tnProcessall, tnOddlotnetoff, tnIgnorecashmargin);
        }

        /// <summary>
        /// Reads exchange details from BLLClientLedger. getExchangeDetailsWithBookType below reads
        /// from a different business class.
        /// </summary>
        [OperationContract]
        public clsZipFile getExchangeDetails()
        {
            return new BLL.BLLClientLedger(Session2).getExchangeDetails();
        }

        /// <summary>
        /// Calls bllLDClassLibrary.GetExchangeDetails, which is a different source from
        /// BLLClientLedger.getExchangeDetails above.
        /// </summary>
        [OperationContract]
        public clsZipFile getExchangeDetailsWithBookType()
        {
            return new BLL.bllLDClassLibrary(Session2).GetExchangeDetails();
        }

        /// <summary>
        /// Reports how far an export has progressed. The progress value is returned as the result
        /// and the total record count goes back through the out parameter.
        /// </summary>
        [OperationContract]
        public double FinDemExportProgress(out double TotalRecords)
        {
            // Starting value sent into the business call through ref; the business method may
            // overwrite it.
            double lnProgress = 0.00;
            // The business method returns the total and updates lnProgress through ref. For
            // example, if it sets progress to 40 and returns 200, the client receives 40 as the
            // result and 200 in TotalRecords.
            TotalRecords = new BLL.BLLClientLedger(Session2).FinDemExportProgress(ref lnProgress);
            return lnProgress;
        }

        /// <summary>
        /// Fetches a letter layout by report code and name through
        /// bllLDClassLibrary.ExecuteGetLayoutLetter.
        /// </summary>
        [OperationContract]
        public clsZipFile GetLayout(string reportCode, string reportName)
        {
            return new BLL.bllLDClassLibrary(Session2).ExecuteGetLayoutLetter(reportCode, reportName);
        }

        /// <summary>
        /// Stream form of the letter layout, still wrapped in a clsZipFile, from
        /// GetLayoutStreamLetter.
        /// </summary>
        [OperationContract]
        public clsZipFile GetLayoutStream(string reportCode, string reportName)
        {
            return new BLL.bllLDClassLibrary(Session2).GetLayoutStreamLetter(reportCode, reportName);
        }

        /// <summary>
        /// Forwards to bllLDClassLibrary.SaveLaoyout, spelled as it stands there, and returns its
        /// string.
        /// </summary>
        [OperationContract]
        public string SaveLayout(string path)
        {
            return new BLL.bllLDClassLibrary(Session2).SaveLaoyout(path);
        }

        /// <summary>
        /// Passes the path to bllLDClassLibrary.UpdateLayout and returns its string result
        /// unchanged.
        /// </summary>
        [OperationContract]
        public string UpdateLayout(string path)
        {
            return new BLL.bllLDClassLibrary(Session2).UpdateLayout(path);
        }

        /// <summary>
        /// Receives a LetterLayout object, so the DeleteLayout overload taking that type is chosen.
        /// DeleteLayoutGrid reaches another overload by passing a string.
        /// </summary>
        [OperationContract]
        public string DeleteLayout(LetterLayout layout)
        {
            return new BLL.bllLDClassLibrary(Session2).DeleteLayout(layout);
        }

        /// <summary>
        /// Stores a mail body for a report code through bllLDClassLibrary.SaveMailBody.
        /// </summary>
        [OperationContract]
        public string SaveMailBody(string MailBody, string reportCode)
        {
            return new BLL.bllLDClassLibrary(Session2).SaveMailBody(MailBody, reportCode);
        }

        /// <summary>
        /// Returns the string produced by bllLDClassLibrary.InsertEmailLog.
        /// </summary>
        [OperationContract]
        public string InsertEmailLog(DataTable vEmailLog, string filePath, string fileName)
        {
            // The first argument to the business call is the folder that
            // bllBase.getDownloadPath("", false) yields on the server, followed by the caller's
            // file name.
            return new BLL.bllLDClassLibrary(Session2).InsertEmailLog(bllBase.getDownloadPath("", false), fileName);
        }

        /// <summary>
        /// Records a client transfer and returns the business layer's string.
        /// </summary>
        [OperationContract]
        public string InsertClientTransfer(string fileName, string tcExchange, string tcSettlement, DateTime tdTransactionDate, int tnUniqueMenuID)
        {
            // An empty string is passed as the first business argument ahead of the caller's
            // values, so the client cannot set that slot.
            return new BLL.BLLClientLedger(Session2).InsertClientTransfer("", fileName, tcExchange, tcSettlement, tdTransactionDate, tnUniqueMenuID);
        }


        #region Fambrokmth
        /// <summary>
        /// Family monthly brokerage report. The six double values are passed in order from
        /// tnFirstbrok to tnSixthbrok after the firm, date, branch and product filters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Fambrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            return new BLL.BLLFranchiseeMISRpt(Session2).Fambrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok);
        }
        #endregion

        #region Family RoundTripBrok
        /// <summary>
        /// Round-trip brokerage report through BLLFranchiseeMISRpt, with tnInclstkprice as the only
        /// extra flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Robrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            return new BLL.BLLFranchiseeMISRpt(Session2).Robrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);
        }
        #endregion

        #region getMisMasterDetails
        /// <summary>
        /// Loads master data for the MIS report screens through
        /// BLLFranchiseeMISRpt.getMasterDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMisMasterDetails()
        {
            return new BLL.BLLFranchiseeMISRpt(Session2).getMasterDetails();
        }
        #endregion

        #region Layout
        /// <summary>
        /// Grid-layout form of GetLayout; it adds a software type and calls ExecuteGetLayout
        /// instead of ExecuteGetLayoutLetter.
        /// </summary>
        [OperationContract]
        public clsZipFile GetLayoutGrid(string reportCode, string reportName, string cSoftwareType)
        {
            return new BLL.bllLDClassLibrary(Session2).ExecuteGetLayout(reportCode, reportName, cSoftwareType);
        }

        /// <summary>
        /// Returns the grid layout as raw bytes instead of a zip, straight from
        /// bllLDClassLibrary.GetLayoutStream.
        /// </summary>
        [OperationContract]
        public byte[] GetLayoutStreamGrid(string reportCode, string reportName, string cSoftwaretype)
        {
            return new BLL.bllLDClassLibrary(Session2).GetLayoutStream(reportCode, reportName, cSoftwaretype);
        }

        /// <summary>
        /// Saves a grid layout by file name through SaveLaoyoutGrid, spelled as it stands in the
        /// business class.
        /// </summary>
        [OperationContract]
        public string SaveLayoutGrid(string fileName)
        {
            return new BLL.bllLDClassLibrary(Session2).SaveLaoyoutGrid(fileName);
        }

        /// <summary>
        /// Passes a string, so the DeleteLayout overload taking a file name runs, not the
        /// LetterLayout one used by DeleteLayout above.
        /// </summary>
        [OperationContract]
        public string DeleteLayoutGrid(string fileName)
        {
            return new BLL.bllLDClassLibrary(Session2).DeleteLayout(fileName);
        }



        #endregion

        #region CTCLTerminalBrok
        /// <summary>
        /// Brokerage by CTCL terminal through BLLCTCLTerminalBrok.getCtclMaster, using the same
        /// filter set as Robrokmth.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile CTCLTerminalBrok(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            return new BLL.BLLCTCLTerminalBrok(Session2).getCtclMaster(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);
        }
        #endregion

        #region getCTCLMasterDetails
        /// <summary>
        /// Loads CTCL master data restricted by the product and branch firm filter strings.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCTCLMasterDetails(string lcProductFirmFilter, string lcBranchFirmFilter)
        {
            return new BLL.BLLCTCLTerminalBrok(Session2).getMasterDetails(lcProductFirmFilter, lcBranchFirmFilter);
        }
        #endregion 

        #region Familycrossmonth
        /// <summary>
        /// Cross-month family report through BLLFranchiseeMISRpt.Familycrossmonth.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Familycrossmonth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            return new BLL.BLLFranchiseeMISRpt(Session2).Familycrossmonth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);
        }
        #endregion

        #region DalvezoInterface
        /// <summary>
        /// Builds the interface data for a firm number and date range through BLLDalvezoInterface
        /// and returns it zipped.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DalvezoInterface(string tcFirmNumber, DateTime tdStartDate, DateTime tdEndDate)
        {
            return new BLL.BLLDalvezoInterface(Session2).DalvezoInterface(tcFirmNumber, tdStartDate, tdEndDate);
        }
        /// <summary>
        /// Same inputs as DalvezoInterface but calls ExportDalvezoInterface and returns a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExportDalvezoInterface(string tcFirmNumber, DateTime tdStartDate, DateTime tdEndDate)
        {
            return new BLL.BLLDalvezoInterface(Session2).ExportDalvezoInterface(tcFirmNumber, tdStartDate, tdEndDate);
        }
        #endregion


        #region getDataCategory
        /// <summary>
        /// Reads data categories from BLLSettlementDetails.GetDataCategory.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDataCategory()
        {
            return new BLL.BLLSettlementDetails(Session2).GetDataCategory();
        }

        /// <summary>
        /// Passes the requested file name to bllLDClassLibrary.DownloadFileBll and returns its zip;
        /// this method itself does not check where the name points.
        /// </summary>
        [OperationContract]
        public clsZipFile DownloadZip(string FileName)
        {
            return new BLL.bllLDClassLibrary(Session2).DownloadFileBll(FileName);
        }

        #endregion

        #region Fambrokbreakupmth
        /// <summary>
        /// Breakup form of Fambrokmth with the same six brokerage values in the same order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Fambreakupbrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            return new BLL.BLLFranchiseeMISRpt(Session2).Fambreakupbrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok);
        }
        #endregion


        #region Introbrokmth
        /// <summary>
        /// Introducer monthly brokerage through BLLIntroducerMISRpt, with the firm, date, branch
        /// and product filters and tnInclstkprice.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Introbrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            return new BLL.BLLIntroducerMISRpt(Session2).Introbrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);
        }
        #endregion Introbrokmth

        #region Introbrokcompmth

        /// <summary>
        /// Introducer brokerage comparison taking six brokerage values, in order, like Fambrokmth.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Introbrokcompmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            return new BLL.BLLIntroducerMISRpt(Session2).Introbrokcompmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok);
        }
        #endregion


        #region Introcrossmonth
        /// <summary>
        /// Introducer cross-month report, the introducer counterpart of Familycrossmonth.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Introcrossmonth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            return new BLL.BLLIntroducerMISRpt(Session2).Introcrossmonth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);
        }
        #endregion Introcrossmonth

        #region Introbrokbreakupmth
        /// <summary>
        /// Introducer breakup brokerage through BLLIntroducerMISRpt.Introbreakupbrokmth, with the
        /// six brokerage values in order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Introbreakupbrokmth(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, double tnFirstbrok, double tnSecondbrok, double tnThirdbrok, double tnFourthbrok, double tnFifthbrok, double tnSixthbrok)
        {
            return new BLL.BLLIntroducerMISRpt(Session2).Introbreakupbrokmth(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnFirstbrok, tnSecondbrok, tnThirdbrok, tnFourthbrok, tnFifthbrok, tnSixthbrok);
        }
        #endregion

        #region Iequitescheduler
        /// <summary>
        /// The only operation here that keeps its business object in a local so it can be disposed
        /// afterwards; the others create one inline and let it go.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getIequateScheduler(string tcDatacriteria, string tcFirmfilter, DateTime tdPoadate, string tcStockfile, string tcPoafile, string tcFilepath, string tcFirmnumber, string tcFinancialyear, string tcExportdatafor, int tnPoaSeperateFile, int tnTodelben, int tnPoaseperatefile, int tnIgnoresales, int tnVarmargin, double tnCreditforsalehaircut, string tcVersioncontrol, int tnBranchsort, int tnEntirestock, int tnExternalpoa, int tnDeducttodayqty, int tnStocklogic, int tnCfshaircut, int tnNriclearstocks, int tnIgnoreprovider, int tnPersonalhaircut, int tnIncludemarginstock, int tnIscollateral, int tnCostaverageprice, int tnIgnoreSebimtfmarginstock, int tnStockbifurcation, int tnGlobalaverageprice, int tnPortfolioprice, int tnPoabankseperatefile, double tnPoabankhaircut, int tnClearstocksfornonpoa, int tnAboveage, int tnVaratcfhaircut, int tnPledgeinvocation, string tcExchangeoperation, DateTime tdTransactiondate, int tnIgnoreofferforbuy, DateTime tdTranminusdate, int tnPledgenosell, int tnIncludenonpoa, int tnIgnorecusastocks, double tnSarsforsalehaircut, DateTime tdEndTransactiondate, int tnIncludenonpoafreestocks, int tnIgnoreSebimtf, int tnOnlybencusaccount, int tnFastmethod)
        {
            // Starting value that the business result replaces when the call succeeds.
            clsZipFile objclsZipFile = new clsZipFile();

            // Created outside the try so that the finally block can reach it.
            BLL.BLLIequateScheduler objIequate = new BLL.BLLIequateScheduler(Session2);
            try
            {
                // Passes the literal 0 in the slot after tnNriclearstocks, so the client cannot
                // set that value. tnPoaSeperateFile and tnPoaseperatefile are distinct parameters
                // and are both forwarded, each in its own position.
                objclsZipFile = objIequate.getIequateScheduler(tcDatacriteria, tcFirmfilter, tdPoadate, tcStockfile, tcPoafile, tcFilepath, tcFirmnumber, tcFinancialyear, tcExportdatafor, tnPoaSeperateFile, tnTodelben, tnPoaseperatefile, tnIgnoresales, tnVarmargin, tnCreditforsalehaircut, tcVersioncontrol, tnBranchsort, tnEntirestock, tnExternalpoa, tnDeducttodayqty, tnStocklogic, tnCfshaircut, tnNriclearstocks, 0, tnIgnoreprovider, tnPersonalhaircut, tnIncludemarginstock, tnIscollateral, tnCostaverageprice, tnIgnoreSebimtfmarginstock, tnStockbifurcation, tnGlobalaverageprice, tnPortfolioprice, tnPoabankseperatefile, tnPoabankhaircut, tnClearstocksfornonpoa, tnAboveage, tnVaratcfhaircut, tnPledgeinvocation, tcExchangeoperation, tdTransactiondate, tnIgnoreofferforbuy, tdTranminusdate, tnPledgenosell, tnIncludenonpoa, tnIgnorecusastocks, tnSarsforsalehaircut, tdEndTransactiondate, tnIncludenonpoafreestocks, tnIgnoreSebimtf, tnOnlybencusaccount, tnFastmethod);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs whether or not the business call throws, handing the scheduler object and
                // this service to AppUser.DisposeService.
                AppUser.DisposeService<BLLIequateScheduler>(objIequate, this);
            }

            // Reached only when no exception escaped the try.
            return objclsZipFile;
        }
        #endregion Iequitescheduler

        #region OutSourceStatic
        /// <summary>
        /// Outsource static report for a firm and date range through
        /// BLLOutSourceStatic.getOutSourceStatic, with a commodity flag and an imported client
        /// list.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile OutSourceStatic(string tcfirmnumber, DateTime tdFromdate, DateTime tdTodate, int tncommodity, string tcImportClientList)
        {
            return new BLL.BLLOutSourceStatic(Session2).getOutSourceStatic(tcfirmnumber, tdFromdate, tdTodate, tncommodity, tcImportClientList);
        }

        /// <summary>
        /// Lists firms through BLLOutSourceStatic.GetFirm.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetFirmList()
        {
            return new BLL.BLLOutSourceStatic(Session2).GetFirm();
        }

        /// <summary>
        /// Passes the firm number and the from date to BLLOutSourceStatic.GetDate and returns its
        /// zip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetTransactionlessdate(string tcfirmnumber, DateTime tdfromdate)
        {
            return new BLL.BLLOutSourceStatic(Session2).GetDate(tcfirmnumber, tdfromdate);
        }
        #endregion

        #region OutSourceStatic Summary
        /// <summary>
        /// Summary form through BllOutSourceStaticSummary, taking a file format and a second date
        /// instead of an end date.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile OutSourceStaticSummary(string tcfirmnumber, DateTime tdFromdate, DateTime tdLessdate, string tcFileformat, int tnCommodity)
        {
            return new BLL.BllOutSourceStaticSummary(Session2).getOutSourceStaticSummary(tcfirmnumber, tdFromdate, tdLessdate, tcFileformat, tnCommodity);
        }
        #endregion

        #region OutSourceStatic New Format
        /// <summary>
        /// New-format outsource file through BLLOutSourceStatic.getOutsourcefilewithnewformat,
        /// adding a bounce-contract flag and a file format string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile OutSourceStaticnewformat(string tcfirmnumber, DateTime tdFromdate, DateTime tdTodate, int tncommodity, string tcImportClientList, int tnBounceContract, string FileFormat)
        {
            return new BLL.BLLOutSourceStatic(Session2).getOutsourcefilewithnewformat(tcfirmnumber, tdFromdate, tdTodate, tncommodity, tcImportClientList, tnBounceContract, FileFormat);
        }
        #endregion

        #region DuplicateMobile, Email & Firm Details

        /// <summary>
        /// Duplicate mobile report through BLLDuplicateEntryReports, limited by a firm filter or
        /// widened by tnEntireFirm.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DuplicateMobileDetails(string tcFirmfilter, int tnEntireFirm)
        {
            return new BLL.BLLDuplicateEntryReports(Session2).DuplicateMobile(tcFirmfilter, tnEntireFirm);
        }

        /// <summary>
        /// E-mail counterpart of DuplicateMobileDetails, with the same two inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DuplicateEmailDetails(string tcFirmfilter, int tnEntireFirm)
        {
            return new BLL.BLLDuplicateEntryReports(Session2).DuplicateEmail(tcFirmfilter, tnEntireFirm);
        }


        /// <summary>
        /// Firm list for the duplicate-entry screens, from
        /// BLLDuplicateEntryReports.getMasterDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile FirmDetails()
        {
            return new BLL.BLLDuplicateEntryReports(Session2).getMasterDetails();
        }

        #endregion

        #region HRRT Details
        /// <summary>
        /// HRRT report for a date range from BLLDuplicateEntryReports.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getHRRTReport(DateTime tdStartdate, DateTime tdEnddate)
        {
            return new BLL.BLLDuplicateEntryReports(Session2).getHRRTReport(tdStartdate, tdEnddate);
        }
        #endregion

        #region Spanintcalculation
        /// <summary>
        /// Fills the span interest screen for an option type and returns the role button array
        /// through out in the same reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile SpanIntCalFillDetails(string tcOptionType, out string[] RoleButton)
        {
            return new BLL.bllSpanInterestCalculation(Session2).SpanIntCalFillDetails(tcOptionType, out RoleButton);
        }

        /// <summary>
        /// Arbitrage interest calculation through bllArbitrageInterest; CsvFileName comes back
        /// through out together with the zip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Arbitrageinterest(int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, int tnIncludemargin, string tcFirmFilter, string tcClientfilter, out string CsvFileName)
        {
            return new BLL.bllArbitrageInterest(Session2).Arbitrageinterest(tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnIncludemargin, tcFirmFilter, tcClientfilter, out  CsvFileName);
        }

        /// <summary>
        /// Institutional turnover brokerage, using the same filter shape as the other brokerage
        /// reports, through bllArbitrageInterest.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getInstturnbrokerage(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            return new BLL.bllArbitrageInterest(Session2).getInstturnbrokerage(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);
        }
        #endregion

        #region Client Risk Template
        #region GetClientRiskTemplate
        /// <summary>
        /// Pages client risk templates. RecordNum is nullable so a call can omit it, AllRecords
        /// asks for every record, and count and RoleButton return through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClientRiskTemplate(int? RecordNum, bool AllRecords, out int count, out string[] RoleButton)
        {
            return new BLL.bllClientRiskTemplate(Session2).GetClientRiskTemplate(RecordNum, AllRecords, out count, out RoleButton);

        }
        #endregion

        #region GetMarginType
        /// <summary>
        /// Margin types for the risk template screen from bllClientRiskTemplate.GetMarginType.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetMarginType()
        {
            return new BLL.bllClientRiskTemplate(Session2).GetMarginType();

        }
        #endregion

        #region GetRiskID
        /// <summary>
        /// Reads risk identifiers from bllClientRiskTemplate.GetRiskID and returns them zipped.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetRiskID()
        {
            return new BLL.bllClientRiskTemplate(Session2).GetRiskID();

        }
        #endregion

        #region SetClientRiskTemplate
        /// <summary>
        /// Saves a risk template and returns the business layer's string. UserAction is passed
        /// through without being checked here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetClientRiskTemplate(int RiskTemplateID, string Risktemplatecode, string RiskTemplateDetails, string squareofftime, string UserAction)
        {
            return new BLL.bllClientRiskTemplate(Session2).SetClientRiskTemplate(RiskTemplateID, Risktemplatecode, RiskTemplateDetails, squareofftime, UserAction);
        }
        #endregion

        #region GetTemplateCode
        /// <summary>
        /// Calls GetRiskTemplateCode, a different name from this operation, and returns RoleButton
        /// through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetTemplateCode(out string[] RoleButton)
        {
            return new BLL.bllClientRiskTemplate(Session2).GetRiskTemplateCode(out RoleButton);
        }
        #endregion

        #region GetRiskTemplateDetails
        /// <summary>
        /// Returns the template details read by bllClientRiskTemplate.GetRiskTemplateDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetRiskTemplateDetails()
        {
            return new BLL.bllClientRiskTemplate(Session2).GetRiskTemplateDetails();
        }
        #endregion

        #region SetClientRiskDetails
        /// <summary>
        /// Saves client risk details. The eight hierarchy filters from branch through team leader
        /// are passed in declared order, followed by SaveFlag, tnIgnoreswprovider and filename.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetClientRiskDetails(string ClientCode, string Risktemplatecode, string RiskTemplateDetails, string squareofftime,
            string UserAction, string tcBranchfilter, string tcFamilyfilter, string tcRegionfilter, string tcZonalfilter, string tcDealerfilter, string tcSubfamilyfilter, string tcIntroducerfilter, string tcRelatioshipfilter, string tcTeamleaderfilter, string SaveFlag,
        int tnIgnoreswprovider,
            string filename)
        {
            return new BLL.bllClientRiskTemplate(Session2).SetClientRiskDetails(ClientCode, Risktemplatecode, RiskTemplateDetails, squareofftime, UserAction, tcBranchfilter, tcFamilyfilter, tcRegionfilter, tcZonalfilter, tcDealerfilter, tcSubfamilyfilter, tcIntroducerfilter, tcRelatioshipfilter, tcTeamleaderfilter, SaveFlag, tnIgnoreswprovider, filename);

        }
        #endregion

        #region GetClientRiskDetails
        /// <summary>
        /// Paged client risk details, with count returned through out; RecAddClient is forwarded as
        /// given.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClientRiskDetails(int? RecordNum, bool AllRecords, out int count, bool RecAddClient)
        {
            return new BLL.bllClientRiskTemplate(Session2).GetClientRiskDetails(RecordNum, AllRecords, out count, RecAddClient);
        }
        #endregion

        #region GetClientRiskDetailsBrowse
        /// <summary>
        /// Browse list of client risk details from bllClientRiskTemplate.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClientRiskDetailsBrowse()
        {
            return new BLL.bllClientRiskTemplate(Session2).GetClientRiskDetailsBrowse();
        }
        #endregion
        #endregion
        #region BillFinanceDataCheck
        #region billplusfinance
        /// <summary>
        /// Compares bill and finance data over a date range through
        /// bllBillFinancialDataCheck.billplusfinance.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile billplusfinance(DateTime dtStartDate, DateTime dtEndDate)
        {
            return new BLL.bllBillFinancialDataCheck(Session2).billplusfinance(dtStartDate, dtEndDate);
        }
        #endregion
        #endregion

        #region Cashsegment
        /// <summary>
        /// Reads status and exchange lists for the named option from bllCashSegment.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetStatusAndExchange(string OptionName)
        {
            return new BLL.bllCashSegment(Session2).GetStatusAndExchange(OptionName);
        }
        #endregion

        #region OrderAssistCharges
        #region OrdAssistChrgDetails
        /// <summary>
        /// Loads order assist charge master data through bllOrderAssistCharges.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile OrdAssistChrgDetails()
        {
            return new BLL.bllOrderAssistCharges(Session2).OrdAssistChrgDetails();
        }
        #endregion

        #region getOrderAssistcharges
        /// <summary>
        /// Builds the order assist charges report with the usual firm, date, branch and product
        /// filters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getOrderAssistcharges(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            return new BLL.bllOrderAssistCharges(Session2).getOrderAssistcharges(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tnInclstkprice);
        }
        #endregion
        #endregion

        #region Cross Month

        /// <summary>
        /// Loads cross-month setup data for an option type; lnAllowOtherIncome returns through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCrossMonthDetails(string _OptionType, out int lnAllowOtherIncome)
        {
            return new BLL.BLLCrossMonth(Session2).getCrossMonthDetails(_OptionType, out lnAllowOtherIncome);
        }

        /// <summary>
        /// Cross-month report. Thirty-one values, with several runs of same-typed int flags and
        /// filter strings, are passed in declared order to BLLCrossMonth.getCrossmonth.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCrossmonth(int tnEntireDate, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype
            , string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund,
            int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter
            , int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, string tcProductFilter, int tnInclstkprice,
            string tcSorting, string OptType)
        {
            return new BLL.BLLCrossMonth(Session2).getCrossmonth(tnEntireDate, tnEntireexchange, tcExchangecode, tnEntirebooktype
               , tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
               tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund,
               tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter,
               tcProductFilter, tnInclstkprice, tcSorting, OptType);
        }

        /// <summary>
        /// Calls BLLCrossMonth.getExtraCharges, a different name from this operation; tnProductcode
        /// is a string despite its prefix.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExtraLevies(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype
            , string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring
            , int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter
            , int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, int tnEntireproduct, string tnProductcode)
        {
            return new BLL.BLLCrossMonth(Session2).getExtraCharges(tnEntireexchange, tcExchangecode, tnEntirebooktype
               , tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
               tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter,
               tnEntireproduct, tnProductcode);
        }

        /// <summary>
        /// Report-file form of getExtraLevies through getExtraChargesDosFile, adding output file,
        /// copies, company name, header switches and client details to the same filters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExtraLeviesDosFile(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype
           , string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
           int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
           string tcMainstring, string tcSubstring, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter
           , int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, string ctxtFileName, int tnCopies, int lnOption, string gcCompanyName,
           bool gcSetupDate, bool gcSetupTime, string lcClientCode, string lcClientName, string OptionType, string tnReportOutput, int tnEntireproduct, string tnProductcode
            , string tcBookTypeName, string lcReportType)
        {
            return new BLL.BLLCrossMonth(Session2).getExtraChargesDosFile(tnEntireexchange, tcExchangecode, tnEntirebooktype
               , tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
               tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter,
               ctxtFileName, tnCopies, lnOption, gcCompanyName, gcSetupDate, gcSetupTime, lcClientCode, lcClientName, OptionType, tnReportOutput, tnEntireproduct, tnProductcode
               , tcBookTypeName, lcReportType);
        }

        /// <summary>
        /// Calls BLLCrossMonth.getCorssMonthDosFile, spelled as it stands there, adding output
        /// settings such as p_XmlFileName, copies and report output to the getCrossmonth inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCrossMonthDosFile(int tnEntireDate, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype
         , string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
         int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
         string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund,
         int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter
         , int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, string tcProductFilter, int tnInclstkprice, string p_XmlFileName,
         string ctxtFileName, int tnCopies, int lnOption, string gcCompanyName, bool gcSetupDate, bool gcSetupTime, string lcClientCode, string lcClientName, string OptionType, string tnReportOutput)
        {
            return new BLL.BLLCrossMonth(Session2).getCorssMonthDosFile(tnEntireDate, tnEntireexchange, tcExchangecode, tnEntirebooktype
               , tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
               tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund,
               tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter,
               tcProductFilter, tnInclstkprice, p_XmlFileName, ctxtFileName, tnCopies, lnOption, gcCompanyName, gcSetupDate, gcSetupTime, lcClientCode, lcClientName, OptionType, tnReportOutput);
        }
        #endregion

        #region Turnover

        /// <summary>
        /// Loads advance selection data from bllLDClassLibrary.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAdvanceSelection()
        {
            return new BLL.bllLDClassLibrary(Session2).getAdvanceSelection();
        }

        /// <summary>
        /// Turnover report through BLLGetTurnOver.GetTurnover. The thirty-four values keep their
        /// declared order, ending with top-X count, method type and client code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetTurnover(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund, string tcFirmFilter, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchFilter, string tcDbfalias, string tcTransactiontype, string OptType, string tcSorting, string tcProductFilter, int tnEntireProduct, int tnIncludeotherincome, int tnTopXnumber, int tnMethodtype, string tcClientCode)
        {
            return new BLL.BLLGetTurnOver(Session2).GetTurnover(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, tcDbfalias, tcTransactiontype, OptType, tcSorting, tcProductFilter, tnEntireProduct, tnIncludeotherincome, tnTopXnumber, tnMethodtype, tcClientCode);
        }

        /// <summary>
        /// Report-file form of GetTurnover; it drops tcDbfalias, tcTransactiontype, tcSorting and
        /// tcClientCode and adds output file settings.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getTurnOverDosFile(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype
         , string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate,
         int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring,
         string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund, string p_XmlFileName, string ctxtFileName,
         int tnCopies, int lnOption, string gcCompanyName, bool gcSetupDate, bool gcSetupTime, string tcFirmFilter,
         int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch
            , string tcBranchFilter, string OptType, string tnReportOutput, string tcProductFilter, int tnEntireProduct
            , int tnIncludeotherincome, int tnTopXnumber, int tnMethodtype)
        {
            return new BLL.BLLGetTurnOver(Session2).getTurnOverDosFile(tnEntireexchange, tcExchangecode, tnEntirebooktype
               , tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
               tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, p_XmlFileName,
               ctxtFileName, tnCopies, lnOption, gcCompanyName, gcSetupDate, gcSetupTime, tcFirmFilter, tnEntireZone, tcZonefilter,
               tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchFilter, OptType, tnReportOutput, tcProductFilter,
               tnEntireProduct, tnIncludeotherincome, tnTopXnumber, tnMethodtype);
        }
        #endregion Turnover

        #region Delivery Brokerage
        /// <summary>
        /// Calls BLLDelChk.DosDelChkFileCreation; tcTransactionDate is a DateTime despite its
        /// prefix.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DosDelBrokChkFileCreation(string cZipFileName, string calledFor, int tnCopies, string CompName, string tcOutputFilename, DateTime tcTransactionDate)
        {
            return new BLLDelChk(Session2).DosDelChkFileCreation(cZipFileName, calledFor, tnCopies, CompName, tcOutputFilename, tcTransactionDate);
        }

        /// <summary>
        /// Delivery brokerage check for a settlement filter string through BLLDelChk.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDeliverybrokeragecheck(string tcSettlementfilter)
        {
            return new BLLDelChk(Session2).getDeliverybrokeragecheck(tcSettlementfilter);
        }
        #endregion Delivery Brokerage

        #region Duplicate ID

        /// <summary>
        /// Calls bllDuplicateID.GetBranch with the option string.
        /// </summary>
        [OperationContract]
        public clsZipFile getDupIDMaster(string lcOption)
        {
            return new BLL.bllDuplicateID(Session2).GetBranch(lcOption);
        }

        /// <summary>
        /// Report-file form of the duplicate ID report.
        /// </summary>
        [OperationContract]
        public clsZipFile getDuplicateIDDosFile(int tnAngleselection, int lnEntireBranch, string lcBranchcode, int lnEntireFamily, string lcFamily,
        int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string p_xmlfile, string lctxtfilename, int tncopies, string tcBackend, string lccompanyname, string p_OutputType)
        {
            // The business method takes tnAngleselection fifth, after the branch and family
            // values, and tcBackend before tcDbfalias, so this call reorders both relative to the
            // operation's own signature.
            return new BLL.bllDuplicateID(Session2).GetDuplicateIDDosFile(lnEntireBranch, lcBranchcode, lnEntireFamily, lcFamily, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, p_xmlfile, lctxtfilename, tncopies, lccompanyname, p_OutputType);
        }

        /// <summary>
        /// Duplicate ID report as a zip through bllDuplicateID.
        /// </summary>
        [OperationContract]
        public clsZipFile getDuplicateID(int tnAngleselection, int lnEntireBranch, string lcBranchcode, int lnEntireFamily, string lcFamily, string p_OutputType)
        {
            // tnAngleselection is moved to fifth position here as well, matching GetDuplicateID.
            return new BLL.bllDuplicateID(Session2).GetDuplicateID(lnEntireBranch, lcBranchcode, lnEntireFamily, lcFamily, tnAngleselection, p_OutputType);
        }
        #endregion Duplicate ID

        #region Used Unused Cheque
        /// <summary>
        /// Used and unused cheque details from BLLUsedUnusedCheque.
        /// </summary>
        [OperationContract]
        public clsZipFile getusedunusedchequedetails()
        {
            return new BLL.BLLUsedUnusedCheque(Session2).getusedunusedchequedetails();
        }

        /// <summary>
        /// Report-file form of the used and unused cheque report, with output type, copies and
        /// company name.
        /// </summary>
        [OperationContract]
        public clsZipFile getusedunusedDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName)
        {
            return new BLL.BLLUsedUnusedCheque(Session2).getusedunusedDosFile(ctxtFilename, p_OutputType, tnCopies, companyName);
        }
        #endregion Used Unused Cheque

        #region SpaninterestcalculationCSVDownload

        /// <summary>
        /// Zips a CSV already in the server download folder, refusing names that resolve outside
        /// it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile SpaninterestcalculationCSV(string CsvFileName)
        {
            // Same download folder lookup as InsertEmailLog, with an empty first argument and
            // false.
            string lcDownloadPath = bllBase.getDownloadPath("", false);
            // Plain concatenation, so the folder value must end with a separator for the name to
            // land inside it. A name carrying separators or parent steps such as ".." is resolved
            // in the check below.
            string lcFilePath = lcDownloadPath + CsvFileName;
            // Throws a bare FaultException when the combined path leaves the folder, before
            // anything is read or zipped.
            if (!IsInsideFolder(lcDownloadPath, lcFilePath))
                throw new FaultException();

            // Builds the zip with the CSV as its only entry; the zip name is the file name with
            // one StringTable string removed.
            return Compressor.createZip(CsvFileName.Replace(StringTable.ReadString(28513), ""), new string[] { lcFilePath });
        }

        /// <summary>
        /// True only when tcFilePath, fully resolved, starts with the resolved base folder plus a
        /// trailing separator.
        /// </summary>
        private static bool IsInsideFolder(string tcBaseFolder, string tcFilePath)
        {
            // An empty or null base is treated as the current directory. GetFullPath resolves
            // relative parts and "." and ".." segments.
            string lcBase = System.IO.Path.GetFullPath(string.IsNullOrEmpty(tcBaseFolder) ? "." : tcBaseFolder);
            // Adds the separator so a sibling such as "reports2" cannot pass as inside "reports":
            // "reports\" is not a prefix of "reports2\x.csv".
            if (!lcBase.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                lcBase += System.IO.Path.DirectorySeparatorChar;
            // Resolving the candidate the same way means "sub\..\..\x.csv" under the base ends up
            // in the parent folder and fails the prefix test.
            string lcFull = System.IO.Path.GetFullPath(tcFilePath);
            // Compared without regard to case, so differently cased spellings of the same folder
            // are accepted as inside it.
            return lcFull.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Debt_Credit
        #region getdetails
        /// <summary>
        /// Master data for the debit and credit ageing screen for the given option.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMasterDetails(string Option)
        {
            return new BLL.bllDebtCredtAgeing(Session2).getMasterDetails(Option);
        }
        #endregion
        #region DebtCreditExport
        /// <summary>
        /// Debit and credit ageing analysis with twelve day-bucket values, tnTotaldays1 to
        /// tnTotaldays12, passed in order with the other filters. p_Error is ref, so the client
        /// sends a value and receives the business layer's updated one, while lcXmlFileName,
        /// RoleButton and tcSebiageingdate come back through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDebtCredtAnalysis(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection
            , double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5
            , int tnTotaldays6, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12
            , DateTime tdMarketDate, DateTime tdPoadate, int tnAgeingasperLD, string tcFirmfilter, string tcActiveClients, ref string p_Error, out string lcXmlFileName, out string[] RoleButton,
            out string tcSebiageingdate, string tcColumnHeader, int tnIncludepreviousyear)
        {

            lcXmlFileName = string.Empty;
            // The day buckets are interleaved with other values in the call, with 1 to 3 before
            // tcDbfalias and 4 to 12 after tcSubstring, matching the business method's order
            // rather than a contiguous run.
            return new BLL.bllDebtCredtAgeing(Session2).getDebtCredtAnalysis(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2,
            tnTotaldays3, tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring, tnTotaldays4, tnTotaldays5, tnTotaldays6,
            tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12, tdMarketDate, tdPoadate, tnAgeingasperLD, tcFirmfilter, tcActiveClients,
            ref p_Error, out lcXmlFileName, out RoleButton, out tcSebiageingdate, tcColumnHeader, tnIncludepreviousyear);
        }
        #endregion


        #region SaveasmasterDebt_Credit
        /// <summary>
        /// Saves the debit and credit data given as a string; p_Error is a ref value the business
        /// layer may update and WCF returns to the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string DebtCrdtSave(string p_Str, ref string p_Error)
        {
            return new BLL.bllDebtCredtAgeing(Session2).DebtCrdtSave(p_Str, ref p_Error);
        }
        #endregion
        #endregion Debt_Credit

        /// <summary>
        /// Returns raw bytes rather than a zip. The document reference, offset and buffer size go
        /// to DownloadEngine.DownloadReportPDF, so the client can ask for successive ranges.
        /// </summary>
        [OperationContract]
        public byte[] DownloadPDF(string DocUrl, long Offset, int BufferSize)
        {
            // Uses Helper.DownloadEngine instead of a business-layer class and does not pass
            // Session2.
            return new Helper.DownloadEngine().DownloadReportPDF(DocUrl, Offset, BufferSize);
        }


        #region Audit Daily Hit
        /// <summary>
        /// Software types for the daily hit audit from bllAuditDailyHit.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile SoftwareTypeLoad()
        {
            return new bllAuditDailyHit(Session2).SoftwareType();
        }

        /// <summary>
        /// Calls EntireMenuOperatorLoaded with the date range, software type and firing source.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile MenuOperatorLoadedEvent(DateTime dtFromDate, DateTime dtToDate, string cSoftwareType, string cFiredFrom)
        {
            return new BLL.bllAuditDailyHit(Session2).EntireMenuOperatorLoaded(dtFromDate, dtToDate, cSoftwareType, cFiredFrom);
        }

        /// <summary>
        /// Takes a single modDailyHitParam object instead of separate values and passes it to
        /// bllAuditDailyHit.DailyHit.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDailyHitData(modDailyHitParam DailyHitParam)
        {
            return new BLL.bllAuditDailyHit(Session2).DailyHit(DailyHitParam);
        }
        #endregion

        #region Exch Our Comparision

        /// <summary>
        /// Initial data for the exchange and own-record comparison screen from
        /// bllExchOurComparision.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchCompInitialDetails()
        {
            return new BLL.bllExchOurComparision(Session2).getExchOurCompareDetails();
        }

        /// <summary>
        /// Runs the comparison with the parameter object as received.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchourCompare(ExchOurComparisionParam ExchOurComparParam)
        {
            return new BLL.bllExchOurComparision(Session2).ExchCompareDetails(ExchOurComparParam);
        }
        #endregion

        #region Actual profit and loss
        /// <summary>
        /// Actual profit and loss through bllActualProLoss, with exchange, book type, settlement
        /// range, dates, client and firm filters and a market date.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getActualProfitLoss(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, int tnFirmselection, string tcFirmfilter, DateTime tdMarketdate)
        {
            return new BLL.bllActualProLoss(Session2).getActualProfitLoss(tnAngleselection, tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tcClientfilter, tnFirmselection, tcFirmfilter, tdMarketdate);
        }
        /// <summary>
        /// Report-file form of getActualProfitLoss; p_OutputType comes back through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDosActualProfitLoss(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, int tnFirmselection, string tcFirmfilter, int tnFileType, int tncopies, string tcfilename, string OptionType, string tcReportOutput, DateTime tdMarketdate, out string p_OutputType)
        {
            return new BLL.bllActualProLoss(Session2).getDosActualProfitLoss(tnAngleselection, tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tcClientfilter, tnFirmselection, tcFirmfilter, tnFileType, tncopies, tcfilename, OptionType, tcReportOutput, tdMarketdate, out p_OutputType);
        }
        #endregion
        #region Audit Accounts General
        /// <summary>
        /// Returns two zips in one reply, the main result and loUccDetails through out; llCSVFile
        /// is passed through as given.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditAcGeneralDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname, bool llCSVFile, out clsZipFile loUccDetails)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditAcGeneralDtls(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname, llCSVFile, out loUccDetails);
        }

        /// <summary>
        /// Master data for the audit screens from bllAuditAcGeneralDtls.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditMasterDtls()
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditMasterDtls();
        }
        #endregion

        #region SimplyBuySell
        /// <summary>
        /// Buy and sell report with start, end and ledger dates and an option string through
        /// BLLSimplyBuySell.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBuySell(DateTime tdStartdate, DateTime tdEnddate, DateTime tdLedgerdate, string Option)
        {
            return new BLL.BLLSimplyBuySell(Session2).getBuySell(tdStartdate, tdEnddate, tdLedgerdate, Option);
        }
        #endregion

        #region NetIncome
        /// <summary>
        /// Loads net income setup data from BLLNetIncome.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getNetIncomeDetails()
        {
            return new BLLNetIncome(Session2).getNetIncomeDetails();
        }

        /// <summary>
        /// Branch income for a date range with the data session, backend, alias and main and sub
        /// strings, in declared order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBranchIncome(DateTime tdStartdate, DateTime tdEnddate
            , int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, string tcFirmfilter)
        {
            return new BLLNetIncome(Session2).getBranchIncome(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
               tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter);
        }
        #endregion

        #region AuditBranchMismatch
        /// <summary>
        /// Branch mismatch audit data from BLLAuditBrMismatch.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditBranch()
        {
            return new BLL.BLLAuditBrMismatch(Session2).getAuditBranch();
        }

        /// <summary>
        /// Returns a bool, the business layer's result for saving the mismatch file.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public bool SaveAuditBranch(string tcBrMisMatchFile)
        {
            return new BLL.BLLAuditBrMismatch(Session2).SaveAuditBranch(tcBrMisMatchFile);
        }
        #endregion AuditBranchMismatch

        #region LienFundTransfer
        /// <summary>
        /// Lien fund transfer report for a date range, option and flags.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getLienFundTr(int lnEntireDate, DateTime ldStartDate, DateTime ldEndDate, string OptionName, int MissingPan, int tnAcrosssegment)
        {
            // Passes an empty string as the fourth business argument, between ldEndDate and
            // OptionName, so the client cannot set it.
            return new BLL.BLLLienFund(Session2).getLienFundTransfer(lnEntireDate, ldStartDate, ldEndDate, "", OptionName, MissingPan, tnAcrosssegment);
        }
        #endregion LienFundTransfer

        #region ExchTurnPercentage
        /// <summary>
        /// Percentage of exchange turnover for a date range and option through BLLPercOfExchTurn.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPercOfExchTurn(DateTime ldStartDate, DateTime ldEndDate, string OptionName)
        {
            return new BLL.BLLPercOfExchTurn(Session2).getPercOfExchTurn(ldStartDate, ldEndDate, OptionName);
        }
        #endregion


        #region bulk Deal For Finance
        /// <summary>
        /// Exchanges present on a transaction date from BLLBulkDeal.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchangeOfDate(DateTime tdTransactiondate)
        {
            return new BLL.BLLBulkDeal(Session2).getExchangeOfDate(tdTransactiondate);
        }

        /// <summary>
        /// Bulk deal details for a cash settlement filter and a bulk percentage threshold.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBulkdealdetails(string lcCashSettleFilter, double lnBulkPerc, string lcMainString, string lcSubstring)
        {
            return new BLL.BLLBulkDeal(Session2).getBulkdealdetails(lcCashSettleFilter, lnBulkPerc, lcMainString, lcSubstring);
        }

        /// <summary>
        /// Bulk deal export returning a string; it takes the same inputs as getBulkdealdetails plus
        /// a transaction date.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string BulkExport(string lcCashSettleFilter, double lnBulkPerc, string lcMainString, string lcSubstring, DateTime ldTranDate)
        {
            return new BLL.BLLBulkDeal(Session2).BulkExport(lcCashSettleFilter, lnBulkPerc, lcMainString, lcSubstring, ldTranDate);
        }

        /// <summary>
        /// Zips the given path through BLLBulkDeal.CreateBulkZip and returns a string. Unlike
        /// SpaninterestcalculationCSV, no folder check is made in this method.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string CreateBulkZip(string FilePath)
        {
            return new BLL.BLLBulkDeal(Session2).CreateBulkZip(FilePath);
        }

        #endregion bulk Deal For Finance

        #region Thirdpartychequereport
        /// <summary>
        /// Third-party cheque details for a date range and a reversal flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getThirdPartychequedetails(DateTime ldStartDate, DateTime ldEndDate, int lnReversal)
        {
            return new BLL.BLLThirdPartyChq(Session2).getThirdPartychequedetails(ldStartDate, ldEndDate, lnReversal);
        }
        #endregion

        #region DormantAccount  
        /// <summary>
        /// Dormant account report; the file name returns through out alongside the zip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDormantaccountdetails(DateTime ldTranDate, int tnTotaldays, int tnIncludepreviousyear, string OptionType, out string tcDormantAccfile, bool tldormant, int tnIncludeInstclient)
        {
            // The business method takes one more argument, and false is passed for it here.
            return new BLL.BLLDormantAcc(Session2).getDormantaccountdetails(ldTranDate, tnTotaldays, tnIncludepreviousyear, OptionType, out tcDormantAccfile, tldormant, tnIncludeInstclient, false);
        }

        #endregion

        #region Client Non Using Software
        /// <summary>
        /// Criteria details for the client non-usage report from BLLCliNonUsingSw.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCriteriaDetails()
        {
            return new BLL.BLLCliNonUsingSw(Session2).getCriteriaDetails();
        }

        /// <summary>
        /// Client-level non-usage report with branch, zone and region filters, each preceded by its
        /// entire flag, then the date range and option type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientLevelnonusage(int lnEntireBranch, string lcBranchFilter, int lnEntireZone, string lcZoneFilter, int lnEntireRegion,
                    string lcRegionFilter, int lnEntireDate, DateTime tdStartDate, DateTime tdEndDate, string tcOptionType)
        {
            return new BLL.BLLCliNonUsingSw(Session2).getClientLevelnonusage(lnEntireBranch, lcBranchFilter, lnEntireZone, lcZoneFilter, lnEntireRegion,
                     lcRegionFilter, lnEntireDate, tdStartDate, tdEndDate, tcOptionType);
        }
        #endregion


        #region PercOfBrinRs

        /// <summary>
        /// Client pie comparison with premium, top-client and client-file inputs besides branch,
        /// region and zone filters and two date ranges.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Clientpiecomparision(DateTime tdStartdate, DateTime tdEnddate, int tnOnlypremium, int tnEntirebranch, string tcBranchfilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdStartSettledate, DateTime tdEndSettledate, string Option, int tnTopclients, string tcClientfile)
        {
            return new BLL.BLLPercOfBrInRs(Session2).Clientpiecomparision(tdStartdate, tdEnddate, tnOnlypremium, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdStartSettledate, tdEndSettledate, Option, tnTopclients, tcClientfile);
        }

        /// <summary>
        /// All criteria details for the pie comparison from BLLPercOfBrInRs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAllCriDetails()
        {
            return new BLL.BLLPercOfBrInRs(Session2).getAllCriDetails();
        }
        #endregion

        #region BookTypeExchangeTurnover
        /// <summary>
        /// Products available for the book type turnover report.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getProdForBookType()
        {
            return new BLL.BLLBookTypeTotTurn(Session2).getProdForBookType();
        }

        /// <summary>
        /// Exchanges for the book type turnover report from BLLBookTypeTotTurn.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchForBooktype()
        {
            return new BLL.BLLBookTypeTotTurn(Session2).getExchForBooktype();
        }

        /// <summary>
        /// Book type turnover; tnProductcode is an int here, unlike the string product codes of the
        /// cross-month operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBooktypeTurn(string tcExchBooktypeFilter, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcFirmfilter, int tnEntireproduct, int tnProductcode, int tnOptTurn, string tcMainstring, string tcSubstring, int tnPreviousyear)
        {
            return new BLL.BLLBookTypeTotTurn(Session2).getBooktypeTurn(tcExchBooktypeFilter, tnEntiredate, tdStartdate, tdEnddate, tnIgnorefirmnumber, tcFirmfilter, tnEntireproduct, tnProductcode, tnOptTurn, tcMainstring, tcSubstring, tnPreviousyear);
        }
        #endregion

        #region Competitor Advantage

        /// <summary>
        /// Branch codes from bllCWNonTradeDays.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBranchCodeDetails()
        {
            return new BLL.bllCWNonTradeDays(Session2).getBranchCodeDetails();
        }

        /// <summary>
        /// Non-trade days for a date range and branch, with today's date and an across-segment
        /// flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetNonTradeDays(int lnEntiredate, DateTime ldStartdate, DateTime ldEnddate, int lnEntirebranch,
            string lcBranchcode, DateTime ldTodaydate, int tnAcrosssegment)
        {
            return new BLL.bllCWNonTradeDays(Session2).GetNonTradeDays(lnEntiredate, ldStartdate, ldEnddate, lnEntirebranch, lcBranchcode, ldTodaydate, tnAcrosssegment);
        }

        /// <summary>
        /// Client opening dates for a date range and status.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClientOpeningDate(DateTime ldStartDate, DateTime ldEndDate, string lcStatus)
        {
            // Passes false as the extra final argument that the business method takes.
            return new BLL.bllClientOpeningDate(Session2).GetClientOpeningDate(ldStartDate, ldEndDate, lcStatus, false);
        }

        /// <summary>
        /// Franchisee turnover through bllCWNonTradeDays, with an exchange filter and a
        /// previous-year flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetFranchiseeTurnover(int lnEntiredate, DateTime ldStartdate, DateTime ldEnddate, string lcExchangefilter, int lnIncludePrevYear)
        {
            return new BLL.bllCWNonTradeDays(Session2).GetFranchiseeTurnover(lnEntiredate, ldStartdate, ldEnddate, lcExchangefilter, lnIncludePrevYear);
        }

        #endregion

        #region Client Opening Date


        /// <summary>
        /// NAV details for a date range through bllClientOpeningDate; tnOnlyTdaybalance and the
        /// option name are passed as given.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetNavDetails(DateTime tdStartDate, DateTime tdEndDate, int tnOnlyTdaybalance, string OptionName)
        {
            return new BLL.bllClientOpeningDate(Session2).GetNavDetails(tdStartDate, tdEndDate, tnOnlyTdaybalance, OptionName);
        }

        /// <summary>
        /// Receives a list of NAV rate rows and inserts them through the business layer, returning
        /// its string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string InsertNavDetails(List<NAVRateUpdateSC> lstNav)
        {
            return new BLL.bllClientOpeningDate(Session2).InsertNavDetails(lstNav);
        }

        #endregion

        #region Clientvolatilitycheck

        /// <summary>
        /// Business details for a date range and minimum order amount through bllBusinessIntel.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetBusinessDetails(DateTime tdStartdate, DateTime tdEnddate, double tnOrderamount)
        {
            return new BLL.bllBusinessIntel(Session2).GetBusinessDetails(tdStartdate, tdEnddate, tnOrderamount);
        }

        /// <summary>
        /// Pledge and unpledge details with twenty-two positional values. SaveData takes the same
        /// list plus tnBrFund and tnStockValue after tnUptoLedBal, so the two calls are not
        /// interchangeable.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetPldgeUnPledgeDetails(DateTime tdTransdate,DateTime tdMarketdate, DateTime tdSpandate, double tnfundsrequire, int tnIncludemargin, int tnClearbal, int tnExcludeShort, DateTime tcTplus2Date, double tnUptoLedBal, int tnfutureflag, DateTime tdFuturedate, string tcPledgeCode, int tnIncludeCreditor, double tnUptoScripVal, int tnIncludeCashmargin, int tnIncludeExpPayout, string tcDPCode, string tcDpID, string OptionName, string tcNonSebiMTF, int tnPoaProcess , DateTime tdPoadate )
        {
            return new BLL.bllBusinessIntel(Session2).GetPldgeUnPledgeDetails(tdTransdate, tdMarketdate,tdSpandate,tnfundsrequire, tnIncludemargin, tnClearbal, tnExcludeShort, tcTplus2Date, tnUptoLedBal, tnfutureflag, tdFuturedate, tcPledgeCode, tnIncludeCreditor, tnUptoScripVal, tnIncludeCashmargin, tnIncludeExpPayout, tcDPCode, tcDpID, OptionName, tcNonSebiMTF, tnPoaProcess,tdPoadate);
        }

        /// <summary>
        /// Saves the pledge data; the extra fund and stock values sit between tnUptoLedBal and
        /// tnfutureflag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveData(DateTime tdTransdate,DateTime tdMarketdate, DateTime tdSpandate, double tnfundsrequire, int tnIncludemargin, int tnClearbal, int tnExcludeShort, DateTime tcTplus2Date, double tnUptoLedBal, double tnBrFund, double tnStockValue, int tnfutureflag, DateTime tdFuturedate, string tcPledgeCode, int tnIncludeCreditor, double tnUptoScripVal, int tnIncludeCashmargin, int tnIncludeExpPayout, string tcDPCode, string tcDpID, string OptionName, string tcNonSebiMTF, int tnPoaProcess,DateTime tdPoadate)
        {
            return new BLL.bllBusinessIntel(Session2).SaveData(tdTransdate, tdMarketdate, tdSpandate, tnfundsrequire, tnIncludemargin, tnClearbal, tnExcludeShort, tcTplus2Date, tnUptoLedBal, tnBrFund, tnStockValue, tnfutureflag, tdFuturedate, tcPledgeCode, tnIncludeCreditor, tnUptoScripVal, tnIncludeCashmargin, tnIncludeExpPayout, tcDPCode, tcDpID, OptionName, tcNonSebiMTF, tnPoaProcess,tdPoadate);
        }

        /// <summary>
        /// Pledge codes from bllBusinessIntel.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPledgeCode()
        {            
            return new BLL.bllBusinessIntel(Session2).getPledgeCode();
        }

        /// <summary>
        /// RM client details for a status and file name through bllClientOpeningDate.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetRMClientDetails(string tcStatus, string fileName)
        {
            return new BLL.bllClientOpeningDate(Session2).GetRMClientDetails(tcStatus, fileName);
        }
        #endregion

        #region GetClientdetailswithdate
        /// <summary>
        /// Client details for a date range and option through bllInspOfBooks.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientDetails(DateTime FromDate, DateTime ToDate, string OptionName)
        {
            return new BLL.bllInspOfBooks(Session2).getClientDetails(FromDate, ToDate, OptionName);
        }
        #endregion GetClientdetailswithdate

        #region AuditClientBrokerage
        /// <summary>
        /// Audit of client brokerage driven by a single parameter object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditClBrok(AuditClBrokerageparam param)
        {
            return new BLL.bllAuditClientBrokerage(Session2).getAuditClBrok(param);
        }

        /// <summary>
        /// Reads user names from bllAuditClientBrokerage.getusername and returns them zipped.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getusername()
        {
            return new BLL.bllAuditClientBrokerage(Session2).getusername();
        }
        #endregion

        #region transbillDataCheck

        /// <summary>
        /// Transaction and bill data check driven by its parameter object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getTransBillDataCheckDetails(modTrnasBillDataCheckparam param)
        {
            return new BLL.bllTransBillDataCheck(Session2).getTransBillDataCheckDetails(param);
        }
        #endregion

        #region ClientBrokerageSlabDetail
        /// <summary>
        /// Client brokerage slab detail driven by its parameter object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getclientbrokslabdtl(ClientBrokerageSlabDetailParamSC mClientBrokerageParam)
        {
            return new BLL.BLLClientBrokerageSlabDetail(Session2).getclientbrokslabdtl(mClientBrokerageParam);
        }
        #endregion
        #region audit off order entry
        /// <summary>
        /// Calls getAuditOffOrderDtls, a different name, with date range, account code and the
        /// ignore-name flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditOffOrderEntry(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode, int tnIgnoreacctopname)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditOffOrderDtls(tdAuditstartdate,tdAuditenddate,tcAccountcode, tnIgnoreacctopname);
        }
        #endregion

        #region Audit Client Master
        /// <summary>
        /// Client master audit with the common audit inputs: date range, account-or-operator
        /// switch, account code and ignore-name flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditClientMaster(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditClientMaster(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }
        #endregion

        #region Audit Client Details
        /// <summary>
        /// Calls getAuditClientList with an angle selection and a filter string, without any audit
        /// dates.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditClientDtls(int tnAngleselection, string tcFilter)
        {
            return new bllAuditAcGeneralDtls(Session2).getAuditClientList(tnAngleselection, tcFilter);
        }
        #endregion

        #region AuditSegActiveStatus
        /// <summary>
        /// Segment active status audit through getAuditSegActiveMaster.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditSegActiveDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditSegActiveMaster(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }
        #endregion

        #region AuditPhyCertificate
        /// <summary>
        /// Physical certificate audit with the common audit inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditPhyCertificate(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditPhyCertificate(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }
        #endregion

        #region FirmBehaviour
        /// <summary>
        /// Firm behaviour audit; it takes tnOperator instead of the account-or-operator switch and
        /// no ignore-name flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditFirmBehaviour(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcAccountcode)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditFirmBehaviour(tdAuditstartdate, tdAuditenddate, tnOperator, tcAccountcode);
        }
        #endregion

        #region Audit Front End Limit
        /// <summary>
        /// Front-end limit audit with the common audit inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditFrontEndLimit(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditFrontEndLimit(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }
        #endregion

        #region AuditJournal
        /// <summary>
        /// Journal audit with voucher range, voucher date, sorting filter and operation values, in
        /// declared order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditJournal(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcOperatorCode,
            int tnVoucher, string tcVoucherFrom, string tcVoucherTo, int tnVoucherDate, int tnSortingFilter, string tcOperation)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditJournal(tdAuditstartdate, tdAuditenddate, tnOperator,
                tcOperatorCode, tnVoucher, tcVoucherFrom, tcVoucherTo, tnVoucherDate, tnSortingFilter, tcOperation);
        }
        #endregion

        #region AuditClientDpAccounts
        /// <summary>
        /// Client DP account audit with the common audit inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditClientDpAccounts(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditClientDpAccounts(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }
        #endregion

        #region Audit Cash Bank Details
        /// <summary>
        /// Cash and bank audit; the account filter comes before the ignore-name flag and the
        /// account-or-operator switch, matching the business method's order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditCashBank(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcAccountFilter,
            int tnIgnoreacctopname, int tnAcctorOperator, int tnVoucher, string tcVoucherFrom, string tcVoucherTo, string tcOperation)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditCashBank(tdAuditstartdate, tdAuditenddate, tnOperator, tcAccountFilter,
                tnIgnoreacctopname, tnAcctorOperator, tnVoucher, tcVoucherFrom, tcVoucherTo, tcOperation);
        }
        #endregion

        #region Anti Money Laundering
        /// <summary>
        /// Anti money laundering report for one transaction date through bllAntiMoneyLaundering.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAntiMoneyLaundering(DateTime tdTransactionDate)
        {
            return new BLL.bllAntiMoneyLaundering(Session2).getAntiMoneyLaundering(tdTransactionDate);
        }
        #endregion

        #region AuditUserModification
        /// <summary>
        /// User modification audit for a date range.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditUserModification(DateTime tdAuditstartdate, DateTime tdAuditenddate)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditUserModification(tdAuditstartdate, tdAuditenddate);
        }
        #endregion

        #region AuditUserLogon
        /// <summary>
        /// User logon audit for a date range and operator through
        /// bllAuditAcGeneralDtls.getAuditUserLogon.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditUserLogon(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcOperator)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditUserLogon(tdAuditstartdate, tdAuditenddate, tcOperator);
        }
        #endregion

        #region Audit Demat
        /// <summary>
        /// Demat audit with exchange, book type and settlement filters and an operation value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditDemat(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnOperator, string tcAccountFilter, int tnIgnoreacctopname, int tnAcctorOperator, string tcExchangefilter, string tcBooktypefilter, string tcSettlementfilter, string tcOperation)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditDemat(tdAuditstartdate, tdAuditenddate, tnOperator,
              tcAccountFilter, tnIgnoreacctopname, tnAcctorOperator, tcExchangefilter, tcBooktypefilter, tcSettlementfilter, tcOperation);
        }
        #endregion

        #region InstitutionalMarketdifference
        /// <summary>
        /// Institutional market difference; tnEntrireDate is a float here, while BusinessVolume
        /// takes an int for a parameter of the same name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getInstitutionalMarketDifference(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, float tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            return new BLL.bllActualProLoss(Session2).getInstitutionalMArketDiffr(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tnEntrireDate, tdStartdate, tdEnddate);
        }
        #endregion

        #region BusinessVolume
        /// <summary>
        /// Business volume for exchange and product strings and a date range through
        /// bllActualProLoss.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile BusinessVolume(string tcExchangeString, string tcProductString, int tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            return new BLL.bllActualProLoss(Session2).BusinessVolume(tcExchangeString, tcProductString, tnEntrireDate, tdStartdate, tdEnddate);
        }

        /// <summary>
        /// Report-file form of the business volume report; p_OutputType comes back through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DosBusinessVolume(int tnEntireexchange, int tnEntireProduct, string tcProductCode, string tcProdDesc, string tcExchangecode, int tnEntrireDate, DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, string OptionType, string tcReportOutput, out string p_OutputType)
        {
            return new BLL.bllActualProLoss(Session2).DosBusinessVolume(tnEntireexchange, tnEntireProduct, tcProductCode, tcProdDesc, tcExchangecode, tnEntrireDate, tdStartdate, tdEnddate, tnFileType, tncopies, tcfilename, OptionType, tcReportOutput, out p_OutputType);
        }
        #endregion

        #region Audit Collateral Details
        /// <summary>
        /// Collateral audit with the common audit inputs plus a collateral type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditCollateralDetails(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname, int tnCollType)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditCollateralDetails(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname, tnCollType);
        }

        #endregion Audit Collateral Details

        #region Audit Transaction Changes Details
        /// <summary>
        /// Transaction change audit, served by bllAuditBranchMaster rather than
        /// bllAuditAcGeneralDtls like most audit operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditTransactionChanges(DateTime vAuditStartDate, DateTime vAuditEndDate, int vOperator, string vAccountFilter,
            int vIgnoreAcctOpnName, int vAcctorOperator, string vExchangeFilter, string vBookTypeFilter, string vSettlementFilter, string vOperation)
        {
            return new BLL.bllAuditBranchMaster(Session2).getAuditTransactionChanges(vAuditStartDate, vAuditEndDate, vOperator,
                    vAccountFilter, vIgnoreAcctOpnName, vAcctorOperator, vExchangeFilter, vBookTypeFilter, vSettlementFilter, vOperation);
        }

        #endregion Audit Transaction Changes Details

        #region AuditFatcaDetails
        /// <summary>
        /// FATCA audit with the common audit inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditFatcaDetails(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditFatcaDetails(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }
        #endregion AuditFatcaDetails

        #region Audit jobbing turnover Details
        /// <summary>
        /// Jobbing turnover audit with an option type instead of the ignore-name flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditJobbingDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, string tcOptionType)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditJobbingDtls(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tcOptionType);
        }

        #endregion Audit jobbing turnover Details

        #region AuditDeliveryDetails
        /// <summary>
        /// Delivery audit with the same inputs as the jobbing audit.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditDeliveryDtls(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, string tcOptionType)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditDeliveryDtls(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tcOptionType);
        }
        #endregion AuditDeliveryDetails

        #region FirmTurnPlusBrok
        /// <summary>
        /// Firm turnover and brokerage through bllGraphicalRepresentation, with tcXMLFileName
        /// returned through out next to the zip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getFirmTurnplusbrok(int tnAngleselection, int tnEntireExchange, string tcExchangeCode, int tnEntireBookType, string tcBookTypeCode, int tnStartSettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcFirmFilter, int tnEntireproduct, string tcProductfilter, int tnTurnonStrike, string tcOptionType, out string tcXMLFileName)
        {
            return new BLL.bllGraphicalRepresentation(Session2).getFirmTurnplusbrok(tnAngleselection, tnEntireExchange, tcExchangeCode, tnEntireBookType, tcBookTypeCode, tnStartSettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tcFirmFilter, tnEntireproduct, tcProductfilter, tnTurnonStrike, tcOptionType, out tcXMLFileName);
        }
        #region LogicforFirmturnplusbrok
        /// <summary>
        /// Turns a DataTable into chart rows for the firm turnover report, optionally merged per
        /// formatted date. dt must not be null, since Rows is read first; a table with no rows
        /// yields null, not an empty list.
        /// </summary>
        private List<getFirmTurnplusbrok> GetFirmturnplusbrokDetails(DataTable dt, bool tlOnlyTotaloption)
        {
            if (!(dt.Rows.Count > 0))
                return null;

            // Starting value; the projection below replaces it.
            List<getFirmTurnplusbrok> objList = new List<getFirmTurnplusbrok>();
            // Filled only when totals are requested, then returned instead of objList.
            List<getFirmTurnplusbrok> objOptionList = new List<getFirmTurnplusbrok>();

            // Each row is read by column names taken from StringTable through BLLConverter, so
            // changing a column name means changing the StringTable entry, not this code.
            objList = (from row in dt.Rows.Cast<DataRow>()
                       select new getFirmTurnplusbrok
                       {
                           // The date becomes a formatted string, and that string is later the
                           // grouping key; rows are merged only when their formatted strings are
                           // equal.
                           DTRANSACTIONDATE = GetChartDate(BLLConverter.GetDateTime(row, StringTable.ReadString(28533)), tlOnlyTotaloption),
                           NTOTALVOL = BLLConverter.GetDouble(row, StringTable.ReadString(28566)),
                           NCASHVOL = BLLConverter.GetDouble(row, StringTable.ReadString(28585)),
                           NFUTVOL = BLLConverter.GetDouble(row, StringTable.ReadString(28602)),
                           NOPTVOL = BLLConverter.GetDouble(row, StringTable.ReadString(28617)),
                           NEXOPTVOL = BLLConverter.GetDouble(row, StringTable.ReadString(28632)),
                           NCUREXOPTVOL = BLLConverter.GetDouble(row, StringTable.ReadString(28651)),
                           NEXOPTVOL1 = BLLConverter.GetDouble(row, StringTable.ReadString(28676)),
                           NCURASOPTVOL = BLLConverter.GetDouble(row, StringTable.ReadString(28697)),
                           NCURFUTVOL = BLLConverter.GetDouble(row, StringTable.ReadString(28722)),
                           NCUROPTVOL = BLLConverter.GetDouble(row, StringTable.ReadString(28743)),
                       }).ToList();
            // When totals are requested, rows sharing a formatted date are collapsed and each
            // volume column is summed.
            if (tlOnlyTotaloption)
            {
                // The anonymous result is held as dynamic, so the member names read from item
                // below are checked only at run time; renaming a property here without changing
                // the loop fails only when it runs. For example, two rows with the same formatted
                // date and NTOTALVOL of 10 and 15 become one row with 25.
                dynamic objTotalOpt = (from b in objList
                                      group b by b.DTRANSACTIONDATE into j
                                      select new
                                      {
                                          DTRANSACTIONDATE = j.Key,
                                          NTOTALVOL = j.Sum(x => x.NTOTALVOL),
                                          NCASHVOL = j.Sum(x => x.NCASHVOL),
                                          NFUTVOL = j.Sum(x => x.NFUTVOL),
                                          NOPTVOL = j.Sum(x => x.NOPTVOL),
                                          NEXOPTVOL = j.Sum(x => x.NEXOPTVOL),
                                          NCUREXOPTVOL = j.Sum(x => x.NCUREXOPTVOL),
                                          NEXOPTVOL1 = j.Sum(x => x.NEXOPTVOL1),
                                          NCURASOPTVOL = j.Sum(x => x.NCURASOPTVOL),
                                          NCURFUTVOL = j.Sum(x => x.NCURFUTVOL),
                                          NCUROPTVOL = j.Sum(x => x.NCUROPTVOL)
                                      }).ToList();
                // Always true when reached, since objList came from at least one row.
                if (objTotalOpt.Count > 0)
                {
                    foreach (dynamic item in objTotalOpt)
                    {
                        objOptionList.Add(new getFirmTurnplusbrok
                        {
                            DTRANSACTIONDATE = item.DTRANSACTIONDATE,
                            NTOTALVOL = item.NTOTALVOL,
                            NCASHVOL = item.NCASHVOL,
                            NFUTVOL = item.NFUTVOL,
                            NOPTVOL = item.NOPTVOL,
                            NEXOPTVOL = item.NEXOPTVOL,
                            NCUREXOPTVOL = item.NCUREXOPTVOL,
                            NEXOPTVOL1 = item.NEXOPTVOL1,
                            NCURASOPTVOL = item.NCURASOPTVOL,
                            NCURFUTVOL = item.NCURFUTVOL,
                            NCUROPTVOL = item.NCUROPTVOL
                        });
                    }
                }
                // Totals list, one entry per distinct formatted date in first-seen order.
                return objOptionList;
            }
            else
                return objList;
        }

        /// <summary>
        /// Chooses one of two StringTable date formats depending on whether totals are wanted; any
        /// date parts a format omits are merged when rows are grouped.
        /// </summary>
        private string GetChartDate(DateTime dDate, bool tlOnlyTotaloption)
        {
            if (tlOnlyTotaloption)
                return dDate.ToString(StringTable.ReadString(28764));
            else
                return dDate.ToString(StringTable.ReadString(2472));
        }
        #endregion
        #region Chart Data of Firmturnplusbrok
        /// <summary>
        /// Reads chart points for a file name from bllLDClassLibrary and returns the typed list
        /// directly instead of a zip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public List<getFirmTurnplusbrok> GetChartData(string vFileName)
        {
            return new BLL.bllLDClassLibrary(Session2).getChartData(vFileName);
        }
        #endregion Chart Data of Firmturnplusbrok
        #endregion FirmTurnPlusBrok

        #region Monthlygraphicalrepresent
        #region GetChartData_logic
        /// <summary>
        /// Turns a DataTable into one chart point per calendar year, with values scaled by
        /// GetCurrAmt and summed. An empty table gives null; dt must not be null.
        /// </summary>
        private List<modChartDataSL> GetChartDb(DataTable dt)
        {
            // Filled by the projection below.
            List<modChartDataSL> objgrp = null;

            List<modChartDataSL> submitObj = new List<modChartDataSL>();

            // Returns before any grouping, so callers see null, not an empty list, for an empty
            // table.
            if (dt.Rows.Count == 0)
                return null;

            // Reads the same date and total columns, through the same StringTable entries, as the
            // firm turnover helper.
            objgrp = (from row in dt.Rows.Cast<DataRow>()
                      select new modChartDataSL
                      {
                          // Keeps only the year as a string, so every row in the same year falls
                          // into one group. The value is divided by 100000 before summing.
                          DDATE = GetMonthlyChartDate(BLLConverter.GetDateTime(row, StringTable.ReadString(28533))),
                          NVALUE = GetCurrAmt(BLLConverter.GetDouble(row, StringTable.ReadString(28566)))
                      }).ToList();



            // Groups on an anonymous key, which compares by value, so equal year strings share a
            // group. For example, 250000 and 150000 in the same year become 2.5 and 1.5, summed to
            // 4.
            var qry = from t in objgrp
                      group t by new { t.DDATE } into g
                      select new
                      {
                          DDATE = g.Key.DDATE,
                          NVALUE = g.Sum(x => x.NVALUE)
                      };
            // Count enumerates the grouping once and the loop enumerates it again.
            if (qry.Count() > 0)
            {
                foreach (var obj in qry)
                {
                    submitObj.Add(new modChartDataSL()
                    {
                        DDATE = obj.DDATE,
                        NVALUE = obj.NVALUE,
                    });
                }
            }
            // One entry per year in first-seen order.
            return submitObj;
        }
        #endregion
        #region GetAmount
        /// <summary>
        /// Scales an amount down by 100000; zero stays zero, and negative amounts keep their sign,
        /// so -300000 becomes -3.
        /// </summary>
        private double GetCurrAmt(double tcneramt)
        {
            double valCurrAmt = 0;
            // Checks for zero, though dividing zero would also give zero.
            if (tcneramt != 0)
            {
                valCurrAmt = tcneramt / 100000;
            }
            return valCurrAmt;
        }
        #endregion

        /// <summary>
        /// Formats only the year, so the day and month are dropped and later grouping is by year
        /// alone.
        /// </summary>
        private string GetMonthlyChartDate(DateTime dDate)
        {
            return Convert.ToString(dDate.Year);
        }
        #endregion
        #region NonTradingDays
        #region getBrOprProfileBasicDtls
        /// <summary>
        /// Basic branch operator profile data from bllPrePrintedChqSetupWin.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBrOprProfileBasicDtls()
        {
            return new BLL.bllPrePrintedChqSetupWin(Session2).getBrOprProfileBasicDtls();
        }
        #endregion
        #endregion NonTradingDays

        #region BranchOperatorProfile
        #region getBranchOptProfile
        /// <summary>
        /// Branch operator profile for one operator; RoleButton returns through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBranchOptProfile(string tcOperator, out string[] RoleButton)
        {
            return new BLL.bllPrePrintedChqSetupWin(Session2).getBranchOptProfile(tcOperator, out RoleButton);
        }
        #endregion

        #region BranchOptProfileUpdate
        /// <summary>
        /// Saves a branch operator profile from its parameter object and returns the business
        /// layer's string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string BranchOptProfileUpdate(BranchOperatorProfileParam vBranchOperatorProfileParam)
        {
            return new BLL.bllPrePrintedChqSetupWin(Session2).BranchOptProfileUpdate(vBranchOperatorProfileParam);
        }
        #endregion
        #endregion BranchOperatorProfile

        #region ITTurnoverReport
        #region Get ITTurnoverReport
        /// <summary>
        /// IT turnover report for a date range and option through BLLCTCLTerminalBrok.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getITTurnoverReport(DateTime tdStartdate, DateTime tdEnddate, string tcOptionType)
        {
            return new BLL.BLLCTCLTerminalBrok(Session2).getITTurnoverReport(tdStartdate, tdEnddate, tcOptionType);
        }
        #endregion Get ITTurnoverReport

        #region DosITTurnover
        /// <summary>
        /// Report-file form of the IT turnover report; p_OutputType comes back through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DosITTurnover(DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tnCopies, string tcFilename, string tcOptionType, string tcReportOutput, out string p_OutputType)
        {
            return new BLL.BLLCTCLTerminalBrok(Session2).DosITTurnover(tdStartdate, tdEnddate, tnFileType, tnCopies, tcFilename, tcOptionType, tcReportOutput, out  p_OutputType);
        }
        #endregion
        #endregion ITTurnoverReport

        #region ChangePymtReqStatus
        /// <summary>
        /// Payment request status list for a date range.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getChangePymtReqStatus(DateTime tdStartdate, DateTime tdEnddate)
        {
            return new BLL.BLLCTCLTerminalBrok(Session2).getChangePymtReqStatus(tdStartdate, tdEnddate);
        }

        /// <summary>
        /// Saves payment request status changes given as a string; p_Error is ref and returns to
        /// the client updated.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveChangePymtReqStatus(string p_Str, ref string p_Error)
        {
            return new BLL.BLLCTCLTerminalBrok(Session2).SaveChangePymtReqStatus(p_Str, ref p_Error);
        }
        #endregion ChangePymtReqStatus

        #region DuplicateClientRisk
        /// <summary>
        /// Client risk data for the duplicate client risk screen, with the add-client and
        /// ignore-provider flags.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientriskData(bool RecAddClient, int tnIgnoreswprovider)
        {
            return new BLL.bllClientRiskTemplate(Session2).getClientriskData(RecAddClient, tnIgnoreswprovider);
        }
        /// <summary>
        /// Filter data for the same screen, restricted by the ignore-provider flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetFilterData(int tnignoreswprov)
        {
            return new BLL.bllClientRiskTemplate(Session2).GetFilterData(tnignoreswprov);
        }
        #endregion

        #region Client Opening Date


        /// <summary>
        /// Probable span details for a date range through bllClientOpeningDate.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetProbablespanDetails(DateTime tdStartdate, DateTime tdEndDate)
        {
            return new BLL.bllClientOpeningDate(Session2).GetProbablespanDetails(tdStartdate, tdEndDate);
        }

        #endregion

        #region Aflfileexports

        /// <summary>
        /// AFL file export through BLLDuplicateEntryReports; a second zip returns through out in
        /// the same reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAFLFileExport(DateTime tdTransactionDate, DateTime tdFinancialDate, string tcSegmenttype
            , string tcFileName, int tnIgnoresuffix, out clsZipFile tcOutputfile)
        {
            return new BLLDuplicateEntryReports(Session2).getAFLFileExport(tdTransactionDate, tdFinancialDate
                , tcSegmenttype, tcFileName, tnIgnoresuffix, out  tcOutputfile);
        }

        #endregion

        #region MF Notional Details

        /// <summary>
        /// MF notional audit with the common audit inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditMFNotional(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditMFNotional(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }

        #endregion

        #region Audit_Terminal_Brok

        /// <summary>
        /// Terminal brokerage audit without the ignore-name flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditTerminalBrok(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode)
        {
            return new bllAuditAcGeneralDtls(Session2).getAuditTerminalBrok(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode);
        }

        #endregion

        #region State Details

        /// <summary>
        /// State details audit for a date range and account code, read through getAuditStateDtls.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditStateDetails(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            return new bllAuditAcGeneralDtls(Session2).getAuditStateDtls(tdAuditstartdate, tdAuditenddate, tcAccountcode);
        }

        #endregion

        #region Ben Master

        /// <summary>
        /// Ben master audit for a date range and account code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditBenMaster(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            return new bllAuditAcGeneralDtls(Session2).getAuditBenMaster(tdAuditstartdate, tdAuditenddate, tcAccountcode);
        }

        #endregion

        #region Lock Table

        /// <summary>
        /// Lock table audit for a date range and account code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditLockTable(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            return new bllAuditAcGeneralDtls(Session2).getAuditLockTable(tdAuditstartdate, tdAuditenddate, tcAccountcode);
        }

        #endregion

        #region Opening Balances

        /// <summary>
        /// Opening balance audit with the common audit inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditOpeningBal(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return new bllAuditAcGeneralDtls(Session2).getAuditOpeningBal(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }

        #endregion

        #region Havala

        /// <summary>
        /// Havala audit for a date range and account code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditHavala(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode)
        {
            return new bllAuditAcGeneralDtls(Session2).getAuditHavala(tdAuditstartdate, tdAuditenddate, tcAccountcode);
        }

        #endregion

        #region BillSummary
        /// <summary>
        /// Bill summary audit with the common audit inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditBillSum(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname)
        {
            return new BLL.bllAuditAcGeneralDtls(Session2).getAuditBillSum(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname);
        }
        #endregion

        #region NoDelivery
        /// <summary>
        /// No-delivery audit with an option type after the account code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAuditNoDelivery(DateTime tdAuditstartdate, DateTime tdAuditenddate, string tcAccountcode,string OptionType)
        {
            return new bllAuditAcGeneralDtls(Session2).getAuditNoDelivery(tdAuditstartdate, tdAuditenddate, tcAccountcode, OptionType);
        }
        #endregion

        #region HrtBlock

        /// <summary>
        /// HRT block audit with the common audit inputs plus an option type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getHrtBlockAudit(DateTime tdAuditstartdate, DateTime tdAuditenddate, int tnAcctorOperator, string tcAccountcode, int tnIgnoreacctopname,string OptionType)
        {
            return new bllAuditAcGeneralDtls(Session2).getHrtBlockAudit(tdAuditstartdate, tdAuditenddate, tnAcctorOperator, tcAccountcode, tnIgnoreacctopname, OptionType);
        }

        #endregion

        #region EmailLogRegister
        #region getEmailLogRegister
        /// <summary>
        /// E-mail log register built from the SMS detail report parameter object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getEmailregister(modSMSDetailReportparam vmodSMSDetailReportparam)
        {
            return new bllEmailLogReg(Session2).getEmailregister(vmodSMSDetailReportparam);
        }
        #endregion

        #region dosEmailLogReg
        /// <summary>
        /// Report-file form of the e-mail log register; p_opType returns through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile dosEmailLogReg(modSMSDetailReportparam vmodSMSDetailReportparam, out string p_opType)
        {
            return new bllEmailLogReg(Session2).dosEmailLogReg(vmodSMSDetailReportparam, out p_opType);
        }
        #endregion
        #endregion EmailLogRegister

        #region omnyfileexport

        /// <summary>
        /// Same shape as getAFLFileExport but calls getomnyfileexp, again returning a second zip
        /// through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getomnyfileexp(DateTime tdTransactionDate, DateTime tdFinancialDate, string tcSegmenttype
            , string tcFileName, int tnIgnoresuffix, out clsZipFile tcOutputfile)
        {
            return new BLLDuplicateEntryReports(Session2).getomnyfileexp(tdTransactionDate, tdFinancialDate
                , tcSegmenttype, tcFileName, tnIgnoresuffix, out  tcOutputfile);
        }

        #endregion

        #region InspBookofAccounts

        /// <summary>
        /// Inspection of books of accounts for a date range and previous financial year, served by
        /// bllStockLimit.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getInspBookofAccounts(DateTime tdStartDate, DateTime tdEndDate, string PreFinancialYear)
        {
            return new bllStockLimit(Session2).getInspBookofAccounts(tdStartDate, tdEndDate, PreFinancialYear);
        }

        /// <summary>
        /// Exports the given book of accounts rows; the file name and a second zip both come back
        /// through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ExportInspBookofAccounts(List<InspBookofAcctsSC> _listBookAc, out string tcBookAcfile, out clsZipFile vFileDetail)
        {
            return new bllStockLimit(Session2).ExportInspBookofAccounts(_listBookAc, out tcBookAcfile, out vFileDetail);
        }
        #endregion

        #region DormmantSuspension

        /// <summary>
        /// Dormant suspension details driven by a single parameter object through
        /// bllClientOpeningDate.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDormantSuspensionDetail(DormantSuspensionDetail DormantSuspansionParam)
        {
            return new BLL.bllClientOpeningDate(Session2).getDormantSuspensionDetail(DormantSuspansionParam);
        }

        #endregion
    }
}
