/*
 * Exposes a per-call WCF service in which every operation creates a business-layer object for the
 * current user, passes its arguments to one method on that object and returns the result, sending
 * back any out or ref values as well. The constructor loads the user into currentUser, and every
 * business-object constructor below receives that field. Most operations wrap the call in
 * try/finally, so AppUser.DisposeService gets the business object and this service after the call
 * returns or throws. bentoclientDetails disposes its object directly, and the short one-line
 * operations do neither. Results come back as Model.clsZipFile, strings or, in one case, a double.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace FenraTo.Web.Service
{
    [ServiceContract(Namespace = "")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [SilverlightFaultBehavior]
    public partial class DayToDayService
    {
        /// <summary>
        /// Set only in the constructor. InstanceContextMode.PerCall makes WCF build a new service
        /// instance for every incoming call, and so run the constructor each time. This field
        /// therefore holds the user resolved for that one request and is not shared between calls.
        /// </summary>
        Model.modUser currentUser = null;
        /// <summary>
        /// Runs once per operation call. Every business object in this class is built from the user
        /// it loads, so a change here affects every operation.
        /// </summary>
        public DayToDayService()
        {
            // Whatever AppUser.GetUserObj returns is passed unchecked to each business-layer
            // constructor. A null result would reach them as null.
            currentUser = AppUser.GetUserObj();
        }

        /// <summary>
        /// FaultContract(typeof(string)) declares that the operation may return a fault whose
        /// detail is a string. The same attribute pair sits on every operation in this class.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile MenuLevel(out Int32 SessionLimit)
        {
            // Not wrapped in try/finally and not passed to AppUser.DisposeService, unlike most
            // operations further down.
            BLL.bllMenuLevelSecurities oBll = new BLL.bllMenuLevelSecurities(currentUser);
            // SessionLimit is an out parameter. WCF sends it back in the reply next to the
            // returned clsZipFile, with the value the business call assigned.
            return oBll.MenuLevel(out SessionLimit);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetFirmMaster()
        {
            // The business object is created inline and used for this one call only. Nothing
            // disposes it here.
            return new BLL.bllLDClassLibrary(currentUser).GetFirmMaster();
        }           

        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile bentoclientDetails(DateTime TranDate, string Option, string lcSubOption, out string POADate, out string FinDrCr)
        {
            // On success the business result replaces this instance. If the call throws, the
            // exception leaves the method, so this instance is never returned.
            Model.clsZipFile clsZipFileInstance = new Model.clsZipFile();
            // Created outside the try so the finally block can reach it. If this constructor
            // throws, the try is never entered and the finally does not run.
            BLL.bllBenToClient oBLL = new BLL.bllBenToClient(currentUser);
            try
            {
                // Both out parameters are assigned by this call, so the compiler accepts the
                // return after the finally block. If the call throws, the client gets a fault and
                // no out values.
                clsZipFileInstance = oBLL.bentoclientDetails(TranDate, Option, lcSubOption, out POADate, out FinDrCr);
            }
            catch (Exception ex)
            {
                // Rethrows the caught exception object. The finally block still runs before
                // control leaves the method.
                throw ex;
            }
            finally
            {
                // Calls Dispose on the business object itself instead of going through
                // AppUser.DisposeService. No other operation in this class does this.
                oBLL.Dispose();
            }
            return clsZipFileInstance;


        }
        /// <summary>
        /// Takes forty settings as separate parameters and passes all of them, in declaration
        /// order, to bllBenToClient.beneficiarytoclient. To add or reorder a setting, change this
        /// signature, the call below and the service contract that clients build against, all
        /// together.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile beneficiarytoclient(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnAngleselection
               , DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, int tnHaircut, DateTime tdTransferdate, DateTime tdPayoutdate
               , DateTime tdTodaydate, DateTime tdHoldingupto, DateTime tdExecutiondate, string tcBendetails, string tcBackend
               , Int16 tnDisplayledgerbalances, Int16 tnClearbalance, Int16 tnIgnorefirmnumber, Int16 tnIncludefobal, string tcBranchFilter
               , string tcStatus, Int16 tnProcessrequest, string tcDematdetails, String tcDpid, String tcBencolldetails, string tcGrossdetails, Int32 tnIncludemargin
               , string tcFirmfilter, Int32 tnMarformula, string ExcelFileName, Int32 tnIsincheck, DateTime tdPledgedate, Int32 tnTransfermodeclearance, string tcOption
               , string tcBenidxmlfile, Int32 tnDonotSquareoff, Int32 tnShortageAcoss, Int32 tnOnlyCuspaaccount, int tnReleasevirtualentries)
        {
            // Built before the try so the finally can hand it to AppUser.DisposeService. If
            // construction throws, nothing is disposed.
            BLL.bllBenToClient oBLL = new BLL.bllBenToClient(currentUser);
            try
            {
                // Neighbouring parameters often share a type, such as the four Int16 flags and the
                // runs of DateTime values. A swapped argument would still compile, so keep this
                // argument list matched to the signature name by name. The return value is
                // computed before the finally block runs.
                return oBLL.beneficiarytoclient(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, tnAngleselection, tdEffectivedate,
                    tdFinupto, tnIgnoreamount, tnHaircut, tdTransferdate, tdPayoutdate, tdTodaydate, tdHoldingupto, tdExecutiondate, tcBendetails, tcBackend,
                    tnDisplayledgerbalances, tnClearbalance, tnIgnorefirmnumber, tnIncludefobal, tcBranchFilter, tcStatus, tnProcessrequest,
                    tcDematdetails, tcDpid, tcBencolldetails, tcGrossdetails, tnIncludemargin, tcFirmfilter, tnMarformula, ExcelFileName,
                    tnIsincheck, tdPledgedate, tnTransfermodeclearance, tcOption, tcBenidxmlfile, tnDonotSquareoff, tnShortageAcoss, tnOnlyCuspaaccount, tnReleasevirtualentries);

            }
            catch (Exception ex)
            {
                // Rethrows the caught exception object, and the finally below still runs.
                throw ex;
            }
            finally
            {
                // Runs after either a normal return or a throw. It receives the business object
                // and this service instance.
                AppUser.DisposeService(oBLL, this);
            }
        }

        /// <summary>
        /// Passes an XML file name and a second file name to bllBenToClient.BentoClExpExcl and
        /// returns its clsZipFile unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile BentoClExpExcl(string tcXmlFile, string lcFileName)
        {
            BLL.bllBenToClient oBLL = new BLL.bllBenToClient(currentUser);

            try
            {
                // The finally block disposes only after this return value has been produced.
                return oBLL.BentoClExpExcl(tcXmlFile, lcFileName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Same disposal path as the other bllBenToClient operations.
                AppUser.DisposeService(oBLL, this);
            }
        }

        /// <summary>
        /// The widest operation here: dozens of settings plus the string array _value and
        /// tninterestnetmethod, all forwarded in declaration order. Percentages and charges are
        /// double, the two l-prefixed values are bool, and most flags are int. _value is forwarded
        /// without any check, whatever the client sent.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile bentoclimarginformula(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate
       , double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate
       , string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks
       , string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup
       , int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest
       , int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode
       , double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges
       , int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate
       , int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic, int tnExcludepoa, string tcXmlFile, string tcReqXmlfile
       , Boolean tlRequested, string ExcelFileName, int tnSpanchargecode, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag
       , int tnTransfermodeclearance, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation, int tnDeducttodayqty, DateTime tdPoadate
       , int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin, int tnMembernetMargin, string[] _value, int tninterestnetmethod)
        {
            // One business object per call, handed to AppUser.DisposeService in the finally.
            BLL.bllBenToClient oBLL = new BLL.bllBenToClient(currentUser);
            try
            {
                // Argument order follows the signature exactly, with _value and
                // tninterestnetmethod last. Many neighbouring parameters share int, double or
                // DateTime types, so a swap would compile without error.
                return oBLL.bentoclimarginformula(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage
               , tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate
               , tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks
               , tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup
               , tnLoginfirm, tcSeries, tnClitypeusd, tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest
               , tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode
               , tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber, tnSchemeper, tnDelayedpaycharges
               , tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge, tnIntercharge, tnOffmarket, tdMarketdate
               , tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter, tnIgnoremaxlogic, tnExcludepoa, tcXmlFile, tcReqXmlfile
               , tlRequested, ExcelFileName, tnSpanchargecode, tnFuturereceipt, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag
               , tnTransfermodeclearance, tnIgnorecusaaccount, tnage, tnIgnorePOAValuation, tnDeducttodayqty, tdPoadate, tnIgnoreFundedstocks, tnExcludeSebimtfledgerbalance
               , tnFastmethod, tnIntradaymargin, tnMembernetMargin, _value, tninterestnetmethod);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Disposal runs whether bentoclimarginformula returns or throws.
                AppUser.DisposeService(oBLL, this);
            }
        }

        /// <summary>
        /// tnCusaccount is a bool here despite its prefix. tnIgnorefirmnumber is Int32 here but
        /// Int16 in beneficiarytoclient. Clients must send the types declared in each signature.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile bentocliformula(DateTime tdFinupto, Int16 tnIncludefobal, DateTime tdEffectivedate, Int32 tnIgnorefirmnumber, Int32 tnProductselection
            , Int32 tnProductcode, Int32 tnClearbalance, DateTime tdHoldingupto, double tnHaircut, DateTime tdPoadate, DateTime tdPayoutdate
            , string tcXmlFile, string tcReqXmlfile, string tcDematdetails, Int32 tnIgnorevalfactor, double tnIgnoreamount, double tnStockholddr
            , string tcFirmFilter, bool tlRequested, string ExcelFileName, Int32 tnExcludeMutualfund, Int32 tnPoaEffectivedate, DateTime tdPoaEffectivedate
            , int tnIncludemargin, int tnIncludecollateral, int tnAddPurchasehaircut, int tnExcludespanfortimes, int tnOnlyFinance, int tnIgnorepursales
            , int tnValfactorfirst, int tnTransfermodeclearance, DateTime tdSpandate, bool tnCusaccount, string lcOptionName, Int32 tnAscendingorder, int
                tnchkExcludeSEBIMTFLedger, int tnIncludecashmargin, int tnIgnorePartialdelivery, int tnOnlyCuspaaccount, int tnReleasevirtualentries)
        {
            BLL.bllBenToClient oBLL = new BLL.bllBenToClient(currentUser);
            try
            {
                // The forty arguments go to bllBenToClient.bentocliformula in the same order as
                // declared, ending with tnOnlyCuspaaccount and tnReleasevirtualentries.
                return oBLL.bentocliformula(tdFinupto, tnIncludefobal
                    , tdEffectivedate, tnIgnorefirmnumber, tnProductselection, tnProductcode, tnClearbalance, tdHoldingupto, tnHaircut
                    , tdPoadate, tdPayoutdate, tcXmlFile, tcReqXmlfile, tcDematdetails, tnIgnorevalfactor, tnIgnoreamount, tnStockholddr
                    , tcFirmFilter, tlRequested, ExcelFileName, tnExcludeMutualfund, tnPoaEffectivedate, tdPoaEffectivedate, tnIncludemargin, tnIncludecollateral, tnAddPurchasehaircut
                    , tnExcludespanfortimes, tnOnlyFinance, tnIgnorepursales, tnValfactorfirst, tnTransfermodeclearance, tdSpandate, tnCusaccount, lcOptionName, tnAscendingorder, tnchkExcludeSEBIMTFLedger, tnIncludecashmargin, tnIgnorePartialdelivery, tnOnlyCuspaaccount, tnReleasevirtualentries);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(oBLL, this);
            }
        }

        /// <summary>
        /// Returns the business layer's string instead of a clsZipFile. Its two bool flags are
        /// passed through as received.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string bentocliinsert(string tcExchcode, string tcBooktypecode, Int32 tnSettlement, DateTime tdExecutiondate, string tcReasonfortransfer
            , DateTime tdTransferdate, string tcXmlFile, Int32 tnMarformula, string tcOption, DateTime tdTodaydate, bool tlGeneratepledgerequest, bool tlGenerateonlyotp)
        {
            BLL.bllBenToClient oBLL = new BLL.bllBenToClient(currentUser);
            try
            {
                // The twelve arguments are forwarded in declaration order.
                return oBLL.bentocliinsert(tcExchcode, tcBooktypecode, tnSettlement, tdExecutiondate, tcReasonfortransfer
                    , tdTransferdate, tcXmlFile, tnMarformula, tcOption, tdTodaydate, tlGeneratepledgerequest, tlGenerateonlyotp);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Same disposal as the other bllBenToClient wrappers.
                AppUser.DisposeService(oBLL, this);
            }
        }


        #region AutoBeneficiary

        /// <summary>
        /// Forwards to bllAutoBeneficiary.Autobentransfer. vXmlFileName is an out parameter sitting
        /// in the middle of the list, so it is not part of the request and comes back in the reply.
        /// _SelSettle carries a list of Model.getSettlementMaster items in the request.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile Autobentransfer(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnAngleselection
                    , DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend
                    , Int16 tnDisplayledgerbalances, Int16 tnClearbalance, Int16 tnIgnorefirmnumber, string tcFirmfilter, Int16 tnIncludefobal, string tcBranchFilter
                    , string tcDematdetails, Int32 tnIncludemargin, string tcCashsettlementfilter, string ExcelFileName, Int32 tnPoaAccounttransfer
                    , out string vXmlFileName, Int32 tnSipformula, string tcBranchxmlfile, Int32 tnHoldLasclient, List<Model.getSettlementMaster> _SelSettle, int tnTransfermodeclearance
            , int tnPledgetransfer, bool tlIgnoreOtpMtfstatus, int tnCuspaPledgetransfer, int tnSMSMAil, DateTime tdVardate)
        {
            // The auto-beneficiary operations use bllAutoBeneficiary instead of bllBenToClient,
            // but keep the same try/finally disposal pattern.
            BLL.bllAutoBeneficiary oBll = new BLL.bllAutoBeneficiary(currentUser);
            try
            {
                // vXmlFileName is passed straight through as out, so the business call assigns it
                // before this method returns normally.
                return oBll.Autobentransfer(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, tnAngleselection, tdEffectivedate
                , tdFinupto, tnIgnoreamount, tcDematsettlementfilter, tcBackend, tnDisplayledgerbalances, tnClearbalance, tnIgnorefirmnumber
                , tcFirmfilter, tnIncludefobal, tcBranchFilter, tcDematdetails, tnIncludemargin, tcCashsettlementfilter, ExcelFileName, tnPoaAccounttransfer
                , out vXmlFileName, tnSipformula, tcBranchxmlfile, tnHoldLasclient, _SelSettle, tnTransfermodeclearance, tnPledgetransfer, tlIgnoreOtpMtfstatus, tnCuspaPledgetransfer, tnSMSMAil, tdVardate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs after the call returns or throws.
                AppUser.DisposeService(oBll, this);
            }
        }

        /// <summary>
        /// Forwards to bllAutoBeneficiary.Autobenformula. tnHaircut, tnOssalesper,
        /// tnIgnorePoaamount and the two additional percentages are double. StockValue and the
        /// flags are Int32, int or Int16.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile Autobenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate, DateTime tdEffectivedate
                    , DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, Int16 tnDisplayledgerbalances
                    , Int16 tnClearbalance, Int16 tnIgnorefirmnumber, string tcFirmfilter, Int16 tnIncludefobal, string tcBranchFilter, string tcDematdetails
                    , Int32 tnIncludemargin, string tcCashsettlementfilter, string ExcelFileName, string tcXmlFile, Int32 tnIgnorePartialdelivery, Int32 tnPoaEffectivedate
                    , DateTime tdPoaEffectivedate, double tnHaircut, Int32 tnIgnorevalfactor, Int32 StockValue, DateTime tdPoadate, Int32 tnAddPurchasehaircut, Int32 tnIgnoreOspurchases
                    , double tnOssalesper, double tnIgnorePoaamount, DateTime tdSpandate, int tnTransfermodeclearance, double tnAdditionalfinper, double tnAdditionalspanper
                    , int tnIgnoreSebiMTF, int tnPoaaccounttransfer, int tnIncludecashmargin, int tnOnlycuspabenefit, int tnLowestvarfirst)
        {
            BLL.bllAutoBeneficiary oBLL = new BLL.bllAutoBeneficiary(currentUser);
            try
            {
                // Arguments follow the declared order. tcXmlFile is the only file-name input after
                // ExcelFileName.
                return oBLL.Autobenformula(tnDatasessionid, tnAngleselection, tdTransactiondate, tdEffectivedate, tdFinupto, tnIgnoreamount
                , tcDematsettlementfilter, tcBackend, tnDisplayledgerbalances, tnClearbalance, tnIgnorefirmnumber, tcFirmfilter, tnIncludefobal
                , tcBranchFilter, tcDematdetails, tnIncludemargin, tcCashsettlementfilter, ExcelFileName, tcXmlFile
                , tnIgnorePartialdelivery, tnPoaEffectivedate, tdPoaEffectivedate, tnHaircut, tnIgnorevalfactor, StockValue, tdPoadate, tnAddPurchasehaircut
                , tnIgnoreOspurchases, tnOssalesper, tnIgnorePoaamount, tdSpandate, tnTransfermodeclearance, tnAdditionalfinper, tnAdditionalspanper, tnIgnoreSebiMTF, tnPoaaccounttransfer, tnIncludecashmargin, tnOnlycuspabenefit, tnLowestvarfirst);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(oBLL, this);
            }
        }

        /// <summary>
        /// Takes an XML file name plus pledge and transfer settings, and returns the business
        /// layer's string result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveAutobentransfer(string tcXmlFilename, DateTime tdTransactiondate, string ExchBooktypeFilter, Int32 tnPledgetransfer
            , String tcPledgeedpcode, String tcPledgeedpid, String tcEntrydoneat, Int32 tnPoaaccounttransfer, int tnCuspaPledgetransfer)
        {
            BLL.bllAutoBeneficiary oBLL = new BLL.bllAutoBeneficiary(currentUser);
            try
            {
                // Nine arguments forwarded in declaration order.
                return oBLL.SaveAutobentransfer(tcXmlFilename, tdTransactiondate, ExchBooktypeFilter, tnPledgetransfer
                    , tcPledgeedpcode, tcPledgeedpid, tcEntrydoneat, tnPoaaccounttransfer, tnCuspaPledgetransfer);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(oBLL, this);
            }
        }

        #endregion

        #region Settlement Close

        /// <summary>
        /// Although the operation is named getSettlementClose, it returns
        /// bllSettelmentClose.getExchangeBookTypeDetails. No disposal is done here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getSettlementClose()
        {
            BLL.bllSettelmentClose rBll = new BLL.bllSettelmentClose(currentUser);
            return rBll.getExchangeBookTypeDetails();
        }

        /// <summary>
        /// Passes the whole Model.SettlementClose object to getSettlement. tcExportfile comes back
        /// to the client as an out value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getSettlementDetails(Model.SettlementClose o, out string tcExportfile)
        {
            BLL.bllSettelmentClose rBll = new BLL.bllSettelmentClose(currentUser);
            return rBll.getSettlement(o, out tcExportfile);
        }
        #endregion

        #region CashBank & JournalVoucher


        /// <summary>
        /// Only the returned string and LastChqNo go back to the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public String getLastChqNoWithDRCR(string AccountCode, string SeriesCode, out long LastChqNo)
        {
            BLL.bllCashBankPayDetails Bll = new BLL.bllCashBankPayDetails(currentUser);
            String ErrorMsg = String.Empty;
            // The business call assigns ErrorMsg as an out argument, but ErrorMsg is a local here
            // and is not passed on.
            return Bll.getLastChqNoWithDRCR(AccountCode, SeriesCode, out LastChqNo, out ErrorMsg);
        }


        /// <summary>
        /// Returns four out values alongside the clsZipFile, and the business call assigns every
        /// one of them.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile CashBankPayDetails(string vOpt, string Mode, out string vCBDetail, out bool AllowSplJv, out string BankBalance, out string DefBranch)
        {
            BLL.bllCashBankPayDetails rBll = new BLL.bllCashBankPayDetails(currentUser);
            try
            {
                // The out arguments are forwarded in the same order as the signature declares
                // them.
                return rBll.getCashBankPayDetails(vOpt, Mode, out vCBDetail, out AllowSplJv, out BankBalance, out DefBranch);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(rBll, this);
            }

        }
        /// <summary>
        /// Uses bllSearchDetails instead of bllCashBankPayDetails, and passes the filter and branch
        /// code straight through without disposal.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile CashBankPaySearch(string vFilter, string vBranchCode)
        {
            BLL.bllSearchDetails rBll = new BLL.bllSearchDetails(currentUser);
            return rBll.CashBankPay(vFilter, vBranchCode);
        }
        /// <summary>
        /// Three out values come back with the clsZipFile: vCBDetail, ContraDetail and
        /// CheckerMaker.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getCashBankEdit(string vVoucherNO, string Mode, string tcFinyear, out string vCBDetail, out string ContraDetail, out string CheckerMaker)
        {
            BLL.bllCashBankPayDetails rBll = new BLL.bllCashBankPayDetails(currentUser);
            try
            {
                // This operation fixes the final business argument as a literal, so clients cannot
                // set it.
                return rBll.getCashBankEdit(vVoucherNO, Mode, tcFinyear, out vCBDetail, out ContraDetail, out CheckerMaker, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(rBll, this);
            }

        }

        /// <summary>
        /// Forwards the client code to bllCashBankPayDetails.Personalbalance and returns its
        /// clsZipFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile Personalbalance(string vClientCode, ref Int32 vPos)
        {
            BLL.bllCashBankPayDetails rBll = new BLL.bllCashBankPayDetails(currentUser);
            try
            {
                return rBll.Personalbalance(vClientCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(rBll, this);
            }

        }

        /// <summary>
        /// Takes the voucher as one Model.CashBankParam object. Fields added to that model
        /// therefore do not change this operation's signature.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string CashBankProcedure(Model.CashBankParam vCashBankParam)
        {
            BLL.bllCashBankPayDetails rBll = new BLL.bllCashBankPayDetails(currentUser);
            try
            {
                // The business layer's string result is returned as received.
                return rBll.CashBankProcedure(vCashBankParam);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(rBll, this);
            }
        }

        /// <summary>
        /// Counterpart to CashBankProcedure for journals, taking one Model.JournalParam.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string JournalProcedure(Model.JournalParam vJournalParam)
        {
            BLL.bllCashBankPayDetails rBll = new BLL.bllCashBankPayDetails(currentUser);
            try
            {
                return rBll.JournalProcedure(vJournalParam);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(rBll, this);
            }
        }
        /// <summary>
        /// Forwards voucher number, mode, invoice number and financial year. vJVDetail is returned
        /// as an out value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getJournalEdit(string vVoucherNO, string Mode, string InvoiceNo, string tcFinyear, out string vJVDetail)
        {
            BLL.bllCashBankPayDetails rBll = new BLL.bllCashBankPayDetails(currentUser);
            try
            {
                return rBll.getJournalEdit(vVoucherNO, Mode, InvoiceNo, tcFinyear, out vJVDetail);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(rBll, this);
            }
        }

        /// <summary>
        /// p_msg is ref, so the client sends a value and gets back whatever the business call
        /// leaves in it. lcCode, AccBankDet and GSTDet are out only. Mode, ApplyGST and ServiceSate
        /// have C# default values, which apply when this method is called directly from C#.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string fnVoucherClientValidate(string p_str, ref string p_msg, out string lcCode, out string AccBankDet, out string GSTDet, bool VouIncFirst, string Mode = "ADD", int ApplyGST = 0, string ServiceSate = "")
        {
            BLL.bllCashBankPayDetails rBll = new BLL.bllCashBankPayDetails(currentUser);
            try
            {
                // All nine arguments are forwarded in the declared order, including the ref and
                // out ones.
                return rBll.fnVoucherClientValidate(p_str, ref p_msg, out lcCode, out AccBankDet, out GSTDet, VouIncFirst, Mode, ApplyGST, ServiceSate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(rBll, this);
            }
        }
        /// <summary>
        /// The only operation here that returns a number, the double from
        /// bllCashBankPayDetails.showCash.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public double showcash(string tcCashbankcode)
        {
            BLL.bllCashBankPayDetails rBll = new BLL.bllCashBankPayDetails(currentUser);
            try
            {
                return rBll.showCash(tcCashbankcode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(rBll, this);
            }
        }
        #endregion


        /// <summary>
        /// The footer operations all use BLL.balLiquidation and select or delete by layout code.
        /// None of them disposes its business object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetFooterDetail(string lcLayoutCode)
        {
            BLL.balLiquidation oBLL = new BLL.balLiquidation(currentUser);
            return oBLL.GetFooterDetail(lcLayoutCode);
        }
        /// <summary>
        /// Save and Update both take the whole Model.Liquidation and return the business layer's
        /// string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveFooterDetail(Model.Liquidation LiquidationSC)
        {
            return new BLL.balLiquidation(currentUser).SaveFooterDetail(LiquidationSC);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateFooterDetail(Model.Liquidation LiquidationSC)
        {
            return new BLL.balLiquidation(currentUser).UpdateFooterDetail(LiquidationSC);
        }

        /// <summary>
        /// Takes no arguments, so currentUser is the only input the business layer receives.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]

        public Model.clsZipFile GetLayoutName()
        {
            return new BLL.balLiquidation(currentUser).GetLayoutName();
        }

        /// <summary>
        /// Deletes by layout code and returns the business layer's string result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string DeleteFooterDetail(string lcLayoutCode)
        {
            return new BLL.balLiquidation(currentUser).DeleteFooterDetail(lcLayoutCode);
        }
        /// <summary>
        /// The business method has a different name: bllBenChargesFill.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile FillBeneficaryCharges(string pOptionName)
        {
            return new BLL.bllBeneficaryCharges(currentUser).bllBenChargesFill(pOptionName);
        }
        /// <summary>
        /// Uses the same bllBeneficaryCharges class, filtered by exchange code and firm number.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile BookTypeCode(string ExchCode, string FirmNumber)
        {
            return new BLL.bllBeneficaryCharges(currentUser).BookTypeCode(ExchCode, FirmNumber);
        }

        /// <summary>
        /// Calls bllNoDeliveryMarking.NoDelGridData with the settlement string, the selection
        /// value, the option name and the transaction date.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile NoDeliveryInfo(string ExchBookTypeSettle, Int32 tnAngleSelection, string tcOptionName, DateTime vTransactionDate)
        {
            return new BLL.bllNoDeliveryMarking(currentUser).NoDelGridData(ExchBookTypeSettle, tnAngleSelection, tcOptionName, vTransactionDate);
        }

        /// <summary>
        /// Calls bllNoDeliveryMarking.UpdateDelMark with the NoDelivery string and the option name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateDelMarking(string NoDelivery, String tcOptionName)
        {
            return new BLL.bllNoDeliveryMarking(currentUser).UpdateDelMark(NoDelivery, tcOptionName);
        }

        /// <summary>
        /// The business method on bllTransactionDeletion is getClientlisttable.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetCllistTable(String tcCashstring, String tcFostring, String CalledFrom, String lcFilter)
        {
            return new BLL.bllTransactionDeletion(currentUser).getClientlisttable(tcCashstring, tcFostring, CalledFrom, lcFilter);
        }

        /// <summary>
        /// Eleven filters and settings are passed in declaration order to
        /// bllTransactionDeletion.getTransactionData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetTranasactionData(string Cashsettlementfilter, string Fosettlementfilter, DateTime tdStartdate
            , string Clientfilter, string Scripfilter, int tnInstitutionalmarker, string Transactiontype, string Excashsettlementfilter
            , string ExFosettlementfilter, string tchecklockstatus, string tcTradesource)
        {
            return new BLL.bllTransactionDeletion(currentUser).getTransactionData(Cashsettlementfilter, Fosettlementfilter, tdStartdate
           , Clientfilter, Scripfilter, tnInstitutionalmarker, Transactiontype, Excashsettlementfilter
            , ExFosettlementfilter, tchecklockstatus, tcTradesource);
        }

        /// <summary>
        /// Passes only a file name, to bllTransactionDeletion.setDelteFileName, and returns its
        /// string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetDeleteTransaction(string lcFileName)
        {
            return new BLL.bllTransactionDeletion(currentUser).setDelteFileName(lcFileName);
        }

        /// <summary>
        /// lcFilter, tnRecalculatebrokerage and loRow have C# defaults. All eight values are
        /// forwarded to bllAutoBrTransTransfer in the declared order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getBrTrnClientlisttable(String tcCashstring, String tcFostring, String CalledFrom, String tcOption
            , DateTime tdTransactiondate, String lcFilter = "", int tnRecalculatebrokerage = 0, Model.ModAutoBrTransTransfer loRow = null)
        {
            return new BLL.bllAutoBrTransTransfer(currentUser).getBrTrnClientlisttable(tcCashstring, tcFostring, CalledFrom, tcOption, tdTransactiondate, lcFilter
                , tnRecalculatebrokerage, loRow);
        }

        /// <summary>
        /// Forwards the client code and the Calledfrom string to bllAutoBrTransTransfer and returns
        /// its string result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public String CheckActiveInactiveClients(String Clientcode, string Calledfrom)
        {
            return new BLL.bllAutoBrTransTransfer(currentUser).CheckActiveInactiveClients(Clientcode, Calledfrom);
        }
    }
}
