/*
 * Exposes a set of WCF operations for master-data screens, each a thin pass-through to a class in
 * the BLL namespace. Every operation builds a new business object from the class member
 * currentUser, calls that object's method with the same arguments in the same order, and returns
 * its result, so nothing beyond forwarding happens here. Read operations mostly return a
 * clsZipFile, often with an out string array RoleButton. Write-style operations such as ExProc...
 * and ...Save return a string. Each request gets its own business object, so no state is kept here
 * between calls and currentUser is the only shared input.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web.Caching;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;

using BLL;
using Model;
using System.Web;

namespace FenraTo.Web.Services
{
    public partial class MasterService
    {
        #region -ExProcBranchCTCLimit-

        /// <summary>
        /// Forwards the parameter object and UserAction unchanged to bllBranchCTCLlimit and returns
        /// its string result. This layer does not check or interpret which actions UserAction may
        /// carry.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcBranchCTCLimit(BranchCTCLimitParam vGetProcBranchCTCLimit, string UserAction)
        {
            // The bllBranchCTCLlimit instance is created for this call only and is not stored, so
            // it carries nothing over to the next request.
            return new bllBranchCTCLlimit(currentUser).ExProcBranchCTCLimit(vGetProcBranchCTCLimit, UserAction);
        }

        #endregion


        #region -NEATerminalRegistration-

        /// <summary>
        /// RoleButton is an out parameter, so WCF sends it back in the reply next to the
        /// clsZipFile. The same variable is handed straight to the business method, which the C#
        /// out rule forces to assign it before returning.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getNEATeminalreg(out string[] RoleButton)
        {
            return new bllNEATreaminal(currentUser).getNEATeminalreg(out RoleButton);
        }

        /// <summary>
        /// Uses the same business class as getNEATeminalreg, but each call makes its own instance,
        /// so nothing read by one call is kept for a later save.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcNeatMast(NEATerminalParam vGetProcNeatParam, string UserAction)
        {
            return new bllNEATreaminal(currentUser).ExProcNeatMast(vGetProcNeatParam, UserAction);
        }

        #endregion

        #region-NBFCPoaClientSlipBookMaster-

        /// <summary>
        /// Passes RoleButton through as an out parameter in the same way as the other read
        /// operations here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getNBFCPoaClientSlipBookMaster(out string[] RoleButton)
        {
            return new bllNBFCPoaClientSlipBMast(currentUser).getNBFCPoaClientSlipBookMaster(out RoleButton);
        }

        /// <summary>
        /// tcMainstring is passed on as given. No trimming, null check or parsing happens here, so
        /// an empty or null value reaches bllNBFCPoaClientSlipBMast unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientMaster(string tcMainstring)
        {
            return new bllNBFCPoaClientSlipBMast(currentUser).getClientMaster(tcMainstring);
        }

        /// <summary>
        /// Returns whatever string bllNBFCPoaClientSlipBMast produces for this parameter object and
        /// UserAction; no result codes are mapped here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcNbfcpoaSlipMast(getNBFCpoaslipParam vGetProcsNbfcpoaParam, string UserAction)
        {
            return new bllNBFCPoaClientSlipBMast(currentUser).ExProcNbfcpoaSlipMast(vGetProcsNbfcpoaParam, UserAction);
        }

        #endregion

        #region -TradingMemberMaster-

        /// <summary>
        /// The service operation getTradingmemberdetails calls a business method with a different
        /// name, getTradingmemberMaster, so search for both names when tracing this path.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getTradingmemberdetails(out string[] RoleButton)
        {
            return new bllTradingmemberMaster(currentUser).getTradingmemberMaster(out RoleButton);
        }

        /// <summary>
        /// Parameter object and UserAction go to bllTradingmemberMaster in the same order they
        /// arrive.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcTradingmemberMast(TradingMemberParam vGetProcsTradingMemParam, string UserAction)
        {
            return new bllTradingmemberMaster(currentUser).ExProcTradingmemberMast(vGetProcsTradingMemParam, UserAction);
        }

        /// <summary>
        /// The spelling getTraidingClientDetails is shared by the service and business methods. The
        /// WCF operation name comes from the method name here, so renaming it changes the contract
        /// that existing clients call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getTraidingClientDetails(string tcMainstring)
        {
            return new bllTradingmemberMaster(currentUser).getTraidingClientDetails(tcMainstring);
        }

        #endregion

        #region-SMSuseddefinedmessage-

        /// <summary>
        /// OptionTyp is forwarded unchecked, and bllSMSuseddefinedmesseage alone decides what each
        /// value selects.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSMSUseddefinedmessage(string OptionTyp)
        {
            return new bllSMSuseddefinedmesseage(currentUser).getSMSUseddefinedmessage(OptionTyp);
        }

        /// <summary>
        /// SaveFileName and OptTyp are both strings, so swapping them in the forwarded call would
        /// still compile. Their order must match the business method's signature.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SMSuseddefinedSave(string SaveFileName, string OptTyp)
        {
            return new bllSMSuseddefinedmesseage(currentUser).SMSuseddefinedSave(SaveFileName, OptTyp);
        }

        #endregion

        #region-CustodianMaster-

        /// <summary>
        /// Follows the usual read pattern: a clsZipFile return value plus an out RoleButton filled
        /// by bllCustodian.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCustodian(out string[] RoleButton)
        {
            return new bllCustodian(currentUser).getCustodian(out RoleButton);
        }

        /// <summary>
        /// tcMainstring reaches bllCustodian.getClientList unchanged, including null or empty
        /// values.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientList(string tcMainstring)
        {
            return new bllCustodian(currentUser).getClientList(tcMainstring);
        }

        /// <summary>
        /// The operation name keeps the spelling ExProcCustdionMast. Clients bind to that name, so
        /// it must not be changed on one side only.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcCustdionMast(CustodianParam vGetProcCustodianParam, string UserAction)
        {
            return new bllCustodian(currentUser).ExProcCustdionMast(vGetProcCustodianParam, UserAction);
        }

        #endregion

        #region-PoacategoryMaster-

        /// <summary>
        /// Same read pattern as the other masters, backed by bllPoacategory.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPoacategory(out string[] RoleButton)
        {
            return new bllPoacategory(currentUser).getPoacategory(out RoleButton);
        }

        /// <summary>
        /// The string result from bllPoacategory is returned to the client without change.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcPoacatMast(PoacategoryParam vGetProcPoacatParam, string UserAction)
        {
            return new bllPoacategory(currentUser).ExProcPoacatMast(vGetProcPoacatParam, UserAction);
        }

        #endregion


        #region -EmployerMaster-

        /// <summary>
        /// Unlike most read operations here, the out RoleButton comes before the input
        /// tcUseraction. The forwarded call keeps that order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getEmployer(out string[] RoleButton, string tcUseraction)
        {

            return new bllEmployerMaster(currentUser).getEmployer(out RoleButton, tcUseraction);
        }

        /// <summary>
        /// The string result from bllEmployerMaster is returned directly, and no exception handling
        /// is added here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcEmpMast(EmployerParam vGetProcEmpParam, string UserAction)
        {

            return new bllEmployerMaster(currentUser).ExProcEmpMast(vGetProcEmpParam, UserAction);

        }

        #endregion

        #region -PROPECTCLIENTMASTER-


        /// <summary>
        /// Prospect client data and RoleButton both come from bllProspClientMast.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getProspClientDetails(out string[] RoleButton)
        {
            return new bllProspClientMast(currentUser).getProspClientDetails(out RoleButton);
        }

        /// <summary>
        /// Forwards to bllProspClientMast.ExProcProsClientMast; its parameter object type is
        /// ProspClientMastParam.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcProsClientMast(ProspClientMastParam vGetProcPrClientParam, string UserAction)
        {
            return new bllProspClientMast(currentUser).ExProcProsClientMast(vGetProcPrClientParam, UserAction);
        }

        #endregion

        #region -CategoryMaster-

        /// <summary>
        /// Option comes first and is passed through as given. Its permitted values are not checked
        /// in this layer.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCategoryDetails(string Option, out string[] RoleButton)
        {
            return new bllCategoryMaster(currentUser).getCategoryDetails(Option, out RoleButton);
        }

        /// <summary>
        /// Forwards the CategoryParam object and UserAction to bllCategoryMaster in arrival order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcCategoryMast(CategoryParam vGetProcCategoryParam, string UserAction)
        {
            return new bllCategoryMaster(currentUser).ExProcCategoryMast(vGetProcCategoryParam, UserAction);
        }

        #endregion

        #region -InstrumentMaster-

        #region -HSNDetails-

        /// <summary>
        /// HSN data is served by bllInstrumentMaster, the same business class used by the
        /// instrument operations below.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getHSNDetails(out string[] RoleButton)
        {
            return new bllInstrumentMaster(currentUser).getHSNDetails(out RoleButton);
        }

        /// <summary>
        /// Six doubles are forwarded by position, and swapping two of them, for example
        /// nCGSTPercent and nSGSTPercent, still compiles. Their order must follow the
        /// bllInstrumentMaster signature exactly, and no range checks on the percentages are made
        /// here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string InsertHSNDetails(double nHSNCode, double nSACCode, double nCGSTPercent, double nSGSTPercent,
                                        double nIGSTPercent, double nUGSTPercent, string UserAction)
        {
            return new bllInstrumentMaster(currentUser).InsertHSNDetails(nHSNCode, nSACCode, nCGSTPercent, nSGSTPercent, nIGSTPercent, nUGSTPercent, UserAction);
        }

        #endregion

        /// <summary>
        /// Returns the instrument data and RoleButton produced by bllInstrumentMaster.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getInstrumentDetails(out string[] RoleButton)
        {
            return new bllInstrumentMaster(currentUser).getInstrumentDetails(out RoleButton);
        }

        /// <summary>
        /// p_OutputType is an out string that the business method fills and WCF returns beside the
        /// clsZipFile. tncopies and tnFileType are not range-checked here, so zero or negative
        /// values pass straight through.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDosInstMast(string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            return new bllInstrumentMaster(currentUser).getDosInstMast(tcfilename, tncopies, tnFileType, tcFirmname, out p_OutputType);
        }

        /// <summary>
        /// Forwards the InstrumentMaterParam object, with that type's spelling, and UserAction
        /// unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcInstrumentMast(InstrumentMaterParam vGetProcsInstruMastParam, string UserAction)
        {
            return new bllInstrumentMaster(currentUser).ExProcInstrumentMast(vGetProcsInstruMastParam, UserAction);
        }


        #endregion

        #region -NarrationMaster-

        /// <summary>
        /// The operation name keeps the spelling getNarrtionMasterDetails, which clients use when
        /// calling it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getNarrtionMasterDetails(out string[] RoleButton)
        {
            return new bllNarrationMaster(currentUser).getNarrtionMasterDetails(out RoleButton);
        }

        /// <summary>
        /// Unlike the other ExProc operations, this one takes a third argument, OptionName, which
        /// is forwarded after UserAction.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcNarrtionMast(NarrationParam vGetProcsNarrationMastParam, string UserAction, string OptionName)
        {
            return new bllNarrationMaster(currentUser).ExProcNarrtionMast(vGetProcsNarrationMastParam, UserAction, OptionName);
        }
        /// <summary>
        /// Same shape as getDosInstMast, with the same out p_OutputType pass-through and no checks
        /// on tncopies or tnFileType.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDosNarrMast(string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            return new bllNarrationMaster(currentUser).getDosNarrMast(tcfilename, tncopies, tnFileType, tcFirmname, out p_OutputType);
        }

        #endregion

        #region -EMAIL & FAX AUTOMATE-
        /// <summary>
        /// Returns a string array rather than a clsZipFile, and also fills the out RoleButton
        /// array.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string[] getEmailButtonEnDe(out string[] RoleButton)
        {
            return new bllEmailFaxAutomate(currentUser).getEmailButtonEnDe(out RoleButton);
        }


        /// <summary>
        /// tcMainstringClient is forwarded unchanged to bllEmailFaxAutomate.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getEmailFaxAutomate(string tcMainstringClient)
        {
            return new bllEmailFaxAutomate(currentUser).getEmailFaxAutomate(tcMainstringClient);
        }

        /// <summary>
        /// The two lists arrive deserialized from the request and are handed on as the same List
        /// instances. A null list is not replaced with an empty one here, and saveupdate and
        /// clientcode are passed as given.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ClientEmailFaxSave(List<EmailFaxAutomateSC> loemailfaxupdate, List<EmailreportlookupSC> loemailfaxinsert, bool saveupdate, string clientcode, string UserAction)
        {
            return new bllEmailFaxAutomate(currentUser).ClientEmailFaxSave(loemailfaxupdate, loemailfaxinsert, saveupdate, clientcode, UserAction);
        }

        /// <summary>
        /// Sixteen inputs and one out parameter are forwarded by position. Several neighbouring
        /// values share a type, such as the int flags redAlpha, redRange and redUds, so a swap
        /// would compile unnoticed.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getEmailFaxAutomateGrid(string tcMainstring, bool DosReport, string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int tncopies, int tnFileType, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, string tcFirmname, out string p_OutputType)
        {
            return new bllEmailFaxAutomate(currentUser).getEmailFaxAutomateGrid(tcMainstring, DosReport, tcfilename, ctxtAlphaSelFrom, ctxtAlphaSelTo, ctxtCompNamFrom, ctxtCompNamTo, UDSstr, tncopies, tnFileType, redAlpha, redRange, redUds, chkEntAcc, chkAlphaSel, tcFirmname, out p_OutputType);
        }

        #endregion

        #region-ProcOpeningBalances-

        /// <summary>
        /// Takes no arguments, so whatever it returns depends only on currentUser and the business
        /// layer.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getOpeningBalDetails()
        {
            return new bllOpeningBalances(currentUser).getOpeningBalDetails();
        }

        /// <summary>
        /// The three codes are strings and are forwarded in the order branch, exchange, product.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getOpeningBalances(string tcBranchcode, string tcExchangecode, string tcProductCode)
        {
            return new bllOpeningBalances(currentUser).getOpeningBalances(tcBranchcode, tcExchangecode, tcProductCode);
        }

        /// <summary>
        /// FinStartdate arrives as a string, not a DateTime, and no date conversion happens here.
        /// loOpBal is also a plain string, passed through without inspection.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string OpningBalSave(string loOpBal, bool DrCREqual, string ccboBranch, string ccboExch,
                                    string CSEGMENTPERMITTED, string FinStartdate, int tnProductcode)
        {
            return new bllOpeningBalances(currentUser).OpningBalSave(loOpBal, DrCREqual, ccboBranch, ccboExch,
                                               CSEGMENTPERMITTED, FinStartdate, tnProductcode);
        }

        /// <summary>
        /// The order here is ccboExch then ccboBranch, the reverse of OpningBalSave. Both are
        /// strings, so mixing them up compiles but sends each value into the other's slot.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDosOpbalMaster(string ccboExch, string ccboBranch, string tcfilename, int tncopies, int tnFileType, int nchkentExch, int nchkentBranch, string tcFirmname, out string p_OutputType)
        {
            return new bllOpeningBalances(currentUser).GetDosOpbalMaster(ccboExch, ccboBranch, tcfilename, tncopies, tnFileType, nchkentExch, nchkentBranch, tcFirmname, out   p_OutputType);
        }

        #endregion

        #region-SBU CTCL Terminal Master-
        /// <summary>
        /// Optiontyp is forwarded before the out RoleButton, matching the bllSqOffCtclTerminal
        /// signature.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSqOffCtclTerminalDetails(string Optiontyp, out string[] RoleButton)
        {
            return new bllSqOffCtclTerminal(currentUser).getSqOffCtclTerminalDetails(Optiontyp, out  RoleButton);
        }

        /// <summary>
        /// Unlike the other ExProc operations, the second argument is OptionTyp rather than
        /// UserAction, and it is passed through unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcSqOffTermMast(SqOffCtclTerminalParam vGetProcSqOffTermParam, string OptionTyp)
        {
            return new bllSqOffCtclTerminal(currentUser).ExProcSqOffTermMast(vGetProcSqOffTermParam, OptionTyp);
        }

        #endregion

        #region-Setup Parameter -


        /// <summary>
        /// RecordNum is nullable, so a client may send null, and AllRecords is a separate flag. How
        /// the two combine is decided by bllSetupParameters. Both count and RoleButton are out
        /// values returned to the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetSetupParameters(int? RecordNum, bool AllRecords, out int count, out string[] RoleButton)
        {
            return new bllSetupParameters(currentUser).GetSetupParameters(RecordNum, AllRecords, out   count, out RoleButton);
        }


        /// <summary>
        /// Every setting is a separate operation parameter, so each one becomes its own element in
        /// the WCF message. Adding, removing or renaming a parameter changes the contract every
        /// client uses.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetSetupParameters(string CBackupDrive,
                         string CRunDate,
                         string CRunTime,
                         string CHelpOn,
                         string CCity,
                         string CJurisdiction,
                         string CContractBillHeader,
                         string CTradeTimePrint,
                         DateTime DFinancialStartDate,
                         DateTime DFinancialEndDate,
                         string CPrt80132,
                         DateTime DLDStartDate,
                         DateTime DLDEndDate,
                         string CDosPrintout,
                         string CFaYear,
                         string CPangir,
                         string CLastPage,
                         string CFinStatement1,
                         string CFinStatement2,
                         string CFinStatement3,
                         string CFinStatement4,
                         string CFinStatement5,
                         string CSpecial,
                         string CASPEmail,
                         string CNewVersion,
                         string CFinStatement6,
                         string CFinStatement7,
                         string CFinStatement8,
                         string CDMarkSame,
                         string CRoundOffNetAmount,
                         string CTurnOverBrokJV,
                         string CExcludeAuction,
                         string CContractGenerationAttend,
                         string CHDFCepay,
                         string CIgnoreProDR,
                         string CMarginAcrossCompanies,
                         string CHyperThreadedMode,
                         string CWebsite,
                         string CAllowSpecialJV,
                         string CPoaStockAcrossCompanies,
                         string CPartnerShipFirm,
                         string CLDCdslBackOffice,
                         string CLDNsdlBackOffice,
                         string CBillAbove10000,
                         string CDemStatement1,
                         string CDemStatement2,
                         string CDemStatement3,
                         string CDemStatement4,
                         string CProductSeperateBrokerage,
                         double NNbfcNetWorth,
                         int NNbfcClientLimit,
                         long NNbfcMinimumBalance,
                         long NNbfcBreakupValue,
                         string CNFDStartTime,
                         string CNFDEndTime,
                         DateTime DGlobalStartDate,
                         DateTime DGlobalEndDate,
                         string CAsianSegmentAccount,
                         string CChangeMasterAcctPosting,
                         string CMaintainScripwiseCharges,
                         string CEmailId,
                         string CInstitutionBrokerCode,
                         string CSTPPathForFT,
                         string CSTPPathForNsdl,
                         string CStpPathForNseIT,
                         string CCountryNname,
                         int NAllowMultiLogin,
                         int NAllowSingleSession,
                         int NAllowSingleSignOn,
                         int NSMSProvider,
                         string CAsianFOSegmentAccount,
                         string CAsianCurSegmentAccount,
                         string CKraCompanyCode,
                         string CMarStatement1,
                         string CMarStatement2,
                         string CMarStatement3,
                         string CMarStatement4,
                         string CMarStatement5,
                         string COmgeoBrokerAcronym,
                         string CSTPPathForDerFT,
                         string CSTPPathForDerNsdl,
                         string CSTPPathForDerNseIT,
                         string CSTPPathForOmgeoCash,
                         string CSTPPathForOmgeoDer,
                         string COmgeoMachineID,
                         string CNsdlKRACompanyCode,
                         string CDotExKRACompanyCode,
                         string CPathForCams,
                         string Description, string Ccinnumber,
                         string CDelRequestEndTime,
                         string CChequePath,
                         string CNeftPath,
                         string CTransferPath,
                         string cFicode,
                         string cRegioncode, string cBranchcode, string cIpvorgcode, string cEmpCode, double NSEBIMTFNETWORTH, int naspuniqueid,
                         string CIGNOREPANVERIFICATION,
                         string strPledgeRequestTime,
                         string strPledgeReqendTime,
                         int NALTERNETSMSPROVIDER,
                         DateTime DITRSTARTCASHDATE,
                         DateTime DITRENDCASHDATE,
                         DateTime DITRSTARTFODATE,
                         DateTime DITRENDFODATE,
                         DateTime DITRCASHMARKETDATE,
                         DateTime DITRFOMARKETDATE, string strUccregdcutoffTime,
                         string CLDCCMBACKOFFICE,
                         string CNACHNPCINO,
                         string CCONTRACTSTATEMENT1,
                         string CCONTRACTSTATEMENT2,
                         string CCONTRACTSTATEMENT3,
                         string CCONTRACTSTATEMENT4,
                         string CCONTRACTSTATEMENT5)
        {
            // Arguments are forwarded purely by position. Most are strings, and several are
            // DateTime pairs such as DFinancialStartDate and DFinancialEndDate, so swapping two
            // same-typed neighbours compiles and silently stores each value under the other's
            // name.
            return new bllSetupParameters(currentUser).SetSetupParameters(CBackupDrive, CRunDate, CRunTime, CHelpOn, CCity, CJurisdiction, CContractBillHeader, CTradeTimePrint, DFinancialStartDate,
                                        DFinancialEndDate, CPrt80132, DLDStartDate, DLDEndDate, CDosPrintout, CFaYear, CPangir, CLastPage, CFinStatement1, CFinStatement2, CFinStatement3, CFinStatement4,
                                        CFinStatement5, CSpecial, CASPEmail, CNewVersion, CFinStatement6, CFinStatement7, CFinStatement8, CDMarkSame, CRoundOffNetAmount, CTurnOverBrokJV, CExcludeAuction,
                                        CContractGenerationAttend, CHDFCepay, CIgnoreProDR, CMarginAcrossCompanies, CHyperThreadedMode, CWebsite, CAllowSpecialJV, CPoaStockAcrossCompanies,
                                        CPartnerShipFirm, CLDCdslBackOffice, CLDNsdlBackOffice, CBillAbove10000, CDemStatement1, CDemStatement2, CDemStatement3, CDemStatement4, CProductSeperateBrokerage, NNbfcNetWorth,
                                        NNbfcClientLimit, NNbfcMinimumBalance, NNbfcBreakupValue, CNFDStartTime, CNFDEndTime, DGlobalStartDate, DGlobalEndDate, CAsianSegmentAccount, CChangeMasterAcctPosting, CMaintainScripwiseCharges,
                                        CEmailId, CInstitutionBrokerCode, CSTPPathForFT, CSTPPathForNsdl, CStpPathForNseIT, CCountryNname, NAllowMultiLogin, NAllowSingleSession, NAllowSingleSignOn,
                                        NSMSProvider, CAsianFOSegmentAccount, CAsianCurSegmentAccount, CKraCompanyCode, CMarStatement1, CMarStatement2, CMarStatement3, CMarStatement4, CMarStatement5, COmgeoBrokerAcronym,
                                        CSTPPathForDerFT, CSTPPathForDerNsdl, CSTPPathForDerNseIT, CSTPPathForOmgeoCash, CSTPPathForOmgeoDer, COmgeoMachineID, CNsdlKRACompanyCode, CDotExKRACompanyCode, CPathForCams,
                                        Description, Ccinnumber, CDelRequestEndTime, CChequePath, CNeftPath, CTransferPath, cFicode, cRegioncode, cBranchcode, cIpvorgcode, cEmpCode, NSEBIMTFNETWORTH, naspuniqueid,
                                        CIGNOREPANVERIFICATION, strPledgeRequestTime, strPledgeReqendTime, NALTERNETSMSPROVIDER, DITRSTARTCASHDATE, DITRENDCASHDATE, DITRSTARTFODATE, DITRENDFODATE, DITRCASHMARKETDATE,
                                        DITRFOMARKETDATE, strUccregdcutoffTime, CLDCCMBACKOFFICE, CNACHNPCINO, CCONTRACTSTATEMENT1, CCONTRACTSTATEMENT2,
                                        CCONTRACTSTATEMENT3, CCONTRACTSTATEMENT4, CCONTRACTSTATEMENT5);
        }
        #endregion

        #region -BankPledgeMaster -
        /// <summary>
        /// Two out values, vCount and RoleButton, are interleaved with the inputs. Both are filled
        /// by bllBankPledgeMaster and returned to the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBankPledgeMaster(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcPledgeCode, out string[] RoleButton)
        {
            return new bllBankPledgeMaster(currentUser).getBankPledgeMaster(vRecordnumber, AllRecords, out   vCount, SearchRecord, lcPledgeCode, out RoleButton);
        }

        /// <summary>
        /// The search and sub-search strings are passed on unchanged; no escaping or trimming is
        /// done here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile SearchBankPledgeMaster(string lcSearchstring, string lcSubString)
        {
            return new bllBankPledgeMaster(currentUser).SearchBankPledgeMaster(lcSearchstring, lcSubString);
        }

        /// <summary>
        /// tcOptionType is forwarded so that bllBankPledgeMaster can choose the operation.
        /// tdClosureDt is a non-nullable DateTime, so a client cannot send "no date" and must
        /// always supply a value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string BankPledgeUpdateDelete(string tcOptionType, string tcPledgeCode, string tcPledgeName,
                  double tnFunding, string tcAgreementNo, DateTime tdClosureDt, string tcDpCode, string tcDpId, int tnPreference, int tnExchange)
        {
            return new bllBankPledgeMaster(currentUser).BankPledgeUpdateDelete(tcOptionType, tcPledgeCode, tcPledgeName, tnFunding, tcAgreementNo, tdClosureDt, tcDpCode, tcDpId, tnPreference, tnExchange);
        }

        /// <summary>
        /// Reads pledge scrip data for one pledgee code and exchange value, both forwarded
        /// unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBankPledgeScrip(string tcPledgeeCode, int tnExchPledge)
        {
            return new bllBankPledgeMaster(currentUser).getBankPledgeScrip(tcPledgeeCode, tnExchPledge);
        }

        /// <summary>
        /// dApplyDate is a non-nullable DateTime passed as received, and ExchangeMargin is an int.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPOAPledgeeScrip(string tcDPCode, string tcDPID, int ExchangeMargin, DateTime dApplyDate)
        {
            return new bllBankPledgeMaster(currentUser).getPOAPledgeeScrip(tcDPCode, tcDPID, ExchangeMargin, dApplyDate);
        }

        /// <summary>
        /// tcXmlFile is passed through as an uninspected string together with the pledgee code,
        /// name and exchange value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string BankPledgeScripSave(string tcXmlFile, string tcPledgeeCode, string tcPledgeeName, int tnExchPledge)
        {
            return new bllBankPledgeMaster(currentUser).BankPledgeScripSave(tcXmlFile, tcPledgeeCode, tcPledgeeName, tnExchPledge);
        }
        #endregion

        #region -Beneficiary Master-
        /// <summary>
        /// Two out values, vCount and RoleButton, are filled by bllBeneficiaryMaster. The nullable
        /// vRecordnumber allows a null from the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetBeneficiaryMaster(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcBendpid, string lcBendpcode, string tcOptionType, out string[] RoleButton)
        {
            return new bllBeneficiaryMaster(currentUser).GetBeneficiaryMaster(vRecordnumber, AllRecords, out   vCount, SearchRecord, lcBendpid, lcBendpcode, tcOptionType, out   RoleButton);
        }

        /// <summary>
        /// This operation declares no FaultContract, unlike most operations here, so a typed string
        /// fault is not part of its contract.
        /// </summary>
        [OperationContract]
        public clsZipFile BeneficiaryMasterDetails()
        {
            return new bllBeneficiaryMaster(currentUser).BeneficiaryMasterDetails();
        }

        /// <summary>
        /// Despite its Get name, this operation has the ExProc shape, a parameter object plus
        /// UserAction, and returns a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string GetBeneficiaryDetails(BeneficiaryMasterParam vBeneficiaryMasterParam, string UserAction)
        {

            return new bllBeneficiaryMaster(currentUser).GetBeneficiaryDetails(vBeneficiaryMasterParam, UserAction);
        }

        /// <summary>
        /// Like BeneficiaryMasterDetails, this declares no FaultContract, and its search strings
        /// are forwarded unchanged.
        /// </summary>
        [OperationContract]
        public clsZipFile SearchBeneficiaryMaster(string lcSearchstring, string lcSubString)
        {
            return new bllBeneficiaryMaster(currentUser).SearchBeneficiaryMaster(lcSearchstring, lcSubString);
        }

        #endregion

        #region -NBFCCTCL Terminal Master-

        /// <summary>
        /// The service name getCTCLterminalDetails maps to a business method with a different name,
        /// getCTCLterminal.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCTCLterminalDetails(out string[] RoleButton)
        {
            return new bllCTCLterminal(currentUser).getCTCLterminal(out RoleButton);
        }

        /// <summary>
        /// Forwards the CTCLterminalParam object and UserAction in arrival order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcCTCLterminal(CTCLterminalParam vGetProcCTCLtermParam, string UserAction)
        {
            return new bllCTCLterminal(currentUser).ExProcCTCLterminal(vGetProcCTCLtermParam, UserAction);
        }

        /// <summary>
        /// Same report shape as the other GetDos operations, with p_OutputType returned as an out
        /// value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDosCTCLTerminal(string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            return new bllCTCLterminal(currentUser).GetDosCTCLTerminal(tcfilename, tncopies, tnFileType, tcFirmname, out p_OutputType);
        }

        #endregion

        #region -Direct Client Master-

        /// <summary>
        /// The business method name differs from the service name only in its leading capital,
        /// GetDirectClientMasterDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDirectClientMasterDetails(out string[] RoleButton)
        {
            return new bllDirectClientMaster(currentUser).GetDirectClientMasterDetails(out RoleButton);
        }

        /// <summary>
        /// The spelling GetDiectDPmaster is shared by both the service and business methods.
        /// DPMainString is passed through unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDiectDPmaster(string DPMainString)
        {
            return new bllDirectClientMaster(currentUser).GetDiectDPmaster(DPMainString);
        }

        /// <summary>
        /// GetMainClient and GetInstitutionalClient both take ClientMainString but call different
        /// methods of bllDirectClientMaster.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetMainClient(string ClientMainString)
        {
            return new bllDirectClientMaster(currentUser).GetMainClient(ClientMainString);
        }

        /// <summary>
        /// ClientMainString reaches bllDirectClientMaster unchanged, including null or empty
        /// values.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetInstitutionalClient(string ClientMainString)
        {
            return new bllDirectClientMaster(currentUser).GetInstitutionalClient(ClientMainString);
        }

        /// <summary>
        /// The string result of bllDirectClientMaster.ExProcDirectClientMast is returned as is.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcDirectClientMast(DirectClientMParam vGetProcsDirectclientParam, string UserAction)
        {
            return new bllDirectClientMaster(currentUser).ExProcDirectClientMast(vGetProcsDirectclientParam, UserAction);
        }

        #endregion

    }
}
