/*
 * Exposes a per-call WCF service in which each operation builds one business-layer object from the
 * current user and forwards its arguments to a single method on it. The result comes back as the
 * reply, most often a clsZipFile, and WCF carries any out parameters back to the client in the
 * same reply. The constructor loads the user through AppUser.GetUserObj into AppUserObj, and
 * because WCF creates a fresh instance for every request, that field holds only the current
 * request's user. Two operations can replace that user with one built from credentials in their
 * own arguments. Operations differ mainly in how they release the business object afterwards. Most
 * operations declare a string fault detail, the first three declare the aliased CustomException
 * type, and one declares none.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Serialization;

using BLL;
using Model;
using System.ServiceModel.Activation;
using App.Packaging;
using ErrorHelperSrv = Model.CustomeErrorHelper;
using FaultDetail = Model.CustomException;
#endregion
namespace FenraTo.Web.Services
{
    /// <summary>
    /// Applies SilverlightFaultBehavior to the whole service. PerCall mode makes WCF create a new
    /// MainReportsService for each request, so the constructor runs once per call and nothing
    /// stored on the instance carries over to the next call. Setting AspNetCompatibility to
    /// Allowed, rather than Required, lets the service be hosted with ASP.NET compatibility
    /// switched on or off.
    /// </summary>
    [SilverlightFaultBehavior]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceContract(Namespace = "")]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class MainReportsService
    {
        /// <summary>
        /// Holds the user for the current request and is passed into every business-layer
        /// constructor below. It is null until the constructor fills it. derivativescontract and
        /// MergedContract may overwrite it, and getFinancialsummary and getSaudaregisterRefresh
        /// dispose it and reset it to null in their finally blocks. Under per-call instancing, none
        /// of these changes can reach another request.
        /// </summary>
        private modUser AppUserObj = null;
        /// <summary>
        /// Runs once per request, before WCF invokes the operation method, so AppUserObj is already
        /// set when any operation body starts.
        /// </summary>
        public MainReportsService()
        {
          
            // Every business object created in this class receives this value, so an operation
            // works with whatever GetUserObj returned for its own request unless the operation
            // replaces it.
            AppUserObj = AppUser.GetUserObj();
        }
        /// <summary>
        /// Declares the aliased CustomException as the fault detail and attaches a message string
        /// through ErrorHelperSrv. The operation passes five out values straight through to the
        /// client: PreTrdDate, PreBankDate, PreTrd2Date, DateSetting and the RoleButton array.
        /// </summary>
        [ErrorHelperSrv("Error while retriving Branch Code")]
        [FaultContract(typeof(FaultDetail))]
        [OperationContract]
        public clsZipFile getSettlementmaster(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTranDate, out string PreTrdDate, out string PreBankDate, out string PreTrd2Date, out string DateSetting, out string[] RoleButton)
        {
            // Builds a new bllLDClassLibrary for this call and does not dispose it here. Its out
            // arguments are this method's own out parameters, so the client receives whatever the
            // business method assigns to them.
            return new BLL.bllLDClassLibrary(AppUserObj).getSettlementmaster(tnAngleSelection, tcExchangecode, tcBooktypecode, tnSettlement, tdTranDate, out PreTrdDate, out PreBankDate, out PreTrd2Date, out DateSetting, out RoleButton);
        }
        /// <summary>
        /// Uses the same business class and filters as getSettlementmaster, but selects by a start
        /// date and an end date instead of one transaction date, and returns no out values.
        /// </summary>
        [ErrorHelperSrv("Error while retriving Settlement Details")]
        [FaultContract(typeof(FaultDetail))]
        [OperationContract]
        public clsZipFile getSettlementmasterwithtwodates(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdstartdate, DateTime tdendDate)
        {
            return new BLL.bllLDClassLibrary(AppUserObj).getSettlementmasterwithtwodates(tnAngleSelection, tcExchangecode, tcBooktypecode, tnSettlement, tdstartdate, tdendDate);
        }
        
        /// <summary>
        /// Same shape as getSettlementmaster without the out values, adding OtherFirmNumber, which
        /// is forwarded unchanged as the last argument to getOtherFirmSettlementmaster.
        /// </summary>
        [ErrorHelperSrv("Error while retriving Settlment Details")]
        [FaultContract(typeof(FaultDetail))]
        [OperationContract]
        public clsZipFile getOtherFirmSettlementmaster(int tnAngleSelection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTranDate, string OtherFirmNumber)
        {
            return new BLL.bllLDClassLibrary(AppUserObj).getOtherFirmSettlementmaster(tnAngleSelection, tcExchangecode, tcBooktypecode, tnSettlement, tdTranDate, OtherFirmNumber);
        }

        /// <summary>
        /// From here on, fault details are declared as plain strings. All sixteen arguments go to
        /// bllContracts.Contclifilter in the same order. The flags are integers rather than bools,
        /// so the business layer decides what each value means. The contract number range travels
        /// as doubles.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Contclifilter(string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCashClientFilter, string tcFutureClientFilter, string tcDigitalClientFilter, string tcNameFilter)
        {
            return new BLL.bllContracts(AppUserObj).Contclifilter(tcClientfilter, tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tnEntirecontract, tnStartcontractno, tnEndcontractno, tcContractselfilter, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCashClientFilter, tcFutureClientFilter, tcDigitalClientFilter, tcNameFilter);
        }
        /// <summary>
        /// Forwards twenty-three filter, flag and location arguments to
        /// bllContracts.Contdigitalclifilter in the order they arrive. The tcFileLocation string is
        /// passed through untouched, and no out values are returned.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Contdigitalclifilter(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter, string tcDigitalprovider, int tnPrintonlybounced, int tnPrintonlyFailures, string tcCashsettlementfilter, string tcFosettlementfilter, int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker, string tcFileLocation, int tnIgnoreinstitution, int tnSegment, int tnOnlyQrcodeclients, int tnOnlycommodityclients)
        {
            return new BLL.bllContracts(AppUserObj).Contdigitalclifilter(tdTransactiondate, tnAngleselection, tnDatasessionid, tcClientfilter, tcClientnamefilter, tcDigitalprovider, tnPrintonlybounced, tnPrintonlyFailures, tcCashsettlementfilter, tcFosettlementfilter, tnIgnoreeconfirm, tnIgnoreFamily, tnMergecontract, tnEntirecontract, tnStartcontractno, tnEndcontractno, tcContractselfilter, tnIgnoresubbroker, tcFileLocation, tnIgnoreinstitution, tnSegment, tnOnlyQrcodeclients, tnOnlycommodityclients);
        }

        /// <summary>
        /// Returns the contract zip and, through vXmlFileName, an XML file name. The six trailing
        /// optional parameters let a caller supply credentials and a firm context for this call
        /// only. tnIgnoreinstitution defaults to 0 when omitted.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile derivativescontract(string tcExchangecode, string tcBooktypecode, string tcGroupName, int tnSettlement, string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine, string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, string tcStartClientCode, string tcEndClientCode, string ReportType, List<getSettlementMaster> _SelectedSettle, out string vXmlFileName, string cLdParam1 = "", string cLdParam2 = "", string DataString = "", string FinancialYear = "", string FirmNumber ="", int tnIgnoreinstitution = 0)
        {
            // cLdParam1 acts as the user name. When it is anything other than the empty string,
            // the request's user is replaced before the business object is built. When all the
            // optional arguments keep their defaults, the user loaded in the constructor is used.
            if (cLdParam1 != "")
            {
                // Builds the replacement user from cLdParam1 as the user name, cLdParam2 as the
                // password, and DataString, FinancialYear and FirmNumber. The change affects only
                // this instance's field, so it lasts for this request alone.
                AppUserObj = new modUser { UserName = cLdParam1, Password = cLdParam2, DataString = DataString, FinancialYear = FinancialYear, FirmNumber = FirmNumber };
            }

           
            // Local holder for the DataSet that the business method returns through its out
            // parameter. Only the zip and vXmlFileName reach the client.
            DataSet ds = new DataSet();
            // The argument order differs from this method's signature: tnIgnoreinstitution, the
            // last optional parameter here, is placed before the two out arguments, matching the
            // bllContracts method.
            return new BLL.bllContracts(AppUserObj).derivativescontract(tcExchangecode, tcBooktypecode, tcGroupName, tnSettlement, tcClientfilter, tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine, tcExchangeOperation, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter, tcStartClientCode, tcEndClientCode, ReportType, _SelectedSettle, tnIgnoreinstitution, out ds, out vXmlFileName);

        }
        /// <summary>
        /// Forwards cash, F&amp;O, settlement, ledger, digital, contract and bill-charge filters to
        /// bllContracts.MergedContract. Like derivativescontract, it takes optional credentials at
        /// the end and can swap the request's user before the business object is built. Three file
        /// names come back as out values.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
         public clsZipFile MergedContract(string tcCashsettlementfilter, string tcFosettlementfilter, string tcSettlementfilter, string tcLedgerfilter, string tcDigitalfilter, string tcContractFilter, string tcBillChargesFilter, string tcClientfilter, string tcExchangefilter, DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine, string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, int tnIgnoreinstitution, string tcStartClientCode, string tcEndClientCode, string tcDeliverystatus, int tnPrintatHo, out string vXmlFileName, out string VOpenPosFile, bool tlLastTradetime, out string VFinanceBalFile, int tnClubbedmastersettings, string UserName = "", string Password = "", string DataString = "", string FinancialYear = "", string FirmNumber = "" )
        {

            // UserName plays the same role that cLdParam1 plays in derivativescontract. Any value
            // other than the empty string replaces the constructor's user with a new modUser built
            // from the five trailing arguments.
            if (UserName != "")
            {
                AppUserObj = new modUser { UserName = UserName, Password = Password, DataString = DataString, FinancialYear = FinancialYear, FirmNumber = FirmNumber };
            }


            // ds and lstFiles receive out values from the business call but stay local. The client
            // receives the zip plus vXmlFileName, VOpenPosFile and VFinanceBalFile.
            DataSet ds = new DataSet();
            List<string> lstFiles = new List<string>();

            // Follows the business method's parameter order rather than this one's: the DataSet
            // and file list come before vXmlFileName, and tlLastTradetime sits between the out
            // arguments VOpenPosFile and VFinanceBalFile.
            return new BLL.bllContracts(AppUserObj).MergedContract(tcCashsettlementfilter, tcFosettlementfilter, tcSettlementfilter, tcLedgerfilter, tcDigitalfilter, tcContractFilter, tcBillChargesFilter, tcClientfilter, tcExchangefilter, tdTransactiondate, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine, tcExchangeOperation, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter, tnIgnoreinstitution, tcStartClientCode, tcEndClientCode, tcDeliverystatus, tnPrintatHo, out ds, out lstFiles, out vXmlFileName, out VOpenPosFile, tlLastTradetime, out VFinanceBalFile, tnClubbedmastersettings);

        }

        /// <summary>
        /// Passes the single OptionType string to BLLTrialBalance.getTrialBalanceDetails and
        /// returns its zip. The business object is not disposed here.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getTrialBalanceDetails(string OptionType)
        {
            return new BLL.BLLTrialBalance(AppUserObj).getTrialBalanceDetails(OptionType);
        }

        /// <summary>
        /// One of two operations that, after the business call, dispose both the business object
        /// and the request's user and then force garbage collection, on success and on failure
        /// alike.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getFinancialsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter,string gcCompanyName, string lcReportSelect, string lcBalCheck, string OptType, int tnClubotheraccounts, int tnClubmarginaccounts, string PreFinancialYear, int tnIgnoreSubBroker, int tnIncludeMarginaccount)
        {
            // Stays null until the business call returns, so the final return hands back exactly
            // what getFinancialsummary produced.
            clsZipFile objclsZipFile = null;
            // Created before the try block so that the finally block can always reach it and
            // dispose it.
            BLL.BLLTrialBalance objBLLTrialBalance = new BLL.BLLTrialBalance(AppUserObj);
            try
            {
                // Not every argument is forwarded as given. gcCompanyName is replaced by an empty
                // string, and a literal 1 is inserted after tnIgnoreSubBroker, ahead of
                // tnIncludeMarginaccount. That business parameter therefore cannot be set by the
                // client.
                objclsZipFile = objBLLTrialBalance.getFinancialsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tnIgnoreExchange, tcExchangecode, tnEntirebranch, tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, "", lcReportSelect, lcBalCheck, OptType, tnClubotheraccounts, tnClubmarginaccounts, PreFinancialYear, tnIgnoreSubBroker, 1, tnIncludeMarginaccount);
            }
            catch (Exception ex)
            {
                // Rethrows the caught exception, so the finally block still runs and the error
                // reaches WCF. The return statement after the finally block is then not reached.
                throw ex;
            }
            finally
            {
                  // Runs whether the call returned or threw, and disposes the business object
                  // before the user it was built with.
                  objBLLTrialBalance.Dispose();
                objBLLTrialBalance = null;

                // Disposes the request's user and clears the field. No later step in this method
                // reads AppUserObj, and per-call instancing means this instance serves no other
                // request.
                if (AppUserObj != null) AppUserObj.Dispose();
         AppUserObj = null;

                // Forces two full collections before returning. SuppressFinalize(this) then tells
                // the runtime not to run a finalizer for this service instance.
                GC.Collect();
                GC.Collect();
                GC.SuppressFinalize(this);

            }
            // Reached only when the try block completed, and returns the zip built by
            // BLLTrialBalance.
            return objclsZipFile;
        }

            /// <summary>
            /// Calls BLLTrialBalance.getFinforsummary. Like getFinancialsummary, it sends an empty
            /// string in place of gcCompanyName, but it forwards every other argument in order,
            /// including tdCashBillDate and tdFoBillDate, and performs no disposal or forced
            /// collection.
            /// </summary>
            [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getFinforSummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, DateTime tdCashBillDate, DateTime tdFoBillDate,string gcCompanyName, string lcReportSelect, string lcBalCheck, string OptType)
        {

            return new BLL.BLLTrialBalance(AppUserObj).getFinforsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnEntireexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tdCashBillDate, tdFoBillDate, "", lcReportSelect, lcBalCheck, OptType);
        }

        


		/// <summary>
		/// Forwards every argument unchanged and in the same order to
		/// BLLTrialBalance.getcurrentandfuturedrcr, including tdLastdate, the segment selection and
		/// tnIncludeholidays. The business object is not disposed here.
		/// </summary>
		[FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getcurrentandfuturedrcr(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, DateTime tdLastdate, int tnIgnoreExchange, string tcSegmentselection, string tcFirmFilter, string tcProductfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, int tnEntirebranch, string tcBranchfilter, int tnEntireexchange, string tcExchangecode, string lcReportSelect, string lcBalCheck, int tnIncludeholidays, string PreFinancialYear)
        {
            return new BLL.BLLTrialBalance(AppUserObj).getcurrentandfuturedrcr(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tdLastdate, tnIgnoreExchange, tcSegmentselection, tcFirmFilter, tcProductfilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntirebranch, tcBranchfilter, tnEntireexchange, tcExchangecode, lcReportSelect, lcBalCheck, tnIncludeholidays, PreFinancialYear);
        }

        /// <summary>
        /// Takes up to six exchange codes as separate strings and forwards them alongside the zone,
        /// region, branch and product filters. A literal false is appended after PreFinancialYear,
        /// so that last business parameter is fixed in this operation.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getExchangewisedrcr(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcFirmFilter, string tcProductfilter, string tcFirstexchange, string tcSecondexchange, string tcThirdexchange, string tcFourthexchange, string tcFifthexchange, string tcSixthexchange, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, int tnEntirebranch, string tcBranchFilter, int tnIgnoreSubBrok, string tnReportOutput, string PreFinancialYear)
        {
            return new BLL.BLLTrialBalance(AppUserObj).getExchangewisedrcr(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcClientfilter, tcFirmFilter, tcProductfilter, tcFirstexchange, tcSecondexchange, tcThirdexchange, tcFourthexchange, tcFifthexchange, tcSixthexchange, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntirebranch, tcBranchFilter, tnIgnoreSubBrok, tnReportOutput,PreFinancialYear,false);
        }

        /// <summary>
        /// File-output counterpart of getExchangewisedrcr. It takes the same filters plus a file
        /// name, number of copies, company name, report selection, balance check, date and time
        /// setup flags, report number, breakup and report type, and forwards them all in order. It
        /// has no tnReportOutput and no trailing false.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getExchangewisedrcrDosFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcFirmFilter, string tcProductfilter, string tcFirstexchange, string tcSecondexchange, string tcThirdexchange, string tcFourthexchange, string tcFifthexchange, string tcSixthexchange, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, int tnEntirebranch, string tcBranchFilter, string ctxtFilename, int tnCopies, string gcCompanyName, string lcReportSelect, string BalanceCheck, bool gcSetupDate, bool gcSetupTime, string lcReportNo, string _ChkBreakup, string lcReportType, int tnIgnoreSubBrok, string PreFinancialYear)
        {
            return new BLL.BLLTrialBalance(AppUserObj).getExchangewisedrcrDosFile(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcClientfilter, tcFirmFilter, tcProductfilter, tcFirstexchange, tcSecondexchange, tcThirdexchange, tcFourthexchange, tcFifthexchange, tcSixthexchange, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntirebranch, tcBranchFilter, ctxtFilename, tnCopies, gcCompanyName, lcReportSelect, BalanceCheck, gcSetupDate, gcSetupTime, lcReportNo, _ChkBreakup, lcReportType, tnIgnoreSubBrok, PreFinancialYear);
        }

        /// <summary>
        /// Forwards a multi-firm trial-balance request. tcHavingfilter and tnGreaterthanzero are
        /// passed through unchanged, and tnReportOutput is a string here even though its name
        /// begins with tn.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getMultiFirmTrial(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcDbfalias, string tcBackend, string tcHavingfilter, int tnGreaterthanzero, string tcMainstring, string tcSubstring, string tcProductfilter, string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, int tnEntirebranch, string tcBranchFilter, string tnReportOutput, string lcBalCheck, string PreFinancialYear)
        {
            return new BLL.BLLTrialBalance(AppUserObj).getMultiFirmTrial(tnDatasessionid, tdStartdate, tdEnddate, tnAngleselection, tcDbfalias, tcBackend, tcHavingfilter, tnGreaterthanzero, tcMainstring, tcSubstring, tcProductfilter, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntirebranch, tcBranchFilter, tnReportOutput, lcBalCheck, PreFinancialYear);
        }

      
        /// <summary>
        /// The caller's tcBackend is not forwarded. StringTable.ReadString(2459) is passed in its
        /// place, so the backend value the business layer sees comes from the string table whatever
        /// the client sends. The other thirty arguments go through in order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDosFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, string tcProductcode, string ctxtFilename, int tnCopies, string gcCompanyName, string lcReportSelect, string BalanceCheck, bool gcSetupDate, bool gcSetupTime, string lcReportNo, string ChkBreakup, string lcReportType, string PreFinancialYear)
        {
            return new BLL.BLLTrialBalance(AppUserObj).getDosFile(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, StringTable.ReadString(2459), tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tnIgnoreExchange, tcExchangecode, tnEntirebranch, tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tcProductcode, ctxtFilename, tnCopies, gcCompanyName, lcReportSelect, BalanceCheck, gcSetupDate, gcSetupTime, lcReportNo, ChkBreakup, lcReportType, PreFinancialYear);
        }
        
        /// <summary>
        /// Calls BLLTrialBalance.getMultiFirmDosFile. Unlike getDosFile and getCurForthDosFile, it
        /// forwards the caller's tcBackend exactly as received.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getMultiTrialDosFile(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcDbfalias, string tcBackend, string tcHavingfilter, int tnGreaterthanzero, string tcMainstring, string tcSubstring, string tcProductfilter, string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, int tnEntirebranch, string tcBranchFilter, string ctxtFilename, int tnCopies, string gcCompanyName, string lcReportSelect, string BalanceCheck, bool gcSetupDate, bool gcSetupTime, string lcReportNo, string _ChkBreakup, string lcReportType, string PreFinancialYear)
        {
            return new BLL.BLLTrialBalance(AppUserObj).getMultiFirmDosFile(tnDatasessionid, tdStartdate, tdEnddate, tnAngleselection, tcDbfalias, tcBackend, tcHavingfilter, tnGreaterthanzero, tcMainstring, tcSubstring, tcProductfilter, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntirebranch, tcBranchFilter, ctxtFilename, tnCopies, gcCompanyName, lcReportSelect, BalanceCheck, gcSetupDate, gcSetupTime, lcReportNo, _ChkBreakup, lcReportType, PreFinancialYear);
        }
 
        
        
        /// <summary>
        /// Like getDosFile, replaces the caller's tcBackend with StringTable.ReadString(2459).
        /// Every other argument, including StatusOrder, tnIncludeholidays and PreFinancialYear, is
        /// forwarded in order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getCurForthDosFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, DateTime tdLastdate, int tnIgnoreExchange, string tcSegmentselection, string tcFirmFilter, string tcProductfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, int tnEntirebranch, string tcBranchfilter, int tnEntireexchange, string tcExchangecode, string ctxtFilename, int tnCopies, string gcCompanyName, string lcReportSelect, string BalanceCheck, bool gcSetupDate, bool gcSetupTime, string lcReportNo, string lcReportType, string StatusOrder, int tnIncludeholidays, string PreFinancialYear)
        {
            return new BLL.BLLTrialBalance(AppUserObj).getCurForthDosFile(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, StringTable.ReadString(2459), tcDbfalias, tcMainstring, tcSubstring, tdLastdate, tnIgnoreExchange, tcSegmentselection, tcFirmFilter, tcProductfilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntirebranch, tcBranchfilter, tnEntireexchange, tcExchangecode, ctxtFilename, tnCopies, gcCompanyName, lcReportSelect, BalanceCheck, gcSetupDate, gcSetupTime, lcReportNo, lcReportType, StatusOrder, tnIncludeholidays,PreFinancialYear);
        }



      
       
        /// <summary>
        /// Calls bllClientBill.getClientList, whose name differs from this operation's. It then
        /// disposes the business object in straight-line code, so Dispose is reached only when
        /// getClientList returns normally; an exception propagates before that point.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientBillList(int _Angleselection, string _Ordercriteria, string tcBillFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, bool tlPrintatho)
        {
            BLL.bllClientBill objBllClientBill = new BLL.bllClientBill(AppUserObj);
            clsZipFile objClsZipFile = objBllClientBill.getClientList(_Angleselection, _Ordercriteria, tcBillFilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, tlPrintatho);

            objBllClientBill.Dispose();
            objBllClientBill = null;

            // Returns the zip captured before disposal; setting the local to null beforehand
            // affects nothing outside this method.
            return objClsZipFile;
        }

        /// <summary>
        /// Forwards exchange, book type, settlement range, client, name range and date filters to
        /// bllClientBill.getClientBill. Two values come back through out parameters: listSebiRegno,
        /// a list of GetSebiRegJurisdiction, and XmlFilename.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetClientBill(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcClientcode, string tcClientFilter, string tcStartclientname, string tcEndclientname,
            bool tlStockexchange, string tcDbillCashsettlementfilter, string tcDbillFosettlementfilter, string tcCbillCashsettlementfilter, string tcCbillFosettlementfilter,
            int tnEntireDates, DateTime tdStartDate, DateTime tdEndDate, out List<GetSebiRegJurisdiction> listSebiRegno, int tnIgnoreConfirm, out string XmlFilename,
            int tnProductcode, bool CclpostingCheck)
        {
            // The two out arguments sit in the middle of the argument list, matching the business
            // method's order: listSebiRegno follows tdEndDate, and XmlFilename follows
            // tnIgnoreConfirm.
            return new BLL.bllClientBill(AppUserObj).getClientBill(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement,
                tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcClientcode, tcClientFilter, tcStartclientname, tcEndclientname,
                tlStockexchange, tcDbillCashsettlementfilter, tcDbillFosettlementfilter, tcCbillCashsettlementfilter, tcCbillFosettlementfilter, tnEntireDates, tdStartDate, tdEndDate, out listSebiRegno, tnIgnoreConfirm, out XmlFilename, tnProductcode, CclpostingCheck);
        }

        /// <summary>
        /// Besides filters and print settings, this operation receives already loaded data: a list
        /// of NotionalProfitLossDerEntity, a list of GetClientBill and a
        /// NotionalPrfLossFilterCriteria. It sends all of them to
        /// bllClientBill.getClientBillDosFile to produce the file.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientBillDosPrint(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
                                                int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcClientcode, string tcClientFilter, string tcStartclientname, string tcEndclientname,
                                                bool tlStockexchange, string tcBillFilter, string tcDbillCashsettlementfilter, string tcDbillFosettlementfilter, string tcCbillCashsettlementfilter,
                                                string tcCbillFosettlementfilter, string ctxtFilename, int tnCopies, string gcCompanyName, string lcReportSelect, bool gcSetupDate, bool gcSetupTime,
                                                string lcReportNo, string lcReportType, List<NotionalProfitLossDerEntity> _listGetClientBillDerEntity, NotionalPrfLossFilterCriteria objClientBillFilterCriteria,
                                                List<GetClientBill> _listGetClientBill, int tnEntireDates, DateTime tdStartDate, DateTime tdEndDate, int tnEntireAccounts, int tnIgnoreConfirm, string OptionType, int tnProductcode, bool tlPrintatho)
        {
            // A literal 0 is inserted after OptionType and before tnProductcode, so that business
            // parameter is fixed and cannot be set by the client.
            return new BLL.bllClientBill(AppUserObj).getClientBillDosFile(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement,
                                                tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcClientcode, tcClientFilter, tcStartclientname, tcEndclientname,
                                                tlStockexchange, tcBillFilter, tcDbillCashsettlementfilter, tcDbillFosettlementfilter, tcCbillCashsettlementfilter,
                                                tcCbillFosettlementfilter, ctxtFilename, tnCopies, gcCompanyName, lcReportSelect, gcSetupDate, gcSetupTime,
                                                lcReportNo, lcReportType, _listGetClientBillDerEntity, objClientBillFilterCriteria, _listGetClientBill, tnEntireDates, tdStartDate, tdEndDate, tnEntireAccounts, tnIgnoreConfirm, OptionType, 0, tnProductcode, tlPrintatho);
        }

        /// <summary>
        /// Calls BLLTrialBalance.getFinsummaryDosFile. It takes the same leading filters as
        /// getFinforSummary but, unlike it, forwards the caller's gcCompanyName, then adds report
        /// number, type, file name, copies, setup flags and OptType.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getFinanceBillDosFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, DateTime tdCashBillDate, DateTime tdFoBillDate,string gcCompanyName, string lcReportSelect, string lcBalCheck, string lcReportNo, string lcReportType, string ctxtFilename, int tnCopies, bool gcSetupDate, bool gcSetupTime, string OptType)
        {
            return new BLL.BLLTrialBalance(AppUserObj).getFinsummaryDosFile(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnEntireexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tdCashBillDate, tdFoBillDate, gcCompanyName, lcReportSelect, lcBalCheck, lcReportNo, lcReportType, ctxtFilename, tnCopies, gcSetupDate, gcSetupTime, OptType);
        }

        /// <summary>
        /// Returns a string array, held in a local named objclsZipFile, from bllMarginStatus.
        /// reportTypeName is accepted here but not in Marginexcircall, which otherwise shares the
        /// same leading filter list.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string[] GetDataMarginexcircallPDF(int tnLatestcircular, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate, DateTime tdBentopooldate, int tnAngleselection, string tcClientfilter, int tnIncludePoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate, int tnClearbalance, int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, string tcClientNameFilter, int tnExcludeeconfirm, string FileMiddleName, int tnCustomreport, string reportTypeName, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, int tnMasterAsAddition, int tnBenToPoolActual, int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock, int tnSegment, int tnPersonalvalfactor, int tnUseAgreementNumber, int tnExcludecommodityclients, int tnIgnoreSEBIMTF, int tnEarlyPayinatfullvalue, int tnTransfermodeclearance)
        {
            BLL.bllMarginStatus objbllMarginStatus = new BLL.bllMarginStatus(AppUserObj);

            string[] objclsZipFile = objbllMarginStatus.GetDataMarginexcircallPDF(tnLatestcircular, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter, tdTodaydate, tdBentopooldate, tnAngleselection, tcClientfilter, tnIncludePoastocks, tnScripvarmargin, tnPersonalstocks, tdT1receiptsdate, tnClearbalance, tnEntireexchange, tcExchangetype, tdMarketdate, tdVardate, tnMasterstock, tcClientNameFilter, tnExcludeeconfirm, FileMiddleName, tnCustomreport, reportTypeName, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tnMasterAsAddition, tnBenToPoolActual, tnIgnorecusaaccount, tdBentopoolenddate, tnIncludelasclientstock, tnSegment, tnPersonalvalfactor, tnUseAgreementNumber, tnExcludecommodityclients, tnIgnoreSEBIMTF, tnEarlyPayinatfullvalue, tnTransfermodeclearance);

            // Disposal follows the call in straight-line code rather than a finally block, so it
            // runs only when GetDataMarginexcircallPDF returns normally. The margin operations
            // below follow the same pattern.
            objbllMarginStatus.Dispose();
            objbllMarginStatus = null;

            return objclsZipFile;
        }

        /// <summary>
        /// Returns the margin call zip plus three out values: a list of XML file names, a second
        /// zip named ClientDet and the loCompanyDetails string. The out parameters sit between
        /// tnIncludelasclientstock and tnSegment.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Marginexcircall(int tnLatestcircular, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate, DateTime tdBentopooldate, int tnAngleselection, string tcClientfilter, int tnIncludePoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate, int tnClearbalance, int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, string tcClientNameFilter, int tnExcludeeconfirm, string FileMiddleName, int tnCustomreport, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, int tnMasterAsAddition, int tnBenToPoolActual, int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock, out List<string> vXmlFileName, out clsZipFile ClientDet, out string loCompanyDetails, int tnSegment, int tnPersonalvalfactor, int tnUseAgreementNumber, int tnExcludecommodityclients, int tnIgnoreSEBIMTF, int tnEarlyPayinatfullvalue, int tnTransfermodeclearance)
        {
            // Gives the out list a value up front. The business call then assigns vXmlFileName
            // again through its own out parameter, so the client receives the list the business
            // layer produced.
            vXmlFileName = new List<string>(); ;
            BLL.bllMarginStatus objbllMarginStatus = new BLL.bllMarginStatus(AppUserObj);

            // Forwards the three out parameters straight through, so ClientDet and
            // loCompanyDetails reach the client exactly as bllMarginStatus sets them.
            clsZipFile objclsZipFile = objbllMarginStatus.Marginexcircall(tnLatestcircular, tdEnddate, tcMainstring, tcSubstring, tcClispecfilter, tdTodaydate, tdBentopooldate, tnAngleselection, tcClientfilter, tnIncludePoastocks, tnScripvarmargin, tnPersonalstocks, tdT1receiptsdate, tnClearbalance, tnEntireexchange, tcExchangetype, tdMarketdate, tdVardate, tnMasterstock, tcClientNameFilter, tnExcludeeconfirm, FileMiddleName, tnCustomreport, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tnMasterAsAddition, tnBenToPoolActual, tnIgnorecusaaccount, tdBentopoolenddate, tnIncludelasclientstock, out vXmlFileName, out ClientDet, out loCompanyDetails, tnSegment, tnPersonalvalfactor, tnUseAgreementNumber, tnExcludecommodityclients, tnIgnoreSEBIMTF, tnEarlyPayinatfullvalue, tnTransfermodeclearance);

            objbllMarginStatus.Dispose();
            objbllMarginStatus = null;

            return objclsZipFile;
        }

        /// <summary>
        /// Passes the single transaction date to bllMarginStatus.GetMarginEmailDetails and disposes
        /// the business object after a normal return.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract] 
        public clsZipFile GetMarginEmailDetails(DateTime tdTransDate)
        {
            BLL.bllMarginStatus objbllMarginStatus = new BLL.bllMarginStatus(AppUserObj);

            clsZipFile objclsZipFile = objbllMarginStatus.GetMarginEmailDetails(tdTransDate);

            objbllMarginStatus.Dispose();
            objbllMarginStatus = null;

            return objclsZipFile;
        }



        /// <summary>
        /// tcCsvfile is an out value set by the business call and returned to the client with the
        /// zip. tcFilepath and the five dates are passed in unchanged.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Margincsvexport(int tnDatasessionid, string tcBackend, DateTime tdEnddate, DateTime tdTodaydate, DateTime tdBentopooldate, DateTime tdMarketdate, DateTime tdVardate, string tcFilepath, out string tcCsvfile, int tnScripvarmargin, int tnIgnoreSEBIMTF)
        {
            BLL.bllMarginStatus objbllMarginStatus = new BLL.bllMarginStatus(AppUserObj);

            clsZipFile objclsZipFile = objbllMarginStatus.Margincsvexport(tnDatasessionid, tcBackend, tdEnddate, tdTodaydate, tdBentopooldate, tdMarketdate, tdVardate, tcFilepath, out tcCsvfile, tnScripvarmargin, tnIgnoreSEBIMTF);

            objbllMarginStatus.Dispose();
            objbllMarginStatus = null;

            return objclsZipFile;
        }

        /// <summary>
        /// Returns only the zip. A client count produced by the business call is not part of the
        /// reply.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile MarginClientList(DateTime tdTodaydate, DateTime tdTranlessdate, int tnAngleNumber, string tcClientfilter, string tcClientNameFilter, int tnExcludeeconfirm, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, DateTime tdVardate, int tnSegment, int tnExcludecommodityclients, int tnIgnoreSEBIMTF)
        {
            // Receives that count through the business call's out parameter. It stays local
            // because this operation declares no matching out parameter.
            int p_ClientCntActiveFdr = 0;
            BLL.bllMarginStatus objbllMarginStatus = new BLL.bllMarginStatus(AppUserObj);

            // The out count is passed after tnSegment and before tnExcludecommodityclients,
            // following the business method's order rather than this signature's.
            clsZipFile objclsZipFile = objbllMarginStatus.MarginClientList(tdTodaydate, tdTranlessdate, tnAngleNumber, tcClientfilter, tcClientNameFilter, tnExcludeeconfirm, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tdVardate, tnSegment, out p_ClientCntActiveFdr, tnExcludecommodityclients, tnIgnoreSEBIMTF);

            objbllMarginStatus.Dispose();
            objbllMarginStatus = null;

            return objclsZipFile;
        }

        /// <summary>
        /// Takes ExistingZipFileName and tcFilepath along with the client and digital-provider
        /// filters, and forwards them in order to bllMarginStatus.Marginclientdigitallist. It
        /// returns no out values.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Marginclientdigitallist(DateTime tdTransactiondate, DateTime tdTranlessdate, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter, int tnExcludeeconfirm, string tcDigitalprovider, string tcFilepath, string ExistingZipFileName, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, DateTime tdVardate, int tnSegment, int tnExcludecommodityclients, int tnIgnoreSEBIMTF)
        {
            BLL.bllMarginStatus objbllMarginStatus = new BLL.bllMarginStatus(AppUserObj);

            clsZipFile objclsZipFile = objbllMarginStatus.Marginclientdigitallist(tdTransactiondate, tdTranlessdate, tnAngleselection, tnDatasessionid, tcClientfilter, tcClientnamefilter, tnExcludeeconfirm, tcDigitalprovider, tcFilepath, ExistingZipFileName, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tdVardate, tnSegment, tnExcludecommodityclients, tnIgnoreSEBIMTF);

            objbllMarginStatus.Dispose();
            objbllMarginStatus = null;

            return objclsZipFile;
        }

        /// <summary>
        /// Takes no input. The business call fills DownLoadLocation, which the client receives
        /// alongside the zip, and the object is disposed once the call returns.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile MarginStatusDeclarationDet(out string DownLoadLocation)
        {
            BLL.bllMarginStatus objbllMarginStatus = new BLL.bllMarginStatus(AppUserObj);
            clsZipFile objclsZipFile = objbllMarginStatus.MarginStatusDeclarationDet(out DownLoadLocation);
            objbllMarginStatus.Dispose();
            objbllMarginStatus = null;
            return objclsZipFile;

        }

        #region FinancialReports
        /// <summary>
        /// Returns the selection data plus two out strings, lcDrColorIndicator and
        /// lcCrColorIndicator, both assigned by bllFinanceScreen.getSelectionDetails.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSelectionDetails(out string lcDrColorIndicator, out string lcCrColorIndicator)
        {
            return new BLL.bllFinanceScreen(AppUserObj).getSelectionDetails(out lcDrColorIndicator, out lcCrColorIndicator);
        }

        /// <summary>
        /// Forwards OptName unchanged to bllFinanceScreen.getSelctDetails and returns its zip.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSelctDetails(string OptName)
        {
            return new BLL.bllFinanceScreen(AppUserObj).getSelctDetails(OptName);
        }

        /// <summary>
        /// A parameterless lookup delegated to bllFinanceScreen.getSelectionDetailsForPrint. The
        /// business object is not disposed here.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSelectionDetailsForPrint()
        {
            return new BLL.bllFinanceScreen(AppUserObj).getSelectionDetailsForPrint();
        }

        /// <summary>
        /// A parameterless account list returned from bllFinanceScreen.getAccounts.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]

        public clsZipFile getAccounts()
        {
            return new BLL.bllFinanceScreen(AppUserObj).getAccounts();
        }

        /// <summary>
        /// strQuery is passed through to bllFinanceScreen.getAccountsAccCriteria without any change
        /// or inspection in this layer.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]

        public clsZipFile getAccountsAccCriteria(string strQuery)
        {
            return new BLL.bllFinanceScreen(AppUserObj).getAccountsAccCriteria(strQuery);
        }

        /// <summary>
        /// Calls the getFinancialstatement overload that takes two criteria objects and
        /// IsLedgerTableUsed. getFinancialStatementGrid below reaches a different overload of the
        /// same name that takes individual values.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getFinanceGrid(FinanceFilterCriteria objFinanceFilterCriteria, FinancialGridFilter objFinancialGridFilter, bool IsLedgerTableUsed)
        {
            return new BLL.bllFinanceScreen(AppUserObj).getFinancialstatement(objFinanceFilterCriteria, objFinancialGridFilter, IsLedgerTableUsed);
        }

        /// <summary>
        /// Reaches the eighteen-argument getFinancialstatement overload, passing the dates, flags
        /// and filter strings in the same order they arrive.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getFinancialStatementGrid(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange, int tnParticularexchange, string tcExchangecode, int tnParticularbranch, string tcBranchcode, string tcFirmFilter, int tnEconfirmFlag, int tnPrintacctwithouttran)
        {
            return new BLL.bllFinanceScreen(AppUserObj).getFinancialstatement(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tnIgnoreExchange, tnParticularexchange, tcExchangecode, tnParticularbranch, tcBranchcode, tcFirmFilter, tnEconfirmFlag, tnPrintacctwithouttran);
        }

        /// <summary>
        /// Forwards angle selection, data session, alias, main and sub strings and the backend to
        /// bllFinanceScreen.getClientSubInfo.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientSubInfo(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            return new BLL.bllFinanceScreen(AppUserObj).getClientSubInfo(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcBackend);
        }

        /// <summary>
        /// Calls bllFinanceScreen.getFirmNumbers with ClientCode; the operation name and the
        /// business method name differ.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]

        public clsZipFile getFirmNumbersAccCode(string ClientCode)
        {
            return new BLL.bllFinanceScreen(AppUserObj).getFirmNumbers(ClientCode);
        }

        /// <summary>
        /// Like getAccountsAccCriteria, passes strQuery through unchanged, here to
        /// getFinalSumAccCriteria.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]

        public clsZipFile getFinalSumAccCriteria(string strQuery)
        {
            return new BLL.bllFinanceScreen(AppUserObj).getFinalSumAccCriteria(strQuery);
        }
        /// <summary>
        /// Parameterless call to bllFinanceScreen.getFirmWithoutCurrent.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]

        public clsZipFile getFirmWithoutCurrent()
        {
            return new BLL.bllFinanceScreen(AppUserObj).getFirmWithoutCurrent();
        }
        /// <summary>
        /// Builds the client list through bllFinanceScreen and disposes it after a normal return,
        /// keeping the returned zip in a local first.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            BLL.bllFinanceScreen objBllFinanceScreen = new BLL.bllFinanceScreen(AppUserObj);

            clsZipFile objClsZipFile = objBllFinanceScreen.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, OrderCriteria, tcMainstring, tcSubstring, tcBackend);

            objBllFinanceScreen.Dispose();
            objBllFinanceScreen = null;

            return objClsZipFile;
        }

        /// <summary>
        /// Calls the getClientListDOS overload that takes tnAngleselection first, followed by the
        /// main string and three criteria objects.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientListDOS(int tnAngleselection, string tcMainstring, FileDetailsFinStatement objFileDetailsFinStatement, FinancialGridFilter objFinancialGridFilter, FinanceFilterCriteria objFinanceFilterCriteria)
        {
            return new BLL.bllFinanceScreen(AppUserObj).getClientListDOS(tnAngleselection, tcMainstring, objFileDetailsFinStatement, objFinancialGridFilter, objFinanceFilterCriteria);
        }

        /// <summary>
        /// Calls getClientListDOS with four arguments and no angle selection, so overload
        /// resolution picks the business layer's four-argument overload instead of the one used by
        /// getClientListDOS above.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDOSFinConfirm(string tcMainstring, FileDetailsFinStatement objFileDetailsFinStatement, FinancialGridFilter objFinancialGridFilter, FinanceFilterCriteria objFinanceFilterCriteria)
        {
            return new BLL.bllFinanceScreen(AppUserObj).getClientListDOS(tcMainstring, objFileDetailsFinStatement, objFinancialGridFilter, objFinanceFilterCriteria);
        }

        /// <summary>
        /// Passes a list of AllCompanies, together with a client code and a start date, to
        /// bllFinanceScreen.getOpeningBalance.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getOpeningBalance(int tnAngleselection, FinanceFilterCriteria objFinanceFilterCriteria, string _ClientCode, List<AllCompanies> listFirmsWithoutCurrent, DateTime _StartDate)
        {
            return new BLL.bllFinanceScreen(AppUserObj).getOpeningBalance(tnAngleselection, objFinanceFilterCriteria, _ClientCode, listFirmsWithoutCurrent, _StartDate);
        }

        /// <summary>
        /// Returns nothing, but the contract is not marked IsOneWay, so WCF treats it as
        /// request-reply: the client waits until SendEmailBll finishes and receives a fault if it
        /// throws.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public void SendEmail(EmailParameter _EmailParam)
        {
            new BLL.bllSMS(AppUserObj).SendEmailBll(_EmailParam);
        }


        /// <summary>
        /// Returns the report name string built by bllFinanceScreen.GetFinancialReportNameBll from
        /// the two criteria objects.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetFinancialReportName(FinanceFilterCriteria objFinanceFilterCriteria, FinancialGridFilter objFinanceGridCriteria)
        {
            return new BLL.bllFinanceScreen(AppUserObj).GetFinancialReportNameBll(objFinanceFilterCriteria, objFinanceGridCriteria);
        }
        #endregion
        #region ConfirmStatement

        /// <summary>
        /// Forwards a client code and two criteria objects to
        /// bllConfirmStatement.getConfirmStatementDosFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getConfirmStatementDosFile(string ClientCode, NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria, ConfirmStateFilterCriteria objConfirmStateFilterCriteria)
        {
            return new BLL.bllConfirmStatement(AppUserObj).getConfirmStatementDosFile(ClientCode, objNotionalPrfLossFilterCriteria, objConfirmStateFilterCriteria);
        }


        #endregion
        /// <summary>
        /// Returns the string produced by bllNotionalProfitLossDer.GetConfirmReportNameBll for the
        /// given criteria.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetConfirmReportName(NotionalPrfLossFilterCriteria objNotionalProfitLoss)
        {
            return new BLL.bllNotionalProfitLossDer(AppUserObj).GetConfirmReportNameBll(objNotionalProfitLoss);
        }


        /// <summary>
        /// Calls bllClientBillZoom.Olebilldisplay. Five values come back through out parameters:
        /// debit and credit totals as doubles, the net total as a string, the book type name and
        /// the settlement date.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getoleBilldisplay(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, int tnIgnoreexchange, bool tlJustdownload, bool tlFullscripname, string tcClientcode, string tcOperationtype, string tcFirmValue , out double BillZoomTotalDr, out double BillZoomTotalCr, out string BillZoomTotalNet, out string BookTypeName, out DateTime SettlementDate)
        {
            return new BLL.bllClientBillZoom(AppUserObj).Olebilldisplay(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tnIgnorefirmnumber,  tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tnIgnoreexchange, tlJustdownload, tlFullscripname, tcClientcode, tcOperationtype, tcFirmValue, out BillZoomTotalDr, out BillZoomTotalCr, out BillZoomTotalNet, out BookTypeName, out SettlementDate);
        }


        #region "StockRegister"

        /// <summary>
        /// Forwards lcFilter to bllStockReg.ClientList.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ClientListDet(string lcFilter)
        {
            return new BLL.bllStockReg(AppUserObj).ClientList(lcFilter);
        }


        /// <summary>
        /// Parameterless call to bllStockReg.DPIDMaster.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile DPIDMasterDet()
        {
            return new BLL.bllStockReg(AppUserObj).DPIDMaster();
        }


        /// <summary>
        /// Parameterless call to bllStockReg.BranchMaster.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile BranchMaster()
        {
            return new BLL.bllStockReg(AppUserObj).BranchMaster();
        }


        /// <summary>
        /// Calls bllStockReg.StockRegister, whose name differs from this operation's.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile StockRegLoadData()
        {
            return new BLL.bllStockReg(AppUserObj).StockRegister();
        }

        #endregion

        #region "POA Beneficiary Stock"
        /// <summary>
        /// Passes a POAStockinTransit object to setPOAStockinTransit. The bool out value
        /// POAinTransitValue returns to the client with the zip.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SetPOATransit(POAStockinTransit poaStockintransit, out bool POAinTransitValue)
        {
            return new BLL.bllPOABeneficiaryStock(AppUserObj).setPOAStockinTransit(poaStockintransit, out POAinTransitValue);
        }
        #endregion
        #region Basket
        /// <summary>
        /// The first operation using the try/rethrow/finally pattern that most bllTransactionBook
        /// operations below share. The business object is handed to AppUser.DisposeService in the
        /// finally block, so that step runs on both success and failure.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Basket(string tcExchgroupvallan, string tcClientfilter, DateTime tdTransactiondate)
        {

            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                // Returning from inside the try block still runs the finally block before the
                // value leaves the method.
                return objBllTransaction.Basket(tcExchgroupvallan, tcClientfilter, tdTransactiondate);
            }
            catch (Exception ex)
            {
                // Rethrows so that the fault still reaches WCF after the finally block has run.
                throw ex;
            }
            finally
            {
                // Passes both the business object and this service instance to
                // AppUser.DisposeService; what that helper releases is decided inside it.
                AppUser.DisposeService(objBllTransaction, this);
            }
        }

        /// <summary>
        /// Two file-name strings, tcFilename and tcfilename, are both forwarded in the first and
        /// fifth positions. p_OutputType comes back as an out value.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDosBasket(string tcFilename, DateTime tdTransactiondate, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getDosBasket(tcFilename, tdTransactiondate, tnFileType, tncopies, tcfilename, OptionType, out p_OutputType);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        #endregion

        #region Sauda register
        /// <summary>
        /// Forwards a transaction date and Optiontyp to bllTransactionBook.getTransactionDetails
        /// using the same finally cleanup as Basket.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]


        public clsZipFile getTransactionDetails(DateTime tdTransactiondate, string Optiontyp)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getTransactionDetails(tdTransactiondate, Optiontyp);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }


        /// <summary>
        /// The second operation that, in its finally block, disposes both the business object and
        /// the request's user and then forces collection. The steps mirror getFinancialsummary.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSaudaregisterRefresh(int tnAngleselection, string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdTransactiondate, string Option, int tnZeroBrokerage, DateTime DtStartDate, DateTime DtEndDate, bool tlIgnoreDate, int tcselection, int tnIgnoreLMS, int tnIgnoreNRI, int tnIgnoreSEBIMTF, SauRegParam _SauRegParam, int tnIgnoreNRIUCC, DateTime dtSpandate)
        {
            // Stays null until the business call returns, so the return after the finally block
            // hands back exactly its result.
            clsZipFile objClsZipFile = null;
            // Created before the try block so the finally block can dispose it on every path.
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                // All sixteen arguments, including the SauRegParam object and dtSpandate, go
                // through in the order received.
                objClsZipFile = objBllTransaction.getSaudaregisterRefresh(tnAngleselection, tcCashsettlementfilter, tcFosettlementfilter, tdTransactiondate, Option, tnZeroBrokerage, DtStartDate, DtEndDate, tlIgnoreDate, tcselection, tnIgnoreLMS, tnIgnoreNRI, tnIgnoreSEBIMTF, _SauRegParam, tnIgnoreNRIUCC, dtSpandate);
            }
            catch (Exception ex)
            {
                // Rethrows after the finally block has disposed the objects, so the return below
                // is skipped on failure.
                throw ex;
            }
            finally
            {
                // Disposed directly here rather than through AppUser.DisposeService, which the
                // other bllTransactionBook operations use.
                objBllTransaction.Dispose();
                objBllTransaction = null;
                // Disposes and clears the per-request user; nothing after this point in the method
                // reads it.
                if (AppUserObj != null) AppUserObj.Dispose();
                AppUserObj = null;
                // Forces two full collections, then SuppressFinalize(this) stops the runtime from
                // running a finalizer for this instance.
                GC.Collect();
                GC.Collect();
                GC.SuppressFinalize(this);
            }
            // Reached only after a successful business call.
            return objClsZipFile;
        }

        /// <summary>
        /// Forwards the settlement, transaction-type, scrip and client filters, the date range and
        /// the IsZoom flag to getDematregister.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDematregister(string tcSettlementfilter, string tcTransactiontype, DateTime tdStartdate, DateTime tdEnddate, string tcScripfilter, string tcClientfilter, bool IsZoom)
        {

            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getDematregister(tcSettlementfilter, tcTransactiontype, tdStartdate, tdEnddate, tcScripfilter, tcClientfilter,IsZoom);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }

        /// <summary>
        /// File-output form of getDematregister. It adds the transaction date, file type, copies,
        /// file name and OptionType, and returns p_OutputType as an out value.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDosDematregister(string tcSettlementfilter, string tcTransactiontype, DateTime tdTransactiondate, DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, string OptionType, string tcScripfilter, string tcClientfilter, bool IsZoom, out string p_OutputType)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getDosDematregister(tcSettlementfilter, tcTransactiontype, tdTransactiondate, tdStartdate, tdEnddate, tnFileType, tncopies, tcfilename, OptionType, tcScripfilter, tcClientfilter, IsZoom, out p_OutputType);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }

        /// <summary>
        /// Passes a list of getSettlementMaster entries, with a start date, angle selection and
        /// transaction type, to bllTransactionBook.getBrokerage.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBrokerage(List<getSettlementMaster> _Settlement, DateTime tdStartdate, int tnAngleselection, string tcTransactiontype)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getBrokerage(_Settlement, tdStartdate, tnAngleselection, tcTransactiontype);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        /// <summary>
        /// p_OutputType is an out value, while tnOnlyError and tdVardate follow it as ordinary
        /// inputs, in the same order the business method expects.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDosSaudaregister(int tnAngleselection, string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdTransactiondate, string tcExchBooktyp, string tcTrnsactionType, int tnFileType, int tncopies, string tcfilename, string OptionType, int tnZeroBrokerage, out string p_OutputType, int tnOnlyError, DateTime tdVardate)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getDosSaudaregister(tnAngleselection, tcCashsettlementfilter, tcFosettlementfilter, tdTransactiondate, tcExchBooktyp, tcTrnsactionType, tnFileType, tncopies, tcfilename, OptionType, tnZeroBrokerage, out p_OutputType, tnOnlyError, tdVardate);
            }

            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }

        /// <summary>
        /// Calls getDosDailyTransaction. The date range DtStartDate to DtEndDate comes after the
        /// out parameter p_OutputType in both signatures.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDailyTransactionDos(int tnAngleselection, string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdTransactiondate, string tcExchBooktyp, string tcTrnsactionType, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType, DateTime DtStartDate, DateTime DtEndDate)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getDosDailyTransaction(tnAngleselection, tcCashsettlementfilter, tcFosettlementfilter, tdTransactiondate, tcExchBooktyp, tcTrnsactionType, tnFileType, tncopies, tcfilename, OptionType, out p_OutputType, DtStartDate, DtEndDate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }


        /// <summary>
        /// Takes no arguments and returns the string result of SavePendingtoInProcess directly,
        /// without a try/finally block around the call.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string LDSave_DematPenToInProc()
        {

            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            return objBllTransaction.SavePendingtoInProcess();
        }
        #endregion

        #region Cash Bank Statement
        /// <summary>
        /// Attribute order differs from most operations here, but the order of attributes has no
        /// effect in C#. Passes PreFinancialYear to getCashBankStatDetail.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCashBankStatDetail(string PreFinancialYear)
        {
            return new BLL.bllCashBankStatement(AppUserObj).getCashBankStatDetail(PreFinancialYear);
        }

        /// <summary>
        /// tnOpeningbalance is a double, and it is passed through with the cash/bank code, date
        /// range and option to getCashBankStatRefresh.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCashBankStatRefresh(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, double tnOpeningbalance, string OptionTyp, string PreFinancialYear)
        {
            return new BLL.bllCashBankStatement(AppUserObj).getCashBankStatRefresh(tcCashbankcode, tdStartdate, tdEnddate, tnOpeningbalance,OptionTyp, PreFinancialYear);
        }

        /// <summary>
        /// File-output form of the cash/bank statement. It adds the bank name, file type, copies,
        /// firm name and file name, and returns p_OutputType.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDosCBankStatement(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, double tnOpeningbalance, string tcBankName,string OptionTyp, int tnFileType, int tncopies, string tcFirmname, string tcfilename, string PreFinancialYear, out string p_OutputType)
        {
            return new BLL.bllCashBankStatement(AppUserObj).getDosCBankStatement(tcCashbankcode, tdStartdate, tdEnddate, tnOpeningbalance, tcBankName,OptionTyp, tnFileType, tncopies, tcFirmname, tcfilename, PreFinancialYear, out p_OutputType);
        }
        /// <summary>
        /// Although it sits in the cash/bank statement region, this calls
        /// bllBankRecoSummary.getPreFinancialYear with tcOption.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPreFinancialYear(string tcOption)
        {
            return new BLL.bllBankRecoSummary(AppUserObj).getPreFinancialYear( tcOption);
        }
        #endregion

        #region Bank Recond
        /// <summary>
        /// Passes PreFinancialYear to bllBankRecoStatement.getBankRecoClient.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBankRecoClient(string PreFinancialYear)
        {
            return new BLL.bllBankRecoStatement(AppUserObj).getBankRecoClient(PreFinancialYear);
        }

        /// <summary>
        /// Forwards the bank code, open date, reconciliation flag, financial year and value-date
        /// flag to getBankreco.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBankreco(string tcBankcode, DateTime tdOpendate, int tnRecomade, string PreFinancialYear, int tnUsevaluedate)
        {
            return new BLL.bllBankRecoStatement(AppUserObj).getBankreco(tcBankcode, tdOpendate, tnRecomade, PreFinancialYear, tnUsevaluedate);
        }

        /// <summary>
        /// File-output form of getBankreco. It adds the bank name, file details, firm name and
        /// setup flags, with p_OutputType returned as an out value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDosBankreco(string tcBankcode, string tcBankName, DateTime tdOpendate, int tnRecomade, string tcfilename, int tncopies, int tnFileType, string tcFirmname, bool gcSetupDate, bool gcSetupTime, string PreFinancialYear, out string p_OutputType)
        {
            return new BLL.bllBankRecoStatement(AppUserObj).getDosBankreco(tcBankcode, tcBankName, tdOpendate, tnRecomade, tcfilename, tncopies, tnFileType, tcFirmname, gcSetupDate, gcSetupTime,  PreFinancialYear, out p_OutputType);
        }

        /// <summary>
        /// Forwards the client angle selection, option name and financial year to
        /// bllCashBankRegi.getCashBankRegi.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCashBankRegi(int tnClientAngleselection, string OptionName, string PreFinancialYear)
        {
            return new BLL.bllCashBankRegi(AppUserObj).getCashBankRegi(tnClientAngleselection,OptionName, PreFinancialYear);
        }

        /// <summary>
        /// p_OutputType is an out value in the middle of the list. p_XmlFileName, the DOS file
        /// name, copies and text file name are inputs that follow it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getcashbankdetails(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, out string p_OutputType, string p_XmlFileName, string lcDosFileName, int tnCopies, string ctxtFileName, int tncopgReportoutput, string tcPreFinYear)
        {
            return new BLL.bllCashBankRegi(AppUserObj).getcashbankdetails(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, out p_OutputType, p_XmlFileName, lcDosFileName, tnCopies, ctxtFileName, tncopgReportoutput, tcPreFinYear);
        }
        /// <summary>
        /// Here p_OutputType is an input string, unlike in getcashbankdetails, where the same name
        /// is an out value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getcashbankDos(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, string tcBranchcode, int tnProductcode, string p_OutputType, string p_XmlFileName, string lcDosFileName, int tnCopies, string tcCashbankName, int tncopgReportoutput, int tnEntireexchange, int tnEntirebranch, string CompanyName, int tnEntFirm, string Firmname, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcproductDisp,string PreFinancialYear)
        {
            return new BLL.bllCashBankRegi(AppUserObj).getcashbankDos(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tcBranchcode, tnProductcode, p_OutputType, p_XmlFileName, lcDosFileName, tnCopies, tcCashbankName, tncopgReportoutput, tnEntireexchange, tnEntirebranch, CompanyName, tnEntFirm, Firmname, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tcproductDisp, PreFinancialYear);
        }

        /// <summary>
        /// Returns a status string from UpdateProcessGrid, with LcFileNamePath as an out value.
        /// Selected rows, narrations and series picks arrive as lists and strings.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string UpdateProcessGrid(List<GetCashBankDetail> selectItem, int BancrecoYN, int nchkEntNarr, string ccboCbcode, string loNarration1, string loNarration2, string loNarration3, string loNarration4, string NPRODUCTCODE, bool RevDtEntDt, List<getSeriesmaster> PickupSearies, out string LcFileNamePath)
        {
            return new BLL.bllCashBankRegi(AppUserObj).UpdateProcessGrid(selectItem, BancrecoYN, nchkEntNarr, ccboCbcode, loNarration1, loNarration2, loNarration3, loNarration4, NPRODUCTCODE, RevDtEntDt, PickupSearies, out LcFileNamePath);
        }
      
        /// <summary>
        /// Produces the bank reconciliation summary file. p_OutputType is returned as an out value,
        /// and the remaining inputs follow it in order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDosBankrecoSummary(DateTime tdRecouptodate, int tnRecomade, int tnFileType, int tncopies, string tcFirmname, string tcfilename, out string p_OutputType, int tnDaytodaypledge, string tcCommodityfirmnumber, string PreFinancialYear, int tnMg13varfile)
        {
            return new BLL.bllBankRecoSummary(AppUserObj).getDosBankrecoSummary(tdRecouptodate, tnRecomade, tnFileType, tncopies, tcFirmname, tcfilename, out p_OutputType, tnDaytodaypledge, tcCommodityfirmnumber, PreFinancialYear, tnMg13varfile);
        }
        /// <summary>
        /// Returns the zip plus two file names, cFileName1 and cFilefinalsegregationalloc, taken
        /// from a ModBankSumParamSC request.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBankrecoSummaryDetails(ModBankSumParamSC _Param, out string cFileName1, out string cFilefinalsegregationalloc)
        {
            // Receives the business method's fourth out value. That value is not part of this
            // operation's reply.
            String cAckFileName = string.Empty;
            return new BLL.bllBankRecoSummary(AppUserObj).getBankrecoSummaryDetails(_Param, out cFileName1, out cFilefinalsegregationalloc, out cAckFileName);
        }

        #endregion

        #region "Cash Bank Register Maker & Checker"
        /// <summary>
        /// Parameterless call to bllCashBankLOGreg.getCashBankLOGRegiDeatils.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCashBankLOGRegiDeatils()
        {
            return new BLL.bllCashBankLOGreg(AppUserObj).getCashBankLOGRegiDeatils();
        }

        /// <summary>
        /// Forwards every argument and appends a literal false as the last business argument. It
        /// then disposes the object after a normal return.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCashCankLOGregRefresh(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnAngleselection, string PreFinancialYear)
        {
            BLL.bllCashBankLOGreg objbllCashBankLOGreg = new BLL.bllCashBankLOGreg(AppUserObj);
            clsZipFile objData = objbllCashBankLOGreg.getCashCankLOGregRefresh(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnAngleselection, PreFinancialYear, false);
            objbllCashBankLOGreg.Dispose();
            objbllCashBankLOGreg = null;
            return objData;
        }

        /// <summary>
        /// Compared with UpdateProcessGrid, it takes no cash/bank code and no RevDtEntDt flag. It
        /// returns a status string and LcFileNamePath.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string UpdateProcessCashbankLog(List<GetCashBankDetail> selectItem, int BancrecoYN, int nchkEntNarr, string loNarration1, string loNarration2, string loNarration3, string loNarration4, string NPRODUCTCODE, List<getSeriesmaster> PickupSearies, out string LcFileNamePath)
        {
            return new BLL.bllCashBankLOGreg(AppUserObj).UpdateProcessCashbankLog(selectItem, BancrecoYN, nchkEntNarr, loNarration1, loNarration2, loNarration3, loNarration4, NPRODUCTCODE, PickupSearies, out LcFileNamePath);
        }


        /// <summary>
        /// File-output form of the cash/bank log register, with p_OutputType as the last, out,
        /// argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCashBankLOGReport(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tncopgReportoutput, int tnFileType, int tncopies, string tcFirmname, string tcfilename, string PreFinancialYear, out string p_OutputType)
        {
            return new BLL.bllCashBankLOGreg(AppUserObj).getCashBankLOGReport(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tncopgReportoutput, tnFileType, tncopies, tcFirmname, tcfilename, PreFinancialYear, out p_OutputType);
        }
        #endregion

        #region Journal voucher register

        /// <summary>
        /// Returns the journal register zip and the RoleButton out array, then disposes the
        /// business object after a normal return.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getJournalRegister(string tcOptionType, out string[] RoleButton)
        {
            BLL.bllJournalRegister objJournalRegister = new BLL.bllJournalRegister(AppUserObj);
            clsZipFile objClsZipFile = objJournalRegister.getJournalRegister(tcOptionType, out RoleButton);
            objJournalRegister.Dispose();
            objJournalRegister = null;
            return objClsZipFile;
        }

        /// <summary>
        /// Forwards tcMainstring to bllJournalRegister.getJVSeries.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getJVSeries(string tcMainstring)
        {
            return new BLL.bllJournalRegister(AppUserObj).getJVSeries(tcMainstring);
        }

        /// <summary>
        /// Forwards every filter in order to getJournalvoucherRefresh and disposes the business
        /// object after a normal return.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getJournalvoucherRefresh(string tcSubstring, int tnIgnorestartdate, int tnIgnorefirmnumber, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangefilter, int tnParticularbranch, string tcBranchfilter, int tnSpecialjv, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcFirmfilter, string PreFinancialYear)
        {
            BLL.bllJournalRegister objJournalRegister = new BLL.bllJournalRegister(AppUserObj);
            clsZipFile objClsZipFile = objJournalRegister.getJournalvoucherRefresh(tcSubstring, tnIgnorestartdate, tnIgnorefirmnumber, tdStartdate, tdEnddate, tnParticularexchange, tcExchangefilter, tnParticularbranch, tcBranchfilter, tnSpecialjv, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tcFirmfilter, PreFinancialYear);
            objJournalRegister.Dispose();
            objJournalRegister = null;
            return objClsZipFile;
        }


        /// <summary>
        /// File-output form of getJournalvoucherRefresh, adding report output, file type, copies,
        /// firm name and file name, and returning p_OutputType.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDosReportJournalvoucher(string tcSubstring, int tnIgnorestartdate, int tnIgnorefirmnumber, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangefilter, int tnParticularbranch, string tcBranchfilter, int tnSpecialjv, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcFirmfilter, int tncopgReportoutput, int tnFileType, int tncopies, string tcFirmname, string tcfilename, string PreFinancialYear,out string p_OutputType)
        {
            return new BLL.bllJournalRegister(AppUserObj).getDosReportJournalvoucher(tcSubstring, tnIgnorestartdate, tnIgnorefirmnumber, tdStartdate, tdEnddate, tnParticularexchange, tcExchangefilter, tnParticularbranch, tcBranchfilter, tnSpecialjv, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tcFirmfilter, tncopgReportoutput, tnFileType, tncopies, tcFirmname, tcfilename, PreFinancialYear, out p_OutputType);
        }

        /// <summary>
        /// Returns the raw byte array that bllJournalRegister produces for the given voucher
        /// number.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public byte[] GetVoucherSignature(string vVoucherNO)
        {
            return new BLL.bllJournalRegister(AppUserObj).GetVoucherSignature(vVoucherNO);
        }
        #endregion

        #region CashbankChecker
        /// <summary>
        /// Parameterless call to bllCashBankChkrMaker.getCashBankChkrMakerDeatils.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCashBankChkrMakerDeatils()
        {
            return new BLL.bllCashBankChkrMaker(AppUserObj).getCashBankChkrMakerDeatils();
        }

        /// <summary>
        /// Forwards the date range and the exchange, branch, product, zone and region filters, with
        /// the financial year, unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCashbankcheckermakerRefresh(DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string PreFinancialYear)
        {
            return new BLL.bllCashBankChkrMaker(AppUserObj).getCashbankcheckermakerRefresh(tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, PreFinancialYear);
        }

        /// <summary>
        /// File-output form of the checker/maker refresh. It adds file type, copies, file name and
        /// voucher type, and returns p_OutputType.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDosCashbankcheckermaker(DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnFileType, int tncopies, string tcfilename, string tcVouchertyp, string PreFinancialYear, out string p_OutputType)
        {
            return new BLL.bllCashBankChkrMaker(AppUserObj).getDosCashbankcheckermaker(tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnFileType, tncopies, tcfilename, tcVouchertyp, PreFinancialYear, out p_OutputType);
        }
        #endregion

        #region Imports
        #region "DPC details"
        /// <summary>
        /// Returns a status string, with BadFile returned as an out zip. The file name, option,
        /// exchange, date and main file name are passed in unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ImportDPCDetails(string tcFilename, string tcOptionName, string tcExch, DateTime tdDateTime, out clsZipFile BadFile, string tcMainFileName)
        {
            return new BLL.bllImportDPCDetails(AppUserObj).GetImportDPCDetails(tcFilename, tcOptionName, tcExch, tdDateTime, out BadFile, tcMainFileName);
        }
        #endregion

        #region "Client wise DPC"
        /// <summary>
        /// Calls bllClientWiseDPCSummary.ClientDPCSummary, which returns the zip plus two out file
        /// names, cFileName and CsvFileName.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ClientWiseDPCDetails(DateTime tdStartdate, DateTime tdEnddate, int tnDatasessionid, int tnCreditInterest, int tnExcludefo, int tnSetoff, string tcExchangecode, int tnIncludemargin, int tnChargeabove, out string cFileName, out string CsvFileName)
        {
            return new BLL.bllClientWiseDPCSummary(AppUserObj).ClientDPCSummary(tdStartdate, tdEnddate, tnDatasessionid, tnCreditInterest, tnExcludefo, tnSetoff, tcExchangecode, tnIncludemargin, tnChargeabove, out cFileName, out CsvFileName);
        }

        /// <summary>
        /// Parameterless client list from bllClientWiseDPCSummary. This is a different operation
        /// from getClientBillList.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientList()
        {
            return new BLL.bllClientWiseDPCSummary(AppUserObj).getClientList();
        }

        /// <summary>
        /// Calls ImportJvProcess with a JvImportparam and returns its status string, with SaveFile
        /// as an out zip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string JvParamList(JvImportparam vJvImportparam, out clsZipFile SaveFile)
        {
            return new BLL.bllClientWiseDPCSummary(AppUserObj).ImportJvProcess(vJvImportparam, out SaveFile);
        }
        #endregion

        #region "Blocktrade"
        /// <summary>
        /// Parameterless call to BLLNCDClientBen.getNCDClientBen.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getNCDClientBen()
        {
            return new BLL.BLLNCDClientBen(AppUserObj).getNCDClientBen();
        }
        #endregion
        #endregion
        /// <summary>
        /// Forwards the file names, the transaction date, a list of GetMarRiskMonitor options and
        /// the segment, exchange and mutual-fund flag to GetImportMarginStatement, returning its
        /// string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ImportMarginStatement(string tcFilename, string tcOptionName, DateTime tdTransactionDate, List<GetMarRiskMonitor> lstMarginOption, string tdBenDPID, string strSegment, string strExchange, int iIsMutual, string lcmainfilename)
        {
            return new BLL.bllImportMarginStatement(AppUserObj).GetImportMarginStatement(tcFilename, tcOptionName, tdTransactionDate, lstMarginOption, tdBenDPID, strSegment, strExchange, iIsMutual, lcmainfilename);
        }
        /// <summary>
        /// Parameterless call that returns the string from bllImportMarginStatement.Bloombergcode.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string Bloombergcode()
        {
            return new BLL.bllImportMarginStatement(AppUserObj).Bloombergcode();
        }
        /// <summary>
        /// Forwards the client, scrip, having, transaction-type and settlement filters for both
        /// cash and F&amp;O to getNotionalProfitLossSummary.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getNotionalProfitLossSummary(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter)
        {
            return new BLL.bllNotionalProfitLossSummary(AppUserObj).getNotionalProfitLossSummary(tnAngleselection, tcClientfilter, tcScripfilter, tcCashhavingfilter, tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter);
        }
        /// <summary>
        /// Forwards four dates and the SEBI MTF flags and product code to
        /// bllPositionSquareOff.PositionSquareOff.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile PositionSquareOff(DateTime tdCurrentDate, DateTime tdMarketdate, DateTime tdIlliquiddate, DateTime tdPoadate, int tnpreviousyear, int tnIgnoresebimtf, int tnSebimtfproductcode, int tnOnlySebimtf)
        {
            return new BLL.bllPositionSquareOff(AppUserObj).PositionSquareOff(tdCurrentDate, tdMarketdate, tdIlliquiddate, tdPoadate, tnpreviousyear, tnIgnoresebimtf, tnSebimtfproductcode, tnOnlySebimtf);
        }
        /// <summary>
        /// Calls AutoPositionSquareoff. The brokerage, percentage and below-market values travel as
        /// doubles, and the minimum square-off debit as an int.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile AutoPositionsqoff(DateTime tdTrandate, DateTime tdMarketdate, double tnMinbrokerage, double tnBrokpercent, double tnBelowmktpercent, string tcSqoffmethod, int tnMinSquareoffdebit, int tnPreviousyear, int tnIgnoresebimtf, int tnSebimtfproductcode)
        {
            return new BLL.bllPositionSquareOff(AppUserObj).AutoPositionSquareoff(tdTrandate, tdMarketdate, tnMinbrokerage, tnBrokpercent, tnBelowmktpercent, tcSqoffmethod, tnMinSquareoffdebit, tnPreviousyear, tnIgnoresebimtf, tnSebimtfproductcode);
        }
        /// <summary>
        /// The only operation in this service without a FaultContract attribute, so its contract
        /// lists no typed fault detail. It returns the string from AutoPositionSquareOffSave.
        /// </summary>
        [OperationContract]
        public string AutoPositionsqoffSave(DateTime tdDfTranDate, double tnMinBrok, double tnBrokPercentage, double tnSquareOFFValue, double tnBelowMktPercentage, string tcSquareOFFMethod, int tnIgnoreAmount, string lcXmlFileName)
        {
            return new BLL.bllPositionSquareOff(AppUserObj).AutoPositionSquareOffSave(tdDfTranDate, tnMinBrok, tnBrokPercentage, tnSquareOFFValue, tnBelowMktPercentage, tcSquareOFFMethod, tnIgnoreAmount, lcXmlFileName);
        }
        /// <summary>
        /// Calls InsertTransitFunds, whose spelling differs from this operation's name, with a file
        /// name and fund date.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string InsertTransiFunds(string fileName, DateTime fundDate)
        {
            return new BLL.bllPositionSquareOff(AppUserObj).InsertTransitFunds(fileName, fundDate);
        }
        /// <summary>
        /// Forwards one transaction date to Autoposreconcile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile AutoposReconcile(DateTime tdTrandate)
        {
            return new BLL.bllPositionSquareOff(AppUserObj).Autoposreconcile(tdTrandate);
        }
        /// <summary>
        /// Parameterless product list from bllPositionSquareOff.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getproduct()
        {
            return new BLL.bllPositionSquareOff(AppUserObj).getproduct();
        }
        /// <summary>
        /// Forwards a settlement filter and date range to getNBFCRegister, disposing through
        /// AppUser.DisposeService in finally.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getNBFCRegister(string tcSettlementfilter, DateTime tdStartdate, DateTime tdEnddate)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getNBFCRegister(tcSettlementfilter, tdStartdate, tdEnddate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }

        /// <summary>
        /// Same shape and cleanup as getNBFCRegister, but calls getNotionalRegister.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getNotionalRegister(string tcSettlementfilter, DateTime tdStartdate, DateTime tdEnddate)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getNotionalRegister(tcSettlementfilter, tdStartdate, tdEnddate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        /// <summary>
        /// Forwards only a date range to getPledgeRegister.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPledgeRegister(DateTime tdStartdate, DateTime tdEnddate)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getPledgeRegister(tdStartdate, tdEnddate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }

        /// <summary>
        /// Two out file names, XMLFileName and ExpFileName, sit after tnCustodian. The remaining
        /// format and inclusion flags follow them as inputs, in the business method's order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCashEquivalentBalance(DateTime tdStartdate, DateTime tdEnddate, int tnMargin, int tnCustodian, out string XMLFileName, out string ExpFileName, int tnNewformat, int tnSummaryfile, string tcCommodityfirmnumber, int tnExcludepro, string tcOption, int tnIncludefdrandepi, int tnOnlcommodityclients, string tcExchangeOperation, int tnGrossDebtorsCreditors, int tnEPN80, int tnExcludedvptrades, int tnIncludeMTFcashmargin)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getCashEquivalentBalance(tdStartdate, tdEnddate, tnMargin, tnCustodian, out XMLFileName, out ExpFileName, tnNewformat, tnSummaryfile, tcCommodityfirmnumber, tnExcludepro, tcOption, tnIncludefdrandepi, tnOnlcommodityclients, tcExchangeOperation, tnGrossDebtorsCreditors, tnEPN80, tnExcludedvptrades, tnIncludeMTFcashmargin);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        /// <summary>
        /// Forwards a date range to getImportedPOAStk.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getImportedPOAStk(DateTime tdStartdate, DateTime tdEnddate)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getImportedPOAStk(tdStartdate, tdEnddate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        /// <summary>
        /// Forwards a date range to getDematRequestRegister.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDematRequestRegister(DateTime tdStartdate, DateTime tdEnddate)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getDematRequestRegister(tdStartdate, tdEnddate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }

        /// <summary>
        /// File-output form of getPledgeRegister. p_Output is an out value, and tnOnlyError follows
        /// it as an input.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDosPledgeRegister(DateTime tdStartdate, DateTime tdEnddate, string tcOrderDataby, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_Output, int tnOnlyError)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getDosPledgeRegister(tdStartdate, tdEnddate, tcOrderDataby, tnFileType, tncopies, tcfilename, OptionType, out p_Output, tnOnlyError);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }

        /// <summary>
        /// File-output form of getNBFCRegister, adding the transaction date, exchange/book type,
        /// file details and OptionType.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDosNBFCRegister(DateTime tdTransactionDate, string tcExchangBooktype, string tcSettlementfilter, DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType)
        {

            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getDosNBFCRegister(tdTransactionDate, tcExchangBooktype, tcSettlementfilter, tdStartdate, tdEnddate, tnFileType, tncopies, tcfilename, OptionType, out p_OutputType);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        /// <summary>
        /// Same parameters as getDosNBFCRegister but calls getDosNotionalRegister.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDosNotionalRegister(DateTime tdTransactionDate, string tcExchangBooktype, string tcSettlementfilter, DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType)
        {

            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getDosNotionalRegister(tdTransactionDate, tcExchangBooktype, tcSettlementfilter, tdStartdate, tdEnddate, tnFileType, tncopies, tcfilename, OptionType, out p_OutputType);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        /// <summary>
        /// Returns the status string from SaveDematReqRegister for the given file, date and option.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveDematReqRegister(string tcDematReqFile, DateTime tdTransactiondate, string OptionType)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.SaveDematReqRegister(tcDematReqFile, tdTransactiondate, OptionType);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        /// <summary>
        /// Forwards a selection number and date range to bllFinanceScreen.getSYDALIASuperSaver,
        /// returning an XML file name as an out value.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSYDALIASuperSaver(int tnSelection, DateTime tdStartdt, DateTime tdEnddt, out string XMLFileName)
        {
            return new BLL.bllFinanceScreen(AppUserObj).getSYDALIASuperSaver(tnSelection, tdStartdt, tdEnddt, out XMLFileName);
        }

        #region "Schedules"

        /// <summary>
        /// Unlike getBalanceSheet and getProfitloss below, it takes no PreFinancialYear.
        /// tnPreviousyearComparision is passed straight through, and tcXMLFileName comes back as an
        /// out value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSchedule(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate, string tcFirmFilter, string tcProductFilter, int tnEntireBranch, string tcBranchfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, int tnEntireExchange, string tcExchangeCode, int tnPreviousyearComparision, out string tcXMLFileName)
        {
            return new BLL.BLLPLPeriodicalBalance(AppUserObj).getSchedule(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tdStartdate, tdEnddate, tcFirmFilter, tcProductFilter, tnEntireBranch, tcBranchfilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntireExchange, tcExchangeCode, tnPreviousyearComparision, out tcXMLFileName);
        }

        /// <summary>
        /// Same filters as getSchedule plus PreFinancialYear, forwarded to
        /// BLLPLPeriodicalBalance.getBalanceSheet.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBalanceSheet(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate, string tcFirmFilter, string tcProductFilter, int tnEntireBranch, string tcBranchfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, int tnEntireExchange, string tcExchangeCode, int tnPreviousyearComparision, string PreFinancialYear, out string tcXMLFileName)
        {
            return new BLL.BLLPLPeriodicalBalance(AppUserObj).getBalanceSheet(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tdStartdate, tdEnddate, tcFirmFilter, tcProductFilter, tnEntireBranch, tcBranchfilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntireExchange, tcExchangeCode, tnPreviousyearComparision, PreFinancialYear, out tcXMLFileName);
        }

        /// <summary>
        /// Same parameter list as getBalanceSheet, forwarded to getProfitloss.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getProfitloss(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, DateTime tdStartdate, DateTime tdEnddate, string tcFirmFilter, string tcProductFilter, int tnEntireBranch, string tcBranchfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, int tnEntireExchange, string tcExchangeCode, int tnPreviousyearComparision, string PreFinancialYear, out string tcXMLFileName)
        {
            return new BLL.BLLPLPeriodicalBalance(AppUserObj).getProfitloss(tnAngleselection, tnDatasessionid, tcMainstring, tcSubstring, tdStartdate, tdEnddate, tcFirmFilter, tcProductFilter, tnEntireBranch, tcBranchfilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, tnEntireExchange, tcExchangeCode, tnPreviousyearComparision, PreFinancialYear, out tcXMLFileName);
        }
        #endregion
        #region "Stt Annexure Printout"
        /// <summary>
        /// Forwards the angle selection, filter string and confirm flag to getSttClientSearch.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSttClientSearch(int tnAngleSelection, string tcFilterString, int tnIgnoreconfirm)
        {
            return new BLL.bllSTTAnnexurePrintOut(AppUserObj).getSttClientSearch(tnAngleSelection, tcFilterString, tnIgnoreconfirm);
        }

        #endregion

        #region "CourierInformation"
        /// <summary>
        /// Forwards a filter string and option type to BLLCourierRegister.getCourierMasterSearch.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCourierMasterSearch(string tcFilterString, string tcOptionType)
        {
            return new BLL.BLLCourierRegister(AppUserObj).getCourierMasterSearch(tcFilterString, tcOptionType);
        }
        #endregion
        #region "Debit credit note"
        /// <summary>
        /// Forwards an operation type and main string to getDebitCreditNoteDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDebitCreditNoteDetails(string tcOpType, string tcMainstring)
        {
            return new BLL.BLLDebitCreditNote(AppUserObj).getDebitCreditNoteDetails(tcOpType, tcMainstring);
        }
        /// <summary>
        /// Forwards tcMainstring to BLLDebitCreditNote.getCashBankClient.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getCashBankClient(string tcMainstring)
        {
            return new BLL.BLLDebitCreditNote(AppUserObj).getCashBankClient(tcMainstring);
        }
        #endregion

        #region "FinancialConfirmation"
         /// <summary>
         /// tcFileLocation is optional, with an empty-string default, and is forwarded as the last
         /// argument along with the digital provider and client filters.
         /// </summary>
         [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Financedigitalclifilter(string tcClientFilter, int tnSortorder, DateTime tdStartdate, DateTime tdEnddate,
              int tnOnlyclients, int tnAngleselection, string tcClientnamefilter, string tcDigitalprovider, int tnMergeclientmargin, int tnPrintacctwithouttran, int tnIgnoreinactiveclient, string tcFileLocation = "")
        {
            return new BLL.bllFinanceDematConfirmation(AppUserObj).Financedigitalclifilter(tcClientFilter, tnSortorder, tdStartdate, tdEnddate, tnOnlyclients, tnAngleselection, tcClientnamefilter, tcDigitalprovider, tnMergeclientmargin, tnPrintacctwithouttran, tnIgnoreinactiveclient, tcFileLocation);
        }

        /// <summary>
        /// Parameterless call to GetFinanceDematConfDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetFinanceDematConfDetails()
        {
            return new BLL.bllFinanceDematConfirmation(AppUserObj).GetFinanceDematConfDetails();
        }

        /// <summary>
        /// tcAngleSelection is an int despite its prefix, and is passed in the sixth position with
        /// the other print filters.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientPrintInformation(string tcClientFilter, int tnSortOrder, DateTime dtStartDate, DateTime dtEndDate, int tnOnlyClient, int tcAngleSelection, int tnParticularexchange, string tcExchangecode, int tnPrintacctwithouttran, int tnEconfirmFlag, int tnOnlyactiveclients)
        {
            return new BLL.bllFinanceDematConfirmation(AppUserObj).getClientPrintInformation(tcClientFilter, tnSortOrder, dtStartDate, dtEndDate, tnOnlyClient, tcAngleSelection, tnParticularexchange, tcExchangecode, tnPrintacctwithouttran, tnEconfirmFlag, tnOnlyactiveclients);

        }

        /// <summary>
        /// Same parameter list as getClientPrintInformation, forwarded to
        /// getClientEmailInformation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientEmailInformation(string tcClientFilter, int tnSortOrder, DateTime dtStartDate, DateTime dtEndDate, int tnOnlyClient, int tcAngleSelection, int tnParticularexchange, string tcExchangecode, int tnPrintacctwithouttran, int tnEconfirmFlag, int tnOnlyactiveclients)
        {
            return new BLL.bllFinanceDematConfirmation(AppUserObj).getClientEmailInformation(tcClientFilter, tnSortOrder, dtStartDate, dtEndDate, tnOnlyClient, tcAngleSelection, tnParticularexchange, tcExchangecode, tnPrintacctwithouttran, tnEconfirmFlag, tnOnlyactiveclients);
        }
        /// <summary>
        /// Same filters as the print and e-mail variants, with tcMainString inserted after
        /// tcExchangecode.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientFDInformation(string tcClientFilter, int tnSortOrder, DateTime dtStartDate, DateTime dtEndDate, int tnOnlyClient, int tcAngleSelection, int tnParticularExchange, string tcExchangecode, string tcMainString, int tnPrintacctwithouttran, int tnEconfirmFlag, int tnOnlyactiveclients)
        {
            return new BLL.bllFinanceDematConfirmation(AppUserObj).getClientFDInformation(tcClientFilter, tnSortOrder, dtStartDate, dtEndDate, tnOnlyClient, tcAngleSelection, tnParticularExchange, tcExchangecode, tcMainString, tnPrintacctwithouttran, tnEconfirmFlag, tnOnlyactiveclients);
        }
        #endregion

        /// <summary>
        /// Forwards the holding statement filters and lcOptionType to bllHoldingStatement.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetHoldingStatementDetails(DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, string tcScripfilter, int tnIncludenotionalentries, int tnAngleSelection, string tcClientfilter, int tnchkIncomplete, string lcOptionType)
        {

            return new BLL.bllHoldingStatement(AppUserObj).GetHoldingStatementDetails(tdStartdate, tdEnddate, tcBeneficiaryfilter, tcScripfilter, tnIncludenotionalentries, tnAngleSelection, tcClientfilter, tnchkIncomplete, lcOptionType);
        }

        /// <summary>
        /// Forwards the date range and the beneficiary, scrip and demat filters, with Option, to
        /// DematTransactionReconciliation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DematTransactionReconciliation(DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, string tcScripfilter, string tcDematfilter, string Option)
        {
            return new BLL.bllHoldingStatement(AppUserObj).DematTransactionReconciliation(tdStartdate, tdEnddate, tcBeneficiaryfilter, tcScripfilter, tcDematfilter, Option);
        }
        #region "ContractRegister"
        /// <summary>
        /// Builds the contract register and disposes the business object after a normal return.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Contractregister(DateTime tdStartdate, DateTime tdEnddate, string tcOptiontyp, bool tlOntheflycalculation, bool tlInteroperability)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.Contractregister(tdStartdate, tdEnddate, tcOptiontyp, tlOntheflycalculation, tlInteroperability);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }

        /// <summary>
        /// Returns a list of zips rather than a single one, taking the same inputs as
        /// Contractregister.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public List<clsZipFile> ContractregisterExport(DateTime tdStartdate, DateTime tdEnddate, string tcOptiontyp, bool tlOntheflycalculation, bool tlInteroperability)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            List<clsZipFile> objClsZipFile = objBllContractRegister.ContractregisterExport(tdStartdate, tdEnddate, tcOptiontyp, tlOntheflycalculation, tlInteroperability);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }

        /// <summary>
        /// File-output form of Contractregister. p_OutputType is an out value between OrderBy and
        /// the two calculation flags.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDosContractregister(DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, int OrderBy, out string p_OutputType, bool tlOntheflycalculation, bool tlInteroperability)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.getDosContractregister(tdStartdate, tdEnddate, tnFileType, tncopies, tcfilename, OrderBy, out p_OutputType, tlOntheflycalculation, tlInteroperability);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }
        #endregion

        #region Payments
        /// <summary>
        /// Takes the batch number as a long and returns getCBCode's result, with the DisposeService
        /// cleanup in finally.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCBCode(long tnBatchnumber)
        {
            BLL.BLLPaymentDetails objBll = new BLL.BLLPaymentDetails(AppUserObj);
            try
            {
                return objBll.getCBCode(tnBatchnumber);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBll, this);
            }
        }

        /// <summary>
        /// p_error is an out string set by the business call. Dispose runs only after a normal
        /// return, since it is not in a finally block.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Chequedetails(string tcStartchequeno, string tcEndchequeno, string tcExportcriteria, DateTime tdStartdate, DateTime tdEnddate, string tnStartPhysicalno, string tcCashbankcode, string tcRtgsExportFormat, string tcAcceptedmode, PaymentDetailsSC _PaymentDetailsSC, int tnchqprintforreversal, out string p_error)
        {
            BLL.BLLPaymentDetails objBll = new BLL.BLLPaymentDetails(AppUserObj);
            clsZipFile objData = objBll.Chequedetails(tcStartchequeno, tcEndchequeno, tcExportcriteria, tdStartdate, tdEnddate, tnStartPhysicalno, tcCashbankcode, tcRtgsExportFormat, tcAcceptedmode, _PaymentDetailsSC, tnchqprintforreversal, out p_error);

            objBll.Dispose();
            objBll = null;

            return objData;
        }

        /// <summary>
        /// Returns the export zip plus a list of file paths and a batch result string, both as out
        /// values.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Chequeexport(string lstDetailsFile, string lcOptionName, out List<string> FilePath, out string vBatchResult)
        {
            BLL.BLLPaymentDetails objBll = new BLL.BLLPaymentDetails(AppUserObj);
            try
            {
                return objBll.Chequeexport(lstDetailsFile, lcOptionName, out FilePath, out vBatchResult);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBll, this);
            }
        }

        /// <summary>
        /// Returns the batch data with tcXmlfilename as an out value. SetPaymentBatchReInitilizaion
        /// below takes a file name of the same name and a batch number.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile PaymentBatchReInitilizaion(int tnBatch, out string tcXmlfilename)
        {
            BLL.BLLPaymentDetails objBll = new BLL.BLLPaymentDetails(AppUserObj);
            try
            {
                return objBll.PaymentBatchReInitilizaion(tnBatch, out tcXmlfilename);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBll, this);
            }
        }

        /// <summary>
        /// Returns the status string from SetPaymentBatchReInitilizaion for the given XML file and
        /// batch.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetPaymentBatchReInitilizaion(string tcXmlfilename, int tnBatch)
        {
            BLL.BLLPaymentDetails objBll = new BLL.BLLPaymentDetails(AppUserObj);
            try
            {
                return objBll.SetPaymentBatchReInitilizaion(tcXmlfilename, tnBatch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBll, this);
            }
        }

        /// <summary>
        /// Passes a list of file names to createChequeZip and returns the zip it builds.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile createChequeZip(List<string> lstFiles)
        {
            BLL.BLLPaymentDetails objBll = new BLL.BLLPaymentDetails(AppUserObj);
            try
            {
                return objBll.createChequeZip(lstFiles);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBll, this);
            }
        }

        /// <summary>
        /// Forwards the date range, main string and lcOownCode to getChequeDetails, then disposes
        /// after a normal return.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getChequeDetails(DateTime ldStartDate, DateTime ldEndDate, string lcMainString, string lcOownCode)
        {
            BLL.BLLPaymentDetails objData = new BLL.BLLPaymentDetails(AppUserObj);
            clsZipFile objClsData = objData.getChequeDetails(ldStartDate, ldEndDate, lcMainString, lcOownCode);
            objData.Dispose();
            objData = null;
            return objClsData;
        }

        /// <summary>
        /// Returns a list of zips from BLLPaymentDetails.Print, with lcResult as an out string.
        /// p_OutputType here is an input.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public List<clsZipFile> Print(List<PaymentDetailsSC> lst, string tcLayout, bool tnIsPlainCheque, bool tnPrintBankDetails, bool tnPause, string tcBankCode, string p_OutputType, string ctxtFileName, int tnCopies, out string lcResult)
        {
            BLL.BLLPaymentDetails objBll = new BLL.BLLPaymentDetails(AppUserObj);
            try
            {
                return objBll.Print(lst, tcLayout, tnIsPlainCheque, tnPrintBankDetails, tnPause, tcBankCode, p_OutputType, ctxtFileName, tnCopies, out lcResult);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBll, this);
            }
        }
        #endregion
        #region Margin

         /// <summary>
         /// Forwards a date range to BLLShareRegPhy.getPhysicalregister without disposal.
         /// </summary>
         [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPhysicalregister(DateTime tdStartDate, DateTime tdEndDate)
        {

            return new BLL.BLLShareRegPhy(AppUserObj).getPhysicalregister(tdStartDate, tdEndDate);

        }
        /// <summary>
        /// tcExchangeoperation is optional, with an empty-string default, and is forwarded last to
        /// getMargindetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMargindetails(DateTime tdStartdate, DateTime tdEnddate, string OptionTyp, int tnAllclients, DateTime dtdateofsettle, string tcExchangeoperation = "")
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getMargindetails(tdStartdate, tdEnddate, OptionTyp, tnAllclients, dtdateofsettle, tcExchangeoperation);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        /// <summary>
        /// File-output form of getMargindetails, returning p_OutputType.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDosMargin(DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getDosMargin(tdStartdate, tdEnddate, tnFileType, tncopies, tcfilename, OptionType, out p_OutputType);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        #endregion


        /// <summary>
        /// Calls geFundSecurtiClient and passes IsRaiseException through unchanged as the last
        /// argument.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getFundReleaseClient(DateTime tdTrandate, DateTime tdVoucherDate, int tnBatchnumber, string tcClientcode, DateTime tdEndDate, bool IsRaiseException)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.geFundSecurtiClient(tdTrandate, tdVoucherDate, tnBatchnumber, tcClientcode, tdEndDate, IsRaiseException);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }


        /// <summary>
        /// Forwards a transaction date and client code to getImageSEBI.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getImageSEBI(DateTime tdTrandate, string ClientCode)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getImageSEBI(tdTrandate,ClientCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        #region "PDF"

        /// <summary>
        /// Passes a list of ModSebiFlushClient to getBouncedRecordsPDF.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBouncedRecordsPDF(List<ModSebiFlushClient> listsebi)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getBouncedRecordsPDF(listsebi);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        #endregion


        #region "SMSreports"
        /// <summary>
        /// Forwards CalledFrom to bllSMSDetailReport.getBranchCode.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBranchCode(string CalledFrom)
        {
            return new BLL.bllSMSDetailReport(AppUserObj).getBranchCode(CalledFrom);
        }

        /// <summary>
        /// Calls bllSMSDetailReport.getclientlist; the operation name carries an extra suffix.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getclientlistMainReport(int tnAngleselection, string tcMainstring)
        {
          return new BLL.bllSMSDetailReport(AppUserObj).getclientlist(tnAngleselection, tcMainstring);
        }

        /// <summary>
        /// Passes one parameter object to getSMSDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSMSDetails(modSMSDetailReportparam vmodSMSDetailReportparam)
        {
            return new BLL.bllSMSDetailReport(AppUserObj).getSMSDetails(vmodSMSDetailReportparam);
        }

        /// <summary>
        /// File-output form of getSMSDetails, returning p_OutputType.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DosSMSDetails(modSMSDetailReportparam vmodSMSDetailReportparam, out string p_OutputType)
        {
            return new BLL.bllSMSDetailReport(AppUserObj).DosSMSDetails(vmodSMSDetailReportparam, out p_OutputType);
        }
        #endregion

        #region "ZonalCompair"
        /// <summary>
        /// Forwards tcoption to bllContractRegister.getZonalCompairDetail and disposes after a
        /// normal return.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getZonalCompairDetail(string tcoption)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.getZonalCompairDetail(tcoption);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }
        #endregion

        #region "Compare Brokerage"
        
        /// <summary>
        /// Takes two date ranges, a current one and a previous one from tdPrevstartdate to
        /// tdPrevenddate, with the settlement and firm filters, and forwards them in order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getbrokdatecompare(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPrevstartdate, DateTime tdPrevenddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcSaudatype, string tcMethodofdisplay, int tnDeductSubbrokerage, int tnPreviousyear, string tcFirmFilter)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.getbrokdatecompare(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tdPrevstartdate, tdPrevenddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcSaudatype, tcMethodofdisplay, tnDeductSubbrokerage, tnPreviousyear, tcFirmFilter);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }

        /// <summary>
        /// File-output form of getbrokdatecompare. It adds file type, copies, file name and
        /// OrderBy, and returns p_OutputType.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getdosbrokdatecompare(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPrevstartdate, DateTime tdPrevenddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcSaudatype, string tcMethodofdisplay, int tnDeductSubbrokerage, int tnPreviousyear, string tcFirmFilter, int tnFileType, int tncopies, string tcfilename, int OrderBy, out string p_OutputType)

        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.getdosbrokdatecompare(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tdPrevstartdate, tdPrevenddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcSaudatype, tcMethodofdisplay, tnDeductSubbrokerage, tnPreviousyear, tcFirmFilter, tnFileType, tncopies, tcfilename, OrderBy, out p_OutputType);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }

        #endregion
        #region "NBFCControl"
        /// <summary>
        /// Forwards the balance and stock clearance flags, the firm filters and four dates to
        /// bllContractRegister.Nbfcctrl.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Nbfcctrl(int tnClearbalance, int tnClearstocks, string tcFirmFilter, string tcPoaFirmnumber, DateTime tdPoadate, DateTime tdFinancedate, DateTime tdMarketdate, int tnTransfermodeclearance)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.Nbfcctrl(tnClearbalance, tnClearstocks, tcFirmFilter, tcPoaFirmnumber, tdPoadate, tdFinancedate, tdMarketdate, tnTransfermodeclearance);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }
        /// <summary>
        /// File-output form of Nbfcctrl. tnTransfermodeclearance moves to the end, after the out
        /// p_OutputType.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile DosNbfcctrl(int tnClearbalance, int tnClearstocks, string tcFirmFilter, string tcPoaFirmnumber, DateTime tdPoadate, DateTime tdFinancedate, DateTime tdMarketdate, int tnFileType, int tncopies, string tcfilename, int OrderBy, out string p_OutputType, int tnTransfermodeclearance)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.DosNbfcctrl(tnClearbalance, tnClearstocks, tcFirmFilter, tcPoaFirmnumber, tdPoadate, tdFinancedate, tdMarketdate, tnFileType, tncopies, tcfilename, OrderBy, out p_OutputType, tnTransfermodeclearance);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }
        #endregion

        #region "IVR Master"
        /// <summary>
        /// Returns three things: the zip, tcOutputFile, and a second zip named vFileDetail.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetIvrMasterDetails(string tcCommodityFirmFilter, out string tcOutputFile, out clsZipFile vFileDetail)
        {
            return new BLL.bllIVRMaster(AppUserObj).GetIvrMasterDetails(tcCommodityFirmFilter, out tcOutputFile, out vFileDetail);
        }
        #endregion
        #region "Demat reversal"
        /// <summary>
        /// Forwards the internal and demat filters, internal code and three dates to
        /// bllContractRegister.Dematreversal.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Dematreversal(string tcInternalfilter, string tcDematsettlementfilter, string tcInternalcode, DateTime tdSettleTrDate, DateTime tdDematTrDate, DateTime tdPurcTrDate)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.Dematreversal(tcInternalfilter, tcDematsettlementfilter, tcInternalcode, tdSettleTrDate, tdDematTrDate, tdPurcTrDate);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }
        /// <summary>
        /// Returns a string, held in a local named objClsZipFile. tnRevSettlement is a string
        /// despite its prefix.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveDematreversal(string tcXmlFilename, DateTime tdTransactiondate, string tcInternalcode, string tcRevExchange, string tcReverseBooktype, string tnRevSettlement)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            string objClsZipFile = objBllContractRegister.SaveDematreversal(tcXmlFilename, tdTransactiondate, tcInternalcode, tcRevExchange, tcReverseBooktype, tnRevSettlement);
            return objClsZipFile;
        }
        #endregion
        #region "Provisional auction deliveries"
        /// <summary>
        /// Forwards the mark-up percentage as a double, along with the settlement and option
        /// arguments, to Provisionalauctiondr.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Provisionalauctiondr(int tnDratleastavg, string tcInternalsettlementfilter, string tcCashsettlementfilter, double tnMarkuppercentage, DateTime tdTransactiondate, int tnApplystdrate, int tnInternalshortage, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcOption, string tcSecondbooktypecode, int tnNextsettlement)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.Provisionalauctiondr(tnDratleastavg, tcInternalsettlementfilter, tcCashsettlementfilter, tnMarkuppercentage, tdTransactiondate, tnApplystdrate, tnInternalshortage, tcExchangecode, tcBooktypecode, tnSettlement, tcOption, tcSecondbooktypecode, tnNextsettlement);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }
        /// <summary>
        /// Returns the string status from SaveProvauctiondr and disposes after a normal return.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveProvauctiondr(string tcXmlFilename, string tcReversalbooktype, int tnRevStockexchange, DateTime tdReversalDate, string tcOption)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            string objClsZipFile = objBllContractRegister.SaveProvauctiondr(tcXmlFilename, tcReversalbooktype, tnRevStockexchange, tdReversalDate, tcOption);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }

        #endregion
        #region
        /// <summary>
        /// Parameterless call to bllDigitallySignedReports.getreportdetails.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getreportdetails()
        {
            return new BLL.bllDigitallySignedReports(AppUserObj).getreportdetails();
        }

        /// <summary>
        /// Returns the string produced by getUserProfDownldLoctn.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getUserProfDownldLoctn()
        {
            return new BLL.bllDigitallySignedReports(AppUserObj).getUserProfDownldLoctn();
           
        }
        /// <summary>
        /// Returns the int produced by CheckCommodityFirm.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public int CheckCommodityFirm()
        {
            return new BLL.bllDigitallySignedReports(AppUserObj).CheckCommodityFirm();

        }
        /// <summary>
        /// Passes a list of PDFStatus and a report location to CombineDatFilesServ.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile CombineDatFilesServ(List<PDFStatus> pdfStatuslist, string RptLocation)
        {
            return new BLL.bllDigitallySignedReports(AppUserObj).CombineDatFilesServ(pdfStatuslist, RptLocation);
        }
        #endregion
        #region "If firm is BSE custodian Upload BSE pledged positions"
        /// <summary>
        /// tcTransDate travels as a string, not a DateTime, and is forwarded with three file names
        /// to GetOpenPositionLimit.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string OpenPositionLimit(string tcOptionName, string tcTransDate, string tcExchange, string tcFilename, string tcFileName1, string tcFileName2)
        {
            return new BLL.bllImportMarginStatement(AppUserObj).GetOpenPositionLimit(tcOptionName, tcTransDate, tcExchange, tcFilename, tcFileName1, tcFileName2);
        }
        #endregion

        #region Archived
        /// <summary>
        /// Calls bllImportMarginStatement.getExchangeDetails with Option. This is distinct from
        /// GetExchangeDetails further down.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetExchange(string Option)
        {
            return new BLL.bllImportMarginStatement(AppUserObj).getExchangeDetails(Option);
        }

        /// <summary>
        /// Calls GetMCXContract with the exchange, book type, settlement and scrip master file.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetMCXContractSc(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcScripmasterfile)
        {
            return new BLL.bllImportMarginStatement(AppUserObj).GetMCXContract(tcExchangecode, tcBooktypecode, tnSettlement, tcScripmasterfile);
        }
        #endregion
        #region "POA Transfer"
        /// <summary>
        /// Forwards the settlement identifiers, demat filter, date, depository and option to
        /// PoaTransfer.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile PoaTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDematsettlementfilter, DateTime tdTransactiondate, string tcDepository, string tcOption)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.PoaTransfer(tcExchangecode, tcBooktypecode, tnSettlement, tcDematsettlementfilter, tdTransactiondate, tcDepository, tcOption);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        /// <summary>
        /// Returns the status string from PoaTransferadd for the instruction XML file.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string PoaTransferadd(string tcInstructionxmlfile, string tcOption)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.PoaTransferadd(tcInstructionxmlfile, tcOption);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        #endregion
        /// <summary>
        /// Passes a file name and option to InsertDebarredEntiry.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile InsertDebarredEntiry(string tcFilename, string tcOptionName)
        {
            return new BLL.bllImportMarginStatement(AppUserObj).InsertDebarredEntiry(tcFilename, tcOptionName);
        }
        /// <summary>
        /// Returns a status string, with loClsZip as an out zip from getImportPinDtls.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string getImportPinDtls(string tcFilename, string tcOptionName, string lcmainfilename, out clsZipFile loClsZip)
        {
            return new BLL.bllImportMarginStatement(AppUserObj).getImportPinDtls(tcFilename, tcOptionName, lcmainfilename,out loClsZip);
        }
        #region "Auto hold settlement instruction"
        /// <summary>
        /// Forwards the date range, execution date, depository and three flags to
        /// Autoholdsettlementinstruction.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Autoholdsettlementinstruction(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreArstatus, DateTime tdExecutiondate, string tcDepository, int tnAcrossExchange, int tnIgnoreauction)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.Autoholdsettlementinstruction(tnDatasessionid, tdStartdate, tdEnddate, tnIgnoreArstatus, tdExecutiondate, tcDepository, tnAcrossExchange, tnIgnoreauction);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }

        /// <summary>
        /// Same inputs as Autoholdsettlementinstruction, without tnIgnoreauction, forwarded to
        /// getInterSettleDelivery.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getInterSettleDelivery(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreArstatus, DateTime tdExecutiondate, string tcDepository, int tnAcrossExchange)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.getInterSettleDelivery(tnDatasessionid, tdStartdate, tdEnddate, tnIgnoreArstatus, tdExecutiondate, tcDepository, tnAcrossExchange);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }

        /// <summary>
        /// Returns the status string from SaveAutoholdtransfer, with the hold-to-beneficiary flag
        /// passed through.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveAutoholdtransfer(string tcXmlFilename, DateTime tdTransactiondate, bool tbtransferholdtoBen, DateTime tdExecutiondate)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.SaveAutoholdtransfer(tcXmlFilename, tdTransactiondate, tbtransferholdtoBen, tdExecutiondate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }

        }
        #endregion
        #region "Inter settlement"
        /// <summary>
        /// Forwards the cash, physical and demat settlement filters, the execution date and four
        /// pay-in and transfer flags to Intersettlementinstruction.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Intersettlementinstruction(string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, DateTime tdExecutiondate, string tcDematLesssettlementfilter, int tnCdslGrossPayin, int tnNsdlGrosspayin, int tnBenTransfer, int tnPoaTransfer)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.Intersettlementinstruction(tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tdExecutiondate, tcDematLesssettlementfilter, tnCdslGrossPayin, tnNsdlGrosspayin, tnBenTransfer, tnPoaTransfer);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        #endregion

        #region USA trade confirmation
        /// <summary>
        /// Forwards the settlement, date, trade file, book type and exchange operation to
        /// FoTradeconfirmation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile FoTradeconfirmation(string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcTradefile, string tcBooktype, string tcExchangeOperation)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.FoTradeconfirmation(tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcTradefile, tcBooktype, tcExchangeOperation);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        #endregion

        #region Hair Cut Upload
        /// <summary>
        /// Calls bllImportHairCut.GetImportInactScrip with a file name and exchange.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ImportInactScrip(string tcFilename, string tcExch)
        {
            return new BLL.bllImportHairCut(AppUserObj).GetImportInactScrip(tcFilename, tcExch);
        }
        #endregion


        #region"Budget Upload"
        /// <summary>
        /// Passes a ModTurnoverSC to bllJournalRegister.getBudgetDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBudgetDetails(ModTurnoverSC Param)
        {
            return new BLL.bllJournalRegister(AppUserObj).getBudgetDetails(Param);
        }

        /// <summary>
        /// Returns the status string from SaveBudget. inapplybudget and icstartmonth are forwarded
        /// unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]

        public string SaveBudget(string tcFilename, int inapplybudget, string icstartmonth)
        {
            return new BLL.bllJournalRegister(AppUserObj).SaveBudget(tcFilename, inapplybudget, icstartmonth);
        }
        #endregion


        /// <summary>
        /// Passes a ModBreakupParamSC to SaveAutointersettleinst, disposing through DisposeService
        /// in finally.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]

        public string SaveAutointersettleinst(ModBreakupParamSC _Param)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.SaveAutointersettleinst(_Param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }

        #region "Mutual Fund Notional Register"
        /// <summary>
        /// Uses bllPaymentDetail, a different class from the BLLPaymentDetails used by the payment
        /// operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMutFundNotRegister()
        {
            return new BLL.bllPaymentDetail(AppUserObj).getMutFundNotRegister();
        }
        #endregion

        #region PTST UPLOAD
        /// <summary>
        /// Forwards a file name, date and list of GetMarRiskMonitor to ImportPTSTInfo.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ImportPTSTInfo(string tcFilename, DateTime tdTransactionDate, List<GetMarRiskMonitor> lstMarginOption)
        {
            return new BLL.bllImportMarginStatement(AppUserObj).ImportPTSTInfo(tcFilename, tdTransactionDate, lstMarginOption);
        }
        #endregion


        /// <summary>
        /// Forwards four dates, the option, the error and add-method flags, the selection and
        /// tdVardate to Subscriptionchargesstatus.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Subscriptionchargesstatus(DateTime tdTransactiondate, DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, string tcOptiontyp, int tnOnlyError, int tnAddmethod, string tcSelection, DateTime tdVardate)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.Subscriptionchargesstatus(tdTransactiondate, tdStartdate, tdEnddate, tdMarketdate, tcOptiontyp, tnOnlyError, tnAddmethod, tcSelection, tdVardate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }


        #region Exceptional Compliance
        /// <summary>
        /// Passes a ModBreakupParamSC to SaveSebiExcep and returns a zip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile SaveSebiExcep(ModBreakupParamSC _Param)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.SaveSebiExcep(_Param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }

        /// <summary>
        /// Forwards the date range, four GST charge codes, exchange and book type to
        /// getPrintingChargesdet.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getprintingchrgdet(DateTime tdStartdate, DateTime tdEnddate, string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode, string tcUgstchargecode, string tcExchangecode, string tcBooktypecode
            )
        {
            return new BLL.bllPrintingcharges(AppUserObj).getPrintingChargesdet(tdStartdate, tdEnddate, tcCgstchargecode, tcSgstchargecode, tcIgstchargecode, tcUgstchargecode, tcExchangecode, tcBooktypecode
                );
        }

        /// <summary>
        /// Calls bllPrintingcharges.updateprintingchrg with the XML file, JV series and narrations,
        /// date, exchange, book type and the four GST codes.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile updateprintingchqdet(string tcxmlfilename, string tcJvseriescode, string tcDebitac, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, string tcExchcode, string tcBooktype, string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode, string tcUgstchargecode)
        {
            return new BLL.bllPrintingcharges(AppUserObj).updateprintingchrg(tcxmlfilename, tcJvseriescode, tcDebitac, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tdJvdate, tcExchcode, tcBooktype, tcCgstchargecode, tcSgstchargecode, tcIgstchargecode, tcUgstchargecode);
        }
        #endregion

        #region PrintingCharges
        /// <summary>
        /// Returns the master zip, with LastChqNo as an out int, from
        /// bllImportMarginStatement.getPrintingChargesMaster.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPrintingChargesMaster(string Option, out int LastChqNo)
        {
            return new BLL.bllImportMarginStatement(AppUserObj).getPrintingChargesMaster(Option, out LastChqNo);
        }

        /// <summary>
        /// Returns the status string after InsertPrintingCharges receives the client, report, print
        /// date and copy count.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string InsertPrintingCharges(string tcClientCode, string tcReportCode, DateTime tdDateofPrint, int tnNoofCopies)
        {
            return new BLL.bllImportMarginStatement(AppUserObj).InsertPrintingCharges(tcClientCode, tcReportCode, tdDateofPrint, tnNoofCopies);
        }
        #endregion
        #region "SEBI MTF"
        /// <summary>
        /// Passes one ModContractParam to Sebimtfctrl and disposes after a normal return.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Sebimtfctrl(ModContractParam _param)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.Sebimtfctrl(_param);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }

        /// <summary>
        /// Same pattern as Sebimtfctrl, calling Sebimtfctrlbreakup.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Sebimtfctrlbreakup(ModContractParam _param)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.Sebimtfctrlbreakup(_param);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            // Clears only the local parameter reference; the object the caller passed is not
            // affected.
            _param = null;
            return objClsZipFile;
        }

        /// <summary>
        /// Forwards the XML file, two dates and four method flags to SaveSebiMTFshortfall.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SaveSebiMTFshortfall(string tcXmlfile, DateTime tdTrndate, DateTime tdMarketdate, int tnLeastmethod, int tnNewcircular, int tnGrossPayin, int tnMultiexchange)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.SaveSebiMTFshortfall(tcXmlfile, tdTrndate, tdMarketdate, tnLeastmethod, tnNewcircular, tnGrossPayin, tnMultiexchange);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }

        /// <summary>
        /// Passes a ModContractParam to SEBIMTF_Malphodo and disposes after a normal return.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SEBIMTF_Malphodo(ModContractParam _param)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.SEBIMTF_Malphodo(_param);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }

        /// <summary>
        /// Export counterpart calling SEBIMTF_MalphodoExport with the same parameter object.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SEBIMTF_MalphodoExport(ModContractParam _param)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.SEBIMTF_MalphodoExport(_param);
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }
        /// <summary>
        /// Calls getJvdetaforreversalfin. tcOutputfile is an out value after tnSebimtfproduct, and
        /// the remaining options follow it as inputs.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile jvforReversalfin(string tcXmlfile, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac, int tnSebimtfproduct, out string tcOutputfile, int tnUseMarginaccount, string lcOption, int tnNewcircular, DateTime tdTplus1date, int tnGrossPayin, string tcCashbankcode, int tnCqddno, int tnTransfertomarginaccount, int tnMtfmovementonly)
        {
            BLL.bllContractRegister objBllContractRegister = new BLL.bllContractRegister(AppUserObj);
            clsZipFile objClsZipFile = objBllContractRegister.getJvdetaforreversalfin(tcXmlfile, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, tnSebimtfproduct, out tcOutputfile, tnUseMarginaccount, lcOption, tnNewcircular, tdTplus1date, tnGrossPayin, tcCashbankcode, tnCqddno, tnTransfertomarginaccount, tnMtfmovementonly );
            objBllContractRegister.Dispose();
            objBllContractRegister = null;
            return objClsZipFile;
        }
        #endregion


        /// <summary>
        /// Passes a list of ScReciptImport, the JV fields and an amount to createjvformat.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile createjvformat(List<ScReciptImport> mList2, string tcxmlfilename, string tcFilepath, string tcJvseriescode, string tcDebitac, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, double tnAmmount)
        {
            return new BLL.bllPrintingcharges(AppUserObj).createjvformat(mList2, tcxmlfilename, tcFilepath, tcJvseriescode, tcDebitac, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tdJvdate, tnAmmount);
        }

        #region
        /// <summary>
        /// Returns the zip plus tcOutputfile and a second zip vDatFile, both as out values.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getPoaInstructions(string tcXmlfile, string tcFilepath, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac, out string tcOutputfile, out clsZipFile vDatFile)
        {
            return new BLL.bllPrintingcharges(AppUserObj).getPoaInstructions(tcXmlfile, tcFilepath, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcDebitac, out tcOutputfile, out vDatFile);
        }
        /// <summary>
        /// Parameterless call to bllPrintingcharges.GetExchangeDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetExchangeDetails()
        {
            return new BLL.bllPrintingcharges(AppUserObj).GetExchangeDetails();
        }
        #endregion





        #region Reconcilation
        /// <summary>
        /// Passes a ModNetPosParam to cashplusfonetoutstandingposition, disposing through
        /// DisposeService in finally.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile cashplusfonetoutstandingposition(ModNetPosParam _param)
        {
            BLL.bllTransactionBook objBllTransaction = new BLL.bllTransactionBook(AppUserObj);
            try
            {
                return objBllTransaction.cashplusfonetoutstandingposition(_param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllTransaction, this);
            }
        }
        #endregion

        #region "Sub Finance"
        /// <summary>
        /// Uses bllFinanceScreen with the DisposeService cleanup. p_OutputType and p_SEBINo are out
        /// values in the middle of the list, followed by further inputs.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSubFinClientlisttable(DateTime tdStartDate, DateTime tdEndDate, string tcClientCode, string tcClientcodefilter, List<getSubFinClientlisttable> lstCliImp, string PreFinancialYear, string tcProductfilter, int tnVirtualLedger, out string p_OutputType, out string p_SEBINo, int tnPrintonlybounced, int tnPrintonlyFailures, DateTime tdTransactiondate, int tnIgnoreeconfirm, string lcDownloadDir, int tnEPN80, int tnIncludemarginacc, int tnIncludeinstitution, int tnIncludereverseepi, int tnImportedfile, string tcImportedfile)
        {
            BLL.bllFinanceScreen objBllFinanceScreen = new BLL.bllFinanceScreen(AppUserObj);
            try
            {
                return objBllFinanceScreen.getSubFinClientlisttable(tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, lstCliImp, PreFinancialYear, tcProductfilter, tnVirtualLedger, out p_OutputType, out p_SEBINo, tnPrintonlybounced, tnPrintonlyFailures, tdTransactiondate, tnIgnoreeconfirm, lcDownloadDir, tnEPN80, tnIncludemarginacc, tnIncludeinstitution, tnIncludereverseepi, tnImportedfile, tcImportedfile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(objBllFinanceScreen, this);
            }
            
        }
        #endregion
        #region
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ExportExcBankAccBal(DateTime tdTransactiondate, string tcXmlFile, string tccircularid, string tcDocpath, string tcoptiontype, string cscripcode, int tnNewformat, ModBankSumParamSC _ModParam, out clsZipFile vFileDetail)
        {
            // Passed as an ordinary input, not as an out value, after vFileDetail.
            string cAckFileName = string.Empty;
            clsZipFile objClsZipFile = null;
            // Created before the try block so the finally block can dispose it directly, without
            // AppUser.DisposeService.
            BLL.bllBankRecoSummary objbllBankRecoSummary = new BLL.bllBankRecoSummary(AppUserObj);
            try
            {
                // vFileDetail is filled by the business call and returned to the client with the
                // zip.
                objClsZipFile = objbllBankRecoSummary.ExportExcBankAccBal(tdTransactiondate, tcXmlFile, tccircularid, tcDocpath, tcoptiontype, cscripcode, tnNewformat, _ModParam, out vFileDetail, cAckFileName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure. The request's user is left in place, unlike in
                // getFinancialsummary.
                objbllBankRecoSummary.Dispose();
                objbllBankRecoSummary = null;
            }
            return objClsZipFile;

        }
        #endregion

        /// <summary>
        /// Returns the string from BLLDelChk.SaveActiveflag for the given file.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveActiveflag(string lcFileName)
        {
            BLL.BLLDelChk objBllDelChk = new BLL.BLLDelChk(AppUserObj);
            return objBllDelChk.SaveActiveflag(lcFileName);
        }
        /// <summary>
        /// Returns the list of strings that GetRolesDetails builds from the add, edit and delete
        /// role names.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public List<string> GetRolesDetails(string AddRole, string EditRole, string DeleteRole)
        {

            return new BLL.bllLDClassLibrary(AppUserObj).GetRolesDetails(AddRole, EditRole, DeleteRole);
        }

        /// <summary>
        /// Uses a business class from the BLL.SystemSupport.ExportData namespace and disposes it in
        /// finally.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getIFSCI(string tcSelectionCriteria, bool tlOpeningDate, bool tlModifiedDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            // Stays null until the call returns, so the return below yields exactly getIFSCI's
            // result.
            clsZipFile objclsZipFile = null;
            BLL.SystemSupport.ExportData.bllIFSCI objbllIFSCI = new BLL.SystemSupport.ExportData.bllIFSCI(AppUserObj);
            try
            {
                // Forwards the selection criteria, the opening-date and modified-date flags and
                // the date range unchanged.
                objclsZipFile = objbllIFSCI.getIFSCI(tcSelectionCriteria, tlOpeningDate, tlModifiedDate, tdStartdate, tdEnddate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs whether getIFSCI returned or threw, disposing the business object before
                // any exception continues to WCF.
                objbllIFSCI.Dispose();
                objbllIFSCI = null;
            }
            return objclsZipFile;
        }


    }

}
