/*
 * Exposes client-master, commodity-rate, brokerage, dealer, branch, account and company
 * maintenance operations as WCF service calls on MasterService. Each operation builds a fresh
 * business-layer object from currentUser, forwards its arguments unchanged and returns that
 * object's result. Nothing is shared between calls except currentUser, so the operations can be
 * called in any order. Out and ref parameters are filled by the business layer, and WCF carries
 * them back in the reply message. Grid-style data comes back as clsZipFile, while save and check
 * operations return a string message.
 */
using System;
using System.Collections.Generic;
using Model;
using BLL;
using System.ServiceModel;

namespace FenraTo.Web.Services {
    public partial class MasterService {
        /// <summary>
        /// Builds the direct client master output through bllDirectClientMaster. The two selection
        /// ranges, UDSstr and the four int switches are passed through in their declared order
        /// without being checked here. p_OutputType is an out parameter, so the business method
        /// must assign it, and WCF returns it beside the clsZipFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDosDirectClientMaster(string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int tncopies, int tnFileType, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, string tcFirmname, out string p_OutputType) {
            // A new business object is created per call and is not disposed or stored, so no state
            // from one request reaches the next.
            var loBLLDirectClientMaster = new BLL.bllDirectClientMaster(currentUser);
            return loBLLDirectClientMaster.GetDosDirectClientMaster(tcfilename, ctxtAlphaSelFrom, ctxtAlphaSelTo, ctxtCompNamFrom, ctxtCompNamTo, UDSstr, tncopies, tnFileType, redAlpha, redRange, redUds, chkEntAcc, chkAlphaSel, tcFirmname, out p_OutputType);
        }

        #region Client Master
        /// <summary>
        /// Asks bllClientInformation whether vDuplicateValue already exists for the kind named by
        /// vCheckFor, and returns its message string unchanged. This method and the next two
        /// release the business object explicitly, unlike the rest of this class.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string CheckDuplicateValue(string vDuplicateValue, string vCheckFor) {
            BLL.bllClientInformation loBLLClientInformation = new BLL.bllClientInformation(currentUser);
            var lcMessage = loBLLClientInformation.CheckDuplicateValue(vDuplicateValue, vCheckFor);
            ((BLL.BllDisposable)loBLLClientInformation).Dispose();
            loBLLClientInformation = null;
            return lcMessage;
        }

        /// <summary>
        /// Passes the client code and PAN to bllClientInformation.VerifyPANNo and returns its
        /// message. It follows the same create, call, dispose and return order as
        /// CheckDuplicateValue.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string VerifyPANNo(string vClientCode, string vPanNo) {
            BLL.bllClientInformation loBLLClientInformation = new BLL.bllClientInformation(currentUser);
            var lcMessage = loBLLClientInformation.VerifyPANNo(vClientCode, vPanNo);
            ((BLL.BllDisposable)loBLLClientInformation).Dispose();
            loBLLClientInformation = null;
            return lcMessage;
        }

        /// <summary>
        /// Takes no input and returns whatever message IgnorePanVerification produces for the
        /// current user. The business object is disposed before that message is returned.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string IgnorePanVerification() {
            BLL.bllClientInformation loBLLClientInformation = new BLL.bllClientInformation(currentUser);
            var lcMessage = loBLLClientInformation.IgnorePanVerification();
            ((BLL.BllDisposable)loBLLClientInformation).Dispose();
            loBLLClientInformation = null;
            return lcMessage;
        }
        #endregion

        #region Commodity TurnOver Section
        /// <summary>
        /// Returns a page of commodity turnover records. vRecordnumber is nullable and reaches the
        /// business layer as given, including null. vCount and RoleButton are out values set by
        /// bllCommodityTurnOver, so a caller reads the record count and the role button list from
        /// the reply.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCommodityTurnOverView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton) {
            var loBLLCommTO = new BLL.bllCommodityTurnOver(currentUser);
            return loBLLCommTO.GetCommodityTurnOverView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, tcOptionType, out RoleButton);
        }

        /// <summary>
        /// Searches commodity turnover using a main string and a substring. p_Error is a ref
        /// parameter, so WCF sends the caller's value in the request and returns the value the
        /// business layer leaves in it.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCommodityTurnOverBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error) {
            var loBLLCommTO = new BLL.bllCommodityTurnOver(currentUser);
            return loBLLCommTO.GetCommodityTurnOverBrowse(tcMainstring, tcSubstring, tcOptionType, ref p_Error);
        }

        /// <summary>
        /// Fetches the supporting detail data for commodity turnover in one parameterless call. Its
        /// clsZipFile result comes straight from bllCommodityTurnOver.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCommodityTurnOverExtraDetail() {
            var loBLLCommTO = new BLL.bllCommodityTurnOver(currentUser);
            return loBLLCommTO.GetCommodityTurnOverExtraDetail();
        }

        /// <summary>
        /// Saves a CommodityTurnOverParam. What happens depends on UserAction, which the business
        /// layer interprets, and the returned string is its message.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetCommodityTurnOverUpdate(CommodityTurnOverParam vCommodityTurnOverParam, string UserAction) {
            var loBLLCommTO = new BLL.bllCommodityTurnOver(currentUser);
            return loBLLCommTO.GetCommodityTurnOverUpdate(vCommodityTurnOverParam, UserAction);
        }
        #endregion

        #region Commodity Specific Rates Section
        /// <summary>
        /// Commodity specific rates view. The parameters match the turnover view except that there
        /// is no option type, and vCount and RoleButton again come back as out values.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCommoditySpecificView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, out string[] RoleButton) {
            var loBLLCommSpecific = new BLL.bllCommoditySpecific(currentUser);
            return loBLLCommSpecific.GetCommoditySpecificView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, out RoleButton);
        }

        /// <summary>
        /// Searches commodity specific rates, with the same main string, substring, option type and
        /// ref p_Error pattern as the turnover browse.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCommoditySpecificBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error) {
            var loBLLCommSpecific = new BLL.bllCommoditySpecific(currentUser);
            return loBLLCommSpecific.GetCommoditySpecificBrowse(tcMainstring, tcSubstring, tcOptionType, ref p_Error);
        }

        /// <summary>
        /// Returns extra detail for the commodity specific screen from bllCommoditySpecific, with
        /// no input.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCommoditySpecificExtraDetail() {
            var loBLLCommSpecific = new BLL.bllCommoditySpecific(currentUser);
            return loBLLCommSpecific.GetCommoditySpecificExtraDetail();
        }

        /// <summary>
        /// Passes a CommoditySpecificParam and UserAction to the business layer and returns its
        /// result string unchanged.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetCommoditySpecificUpdate(CommoditySpecificParam vCommoditySpecificParam, string UserAction) {
            var loBLLCommSpecific = new BLL.bllCommoditySpecific(currentUser);
            return loBLLCommSpecific.GetCommoditySpecificUpdate(vCommoditySpecificParam, UserAction);
        }
        #endregion

        #region Recheck Constraint
        /// <summary>
        /// Under the Recheck Constraint region this call uses balLiquidation, forwarding a start
        /// date, a letter name and a user state. tdStartDate is a non-nullable DateTime, so a
        /// caller always sends a concrete date.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetLiqLetterExtraDetails(DateTime tdStartDate, string tcLetterName, string tcUserState) {
            var loBLLOpeningConstraints = new BLL.balLiquidation(currentUser);
            return loBLLOpeningConstraints.GetLiqLetterExtraDetails(tdStartDate, tcLetterName, tcUserState);
        }
        #endregion

        #region Client Code Change
        /// <summary>
        /// Loads the constraint data used for client code change. The call is parameterless, so the
        /// result depends only on currentUser and the business layer.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCodeChangeConstraints() {
            var loBLLCodeChange = new BLL.bllCodeChange(currentUser);
            return loBLLCodeChange.GetCodeChangeConstraints();
        }

        /// <summary>
        /// Applies a ModClientCodeChange. OptionName is forwarded as given, and the business
        /// layer's message string is returned.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetCodeChangeUpdate(ModClientCodeChange vCodeChangeParam, string OptionName) {
            var loBLLCodeChange = new BLL.bllCodeChange(currentUser);
            return loBLLCodeChange.GetCodeChangeUpdate(vCodeChangeParam, OptionName);

        }
        #endregion

        #region ScripCharges Exception Section
        /// <summary>
        /// Returns scrip charges exception records filtered by exchange code, scrip code and start
        /// date, with paging inputs like the other views. Only vCount is an out value here, and
        /// there is no role button output.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetScripChgsException(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcExchCode, string lcScripCode, DateTime ldStart_date, string tcOptionType, string tcOption) {
            var loBLLScripChargesException = new BLL.bllScripChargesException(currentUser);
            return loBLLScripChargesException.GetScripChgsException(vRecordnumber, AllRecords, out vCount, SearchRecord, lcExchCode, lcScripCode, ldStart_date, tcOptionType, tcOption);
        }

        /// <summary>
        /// Searches scrip charges exceptions. tcOption is forwarded with the two search strings,
        /// and unlike the browse calls there is no error parameter.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SearchScripChgsException(string lcSearchstring, string lcSubString, string tcOption) {
            var loBLLScripChargesException = new BLL.bllScripChargesException(currentUser);
            return loBLLScripChargesException.SearchScripChgsException(lcSearchstring, lcSubString, tcOption);
        }

        /// <summary>
        /// Saves a ScripChgsExceptionParam. The local variable named loBLLOpeningConstraints holds
        /// a bllScripChargesException, and UserAction and tcOption go through in that order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetScripChgsExceptionUpdate(ScripChgsExceptionParam vScripChgsExceptionParam, string UserAction, string tcOption) {
            var loBLLOpeningConstraints = new BLL.bllScripChargesException(currentUser);
            return loBLLOpeningConstraints.GetScripChgsExceptionUpdate(vScripChgsExceptionParam, UserAction, tcOption);
        }
        #endregion

        #region PostingAccountDetail Section
        /// <summary>
        /// Returns posting account records for a charge code and option type, with vCount returned
        /// as an out value.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetPostingAccount(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcChargeCode, string lcOptionType) {
            var loBLLPostingAccountDetails = new BLL.bllPostingAccountDetails(currentUser);
            return loBLLPostingAccountDetails.GetPostingAccount(vRecordnumber, AllRecords, out vCount, SearchRecord, lcChargeCode, lcOptionType);
        }

        /// <summary>
        /// Returns posting account detail for the calling module named in tcCallModule. vCBDetail
        /// is a separate out string that the business layer fills and WCF sends back.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetPostingAccountDetail(string tcCallModule, out string vCBDetail) {
            var loBLLOpeningConstraints = new BLL.bllPostingAccountDetails(currentUser);
            return loBLLOpeningConstraints.GetPostingAccountDetail(tcCallModule, out vCBDetail);
        }

        /// <summary>
        /// Saves a PostingAccountDetailSC according to UserAction and returns the message from
        /// bllPostingAccountDetails.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetPostAccountDtlUpdate(PostingAccountDetailSC vPostingAccountDetailSC, string UserAction) {
            var loBLLOpeningConstraints = new BLL.bllPostingAccountDetails(currentUser);
            return loBLLOpeningConstraints.GetPostAccountDtlUpdate(vPostingAccountDetailSC, UserAction);
        }
        #endregion

        #region Special Brokerage Table
        /// <summary>
        /// Deletes a special brokerage entry identified by exchange, book type, settlement, client,
        /// scrip and product codes. It returns void but is a request-reply operation, so the caller
        /// still waits for it to finish and can receive a fault.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public void SpecialBrokDele(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcClientcode, string tcScripcode, int tnProductcode) {
            var loBLLOpeningConstraints = new BLL.bllSpecialTermsConditionBrokerage(currentUser);
            loBLLOpeningConstraints.SpecialBrokDele(tcExchcode, tcBooktypecode, tnSettlement, tcClientcode, tcScripcode, tnProductcode);
        }

        /// <summary>
        /// Returns other special brokerage details along with the RoleButton array. Both come from
        /// bllSpecialTermsConditionBrokerage.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSpecialBrokOtherDtls(out string[] RoleButton) {
            var loBLLOpeningConstraints = new BLL.bllSpecialTermsConditionBrokerage(currentUser);
            return loBLLOpeningConstraints.getSpecialBrokOtherDtls(out RoleButton);
        }
        #endregion

        #region Special Brokerage Section
        /// <summary>
        /// Returns special terms brokerage details for one client code plus search strings. p_Error
        /// goes through by ref so the business layer can replace it.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetSpecialTermsBrokDetails(string lcClientCode, string tcMainString, string tcSubString, ref string p_Error) {
            var loBLLOpeningConstraints = new BLL.bllSpecialTermsConditionBrokerage(currentUser);
            return loBLLOpeningConstraints.GetSpecialTermsBrokDetails(lcClientCode, tcMainString, tcSubString, ref  p_Error);
        }

        /// <summary>
        /// Saves a list of SpecialTermsConditionBrokParam entries in one call. Alongside the
        /// message string, the business layer hands back a refreshed grid through the out parameter
        /// loGrid.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetSpecialTermCondBrokerageUpdate(List<SpecialTermsConditionBrokParam> vSpecialTermsConditionBrokParam, string UserAction, out clsZipFile loGrid) {
            var loBLLOpeningConstraints = new BLL.bllSpecialTermsConditionBrokerage(currentUser);
            return loBLLOpeningConstraints.GetSpecialTermCondBrokerageUpdate(vSpecialTermsConditionBrokParam, UserAction, out loGrid);
        }
        #endregion

        #region Dealer Master Section
        /// <summary>
        /// Dealer master view. Besides vCount it returns SearchRecNo as an out int, which the
        /// business layer sets from the search it performs.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDealerMasterView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string lcOptionType, out int SearchRecNo) {
            var loBLLOpeningConstraints = new BLL.bllDealerMaster(currentUser);
            return loBLLOpeningConstraints.GetDealerMasterView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, lcOptionType, out SearchRecNo);
        }

        /// <summary>
        /// Returns dealer master detail data and the RoleButton array for the current user.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDealerMasterDetails(out string[] RoleButton) {
            var loBLLOpeningConstraints = new BLL.bllDealerMaster(currentUser);
            return loBLLOpeningConstraints.GetDealerMasterDetails(out RoleButton);
        }

        /// <summary>
        /// Dealer master search. It declares no string fault contract, unlike its neighbours, so a
        /// string fault detail is not part of this operation's published contract.
        /// </summary>
        [OperationContract]
        public clsZipFile SearchDealerMaster(string lcSearchstring, string lcSubString) {
            var loBLLOpeningConstraints = new BLL.bllDealerMaster(currentUser);
            return loBLLOpeningConstraints.SearchDealerMaster(lcSearchstring, lcSubString);
        }

        /// <summary>
        /// Saves a DealerMasterParam according to UserAction and returns the business layer's
        /// string.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetDealerMasterUpdate(DealerMasterParam vDealerMasterParam, string UserAction) {
            var loBLLOpeningConstraints = new BLL.bllDealerMaster(currentUser);
            return loBLLOpeningConstraints.GetDealerMasterUpdate(vDealerMasterParam, UserAction);
        }
        #endregion

        #region Branch Master Section
        /// <summary>
        /// Branch master view. tcOptionType comes before the out vCount here, a different argument
        /// order from the other views, and it is forwarded in that same position.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetBranchMasterView(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount, bool SearchRecord, string lcOownCode) {
            var loBLLBranchMaster = new BLL.bllBranchMaster(currentUser);
            return loBLLBranchMaster.GetBranchMasterView(vRecordnumber, AllRecords, tcOptionType, out vCount, SearchRecord, lcOownCode);
        }

        /// <summary>
        /// Returns branch master details for the given OptionType together with the RoleButton
        /// array.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetBranchMasterDetails(string OptionType, out string[] RoleButton) {
            var loBLLBranchMaster = new BLL.bllBranchMaster(currentUser);
            return loBLLBranchMaster.GetBranchMasterDetails(OptionType, out RoleButton);
        }

        /// <summary>
        /// Saves a BranchMasterParam according to UserAction and returns the result message.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetBranchMasterUpdate(BranchMasterParam vBranchMasterParam, string UserAction) {
            var loBLLBranchMaster = new BLL.bllBranchMaster(currentUser);
            return loBLLBranchMaster.GetBranchMasterUpdate(vBranchMasterParam, UserAction);
        }
        #endregion

        #region Setup Accounts Master Section
        /// <summary>
        /// Returns the setup bank unique number data from bllSetupAccountsMaster in a single
        /// parameterless call.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetSetupBankUniqueNo() {
            var loBLLSetupAccountsMaster = new BLL.bllSetupAccountsMaster(currentUser);
            return loBLLSetupAccountsMaster.GetSetupBankUniqueNo();
        }

        /// <summary>
        /// Setup accounts master view. It returns three out values alongside the grid: the record
        /// count, a CSV file name and a search record number.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetSetupAccountsMaster(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string CsvFileName, out int SearchRecNo) {
            var loBLLSetupAccountsMaster = new BLL.bllSetupAccountsMaster(currentUser);
            return loBLLSetupAccountsMaster.GetSetupAccountsMaster(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, tcOptionType, out CsvFileName, out SearchRecNo);
        }

        /// <summary>
        /// Builds the setup accounts master output from lcMainString, a file name, a copy count, a
        /// file type and a firm name. p_OutputType is declared out on both sides and is passed
        /// straight through.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDosSetupAccountsMaster(string lcMainString, string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType) {
            BLL.bllSetupAccountsMaster loBLLSetupAccountsMaster = new BLL.bllSetupAccountsMaster(currentUser);
            return loBLLSetupAccountsMaster.GetDosSetupAccountsMaster(lcMainString, tcfilename, tncopies, tnFileType, tcFirmname, out p_OutputType);
        }

        /// <summary>
        /// Returns setup account details and the RoleButton array.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetSetupAccountsDetails(out string[] RoleButton) {
            var loBLLSetupAccountsMaster = new BLL.bllSetupAccountsMaster(currentUser);
            return loBLLSetupAccountsMaster.GetSetupAccountsDetails(out RoleButton);

        }

        /// <summary>
        /// Searches setup account master records by two strings. The local variable holds a
        /// bllSetupAccountsMaster whatever its name suggests.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SearchSetupAccountMaster(string lcSearchstring, string lcSubString) {
            var loBLLOpeningConstraints = new BLL.bllSetupAccountsMaster(currentUser);
            return loBLLOpeningConstraints.SearchSetupAccountMaster(lcSearchstring, lcSubString);
        }

        /// <summary>
        /// Saves a SetupAccountsParam according to UserAction and returns the message.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetSetupAccountMasterUpdate(SetupAccountsParam vSetupAccountsParam, string UserAction) {
            var loBLLSetupAccountsMaster = new BLL.bllSetupAccountsMaster(currentUser);
            return loBLLSetupAccountsMaster.GetSetupAccountMasterUpdate(vSetupAccountsParam, UserAction);
        }
        #endregion

        #region Cash Company Master Section
        /// <summary>
        /// Cash company master view, with out vCount and out SearchRecNo like the dealer master
        /// view.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCashCompanyMasterView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out int SearchRecNo) {
            var loBLLCashCompanyMaster = new BLL.bllCashCompanyMaster(currentUser);
            return loBLLCashCompanyMaster.GetCashCompanyMasterView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, tcOptionType, out SearchRecNo);
        }

        /// <summary>
        /// Returns cash company master details with the RoleButton array.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCashCompanyMasterDetails(out string[] RoleButton) {
            var loBLLCashCompanyMaster = new BLL.bllCashCompanyMaster(currentUser);
            return loBLLCashCompanyMaster.GetCashCompanyMasterDetails(out RoleButton);
        }

        /// <summary>
        /// Builds cash company master output. Order, start and end code, and start and end name
        /// strings are passed positionally, so reordering same-typed strings here would compile but
        /// feed the wrong values.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDosCashCompanyMaster(string lcMainString, string tcfilename, int tncopies, int tnFileType, string tcFirmname, string tcOrderBy, string lcStartCode, string lcEndCode, string lcStartName, string lcEndName, out string p_OutputType) {
            BLL.bllCashCompanyMaster loBLLCashCompanyMaster = new BLL.bllCashCompanyMaster(currentUser);
            return loBLLCashCompanyMaster.GetDosCashCompanyMaster(lcMainString, tcfilename, tncopies, tnFileType, tcFirmname, tcOrderBy, lcStartCode, lcEndCode, lcStartName, lcEndName, out p_OutputType);
        }

        /// <summary>
        /// Cash company search. Like SearchDealerMaster, it has no FaultContract attribute.
        /// </summary>
        [OperationContract]
        public clsZipFile SearchCashCompanyMaster(string lcSearchstring, string lcSubString) {
            var loBLLOpeningConstraints = new BLL.bllCashCompanyMaster(currentUser);
            return loBLLOpeningConstraints.SearchCashCompanyMaster(lcSearchstring, lcSubString);
        }

        /// <summary>
        /// Saves a CashCompanyMasterParam and returns the business layer's message.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetCashCompanyMasterUpdate(CashCompanyMasterParam vCashCompanyMasterParam, string UserAction) {
            var loBLLCashCompanyMaster = new BLL.bllCashCompanyMaster(currentUser);
            return loBLLCashCompanyMaster.GetCashCompanyMasterUpdate(vCashCompanyMasterParam, UserAction);
        }
        #endregion

        #region Brokerage
        /// <summary>
        /// Normal brokerage view. The out values are the count, vMaxBrok as a double and one
        /// RoleButton array, all set by bllNormalBrokerage.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetNormalBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton) {
            var loBLLBrokerage = new BLL.bllNormalBrokerage(currentUser);
            return loBLLBrokerage.GetNormalBrokerageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, lcOptionType, lcCalledFor, out vCount, out vMaxBrok, out RoleButton);
        }

        /// <summary>
        /// Normal plus delivery brokerage view. It returns four separate role button arrays,
        /// RoleButton to RoleButton4, each of which must be assigned by the business method.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetNormalDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4) {
            var loBLLBrokerage = new BLL.bllNormalBrokerage(currentUser);
            return loBLLBrokerage.GetNormalDeliveryBrokerageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, lcOptionType, lcCalledFor, out vCount, out vMaxBrok, out RoleButton, out RoleButton2, out RoleButton3, out RoleButton4);
        }

        /// <summary>
        /// The source variant of the combined view, with the same signature, forwarding to
        /// GetSourceNormalDeliveryBrokerageView.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetSourceNormalDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4) {
            var loBLLBrokerage = new BLL.bllNormalBrokerage(currentUser);
            return loBLLBrokerage.GetSourceNormalDeliveryBrokerageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, lcOptionType, lcCalledFor, out vCount, out vMaxBrok, out RoleButton, out RoleButton2, out RoleButton3, out RoleButton4);
        }

        /// <summary>
        /// Saves one NormalBrokerageParam with UserAction and tcOptionType.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetNormalBrokerageUpdate(NormalBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType) {
            var loBLLBrokerage = new BLL.bllNormalBrokerage(currentUser);
            return loBLLBrokerage.GetNormalBrokerageUpdate(vNormalBrokerageParam, UserAction, tcOptionType);
        }

        /// <summary>
        /// Takes a SqOffAddBrokerageParam even though the parameter is named vNormalBrokerageParam,
        /// and forwards it to GetSqOffAddBrokerageUpdate.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetSqOffAddBrokerageUpdate(SqOffAddBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType) {
            var loBLLBrokerage = new BLL.bllNormalBrokerage(currentUser);
            return loBLLBrokerage.GetSqOffAddBrokerageUpdate(vNormalBrokerageParam, UserAction, tcOptionType);
        }

        /// <summary>
        /// Saves nine parameter objects in one call: six NormalBrokerageParam and three
        /// DeliveryBrokerageParam, with the first three pairs interleaved. They are matched by
        /// position, so swapping two of the same type compiles and silently sends the wrong set.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetNormalDeliveryBrokerageUpdate(NormalBrokerageParam vNormalBrokerageParam1, DeliveryBrokerageParam vDeliveryBrokerageParam1, NormalBrokerageParam vNormalBrokerageParam2, DeliveryBrokerageParam vDeliveryBrokerageParam2, NormalBrokerageParam vNormalBrokerageParam3, DeliveryBrokerageParam vDeliveryBrokerageParam3, NormalBrokerageParam vNormalBrokerageParam4, NormalBrokerageParam vNormalBrokerageParam5, NormalBrokerageParam vNormalBrokerageParam6, string UserAction, string tcOptionType) {
            var loBLLBrokerage = new BLL.bllNormalBrokerage(currentUser);
            return loBLLBrokerage.GetNormalDeliveryBrokerageUpdate(vNormalBrokerageParam1, vDeliveryBrokerageParam1, vNormalBrokerageParam2, vDeliveryBrokerageParam2, vNormalBrokerageParam3, vDeliveryBrokerageParam3, vNormalBrokerageParam4, vNormalBrokerageParam5, vNormalBrokerageParam6, UserAction, tcOptionType);
        }

        /// <summary>
        /// Source counterpart of the nine-object update, using the Source parameter types in the
        /// same interleaved order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetSourceNormalDeliveryBrokerageUpdate(SourceNormalBrokerageParam vSourceNormalBrokerageParam1, SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam1, SourceNormalBrokerageParam vSourceNormalBrokerageParam2, SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam2, SourceNormalBrokerageParam vSourceNormalBrokerageParam3, SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam3, SourceNormalBrokerageParam vSourceNormalBrokerageParam4, SourceNormalBrokerageParam vSourceNormalBrokerageParam5, SourceNormalBrokerageParam vSourceNormalBrokerageParam6, string UserAction, string tcOptionType) {
            var loBLLBrokerage = new BLL.bllNormalBrokerage(currentUser);
            return loBLLBrokerage.GetSourceNormalDeliveryBrokerageUpdate(vSourceNormalBrokerageParam1, vSourceDeliveryBrokerageParam1, vSourceNormalBrokerageParam2, vSourceDeliveryBrokerageParam2, vSourceNormalBrokerageParam3, vSourceDeliveryBrokerageParam3, vSourceNormalBrokerageParam4, vSourceNormalBrokerageParam5, vSourceNormalBrokerageParam6, UserAction, tcOptionType);
        }

        /// <summary>
        /// Browses normal brokerage. tnAngelSelection comes first and is forwarded unchanged, and
        /// p_Error travels by ref in both directions.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetNormalBrokerageBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error) {
            var loBLLBrokerage = new BLL.bllNormalBrokerage(currentUser);
            return loBLLBrokerage.GetNormalBrokerageBrowse(tnAngelSelection, tcMainstring, tcSubstring, tcOptionType, tcCalledFor, ref p_Error);
        }

        /// <summary>
        /// Combined normal and delivery browse, with the same parameter shape and ref p_Error.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetNormalDeliveryBrokerageBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error) {
            var loBLLBrokerage = new BLL.bllNormalBrokerage(currentUser);
            return loBLLBrokerage.GetNormalDeliveryBrokerageBrowse(tnAngelSelection, tcMainstring, tcSubstring, tcOptionType, tcCalledFor, ref p_Error);
        }

        /// <summary>
        /// Source combined browse, forwarded with identical arguments.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetSourceNormalDeliveryBrokerageBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error) {
            var loBLLBrokerage = new BLL.bllNormalBrokerage(currentUser);
            return loBLLBrokerage.GetSourceNormalDeliveryBrokerageBrowse(tnAngelSelection, tcMainstring, tcSubstring, tcOptionType, tcCalledFor, ref p_Error);
        }

        /// <summary>
        /// Builds the normal brokerage output for a code range.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDosNormalBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, out string p_OutputType) {
            var loBLLDosBrokerage = new BLL.bllNormalBrokerage(currentUser);
            // The business method takes p_OutputType by ref, and C# requires a ref argument to be
            // assigned first, while an out parameter starts unassigned. It is therefore set to "",
            // and if the business layer leaves it alone the caller receives "".
            p_OutputType = "";
            return loBLLDosBrokerage.GetDosNormalBrokerage(tcMainstring, tcfilename, tncopies, tnFileType, tcStartCode, tcEndCode, tcOptionType, ref p_OutputType);
        }
        #endregion

        #region Delivery Brokerage
        /// <summary>
        /// Delivery brokerage view through bllDeliveryBrokerage, with the same outputs as the
        /// normal view: count, vMaxBrok and RoleButton.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton) {
            var loBLLBrokerage = new BLL.bllDeliveryBrokerage(currentUser);
            return loBLLBrokerage.GetDeliveryBrokerageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, lcOptionType, lcCalledFor, out vCount, out vMaxBrok, out RoleButton);
        }

        /// <summary>
        /// Browses delivery brokerage, without the selection int that the normal browse takes, and
        /// passes p_Error by ref.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDeliveryBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error) {
            var loBLLBrokerage = new BLL.bllDeliveryBrokerage(currentUser);
            return loBLLBrokerage.GetDeliveryBrokerageBrowse(tcMainstring, tcSubstring, tcOptionType, tcCalledFor, ref p_Error);
        }

        /// <summary>
        /// Saves a DeliveryBrokerageParam according to UserAction and lcOptionType.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetDeliveryBrokerageUpdate(DeliveryBrokerageParam vDeliveryBrokerageParam, string UserAction, string lcOptionType) {
            var loBLLBrokerage = new BLL.bllDeliveryBrokerage(currentUser);
            return loBLLBrokerage.GetDeliveryBrokerageUpdate(vDeliveryBrokerageParam, UserAction, lcOptionType);
        }

        /// <summary>
        /// Delivery brokerage output, with the same out-to-ref conversion as the normal brokerage
        /// output.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDosDeliveryBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, out string p_OutputType) {
            var loBLLDosBrokerage = new BLL.bllDeliveryBrokerage(currentUser);
            // Assigned "" so the value can be passed by ref; that empty string is what the caller
            // gets unless the business layer replaces it.
            p_OutputType = "";
            return loBLLDosBrokerage.GetDosDeliveryBrokerage(tcMainstring, tcfilename, tncopies, tnFileType, tcStartCode, tcEndCode, tcOptionType, ref p_OutputType);
        }
        #endregion

        #region Terminal Brokerage
        /// <summary>
        /// Terminal brokerage view, returning vCount and RoleButton from bllTerminalBrokerage.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetTerminalBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton) {
            var loBLLTerminalBrokerage = new BLL.bllTerminalBrokerage(currentUser);
            return loBLLTerminalBrokerage.GetTerminalBrokerageView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, tcOptionType, out RoleButton);
        }
        #endregion
    }
}
