/*
 * Exposes two report operations over WCF, each returning a Model.clsZipFile built by a
 * business-layer class. The service is PerCall, so every request gets a fresh instance whose
 * constructor loads the current user. Each operation then creates its BLL object with that user
 * and makes a single call. No state is carried from one request to the next.
 */
using System;
using System.Collections.Generic;

namespace FenraTo.Web.Services
{
    [SilverlightFaultBehavior]
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    [System.ServiceModel.ServiceContract(Namespace = "")]
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.PerCall)]
    public class ServiceTest
    {

        #region PlaceHolder

        /// <summary>
        /// Set in the constructor and passed to each BLL object; it stays null only if
        /// AppUser.GetUserObj returns null.
        /// </summary>
        private Model.modUser myUser = null;

        #endregion PlaceHolder

        #region Constructors

        /// <summary>
        /// Loads the user before any operation runs, since both operations construct their BLL
        /// object from myUser.
        /// </summary>
        public ServiceTest() {
            myUser = AppUser.GetUserObj();

        }

        #endregion Constructors

   
        #region Methods
        /// <summary>
        /// Passes all thirty-one arguments, ending with the settlement list lo, to
        /// bllInstitutionalsumm.getInstitutionalsumm in the same order. Any change to that method's
        /// parameter list must be mirrored in this operation contract.
        /// </summary>
        [System.ServiceModel.FaultContract(typeof(String))]
        [System.ServiceModel.OperationContract]
        public Model.clsZipFile GetInstitutionalsummary(string tcExchangecode, string tcBooktype, int tnSettlement, string tcClientfilter, System.DateTime tdTransactiondate, int tnPrintbouncecontract, int tnOnlyfailures, bool tlContbillcombile, string tcExchoperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, int tnstartcontractno, int tnendcontractno, int tnIgnoresubbrok, int tnIgnoreeconfirmation, int tnIgnorefamily, string tcSaudatype, string tcOptionname, int tnTurnoverautorein, int tnRunTurnbrokonrefresh, string tcBooktypecode, int tnManualoverride, int tnTerminalbrkup, int tnCtclTerminalbreakup, string tcStarttime, string tcEndtime, int tnOrignalMktaverage, string tcSettlementfilter, int tnClearingmethod, System.Collections.Generic.List<Model.getSettlementMaster> lo)
        {
            return new BLL.bllInstitutionalsumm(myUser).getInstitutionalsumm(tcExchangecode, tcBooktype, tnSettlement, tcClientfilter, tdTransactiondate, tnPrintbouncecontract, tnOnlyfailures, tlContbillcombile, tcExchoperation, tcScripfilter, tnSortorder, tnEntirecontract, tnstartcontractno, tnendcontractno, tnIgnoresubbrok, tnIgnoreeconfirmation, tnIgnorefamily, tcSaudatype, tcOptionname, tnTurnoverautorein, tnRunTurnbrokonrefresh, tcBooktypecode, tnManualoverride, tnTerminalbrkup, tnCtclTerminalbreakup, tcStarttime, tcEndtime, tnOrignalMktaverage, tcSettlementfilter, tnClearingmethod, lo);

        }
        /// <summary>
        /// Takes twenty-eight parameters, while the BLL method below receives twenty-nine
        /// arguments, so two positions do not map one to one.
        /// </summary>
        [System.ServiceModel.FaultContract(typeof(String))]
        [System.ServiceModel.OperationContract]
        public Model.clsZipFile getFinancialsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring,int tnIgnorestartdate, int tnIgnoreExchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode, string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter, string gcCompanyName, string lcReportSelect, string lcBalCheck, string OptType, int tnClubotheraccounts, int tnClubmarginaccounts, string PreFinancialYear, int tnIgnoreSubBroker, int tnIncludeMarginaccount)
        {
            // The caller's gcCompanyName is not forwarded: an empty string is sent in its slot. A
            // literal 0 is also inserted between tnIgnoreSubBroker and tnIncludeMarginaccount. For
            // example, a caller's tnIncludeMarginaccount of 1 arrives as the BLL method's last
            // argument, after that 0.
            return new BLL.BLLTrialBalance(myUser).getFinancialsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnorestartdate, tnIgnoreExchange, tcExchangecode, tnEntirebranch, tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionFilter, "", lcReportSelect, lcBalCheck, OptType, tnClubotheraccounts, tnClubmarginaccounts, PreFinancialYear, tnIgnoreSubBroker, 0, tnIncludeMarginaccount);
        }
        #endregion

    }
}
