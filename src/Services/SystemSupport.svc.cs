/*
 * Collects a large set of unrelated WCF operations on one contract and hands each one to a
 * business-layer (BLL) class. The constructor stores the current user object in Session2. Each
 * operation then creates a fresh BLL object or helper call around Session2, forwards its
 * arguments, and returns the BLL result (most often a clsZipFile) plus any out values to the
 * client. Instancing is per call, so Session2 and every BLL object last for one request only;
 * operations share no state. Some operations release their BLL object in a finally block, and
 * InterestCalc also disposes Session2.
 */
using BLL;
using BLL.SystemSupport;
using DevExpress.XtraReports.UI;
using Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Web.UI.WebControls;

namespace FenraTo.Web.Services
{
    /// <summary>
    /// Contract-wide WCF settings. ASP.NET compatibility mode is allowed but not required. Extra
    /// types the serializer may meet come from KnownTypesProvider.GetKnownTypes. PerCall instancing
    /// builds a new SystemSupportService, and runs its constructor, for each incoming operation
    /// call. FaultContract(typeof(string)) on each operation declares that faults carrying a string
    /// detail reach the client as typed faults.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceKnownType("GetKnownTypes", typeof(System.Web.ApplicationServices.KnownTypesProvider))]
    [ServiceContract(Namespace = "")]
    [FenraTo.Web.SilverlightFaultBehavior]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class SystemSupportService
    {
        /// <summary>
        /// User object for this call, given to the constructor of each BLL class the operations
        /// create. Because instances are per call, changing or nulling it affects only the current
        /// request. InterestCalc disposes it and sets it to null in its finally block.
        /// </summary>
        Model.modUser Session2 = null;
        /// <summary>
        /// Runs once per operation call because of PerCall instancing. Each operation therefore
        /// works with whatever AppUser.GetUserObj returns when that call's instance is created.
        /// </summary>
        public SystemSupportService()
        {
            // Only InterestCalc tests Session2 for null, and only before disposing it. The other
            // operations pass it to their BLL constructors as it is.
            Session2 = AppUser.GetUserObj();
        }

        /// <summary>
        /// Takes no arguments. Everything bllFirmLvlSecurity needs beyond its own logic comes from
        /// the Session2 user object, and its clsZipFile goes back unchanged.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getFirmLvlSecDetails()
        {
            BLL.bllFirmLvlSecurity bllFirmLvl = new BLL.bllFirmLvlSecurity(Session2);
            return bllFirmLvl.getFirmLvlSecDetails();
        }
        /// <summary>
        /// Forwards the selection number, operator and called-for text to
        /// bllFirmLvlSecurity.getFirmrights in the same order. Callers must send them in this order
        /// too, since the BLL receives them by position.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile getFirmrights(Int32 tnAngleselection, string tcOperator, string tcCalledFor)
        {
            BLL.bllFirmLvlSecurity bllFirmLvl = new BLL.bllFirmLvlSecurity(Session2);
            return bllFirmLvl.getFirmrights(tnAngleselection, tcOperator, tcCalledFor);
        }
        /// <summary>
        /// Sends the client's getFirmSecuritySC rows and the operator to the BLL save. The returned
        /// string is passed through unchanged, so any success or message text is decided in
        /// bllFirmLvlSecurity.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string FirmLvlSecuritySave(List<getFirmSecuritySC> listSave, string lcOperator)
        {
            BLL.bllFirmLvlSecurity bllFirmLvl = new BLL.bllFirmLvlSecurity(Session2);
            return bllFirmLvl.FirmLvlSecuritySave(listSave, lcOperator);
        }
        /// <summary>
        /// This and the branch-operation methods after it each build their own bllBranchOpSecurity.
        /// No instance is shared between methods, so no state carries over from one of these calls
        /// to the next.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile GetDBAUsers(string tcCalledFor)
        {
            BLL.bllBranchOpSecurity bllBranchOp = new BLL.bllBranchOpSecurity(Session2);
            return bllBranchOp.GetDBAUsers(tcCalledFor);
        }
        /// <summary>
        /// Passes the firm number and operator straight to GetDBAUserDetails and returns its
        /// clsZipFile unchanged.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile GetDBAUserDetails(string tcfirmnumber, string tcOperator)
        {
            BLL.bllBranchOpSecurity bllBranchOp = new BLL.bllBranchOpSecurity(Session2);
            return bllBranchOp.GetDBAUserDetails(tcfirmnumber, tcOperator);
        }
        /// <summary>
        /// Forwards only the operator name. The rest of the lookup context comes from the user
        /// object inside bllBranchOpSecurity.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile GetIeuser(string lcOperator)
        {
            BLL.bllBranchOpSecurity bllBranchOp = new BLL.bllBranchOpSecurity(Session2);
            return bllBranchOp.GetIeuser(lcOperator);
        }
        /// <summary>
        /// Same shape as GetIeuser but calls GetIeBrok. The operator string is the only per-call
        /// input.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile GetIeBrok(string lcOperator)
        {
            BLL.bllBranchOpSecurity bllBranchOp = new BLL.bllBranchOpSecurity(Session2);
            return bllBranchOp.GetIeBrok(lcOperator);
        }
        /// <summary>
        /// The WCF name is GetBrokMast but the BLL routine called is GetEntireBrokMast. Renaming
        /// either side changes which routine clients reach.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile GetBrokMast(string lcOperator)
        {
            BLL.bllBranchOpSecurity bllBranchOp = new BLL.bllBranchOpSecurity(Session2);
            return bllBranchOp.GetEntireBrokMast(lcOperator);
        }

        /// <summary>
        /// The WCF name is GetMachconfigureDetails and the BLL routine is GetMachconfigure. The
        /// operator is the only argument.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile GetMachconfigureDetails(string lcOperator)
        {
            BLL.bllBranchOpSecurity bllBranchOp = new BLL.bllBranchOpSecurity(Session2);
            return bllBranchOp.GetMachconfigure(lcOperator);
        }

        /// <summary>
        /// Takes the branch, machine, OS, contact and flag fields as separate parameters and
        /// forwards them position for position. Adding, removing or moving one needs the same
        /// change in the BLL signature and in client proxies. WCF matches message parts by
        /// parameter name, while the BLL call matches by position.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string UpdateUserBranchMaster(string tcOperator, string tcAccountcodeprefix, int tnAllowldlogin, string tcBiosvendor, string tcBiosversion, int tnEntirebranch, string tcBranchcode, string tcComputername, string tcDnsserveripaddress, string tcFileextension, string tcFloppydriveno, string tcIpaddress, int tnIpfilter, string tcLogincreatedby, string tcMacaddress, string tcMainboardname, string tcMainboardserialno, string tcMainboardversion, string tcMotherboardmanufacturer, string tcNetworkcarddescription, int tnVpnLogin, string tcVpnLogin, DateTime tdBiosdate, int tnCdrompresent, int tnDealer, int tnDrivecapacity, int tnFamily, int tnIntroducer, int tnLargediskspace, int tnLddiet, int tnLogicaldrivecapacity, int tnMemorysize, int tnOsbuild, int tnOstype, int tnOsversion, int tnProcessorspeed, int tnRelationshipcode, int tnSubfamily, int tnSubho, int tnTeamleader, int tnStandardversion, string tcSoftwareType, string tcString, string tcString2, string tcFirmFilter, string tcBrokString, string tcEmail, string tcMobileno, string tcEmailpdf, string tcWhatsappPdf, int tnDealeraccesscontrol)
        {
            BLL.bllBranchOpSecurity bllBranchOp = new BLL.bllBranchOpSecurity(Session2);
            // tdBiosdate is a non-nullable DateTime, so every caller must supply a date even when
            // the machine details carry none.
            return bllBranchOp.UpdateUserBranchMaster(tcOperator, tcAccountcodeprefix, tnAllowldlogin, tcBiosvendor, tcBiosversion, tnEntirebranch, tcBranchcode, tcComputername, tcDnsserveripaddress, tcFileextension, tcFloppydriveno, tcIpaddress, tnIpfilter, tcLogincreatedby, tcMacaddress, tcMainboardname, tcMainboardserialno, tcMainboardversion, tcMotherboardmanufacturer, tcNetworkcarddescription, tnVpnLogin, tcVpnLogin, tdBiosdate, tnCdrompresent, tnDealer, tnDrivecapacity, tnFamily, tnIntroducer, tnLargediskspace, tnLddiet, tnLogicaldrivecapacity, tnMemorysize, tnOsbuild, tnOstype, tnOsversion, tnProcessorspeed, tnRelationshipcode, tnSubfamily, tnSubho, tnTeamleader, tnStandardversion, tcSoftwareType, tcString, tcString2, tcFirmFilter, tcBrokString, tcEmail, tcMobileno, tcEmailpdf, tcWhatsappPdf, tnDealeraccesscontrol);
        }

        /// <summary>
        /// Receives the machine configuration as one Model.Machconfigure object plus the operator,
        /// rather than the flat parameter list UpdateUserBranchMaster uses. The BLL's string result
        /// is returned as is.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string UpdateIeuserMaster(Model.Machconfigure o, string lcOperator)
        {

            BLL.bllBranchOpSecurity bllBranchOp = new BLL.bllBranchOpSecurity(Session2);
            return bllBranchOp.UpdateIeuserMaster(o, lcOperator);
        }
        /// <summary>
        /// The allow-login value arrives here as a string (lcAllowldlogin), unlike the int
        /// tnAllowldlogin in UpdateUserBranchMaster. It is forwarded to the BLL without conversion.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string UpdateIeSubBranchMaster(string lcOperator, string lcBranchcode, string lcAllowldlogin)
        {
            BLL.bllBranchOpSecurity bllBranchOp = new BLL.bllBranchOpSecurity(Session2);
            return bllBranchOp.UpdateIeSubBranchMaster(lcOperator, lcBranchcode, lcAllowldlogin);
        }
        /// <summary>
        /// The WCF method starts with a capital letter, but the BLL method is getMasterDetails. The
        /// software type and operator are passed in that order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile GetMasterDetails(string tcSoftwareType, string tcOperator)
        {
            BLL.bllBranchOpSecurity bllBranchOp = new BLL.bllBranchOpSecurity(Session2);
            return bllBranchOp.getMasterDetails(tcSoftwareType, tcOperator);
        }

        /// <summary>
        /// Forwards the operator to GetSubCodesDetails and returns its clsZipFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile GetSubCodesDetails(string lcOperator)
        {
            BLL.bllBranchOpSecurity bllBranchOp = new BLL.bllBranchOpSecurity(Session2);
            return bllBranchOp.GetSubCodesDetails(lcOperator);
        }

        /// <summary>
        /// Builds a bllBankRecoImport with the user object and passes only the country name on.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile getBankrecoimportDetail(string tcCountryName)
        {
            BLL.bllBankRecoImport bll = new BLL.bllBankRecoImport(Session2);
            return bll.getBankrecoimportDetail(tcCountryName);
        }

        /// <summary>
        /// lcError is an out value set by bll.Bankstmtimpo. WCF sends it back in the reply
        /// alongside the returned clsZipFile, so the client gets both the file and the error text
        /// from one call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Bankstmtimpo(List<BankRecoImportSC> LoListBankImport, out string lcError)
        {
            BLL.bllBankRecoImport bll = new BLL.bllBankRecoImport(Session2);
            return bll.Bankstmtimpo(LoListBankImport, out lcError);
        }

        /// <summary>
        /// Applies SilverlightFaultBehavior here as well as on the class. It calls
        /// GetExchangeDetails on bllClMktRateImp, which must assign loSampleFile; WCF returns that
        /// list with the result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        [SilverlightFaultBehavior]
        public clsZipFile getExchDetails(string OptionCalled, out List<SampleFiles> loSampleFile)
        {
            BLL.bllClMktRateImp bll = new BLL.bllClMktRateImp(Session2);
            return bll.GetExchangeDetails(OptionCalled, out loSampleFile);
        }
        /// <summary>
        /// Wraps GetImportMktRate, which takes more arguments than the client sends. The operation
        /// supplies null for the third one and a local error string by reference.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClMktRateImport(string FileName, string lcCalledState)
        {
            // The BLL signature needs an error string passed by reference, so a local starting
            // empty is given to it. Only the returned clsZipFile travels back to the client.
            string lcError = string.Empty;
            BLL.bllClMktRateImp bll = new BLL.bllClMktRateImp(Session2);
            // The null in the third position is fixed here for every call made through this
            // operation.
            return bll.GetImportMktRate(FileName, lcCalledState, null, ref lcError);
        }

        /// <summary>
        /// Goes to bllClMktRateImp.getSettlementMaster, whereas getSettlementmaster below goes to
        /// bllAutoTransUpload. The two operations with similar names reach different BLL classes
        /// and take different parameters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSettlementmaster_RBIRef(Int32 tnAngleSelection, String tcExchangecode, String tcBooktypecode, Int32 tnSettlement, DateTime tdTranDate, string OptionCalled, out List<SampleFiles> loSampleFile)
        {
            BLL.bllClMktRateImp bll = new BLL.bllClMktRateImp(Session2);
            return bll.getSettlementMaster(tnAngleSelection, tcExchangecode, tcBooktypecode, tnSettlement, tdTranDate, OptionCalled, out loSampleFile);
        }

        /// <summary>
        /// Three out values come back with the clsZipFile: _clientList, SaveButton and
        /// loSampleFiles. strRoleName, an input, sits between them in the list. The BLL call keeps
        /// the same order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSettlementmaster(Int32 tnDatasessionid, Int32 tnAngleselection, String tcExchangecode, String tcBooktypecode, Int32 tnSettlement, DateTime tdTransactiondate, out List<ModSettleExchMast> _clientList, out Boolean SaveButton, string strRoleName, out List<SampleFiles> loSampleFiles)
        {
            // Uses bllAutoTransUpload, not bllClMktRateImp as in getSettlementmaster_RBIRef.
            bllAutoTransUpload bll = new bllAutoTransUpload(Session2);
            return bll.getSettlementMaster(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, out _clientList, out SaveButton, strRoleName, out loSampleFiles);
        }

        /// <summary>
        /// The exchange, client, scrip and trade fields go to fn_getclientnetrate in the same
        /// order, with product code, rates and quantity as doubles. The result comes back as a
        /// string, not a number, so any parsing is left to the caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string fn_getclientnetrate(string icexchcode, string icexchangeoperation, string icbooktypecode, double inproductcode, string icclientcode, string icinternalclientcode, string icscripcode, DateTime idtransactiondate, string icbuyselltype, double inmarketrate, double instrikeprice, string icinstrumenttype, double inquantity)
        {
            bllAutoTransUpload bll = new bllAutoTransUpload(Session2);
            return bll.fn_getclientnetrate(icexchcode, icexchangeoperation, icbooktypecode, inproductcode, icclientcode, icinternalclientcode, icscripcode, idtransactiondate, icbuyselltype, inmarketrate, instrikeprice, icinstrumenttype, inquantity);
        }

        /// <summary>
        /// Also carries SilverlightFaultBehavior at method level.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        [SilverlightFaultBehavior]
        public clsZipFile GetClAuotTrdUpload(string FileName, string TrnDate)
        {
            // getAuotTrdUpload takes a response list by reference, so an empty list is created
            // first. Only the clsZipFile is returned to the client, not the response list.
            List<ModAutoUploadResponse> loResponse = new List<ModAutoUploadResponse>();
            bllAutoTransUpload bll = new bllAutoTransUpload(Session2);
            return bll.getAuotTrdUpload(FileName, TrnDate, ref loResponse);
        }

        /// <summary>
        /// Returns the Boolean from bllAutoTransUpload.Tradeupload. The trades arrive as
        /// tcTradesxmlfile, a string forwarded without change.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Boolean Tradeupload(string tcExchangecode, string tcBooktypecode, int tnVallan, string tcTradesxmlfile, string tcOperation, DateTime tdTransactiondate, string tcBooktype, string tcMembercode, Boolean tlClienttoclient)
        {
            bllAutoTransUpload bll = new bllAutoTransUpload(Session2);
            return bll.Tradeupload(tcExchangecode, tcBooktypecode, tnVallan, tcTradesxmlfile, tcOperation, tdTransactiondate, tcBooktype, tcMembercode, tlClienttoclient);
        }
        /// <summary>
        /// The WCF name getScripName maps to fn_getScripName in the BLL. The scrip code is the only
        /// input.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getScripName(string tcScripcode)
        {
            bllAutoTransUpload bll = new bllAutoTransUpload(Session2);
            return bll.fn_getScripName(tcScripcode);
        }
        /// <summary>
        /// Creates the BLL object inline and calls it at once. Nothing keeps the object after the
        /// call, and no dispose step is taken here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile UpdateClientNameWithNetRate(string cFileName, string cOldClientCode, string cNewClientCode, string cExchCode, string cExchangeOperation, string cBooktypeCode, DateTime dTransactionDate)
        {
            return new BLL.bllAutoTransUpload(Session2).UpdateClientNameWithNetRate(cFileName, cOldClientCode, cNewClientCode, cExchCode, cExchangeOperation, cBooktypeCode, dTransactionDate);
        }

        /// <summary>
        /// Calls SpJavelineexport on bllSydaliaWMSReport. Five out values go back next to the
        /// returned clsZipFile: SaveFile, three file names and FileStatus. All are assigned by that
        /// BLL method.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ExportWMSReport(ModSydaliaWmsReport ModWMCReport, out clsZipFile SaveFile, out string lcJavellinSuccessFileName, out string lcJavellingErrorFileName, out string lcJavellingLedgerFileName, out string FileStatus)
        {
            return new BLL.bllSydaliaWMSReport(Session2).SpJavelineexport(ModWMCReport, out SaveFile, out lcJavellinSuccessFileName, out lcJavellingErrorFileName, out lcJavellingLedgerFileName, out FileStatus);
        }

        /// <summary>
        /// The WCF name ExchangeListIntialized maps to bllImportPcMargin.getExchDetails, which
        /// receives only the transaction date.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ExchangeListIntialized(DateTime tdTrandate)
        {
            return new BLL.bllImportPcMargin(Session2).getExchDetails(tdTrandate);
        }
        /// <summary>
        /// tnAngleSelection is an Int16 here. CsvFileName is filled by the BLL and returned with
        /// the grid clsZipFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getGridData(string Exchange, string Operator, DateTime tdTransactiondate, Int16 tnAngleSelection, Int32 tnApplyreversemargin, out string CsvFileName)
        {
            return new BLL.bllImportPcMargin(Session2).getGridData(Exchange, Operator, tdTransactiondate, tnAngleSelection, tnApplyreversemargin, out CsvFileName);
        }

        /// <summary>
        /// Returns the BLL's Boolean plus two clsZipFile out values, mcCollatfile and mcSpanlevied.
        /// All three come from one call to SaveImportpcmargin.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Boolean SavepcMargin(List<ModImportPcMargin> Exchlist, string tcFileName, DateTime tdTrandate, out clsZipFile mcCollatfile, out clsZipFile mcSpanlevied)
        {
            return new BLL.bllImportPcMargin(Session2).SaveImportpcmargin(Exchlist, tcFileName, tdTrandate, out mcCollatfile, out mcSpanlevied);
        }

        /// <summary>
        /// The four header and file-name out values are declared before loExchGrd and
        /// tnCommonfileformat, and the BLL call keeps that order. The body wraps the call so
        /// bllMarginMoney is released whether it succeeds or throws.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Margin(string tdTransactiondate, Int32 tnEntireclients, out String NcdxHeader, out String tcXmlmarginfile, out String Icexheader, out String NmceHeader, List<getExchangemaster> loExchGrd, Int32 tnCommonfileformat)
        {
            // This empty clsZipFile is overwritten whenever the method returns normally. A throw
            // skips the return, so the initial object never reaches the client.
            clsZipFile mzip = new clsZipFile();
            BLL.bllMarginMoney bll = new BLL.bllMarginMoney(Session2);

            try
            {
                mzip = bll.Margin(tdTransactiondate, tnEntireclients, out NcdxHeader, out tcXmlmarginfile, out Icexheader, out NmceHeader, loExchGrd, tnCommonfileformat);
            }

            catch (Exception ex)
            {
                // Rethrows the caught exception so the failure still reaches the client. The
                // finally block runs before the exception leaves the method.
                throw ex;
            }
            finally
            {
                // AppUser.DisposeService receives the BLL object and this service. It runs on both
                // the success path and the failure path, after mzip has been assigned.
                AppUser.DisposeService<BLL.bllMarginMoney>(bll, this);
            }
            return mzip;
        }

        /// <summary>
        /// Same try/finally shape as Margin. The margin data arrives as two strings,
        /// tcXmlmarginfile and tcMarginbreakupXmlfile, and goes to globalmarginsave as is.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Boolean globalmarginsave(DateTime tdTransactiondate, string tcXmlmarginfile, string tcMarginbreakupXmlfile)
        {
            // Starts false, but is returned only after the BLL call completes. The client
            // therefore sees false only when globalmarginsave itself returns false.
            Boolean mzip = false;
            BLL.bllMarginMoney bll = new BLL.bllMarginMoney(Session2);

            try
            {
                mzip = bll.globalmarginsave(tdTransactiondate, tcXmlmarginfile, tcMarginbreakupXmlfile);
            }

            catch (Exception ex)
            {
                // Rethrown unchanged; the finally block below still releases bllMarginMoney.
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllMarginMoney>(bll, this);
            }
            return mzip;
        }
        /// <summary>
        /// Forwards dates, exchange codes and numeric switches in the same order to
        /// bllMarginMoney.globalposmargincalc. Seven out values sit in the middle of the list:
        /// CsvFileName, five clsZipFile results and vXmlFileName. More inputs follow them. Any
        /// reordering here must be mirrored in the BLL call and in client proxies.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile globalposmargincalc(DateTime tdMarketdate, Int32 tnDatasessionid, String tcNsefocode, String tcMcxcurcode, String tcNsecurcode, String tcBsefocode, DateTime tdIllstartdate, DateTime tdTransactiondate, DateTime tdFinancedate, Int32 tnSettlement, String tcBackend, Int32 tnBenstocks, Int32 tnLasPoastock, DateTime tdPoadate, DateTime tdBentopooldate, DateTime tdBentopoolenddate, String tcXmlmarginfile, Int32 tnEnablerules, String tcFilepath, Int32 tnPoamovement, String tcMcxfocode, Int32 tnEntireclients, String tcBsecurcode, Int32 tnClearbalance, Int32 tnMasterstockposition, Int32 tnBentopoolactualcr, DateTime tdMtmfinancedate, string tcMcxcomexchange, string tcNcdexcomexchange, string tcNmceexchange, Int32 tnApplybouncedebit, DateTime tdMargincrdate, out String CsvFileName, out clsZipFile mPOAStock, out clsZipFile mCollateralII, out clsZipFile mBentoClient, out clsZipFile mCollateral, out clsZipFile mDemat, out String vXmlFileName, Int32 tnIgnorespan, Int32 tnFamilymargincredit, Int32 tnPersonalpoastocks, Int32 tnExcludecashmargin, DateTime tdMargincr1date, Int32 tnNetMtmcredit, Int32 tnExcludeSebimtf, string tcIcexexchangecode, DateTime tdTplus1date, Int32 tnApplyCommoditylogic, string tcBsecomexchange, string tcNsecomexchange, Int32 tnIgnorecusaaccount, string tcBsecashexchange, string tcNsecashexchange, Int32 tnPledgeinvocation, DateTime tdMtmplus2financedate, Int32 tnIncludet1credit, DateTime tdTranminus2date, DateTime tdTranminus1date, DateTime tdTranminus3date, Int32 tnFullEarlypayincredit, Int32 tnExcludefomargin, Int32 tnIgnoremarginbenefit, Int32 tnMtf20percentbenefit, Int32 tnIncludeEPNReversal, Int32 tnEPN80Benefit, string tcNseexchange, string tcNsecurexchange, string tcMcxcurexchange, string tcBsefexchange, string tcMcxcapexchange, string tcBsecurexchange, string tcNcdexexchange, string tcIcexexchange, Int32 tnSnapshotpeakcalc)
        {
            clsZipFile mzip = new clsZipFile();
            // Released in the finally block through AppUser.DisposeService, as in Margin.
            BLL.bllMarginMoney bll = new BLL.bllMarginMoney(Session2);

            try
            {
                // The argument order matches this method's parameter order exactly, including
                // where the out arguments fall.
                mzip = bll.globalposmargincalc(tdMarketdate, tnDatasessionid, tcNsefocode, tcMcxcurcode, tcNsecurcode, tcBsefocode, tdIllstartdate, tdTransactiondate, tdFinancedate, tnSettlement, tcBackend, tnBenstocks, tnLasPoastock, tdPoadate, tdBentopooldate, tdBentopoolenddate, tcXmlmarginfile, tnEnablerules, tcFilepath, tnPoamovement, tcMcxfocode, tnEntireclients, tcBsecurcode, tnClearbalance, tnMasterstockposition, tnBentopoolactualcr, tdMtmfinancedate, tcMcxcomexchange, tcNcdexcomexchange, tcNmceexchange, tnApplybouncedebit, tdMargincrdate, out CsvFileName, out mPOAStock, out mCollateralII, out mBentoClient, out mCollateral, out mDemat, out vXmlFileName, tnIgnorespan, tnFamilymargincredit, tnPersonalpoastocks, tnExcludecashmargin, tdMargincr1date, tnNetMtmcredit, tnExcludeSebimtf, tcIcexexchangecode, tdTplus1date, tnApplyCommoditylogic, tcBsecomexchange, tcNsecomexchange, tnIgnorecusaaccount, tcBsecashexchange, tcNsecashexchange, tnPledgeinvocation, tdMtmplus2financedate, tnIncludet1credit, tdTranminus2date, tdTranminus1date, tdTranminus3date, tnFullEarlypayincredit, tnExcludefomargin, tnIgnoremarginbenefit, tnMtf20percentbenefit, tnIncludeEPNReversal, tnEPN80Benefit, tcNseexchange, tcNsecurexchange, tcMcxcurexchange, tcBsefexchange, tcMcxcapexchange, tcBsecurexchange, tcNcdexexchange, tcIcexexchange, tnSnapshotpeakcalc);
            }

            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs after the BLL call whether it returned or threw.
                AppUser.DisposeService<BLL.bllMarginMoney>(bll, this);
            }
            return mzip;
        }

        /// <summary>
        /// Takes the per-exchange XML and margin file names, header strings and flags produced by
        /// earlier margin steps. Unlike Margin and globalposmargincalc, it does not wrap the call
        /// in try/finally, so this bllMarginMoney is not passed to AppUser.DisposeService.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile marginexport(string tcMtmrepxmlfile, string tcNsefoxmlfile, string tcNsecurxmlfile, string tcMcxcurxmlfile, string tcBsefxmlfile, string tcMcxfoxmlfile, string tcNsemarginfile, string tcNsecurmarginfile, string tcMcxcurmarginfile, string tcBsefmarginfile, string tcNseexchange, string tcNsecurexchange, string tcMcxcurexchange, string tcBsefexchange, DateTime tdTransactiondate, string tcMcxcapexchange, string tcMcxcapmarginfile, Int32 tnDatasessionid, string tcFilepath, string tcBackend, string tcBsecurxmlfile, string tcBsecurcode, string tcBsecurmarginfile, string tcMcxcomexchange, string tcMcxcommarginfile, string tcMcxcomxmlfile, string tcNcdexexchange, string tcNcdexmarginfile, string tcNcdexxmlfile, string tcNmceexchange, string tcNmceexchangefile, string tcNmcexmlfile, string NcdxHeader, string tcIcexexchange, string tcIcexexchangefile, string Icexheader, string NmceHeader, Int32 tnEntireclients, Int32 tnSettlement, Int32 tnIncludecollformtm, string tcNsecomexchange, string tcNsecomexchangefile, string tcBsecomexchange, string tcBsecomexchangefile, string tcNsecashexchange, string tcNsecashexchangefile, string tcBsecashexchange, string tcBsecashexchangefile, Int32 tnCommonfileformat, Int32 tnMarginbasedpeak, string tcNse12marginfile, Int32 tnSnapshotpeakcalc)
        {
            return new BLL.bllMarginMoney(Session2).marginexport(tcMtmrepxmlfile, tcNsefoxmlfile, tcNsecurxmlfile, tcMcxcurxmlfile, tcBsefxmlfile, tcMcxfoxmlfile, tcNsemarginfile, tcNsecurmarginfile, tcMcxcurmarginfile, tcBsefmarginfile, tcNseexchange, tcNsecurexchange, tcMcxcurexchange, tcBsefexchange, tdTransactiondate, tcMcxcapexchange, tcMcxcapmarginfile, tnDatasessionid, tcFilepath, tcBackend, tcBsecurxmlfile, tcBsecurcode, tcBsecurmarginfile, tcMcxcomexchange, tcMcxcommarginfile, tcMcxcomxmlfile, tcNcdexexchange, tcNcdexmarginfile, tcNcdexxmlfile, tcNmceexchange, tcNmceexchangefile, tcNmcexmlfile, NcdxHeader, tcIcexexchange, tcIcexexchangefile, Icexheader, NmceHeader, tnEntireclients, tnSettlement, tnIncludecollformtm, tcNsecomexchange, tcNsecomexchangefile, tcBsecomexchange, tcBsecomexchangefile, tcNsecashexchange, tcNsecashexchangefile, tcBsecashexchange, tcBsecashexchangefile, tnCommonfileformat, tnMarginbasedpeak, tcNse12marginfile, tnSnapshotpeakcalc);
        }

        /// <summary>
        /// Goes to bllMarginMoney with a date and option name. The similarly named getExchDetails
        /// and GetExchDet call other BLL classes with different inputs.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetExchangeDetails(DateTime ldTranDate, string OptionName)
        {
            return new BLL.bllMarginMoney(Session2).GetExchangeDetails(ldTranDate, OptionName);
        }

        /// <summary>
        /// Forwards the exchange list, date, file type, book type and bank details to
        /// getExchangefilename in that order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getExchangefilename(List<getExchangemaster> lolist, DateTime tdTransactiondate, string tcFileType, string tcBooktypecode, String tcBankcode, string tcBankfileformat)
        {
            return new BLL.bllMarginMoney(Session2).getExchangefilename(lolist, tdTransactiondate, tcFileType, tcBooktypecode, tcBankcode, tcBankfileformat);
        }


        //--Beneficiary Login Upload
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetBenupload(String tcXmlfile)
        {
            // The XML string goes to bllBeneficiaryupload.GetBeneficiarydet, whose name differs
            // from this operation's.
            bllBeneficiaryupload bll = new bllBeneficiaryupload(Session2);
            return bll.GetBeneficiarydet(tcXmlfile);
        }
        /// <summary>
        /// Takes no input and maps to GetBendpdet on bllBeneficiaryupload.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetBenDPlist()
        {
            bllBeneficiaryupload bll = new bllBeneficiaryupload(Session2);
            return bll.GetBendpdet();
        }
        /// <summary>
        /// The WCF name Execubentoclient maps to Executebentoclinsert. The XML string and exchange
        /// list are passed in that order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string Execubentoclient(String tcXmlfile, List<BenExchlist> _listExch)
        {
            bllBeneficiaryupload bll = new bllBeneficiaryupload(Session2);
            return bll.Executebentoclinsert(tcXmlfile, _listExch);
        }
        /// <summary>
        /// Forwards the Beneficiaryupload rows and option text to SaveInvalidBenficRecords and
        /// returns its clsZipFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile SaveInvalidBenfecRec(List<Beneficiaryupload> objlstbenup, string lcOption)
        {
            BLL.bllBeneficiaryupload bll = new bllBeneficiaryupload(Session2);
            return bll.SaveInvalidBenficRecords(objlstbenup, lcOption);
        }
        /// <summary>
        /// Maps to CheckClientcode, which differs only in letter case. The client code is the
        /// single input.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile CheckClientCode(string tcClientcode)
        {
            BLL.bllBeneficiaryupload bll = new bllBeneficiaryupload(Session2);
            return bll.CheckClientcode(tcClientcode);
        }
        /// <summary>
        /// Takes no input and maps to getcompanydetails on bllBeneficiaryupload.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetCompDetails()
        {
            bllBeneficiaryupload bll = new bllBeneficiaryupload(Session2);
            return bll.getcompanydetails();
        }

        /// <summary>
        /// Operations from here build bllMenuLvlSecurity around the user object. This one passes
        /// only the role.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getUserDetails(string lcRole)
        {
            BLL.bllMenuLvlSecurity bllMType = new BLL.bllMenuLvlSecurity(Session2);
            return bllMType.getUserDetails(lcRole);
        }

        /// <summary>
        /// Passes the role and operation type to getRoleGridDetails in that order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getRoleGridDetails(string lcRole, string OpType)
        {
            BLL.bllMenuLvlSecurity bllMType = new BLL.bllMenuLvlSecurity(Session2);
            return bllMType.getRoleGridDetails(lcRole, OpType);
        }

        /// <summary>
        /// The role list arrives as a byte array and goes to the BLL undecoded. Account fields and
        /// yes/no style flags such as icadmin and iclocked travel as strings. The BLL returns a
        /// string result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcMenuLvlSec(byte[] RoleList, string UserAction, string lcUsername, string lcPassword, string lcConfPassword, string lcProfile, string icpasswordexpire, string iclocked, string icadmin, string lcResetPass, string lcMobile, string lcEmailId)
        {
            // Creates the BLL object for this call only; no dispose step follows.
            BLL.bllMenuLvlSecurity bllR = new BLL.bllMenuLvlSecurity(Session2);

            return bllR.ExProcMenuLvlSec(RoleList, UserAction, lcUsername, lcPassword, lcConfPassword, lcProfile, icpasswordexpire, iclocked, icadmin, lcResetPass, lcMobile, lcEmailId);
        }

        /// <summary>
        /// The menu data is the first string, UserMenu. The operator, firm, option and device
        /// values follow in the order the BLL expects.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public String UpdateInsertMenus(String UserMenu, string lcoperatorName, string lcFirm, string OptionType, string tcoptionname, Int32 allowclient, Int32 allowusr2save, Int32 regloginno, string regedno, string deviceinfo)
        {
            BLL.bllMenuLvlSecurity bllR = new BLL.bllMenuLvlSecurity(Session2);

            return bllR.UpdateInsertMenus(UserMenu, lcoperatorName, lcFirm, OptionType, tcoptionname, allowclient, allowusr2save, regloginno, regedno, deviceinfo);
        }

        /// <summary>
        /// The two out file paths come first in the WCF signature. The BLL takes lcOptionName first
        /// and the outs after, so the call reorders the arguments.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDPIDdetails(out string FilePath, out string FilePathMargPledge, string lcOptionName)
        {
            // Overwritten by the BLL result on a normal return; a throw skips the return.
            Model.clsZipFile mzf = new Model.clsZipFile();
            BLL.bllPOABeneficiaryStock bll = new BLL.bllPOABeneficiaryStock(Session2);
            try
            {
                // Assigns both FilePath and FilePathMargPledge through the BLL's out parameters
                // before the result is stored.
                mzf = bll.getDPIDdetails(lcOptionName, out FilePath, out FilePathMargPledge);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Releases the bllPOABeneficiaryStock through AppUser.DisposeService on both
                // success and failure.
                AppUser.DisposeService<BLL.bllPOABeneficiaryStock>(bll, this);
            }
            return mzf;
        }

        /// <summary>
        /// Forwards the import options to bllPOABeneficiaryStock.PoaBenimpo, but not in this
        /// method's own order. The BLL takes lnPersonalFee right after lccmainfilename and before
        /// cMarginFileName. It also expects ref lcError after nIgnoreinactive and two extra
        /// trailing arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile PoaBenimpo(DateTime tdValuedate, string tcDepository, string tcFilename, string tcPoacode, string strOptionName, string strPOAFileType, int inignoreholidays, int innsdledpm, string lccmainfilename, string cMarginFileName, string tcMailMarginFileName, int lnPersonalFee, int inintraday, int nIgnoreinactive, int inindp37file, int nIgnorenonpoa, int inIncludesaturday, int SpeedECSV, int SHCILNSDLPledge, int incommonfileformat, int tnFastMethod, string tcUnpledgecuspaFileName, string tcInvokCUSPA, int nIncrementalfile, int nBankTieUpFile)
        {
            // Supplied by reference because the BLL signature requires it. Only mzip is returned
            // to the client.
            string lcError = string.Empty;
            Model.clsZipFile mzip = new Model.clsZipFile();
            BLL.bllPOABeneficiaryStock bll = new BLL.bllPOABeneficiaryStock(Session2);
            try
            {
                // The two final arguments are fixed at 0 for every call through this operation.
                mzip = bll.PoaBenimpo(tdValuedate, tcDepository, tcFilename, tcPoacode, strOptionName, strPOAFileType, inignoreholidays, innsdledpm, lccmainfilename, lnPersonalFee, cMarginFileName, tcMailMarginFileName, inintraday, nIgnoreinactive, ref lcError, inindp37file, nIgnorenonpoa, inIncludesaturday, SpeedECSV, SHCILNSDLPledge, incommonfileformat, tnFastMethod, tcUnpledgecuspaFileName, tcInvokCUSPA, nIncrementalfile, nBankTieUpFile, 0, 0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs whether PoaBenimpo returned or threw, after mzip is set on the success
                // path.
                AppUser.DisposeService<BLL.bllPOABeneficiaryStock>(bll, this);
            }
            return mzip;
        }

        /// <summary>
        /// RoleButton is an out string array filled by bllGroupMenuRoleUser.getGroupDetails and
        /// returned next to the clsZipFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getGroupDetails(out string[] RoleButton)
        {
            BLL.bllGroupMenuRoleUser bll = new BLL.bllGroupMenuRoleUser(Session2);
            return bll.getGroupDetails(out RoleButton);
        }

        /// <summary>
        /// Passes the group id to getMenuRoleDetails and returns the result unchanged.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getMenuRoleDetails(string tcGroupID)
        {
            BLL.bllGroupMenuRoleUser bll = new BLL.bllGroupMenuRoleUser(Session2);
            return bll.getMenuRoleDetails(tcGroupID);
        }

        /// <summary>
        /// Forwards the group-menu-role text, group id, name, profile, software type and action, in
        /// that order. The string result goes back as is.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateInsertGroup(String GroupMenuRole, string lcGroupID, string lcGroupName, string lcProfile, string lcSoftwareType, string UserAction)
        {
            BLL.bllGroupMenuRoleUser bllR = new BLL.bllGroupMenuRoleUser(Session2);
            return bllR.UpdateInsertGroup(GroupMenuRole, lcGroupID, lcGroupName, lcProfile, lcSoftwareType, UserAction);
        }

        /// <summary>
        /// Same pattern as getGroupDetails. The out RoleButton array is filled by
        /// getUserGroupRoleDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getUserGroupRoleDetails(out string[] RoleButton)
        {
            BLL.bllGroupMenuRoleUser bll = new BLL.bllGroupMenuRoleUser(Session2);
            return bll.getUserGroupRoleDetails(out RoleButton);
        }

        /// <summary>
        /// Dates (ldFromDate, ldToDate, ldDormantdate) and flags are strings here, while the mobile
        /// number is a double. They reach UserDetailsUpdate in this order with no conversion.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string UserDetailsUpdate(string lcUserID, string lcUserName, string lcDepartment, string lcPassExpired, string lcPassword, string lcGroupID, string lcLock, string lcBranch, string lcPSID, string lcEmailID, string lcLoginStatus, string lcUserIDStatus, string ldFromDate, string ldToDate, string lcProfileName, string UserAction, string lcFirm, double lnMobile, string lcDormant, string ldDormantdate)
        {
            BLL.bllGroupMenuRoleUser bllR = new BLL.bllGroupMenuRoleUser(Session2);
            return bllR.UserDetailsUpdate(lcUserID, lcUserName, lcDepartment, lcPassExpired, lcPassword, lcGroupID, lcLock, lcBranch, lcPSID, lcEmailID, lcLoginStatus, lcUserIDStatus, ldFromDate, ldToDate, lcProfileName, UserAction, lcFirm, lnMobile, lcDormant, ldDormantdate);
        }

        /// <summary>
        /// Takes no input and returns getUserAprrovDetails's clsZipFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getUserAprrovDetails()
        {
            BLL.bllGroupMenuRoleUser bll = new BLL.bllGroupMenuRoleUser(Session2);
            return bll.getUserAprrovDetails();
        }

        /// <summary>
        /// The approval data arrives as one string, UserlvlAppro, with an option name. Both go to
        /// UpdateUserApproval unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateUserApproval(String UserlvlAppro, string tcOptionName)
        {
            BLL.bllGroupMenuRoleUser bllR = new BLL.bllGroupMenuRoleUser(Session2);
            return bllR.UpdateUserApproval(UserlvlAppro, tcOptionName);
        }

        /// <summary>
        /// Takes no input and returns the group approval clsZipFile from bllGroupMenuRoleUser.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getGroupApprovDetails()
        {
            BLL.bllGroupMenuRoleUser bll = new BLL.bllGroupMenuRoleUser(Session2);
            return bll.getGroupApprovDetails();
        }

        //Ucc Registration
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetSearchClientforUcc(string tcfirmfilter, string tcFiletrcond, string tcBranchFilter, string tcSubmainstring)
        {
            // Maps to bllUccRegistration.GetSearchClient with the firm, filter, branch and
            // sub-string filters in the same order.
            BLL.bllUccRegistration bll = new BLL.bllUccRegistration(Session2);
            return bll.GetSearchClient(tcfirmfilter, tcFiletrcond, tcBranchFilter, tcSubmainstring);
        }
        /// <summary>
        /// The WCF name GetfirmDet maps to GetFirm.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetfirmDet()
        {
            BLL.bllUccRegistration bll = new BLL.bllUccRegistration(Session2);
            return bll.GetFirm();
        }
        /// <summary>
        /// Takes no input and returns bllUccRegistration.GetBranch's result.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetBranch()
        {
            BLL.bllUccRegistration bll = new BLL.bllUccRegistration(Session2);
            return bll.GetBranch();
        }
        /// <summary>
        /// The WCF name GetExchforUCC maps to GetExchange, which also fills the out RoleButton
        /// array.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetExchforUCC(out string[] RoleButton)
        {
            BLL.bllUccRegistration bll = new BLL.bllUccRegistration(Session2);
            return bll.GetExchange(out RoleButton);
        }
        /// <summary>
        /// Maps to ExecuteUccResponce. The response file name and KRA flag are passed with the firm
        /// and exchange operation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateUccresponce(string tcFirmnumber, string tcExchOperation, string tcResponcefile, Boolean tlKraucc)
        {
            BLL.bllUccRegistration bll = new BLL.bllUccRegistration(Session2);
            return bll.ExecuteUccResponce(tcFirmnumber, tcExchOperation, tcResponcefile, tlKraucc);
        }


        /// <summary>
        /// Forwards the UCC export filters (client and branch ranges, date criteria, flags) to
        /// GetUCCClientlist in the same order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getUccClient(string tcExchcode, Int32 tnCompulsoryBank, Int32 tnOnlyUnexportedClients, Int32 tnIgnoreInActiveclient, Int32 tnExportOnlyPan, Int32 tnEntireclient, string tcStartClient, string tcEndclient, Int32 tnentirebranch, string tcStartBranch, string tcOpeningDatecriteria, Boolean tlEntiredate, Boolean tlModifiedDate, DateTime tdStartdate, DateTime tdEnddate, string tcfirmnumber, string tcExchOperation, Boolean tlCashsegment, Boolean tlKraucc, Int32 tnBulkemailmobile, Int32 tnCommodityItemsTradingstatus, Int32 tnBulkIncome, Int32 tnAccountclosure, Int32 tnBulkAddressModification, Int32 tnUnfreezeUccFile)
        {
            BLL.bllUccRegistration bll = new BLL.bllUccRegistration(Session2);
            return bll.GetUCCClientlist(tcExchcode, tnCompulsoryBank, tnOnlyUnexportedClients, tnIgnoreInActiveclient, tnExportOnlyPan, tnEntireclient, tcStartClient, tcEndclient, tnentirebranch, tcStartBranch, tcOpeningDatecriteria, tlEntiredate, tlModifiedDate, tdStartdate, tdEnddate, tcfirmnumber, tcExchOperation, tlCashsegment, tlKraucc, tnBulkemailmobile, tnCommodityItemsTradingstatus, tnBulkIncome, tnAccountclosure, tnBulkAddressModification, tnUnfreezeUccFile);
        }

        /// <summary>
        /// Maps to CreateUCCFile and returns a list of clsZipFile rather than one. The
        /// SoftwareInstallRecord list and the remaining flags keep their positions.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public List<clsZipFile> Excecuteproc(string tcXmlfile, Int32 tnSelectiveclient, Int32 tnOnlyUnexported, Int32 tnOnlyPAN, Int32 tnEntireBranch, string tcBranchcode, string tcStartClient, string tcEndClient, Int32 tnBatchnumber, Int32 tnIgnoreInactivecl, Int32 tnCompulsorybank, Int32 tnBulkModification, Int32 tnClearExportedcl, Int32 tncashorderivative, Int32 tnonlyModified, Int32 tnBankBranch, DateTime tdStartdate, DateTime tdEnddate, Int32 tnBulkEmailmobilemodification, Int32 tnUIDUpdation, Int32 tnCommodityItemsTradingstatus, Boolean tbAPIlink, List<SoftwareInstallRecord> _mlist, Int32 tnBulkIncome, Int32 tnAccountclosure, Int32 tnBseCustodian, Int32 tnBulkAddressModification, Int32 tnNewFomat, Int32 tnBulkBseBankDetails, Int32 tnUnfreezeUccFile, String tcBSEMMFD, Int32 tnBSEMBulk)
        {
            // Creates a new bllUccRegistration for this call only; nothing here disposes it.
            BLL.bllUccRegistration bll = new BLL.bllUccRegistration(Session2);
            return bll.CreateUCCFile(tcXmlfile, tnSelectiveclient, tnOnlyUnexported, tnOnlyPAN, tnEntireBranch, tcBranchcode, tcStartClient, tcEndClient, tnBatchnumber, tnIgnoreInactivecl, tnCompulsorybank, tnBulkModification, tnClearExportedcl, tncashorderivative, tnonlyModified, tnBankBranch, tdStartdate, tdEnddate, tnBulkEmailmobilemodification, tnUIDUpdation, tnCommodityItemsTradingstatus, tbAPIlink, _mlist, tnBulkIncome, tnAccountclosure, tnBseCustodian, tnBulkAddressModification, tnNewFomat, tnBulkBseBankDetails, tnUnfreezeUccFile, tcBSEMMFD, tnBSEMBulk);
        }

        /// <summary>
        /// Appru is forwarded first, and getProfileDetails fills the out RoleButton array.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getProfileDetails(string Appru, out string[] RoleButton)
        {
            BLL.bllGroupMenuRoleUser bll = new BLL.bllGroupMenuRoleUser(Session2);
            return bll.getProfileDetails(Appru, out RoleButton);
        }
        /// <summary>
        /// Most profile limits arrive as strings. lnminpswlength is the exception, an Int32.
        /// ProfileDetailsUpdate receives them in this order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string ProfileDetailsUpdate(string lcprofileid, string lcfaillogattempt, string lcpwdlifetime, string lcpwdreusetime, string lcpwdreusemax, string lcpwdlocktime, string lcpwdgracetime, string lcapproved, Int32 lnminpswlength, string lcconcurrentsession, string UserAction)
        {
            BLL.bllGroupMenuRoleUser bllR = new BLL.bllGroupMenuRoleUser(Session2);
            return bllR.ProfileDetailsUpdate(lcprofileid, lcfaillogattempt, lcpwdlifetime, lcpwdreusetime, lcpwdreusemax, lcpwdlocktime, lcpwdgracetime, lcapproved, lnminpswlength, lcconcurrentsession, UserAction);
        }
        /// <summary>
        /// Maps to bllPortfolioPosition.getExchangeCode and takes no input.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchangeSecurityCode()
        {
            BLL.bllPortfolioPosition bll = new BLL.bllPortfolioPosition(Session2);
            return bll.getExchangeCode();
        }

        //My Portfolio Transfer
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Myportfoliotransfer(Int32 tnTrfsettlement, Int32 tnOnlyPortclient, string tcExportcriteria, string tcExchangecode, string tcMethod, Int32 tnInternalcodecompare, Boolean tlOnlyFile)
        {
            // Forwards the transfer options to Myportfoliotransfer. tlOnlyFile is the single
            // Boolean among Int32 flags.
            BLL.bllPortfolioPosition bll = new BLL.bllPortfolioPosition(Session2);
            return bll.Myportfoliotransfer(tnTrfsettlement, tnOnlyPortclient, tcExportcriteria, tcExchangecode, tcMethod, tnInternalcodecompare, tlOnlyFile);
        }
        //User & Audit Report
        //User Report
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile UserReportDeatails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            // The report operations from here build bllGroupMenuRoleUser. Each passes ChkDate as a
            // string plus a from and to DateTime; both dates must be sent even if ChkDate makes
            // them unneeded.
            BLL.bllGroupMenuRoleUser bll = new BLL.bllGroupMenuRoleUser(Session2);
            return bll.UserReportDeatails(ChkDate, DtFrom, DtTo);
        }
        //Group Report
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GroupProfileReportDetails()
        {
            // Takes no input, unlike the dated reports around it.
            BLL.bllGroupMenuRoleUser bll = new BLL.bllGroupMenuRoleUser(Session2);
            return bll.GroupProfileReportDetails();
        }
        //Audit Profile Report
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile AuditProfileDetails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            // Same three inputs as UserReportDeatails, sent to AuditProfileDetails.
            BLL.bllGroupMenuRoleUser bll = new BLL.bllGroupMenuRoleUser(Session2);
            return bll.AuditProfileDetails(ChkDate, DtFrom, DtTo);
        }
        //User Audit Report
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile UserAuditRepDeatails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            // Forwards the date selection to UserAuditRepDeatails.
            BLL.bllGroupMenuRoleUser bll = new BLL.bllGroupMenuRoleUser(Session2);
            return bll.UserAuditRepDeatails(ChkDate, DtFrom, DtTo);
        }
        //Grp Audit Report
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GroupAuditRepDetails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            // Forwards the date selection to GroupAuditRepDetails.
            BLL.bllGroupMenuRoleUser bll = new BLL.bllGroupMenuRoleUser(Session2);
            return bll.GroupAuditRepDetails(ChkDate, DtFrom, DtTo);
        }
        //User Login Report
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile UserLoginRepDetails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            // Forwards the date selection to UserLoginRepDetails.
            BLL.bllGroupMenuRoleUser bll = new BLL.bllGroupMenuRoleUser(Session2);
            return bll.UserLoginRepDetails(ChkDate, DtFrom, DtTo);
        }
        //Client Code Modification
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Clientcodechange(Int32 tnDatasessionid, string tcExchangecode, string tcBooktypecode, Int32 tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, string tcOddlotbooktypecode, string tcOddlotBooktype, Int32 tnOddlotSettlement, Int32 tnIgnoreInstitution, Int32 tnFamilyinstmovement)
        {
            // Forwards the settlement and odd-lot fields to
            // bllClientIdModification.Clientcodechange in the same order.
            BLL.bllClientIdModification bll = new BLL.bllClientIdModification(Session2);
            return bll.Clientcodechange(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcBooktype, tcExchangeOperation, tcOddlotbooktypecode, tcOddlotBooktype, tnOddlotSettlement, tnIgnoreInstitution, tnFamilyinstmovement);
        }
        /// <summary>
        /// tcClientcodeFiletoimport is an out value in the middle of the inputs, returned next to
        /// the clsZipFile. The trailing N-prefixed fields are a second set of exchange and
        /// settlement values passed after the originals.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Clientcodechangeexport(Int32 tnDatasessionid, string tcExchangecode, string tcBooktypecode, Int32 tnSettlement, DateTime tdTransactiondate, string tcFilepath, string tcBooktype, string tcExchangeOperation, out string tcClientcodeFiletoimport, string tcOddlotbooktypecode, string tcOddlotBooktype, Int32 tnOddlotSettlement, Int32 tnIgnoreInstitution, Int32 tnFamilyinstmovement, string tcClichnXmlfile, string tcNExchangecode, string tcNBooktypecode, string tcNBooktype, Int32 tnNSettlement, string tcNOddlotbooktypecode, string tcNOddlotBooktype, Int32 tnNOddlotSettlement)
        {
            BLL.bllClientIdModification bll = new BLL.bllClientIdModification(Session2);
            return bll.Clientcodechangeexport(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcFilepath, tcBooktype, tcExchangeOperation, out tcClientcodeFiletoimport, tcOddlotbooktypecode, tcOddlotBooktype, tnOddlotSettlement, tnIgnoreInstitution, tnFamilyinstmovement, tcClichnXmlfile, tcNExchangecode, tcNBooktypecode, tcNBooktype, tnNSettlement, tcNOddlotbooktypecode, tcNOddlotBooktype, tnNOddlotSettlement);
        }

        //CP Deals
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Cpdeals(Int32 tnDatasessionid, string tcExchangecode, string tcBooktypecode, Int32 tnSettlement, DateTime tdTransactiondate, string tcTradefile, Int32 tnTerminalfile, string tcBooktype, string tcExchangeOperation, string tcOddlotbooktypecode, string tcOddlotBooktype, Int32 tnOddlotSettlement, FormTypeName _FormTypeName, Int32 tnNewformat, string tcExTradefile, string tcT1booktypecode, Int32 tnT1Settlement, string tcOddlotT1booktypecode, Int32 tnT1OddlotSettlement, Int32 tnCPMismatch, string tcFoExchangecode, string tcFoBooktypecode, string tcFoBooktype, Int32 tnFoSettlement, Int32 tnClearingmethod)
        {
            // _FormTypeName is a FormTypeName value, so its type must be serializable to WCF
            // clients. The T1, odd-lot and FO fields keep their positions in the Cpdeals call.
            BLL.bllClientIdModification bll = new BLL.bllClientIdModification(Session2);
            return bll.Cpdeals(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcTradefile, tnTerminalfile, tcBooktype, tcExchangeOperation, tcOddlotbooktypecode, tcOddlotBooktype, tnOddlotSettlement, _FormTypeName, tnNewformat, tcExTradefile, tcT1booktypecode, tnT1Settlement, tcOddlotT1booktypecode, tnT1OddlotSettlement, tnCPMismatch, tcFoExchangecode, tcFoBooktypecode, tcFoBooktype, tnFoSettlement, tnClearingmethod);
        }
        //Pass Expired
        [FaultContract(typeof(string))]
        [OperationContract]
        public string UpdatePasswordExpired(string cConfirmPassword)
        {
            // The confirmation string is the only input. Anything else the password update needs
            // must come from the user object given to bllGroupMenuRoleUser.
            BLL.bllGroupMenuRoleUser bllR = new BLL.bllGroupMenuRoleUser(Session2);
            return bllR.UpdatePasswordExpired(cConfirmPassword);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetUserLoginDetails()
        {
            // Takes no input and returns the string from GetUserLoginDetails as is.
            BLL.bllGroupMenuRoleUser bllR = new BLL.bllGroupMenuRoleUser(Session2);
            return bllR.GetUserLoginDetails();
        }

        //Disclaimer
        [FaultContract(typeof(string))]
        [OperationContract]
        public string getDisclaimer()
        {
            // Takes no input; the disclaimer text comes back as a plain string.
            BLL.bllGroupMenuRoleUser bllR = new BLL.bllGroupMenuRoleUser(Session2);
            return bllR.getDisclaimer();

        }

        //Prepare Margin - WebSrv
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getTransactiondateDetails(DateTime tdTransactiondate, string Option)
        {
            // Passes the date and option to bllExchangeSpanMargin.getTransactiondateDetails.
            return new BLL.bllExchangeSpanMargin(Session2).getTransactiondateDetails(tdTransactiondate, Option);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Importspanexchangemargin(List<ExchSpanMarginSC> lstExchSpn, DateTime tdTransactiondate)
        {
            // Needed only because Importspanexchangemargin takes the error text by reference. Only
            // its clsZipFile is returned.
            string lcError = string.Empty;
            return new BLL.bllExchangeSpanMargin(Session2).Importspanexchangemargin(lstExchSpn, tdTransactiondate, ref lcError);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile OddLotconversion(List<getSettlementMaster> Param)
        {
            // Forwards the getSettlementMaster list to OddLotconversion and returns a single
            // clsZipFile.
            return new BLL.bllExchangeSpanMargin(Session2).OddLotconversion(Param);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public List<clsZipFile> SaveOddlotconversion(List<getSettlementMaster> SaveParam, string FileName)
        {
            // Returns a list of clsZipFile, not one file. The settlement list and file name are
            // passed in that order.
            return new BLL.bllExchangeSpanMargin(Session2).SaveOddlotconversion(SaveParam, FileName);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getImportExchangeTransdate(DateTime tdTransactiondate, string OptionName)
        {
            // The return sits inside try. On success, the result is computed first and the finally
            // block then releases bllImportExchange before the value leaves the method.
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.getImportExchangeTransdate(tdTransactiondate, OptionName);
            }
            catch (Exception ex)
            {
                // Rethrows so the client still sees the failure; the finally block runs on this
                // path too.
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }

        /// <summary>
        /// Same try/finally shape as getImportExchangeTransdate, with a local error string passed
        /// by reference to ImportExchange.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ImportExchange(List<ExchSpanMarginSC> lstExch, string OptionName)
        {
            // Starts empty and is filled only inside bllImportExchange. This operation does not
            // return it.
            string lcError = string.Empty;
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.ImportExchange(lstExch, OptionName, ref lcError);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }
        /// <summary>
        /// _clientList is assigned through getCloseOutTranDate's out parameter before the finally
        /// block releases the BLL object.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getCloseOutTranDate(DateTime tdTransactiondate, string OptionName, out List<ModSettleExchMast> _clientList)
        {
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.getCloseOutTranDate(tdTransactiondate, OptionName, out _clientList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }

        /// <summary>
        /// Returns the list of clsZipFile from bllImportExchange.focloseout, with the same release
        /// step as the other bllImportExchange calls.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public List<clsZipFile> focloseout(List<ExchSpanMarginSC> _listFoclose, DateTime Dtransaction)
        {
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.focloseout(_listFoclose, Dtransaction);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }

        //MasterfileTransimision
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetMasterFileTransmissionUpdate(MasterFileTransmissionPara vMasterFileTransmissionPara)
        {
            // Passes the whole MasterFileTransmissionPara object to bllMasterFileTransmission and
            // returns its clsZipFile.
            return new BLL.bllMasterFileTransmission(Session2).GetMasterFileTransmissionUpdate(vMasterFileTransmissionPara);
        }


        /// <summary>
        /// The WCF name GetOperatorWiseProfileSettings maps to getOperatorWiseProfileSetting on
        /// bllOperaoterwiseProfileSetting, spelled as that class is.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetOperatorWiseProfileSettings()
        {
            return new BLL.bllOperaoterwiseProfileSetting(Session2).getOperatorWiseProfileSetting();
        }

        /// <summary>
        /// The whole ModOperatorWiseProfileSetting object goes to the BLL save, whose string reply
        /// is returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveOperatorWiseProfileSetting(Model.ModOperatorWiseProfileSetting param)
        {
            return new BLL.bllOperaoterwiseProfileSetting(Session2).SaveOperatorWiseProfileSetting(param);
        }

        /// <summary>
        /// Forwards the single main-string filter to getProCliDtls.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getProCliDtls(string tcMainstring)
        {
            return new BLL.bllOperaoterwiseProfileSetting(Session2).getProCliDtls(tcMainstring);
        }

        /// <summary>
        /// The start date, end date and option go to bllDalbedor.bllGetData. The BLL's string reply
        /// is returned as is.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string ServiceGetdatEdelwise(DateTime startdate, DateTime enddate, string option)
        {
            return new BLL.bllDalbedor(Session2).bllGetData(startdate, enddate, option);
        }

        /// <summary>
        /// Maps to getExchangeBooktypeDetails on bllMutualTradesUpload and takes no input.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getExchangeBooktypeDetail()
        {
            return new BLL.bllMutualTradesUpload(Session2).getExchangeBooktypeDetails();
        }

        /// <summary>
        /// Forwards the firm, the selected settlement rows, the date, the import and redemption
        /// file names and two Int32 switches to getMutualTrades.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getMutualTrades(string tcFirmnumber, List<getSettlementMaster> _objSelectionDetail, DateTime ldTransactiondate, string tcImportFile, string tcRedmptionFile, Int32 lnProvisiontrade, Int32 lnallotmenttrade)
        {
            return new BLL.bllMutualTradesUpload(Session2).getMutualTrades(tcFirmnumber, _objSelectionDetail, ldTransactiondate, tcImportFile, tcRedmptionFile, lnProvisiontrade, lnallotmenttrade);
        }

        //Payment Import
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getRecReqMIS(byte[] _RecMIS)
        {
            // The bytes arrive undecoded and are handed to BLLPaymentImport.getRecReqMIS as is.
            return new BLL.BLLPaymentImport(Session2).getRecReqMIS(_RecMIS);
        }

        /// <summary>
        /// Same try/finally pattern as ImportExchange. The extra dtTransaction argument is placed
        /// before the error string passed by reference.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ImportIlliquid(List<ExchSpanMarginSC> lstExch, string OptionName, DateTime dtTransaction)
        {
            // Supplied only to meet ImportIlliquid's by-reference parameter.
            string lcError = string.Empty;
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.ImportIlliquid(lstExch, OptionName, dtTransaction, ref lcError);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }

        /// <summary>
        /// The date comes before the list here, and the BLL call keeps that order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ImportBenTransction(DateTime tdTransDate, List<ExchSpanMarginSC> lstExch)
        {
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.ImportBenTransction(tdTransDate, lstExch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }

        /// <summary>
        /// Maps to GetExchangeDetails on bllImportExchange with only the option name. This is a
        /// different BLL method from the ones getExchDetails and GetExchangeDetails reach.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetExchDet(string OptionName)
        {
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.GetExchangeDetails(OptionName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }

        /// <summary>
        /// Like ImportExchange, but calls ImportNavDetails.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ImportNavDetails(List<ExchSpanMarginSC> lstExch, string OptionName)
        {
            string lcError = string.Empty;
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.ImportNavDetails(lstExch, OptionName, ref lcError);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }

        /// <summary>
        /// The date sits between the list and the option name, matching ImportExposureMargin's
        /// order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ImportExposureMargin(List<ExchSpanMarginSC> lstExch, DateTime tdTransactiondate, string OptionName)
        {
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.ImportExposureMargin(lstExch, tdTransactiondate, OptionName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }


        /// <summary>
        /// Returns a string and also fills loGrid, a clsZipFile out value. Both come from one
        /// prodCodeUpdate call before the finally block releases the BLL object.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string prodCodeUpdate(string lcExch, string lcGroupCode, string lcVallan, string lcOperation, string lcNewFile, Int32 lnFileType, string OptionName, string lcmainfilename, string lcGroupName, DateTime tdTranDate, Int32 NDefaultOrderSource, out Model.clsZipFile loGrid)
        {
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.prodCodeUpdate(lcExch, lcGroupCode, lcVallan, lcOperation, lcNewFile, lnFileType, OptionName, lcmainfilename, lcGroupName, tdTranDate, NDefaultOrderSource, out loGrid);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }
        //TrdTally
        [FaultContract(typeof(string))]
        [OperationContract]
        public String BFTrans(String Exch, String GroupCode, int Vallan, Double PrevSett, int nMethodType, int UseIntCode)
        {
            // PrevSett is a Double and the other switches are ints. The tally comes back as a
            // string from bllImportExchange.BFTrans, with no dispose step here.
            return new BLL.bllImportExchange(Session2).BFTrans(Exch, GroupCode, Vallan, PrevSett, nMethodType, UseIntCode);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public String getDematBal(String Exch, String grCode, DateTime startDate, int UseIntCode)
        {
            // Forwards exchange, group code, start date and the internal-code switch to
            // BLLDematBal.getDematBal.
            return new BLL.BLLDematBal(Session2).getDematBal(Exch, grCode, startDate, UseIntCode);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public String getFinBal(String AccCode, DateTime startDate, int UseIntCode)
        {
            // Forwards the account code, date and internal-code switch to BLLFinBalances.getFinBal
            // and returns its string.
            return new BLL.BLLFinBalances(Session2).getFinBal(AccCode, startDate, UseIntCode);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public String UnRecoEntries(String VoucherSer)
        {
            // Takes only the voucher series and returns BLLUnRecoEntries' string.
            return new BLL.BLLUnRecoEntries(Session2).UnRecoEntries(VoucherSer);
        }

        //SEBI MTF
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getProdDesc()
        {
            // Takes no input and returns BLLSEBIMTFPos.getProdDesc's clsZipFile.
            return new BLL.BLLSEBIMTFPos(Session2).getProdDesc();
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getScriptCode(string tcOptionType, DateTime tdtransdate, out string[] RoleButton)
        {
            // RoleButton is filled by getScriptCode along with the clsZipFile result.
            return new BLL.BLLSEBIMTFPos(Session2).getScriptCode(tcOptionType, tdtransdate, out RoleButton);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public String SEBIMTFPos(String Exch, String GrCode, String grName, Int32 Settlement, DateTime SaudaDate, String FileName, int prodCode, String ScriptCode, String tcOperation)
        {
            // Forwards the position details to SEBIMTFPos. The product code is an int and the
            // settlement an Int32.
            return new BLL.BLLSEBIMTFPos(Session2).SEBIMTFPos(Exch, GrCode, grName, Settlement, SaudaDate, FileName, prodCode, ScriptCode, tcOperation);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMarginDetails(String FileName, string tcBooktype)
        {
            // Goes to BLLDematBal, the same class as getDematBal, but to its getMarginDetails
            // method.
            return new BLL.BLLDematBal(Session2).getMarginDetails(FileName, tcBooktype);
        }

        //--Collateral Details
        [FaultContract(typeof(string))]
        [OperationContract]
        public String CollateralDet()
        {
            // Takes no input and returns BLLCollateralDet's string.
            return new BLL.BLLCollateralDet(Session2).CollateralDet();
        }
        //Client Fund Report
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getExchMaster()
        {
            // The WCF name getExchMaster maps to BLLClientFundRep.getExchange.
            return new BLL.BLLClientFundRep(Session2).getExchange();
        }

        /// <summary>
        /// cMemberCode and datPath are out values set by getClientFund and returned with the
        /// clsZipFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientFund(string tcExch, DateTime dtStartDate, DateTime dtEndDate, Int32 tnFileGen, string tcFileName, Int32 tnIgnoreFO, Int32 tnLedgerBal, out String cMemberCode, out String datPath)
        {
            return new BLL.BLLClientFundRep(Session2).getClientFund(tcExch, dtStartDate, dtEndDate, tnFileGen, tcFileName, tnIgnoreFO, tnLedgerBal, out cMemberCode, out datPath);
        }

        /// <summary>
        /// Both lists go to CreateDAT as sent. How names and data entries relate, and how unequal
        /// lengths are handled, is decided in BLLClientFundRep.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public String CreateDAT(List<String> lstFileName, List<String> lstFileData)
        {
            return new BLL.BLLClientFundRep(Session2).CreateDAT(lstFileName, lstFileData);
        }
        /// <summary>
        /// Sends the list to BLLClientFundRep.CreateZip. CreateZipForActInact below reaches a
        /// different CreateZip on another class.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string CreateZip(List<String> arr)
        {
            return new BLL.BLLClientFundRep(Session2).CreateZip(arr);
        }

        //Active Inactive Client
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getExchForActInAct()
        {
            // Maps to getExchange on BLLActiveInactiveClient, not on BLLClientFundRep as
            // getExchMaster does.
            return new BLL.BLLActiveInactiveClient(Session2).getExchange();
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getActInactClient()
        {
            // Takes no input and returns getActInactClient's clsZipFile.
            return new BLL.BLLActiveInactiveClient(Session2).getActInactClient();
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public String CreateZipForActInact(List<String> lstFileName)
        {
            // Calls BLLActiveInactiveClient.CreateZip with the file-name list and returns its
            // string.
            return new BLL.BLLActiveInactiveClient(Session2).CreateZip(lstFileName);
        }
        /// <summary>
        /// lcOutFile is an out list of strings set by bllUccRegistration.CreateKraUccfile and
        /// returned with the clsZipFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile CreateKraUccfile(List<GetFirmMaster> lstFirm, string tcxmlfilename, string tcExportType, Int32 tnClientSelection, Int32 tnOnlyUnexported, Int32 tnEntireBranch, string tcBranchcode, string tcStartClient, string tcEndClient, Int32 tnIgnoreInactivecl, Int32 tnonlyModified, Boolean tlKra, Boolean tlFatca, string tcClientCategory, out List<string> lcOutFile)
        {
            return new BLL.bllUccRegistration(Session2).CreateKraUccfile(lstFirm, tcxmlfilename, tcExportType, tnClientSelection, tnOnlyUnexported, tnEntireBranch, tcBranchcode, tcStartClient, tcEndClient, tnIgnoreInactivecl, tnonlyModified, tlKra, tlFatca, tcClientCategory, out lcOutFile);
        }

        //Interest Calculation
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile InterestCalc(DateTime dtJournal, DateTime dtStartDate,
        DateTime dtEndDate, Double lnInterestAmt, String lcSeriesCode,
        String lcAccountCode, Int32 lnEntireBranch, String lcBranchCode,
        Int32 lnSetOffExch, String lcExchCode, Int32 lnExcludeDerivative,
        Int32 lnEntireFirm, String lcFirmNum, Int32 lnSetOffCashAcc,
        Int32 lnEntireProduct, Int32 lnProductCode, Int32 lnCreditInterest,
        String lcNarr1, String lcNarr2, String lcNarr3, String lcNarr4,
        Int32 lnIgnoreFamily, Int32 lnFileGen, Int32 lnProductInterest,
        String lcProductString, String lnInterestFreq, Int32 lnIgnoreInactive,
        Int32 lnclearbalance, Int32 lnIgnoreMutualfund, String tcBlockomgeo,
        out clsZipFile vFileDetail, string tccgstaccount, string tcsgstaccount, string tcigstaccount, string tcugstaccount, Int32 tnapplygst, string tcProductcode, string tcClientFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcServicestate, string tcIncomeIntoffsetaccount, out clsZipFile GstIntDet, out clsZipFile JvImport, Int32 tnreceiptonrealized, Int32 tnMarkettype, Int32 tnUsePaymentstop, Int32 tnNewformat, Int32 tnInterstonInt, out clsZipFile ClientZip)
        {
            // Starts null and is assigned the BLL result on a normal return. A throw skips the
            // return, so the null is never sent back as such.
            clsZipFile mzip = null;
            // Uses a local BLL object that the finally block disposes directly, rather than
            // through AppUser.DisposeService.
            BLL.BLLInterestCalc bll = new BLL.BLLInterestCalc(Session2);
            try
            {
                // Four out values are filled by this call: vFileDetail, GstIntDet, JvImport and
                // ClientZip. The argument order matches the WCF signature exactly, including where
                // each out falls.
                mzip = bll.InterestCalc(dtJournal, dtStartDate, dtEndDate, lnInterestAmt, lcSeriesCode, lcAccountCode, lnEntireBranch, lcBranchCode, lnSetOffExch, lcExchCode, lnExcludeDerivative, lnEntireFirm, lcFirmNum, lnSetOffCashAcc, lnEntireProduct, lnProductCode, lnCreditInterest, lcNarr1, lcNarr2, lcNarr3, lcNarr4, lnIgnoreFamily, lnFileGen, lnProductInterest, lcProductString, lnInterestFreq, lnIgnoreInactive, lnclearbalance, lnIgnoreMutualfund, tcBlockomgeo, out vFileDetail, tccgstaccount, tcsgstaccount, tcigstaccount, tcugstaccount, tnapplygst, tcProductcode, tcClientFilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcServicestate, tcIncomeIntoffsetaccount, out GstIntDet, out JvImport, tnreceiptonrealized, tnMarkettype, tnUsePaymentstop, tnNewformat, tnInterstonInt, out ClientZip);
            }
            catch (Exception ex)
            {
                // Rethrows so the fault still reaches the client after the finally block below has
                // run.
                throw ex;
            }
            finally
            {
                // Calls the BLL object's own Dispose. The null assignment on the next line drops
                // this method's reference to it.
                bll.Dispose();
                bll = null;
                // Unlike any other operation here, also disposes the user object and clears
                // Session2. Per-call instancing means no later operation on this instance will use
                // it.
                if (Session2 != null)
                    Session2.Dispose();

                Session2 = null;
                // Two full collections are forced before the call returns, followed by
                // SuppressFinalize on this service instance.
                System.GC.Collect();
                System.GC.Collect();
                System.GC.SuppressFinalize(this);
            }
            return mzip;
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDetails(out String[] RoleButton)
        {
            // RoleButton is filled by BLLInterestCalc.getDetails; this call does not dispose
            // Session2.
            return new BLL.BLLInterestCalc(Session2).getDetails(out RoleButton);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getIntCalcFirm()
        {
            // Takes no input. The following getIntCalc lookups also take none and each return
            // their own clsZipFile.
            return new BLL.BLLInterestCalc(Session2).getIntCalcFirm();
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getIntCalcBranch()
        {
            // Lists branches through BLLInterestCalc.getIntCalcBranch.
            return new BLL.BLLInterestCalc(Session2).getIntCalcBranch();
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getIntCalcProduct()
        {
            // Lists products through BLLInterestCalc.getIntCalcProduct.
            return new BLL.BLLInterestCalc(Session2).getIntCalcProduct();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientList()
        {
            // Takes no input and returns BLLInterestCalc.getClientList's clsZipFile.
            return new BLL.BLLInterestCalc(Session2).getClientList();
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public String getClientName(string lcClientCode)
        {
            // Returns the client name as a string for the given code. The lookup itself is in
            // BLLInterestCalc.
            return new BLL.BLLInterestCalc(Session2).getClientName(lcClientCode);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public String SaveIntCalc(ModBreakupParamSC _Param)
        {
            // The whole ModBreakupParamSC object goes to SaveIntCalc, and its string reply is
            // returned.
            return new BLL.BLLInterestCalc(Session2).SaveIntCalc(_Param);
        }

        //Adhoc Amount Import
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getAdhocDetails(string OptionName, DateTime tdDate)
        {
            // The option name comes before the date, the same order getAdhocDetails takes.
            return new BLL.BLLAdhocAmtImp(Session2).getAdhocDetails(OptionName, tdDate);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public String ImportAdhocFile(string tcFileName, string OptionName, string lcmainfilename, Boolean lbStockhold)
        {
            // ImportAdhocFile needs an error string by reference, so an empty local is supplied.
            // Only the string result goes back.
            string lcError = string.Empty;
            return new BLL.BLLAdhocAmtImp(Session2).ImportAdhocFile(tcFileName, OptionName, lcmainfilename, lbStockhold, ref lcError);
        }

        /// <summary>
        /// WarningMsg is an out value from getExpoDemattrans, returned with the list of clsZipFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public List<clsZipFile> getExpoDemattrans(List<ExchSpanMarginSC> _listExpoDem, out string WarningMsg)
        {
            // Replaced by the BLL's list on a normal return.
            List<clsZipFile> mlisst = new List<clsZipFile>();
            BLL.bllImportExchange bllimp = new BLL.bllImportExchange(Session2);
            try
            {
                mlisst = bllimp.getExpoDemattrans(_listExpoDem, out WarningMsg);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Disposes through the BLL object's own Dispose, not AppUser.DisposeService as the
                // other bllImportExchange operations do.
                bllimp.Dispose();
                bllimp = null;
            }
            return mlisst;
        }

        /// <summary>
        /// A blank line separates the attributes from the method, which does not affect them. The
        /// message text goes to bllGroupMenuRoleUser.GetChatMessage and its reply comes back as a
        /// string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]

        public string GetChatMessage(string tcMessage)
        {
            return new BLL.bllGroupMenuRoleUser(Session2).GetChatMessage(tcMessage);
        }

        //---Master Label Identifier
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMasterLabelidentifier()
        {
            // Takes no input and returns bllFirmLvlSecurity.getMasterLabelidentifier's clsZipFile.
            return new BLL.bllFirmLvlSecurity(Session2).getMasterLabelidentifier();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string updateMasterlabel(string tcMstLblxmlfile)
        {
            // The label data arrives as one string, tcMstLblxmlfile, passed to updateMasterlabel
            // unchanged.
            return new BLL.bllFirmLvlSecurity(Session2).updateMasterlabel(tcMstLblxmlfile);
        }

        //---Dalvezo Menu Tile 
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDalvezoMenu()
        {
            // Takes no input and returns the menu clsZipFile from bllDalvezoMenuLevelSecurity.
            return new BLL.bllDalvezoMenuLevelSecurity(Session2).getDalvezoMenu();
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateDalvezoMenuSecurity(string CfileName, string CroleID, string cSameAsUserName)
        {
            // Forwards the file name, role id and same-as user name, in that order, to
            // UpdateDalvezoMenuSecurity.
            return new BLL.bllDalvezoMenuLevelSecurity(Session2).UpdateDalvezoMenuSecurity(CfileName, CroleID, cSameAsUserName);
        }


        /// <summary>
        /// The WCF name getSettleMastImport maps to ImportSettleMast, wrapped in the usual
        /// bllImportExchange try/finally.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSettleMastImport(List<ExchSpanMarginSC> lstExch)
        {
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.ImportSettleMast(lstExch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }

        //---Delete Demat-OpeningDetails
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcDeleteOpeningDet()
        {
            // Takes no input; what gets deleted is decided by bllDeleteDematDetail with the user
            // object it is given.
            return new BLL.bllDeleteDematDetail(Session2).ExProcDeleteOpeningDet();
        }

        /// <summary>
        /// Same try/finally pattern; calls TerminalUpdate with the exchange list.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile TerminalUpdate(List<ExchSpanMarginSC> lstExch)
        {
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.TerminalUpdate(lstExch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }

        #region Ltd
        /// <summary>
        /// The bllDirectPayout operations below each create their own BLL object inline and do not
        /// dispose it. This one takes no input.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBranchCode()
        {
            return new BLL.bllDirectPayout(Session2).getBranchCode();
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDirectPayoutddetails(String fileName)
        {
            // Passes the file name to getDirectPayoutddetails and returns its clsZipFile.
            return new BLL.bllDirectPayout(Session2).getDirectPayoutddetails(fileName);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getAutobenformula(String fileName)
        {
            // Passes the file name to getAutobenformula.
            return new BLL.bllDirectPayout(Session2).getAutobenformula(fileName);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public String SaveDirectpayout(String fileName)
        {
            // Saves from the named file and returns bllDirectPayout's string reply.
            return new BLL.bllDirectPayout(Session2).SaveDirectpayout(fileName);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ExportDirectpayout(modDirectPayoutparam param)
        {
            // The whole modDirectPayoutparam object is forwarded. ExportNotionalDemat below takes
            // the same parameter type.
            return new BLL.bllDirectPayout(Session2).ExportDirectpayout(param);
        }
        #endregion

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getreportdetails(string CalledFrom)
        {
            // The bllSendEmail operations below each build their own BLL object. This one passes
            // only the CalledFrom text.
            return new BLL.bllSendEmail(Session2).getreportdetails(CalledFrom);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getReportwiseBody(string RptCode = "")
        {
            // The default value applies only to C# callers compiled against this class. WCF
            // clients send the parameter like any other.
            return new BLL.bllSendEmail(Session2).getReportwiseBody(RptCode);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveMailBody(List<ReportDetailsEmailSend> listreports)
        {
            // Forwards the ReportDetailsEmailSend list to SaveMailBody and returns its string.
            return new BLL.bllSendEmail(Session2).SaveMailBody(listreports);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientdetails(string Calledfrom, string lcBranchfilter, string lcFamilyfilter, string lcClientfilter)
        {
            // Passes the caller tag and branch, family and client filters in that order.
            return new BLL.bllSendEmail(Session2).getClientdetails(Calledfrom, lcBranchfilter, lcFamilyfilter, lcClientfilter);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientFiltereddetails(string lcBranchfilter, string lcFamilyfilter, string lcClientfilter, List<SendEmailClientDetails> listClients)
        {
            // Like getClientdetails, but also sends the client's current SendEmailClientDetails
            // list instead of a caller tag.
            return new BLL.bllSendEmail(Session2).getClientFiltereddetails(lcBranchfilter,lcFamilyfilter,lcClientfilter, listClients);
        }

        //For File Only
        [FaultContract(typeof(string))]
        [OperationContract]
        public string Serverfileupload(string tcSourcefile,string tcFilename,modSendEmail param)
        {
            // Passes the source file, target file name and modSendEmail settings to
            // Serverfileupload. Its string reply is returned.
            return new BLL.bllSendEmail(Session2).Serverfileupload(tcSourcefile, tcFilename,param);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getInternetTradingvolume(Int32 tnEntiredates, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter, Int32 tnStrikepriceplusprem, string tcClientCode)
        {
            // Forwards the date range, exchange filter, strike-price switch and client code to
            // bllFirmLvlSecurity.getInternetTradingvolume.
            return new BLL.bllFirmLvlSecurity(Session2).getInternetTradingvolume(tnEntiredates, tdStartdate, tdEnddate, tcExchangefilter, tnStrikepriceplusprem,tcClientCode);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDosInternetTradingvolume(Int32 tnEntiredates, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter, Int32 tnFileType, Int32 tncopies, string tcfilename, Int32 tnStrikepriceplusprem, out string p_OutputType)
        {
            // Adds file type, copies and file name to the inputs. p_OutputType is an out value set
            // by the BLL.
            return new BLL.bllFirmLvlSecurity(Session2).getDosInternetTradingvolume(tnEntiredates, tdStartdate, tdEnddate, tcExchangefilter, tnFileType, tncopies, tcfilename, tnStrikepriceplusprem, out p_OutputType);
        }

        #region MCX Contract
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile MCXContractSC(List<ExchSpanMarginSC> lstMCXContract)
        {
            // Maps to GetMCXContract on bllImportExchange, released through AppUser.DisposeService
            // in the finally block.
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.GetMCXContract(lstMCXContract);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }
        #endregion
        #region NotionalDemat

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ExportNotionalDemat(modDirectPayoutparam param)
        {
            // Same parameter type as ExportDirectpayout, but a different bllDirectPayout method.
            return new BLL.bllDirectPayout(Session2).ExportNotionalDemat(param);
        }
        #endregion
        #region CtclExport
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile CtclExport(string tcExchange, string tcOperation, Int32 tnchkSuccessflag)
        {
            // Forwards the exchange, operation and success-flag switch to CtclExport.
            return new BLL.bllDirectPayout(Session2).CtclExport(tcExchange, tcOperation, tnchkSuccessflag);
        }

        #endregion

        #region NBFC SEBIMTF

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetCreateNewFinancialYear()
        {
            // Takes no input and returns the clsZipFile from bllCreateNewFinancialYear in the
            // BLL.SystemSupport namespace.
            return new BLL.SystemSupport.bllCreateNewFinancialYear(Session2).GetCreateNewFinancialYear();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public Boolean GetTestConnection(string vUserName, string vPassword, string vServiceName)
        {
            // The user name, password and service name go through as given. The reply is a Boolean
            // from GetTestConnection.
            return new BLL.SystemSupport.bllCreateNewFinancialYear(Session2).GetTestConnection(vUserName, vPassword, vServiceName);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile SetNewFinancialYear(List<modCreateNewFinancialYear> vFile)
        {
            // Sends the modCreateNewFinancialYear list to SetNewFinancialYear and returns its
            // clsZipFile.
            return new BLL.SystemSupport.bllCreateNewFinancialYear(Session2).SetNewFinancialYear(vFile);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetSystemConfiguration(modSystemConfigure vSystemConfigure)
        {
            // Passes the whole modSystemConfigure object to bllSystemConfigure and returns its
            // string.
            return new BLL.bllSystemConfigure(Session2).SetSystemConfiguration(vSystemConfigure);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSebiMTFDetails(Int32 tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSecExchangecode, string tcSecBooktypecode, int tnSecSettlement, string tcBuyExchangecode, string tcBuyBooktypecode, int tnBuySettlement, string tcSecBuyExchangecode, string tcSecBuyBooktypecode, int tnSecBuySettlement, Int32 tnIgnorePrevioustrades, DateTime tdPreviousdate, Int32 tnPartialsquareoff, string tcT1Booktypecode, int tnT1Settlement, string tcT1SqBooktypecode, int tnT1SqSettlement, string tcExchangeOperation, Int32 tnStoredOpeningposition, Int32 tnMultiexchange, Int32 tnNewCircular)
        {
            // Maps to getSEBIMTFDetails on bllNBFCValuation. The primary, secondary, buy and T1
            // exchange, book type and settlement groups keep their positions.
            return new BLL.bllNBFCValuation(Session2).getSEBIMTFDetails(tnProductcode, tcProducttype, tdTransactiondate, tcExchangecode, tcBooktypecode, tnSettlement, tcSecExchangecode, tcSecBooktypecode, tnSecSettlement, tcBuyExchangecode, tcBuyBooktypecode, tnBuySettlement, tcSecBuyExchangecode, tcSecBuyBooktypecode, tnSecBuySettlement, tnIgnorePrevioustrades, tdPreviousdate, tnPartialsquareoff, tcT1Booktypecode, tnT1Settlement, tcT1SqBooktypecode, tnT1SqSettlement, tcExchangeOperation, tnStoredOpeningposition, tnMultiexchange, tnNewCircular);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ExportSebiMTFDetails(Int32 tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcOperation, string tcXmlFilename, double tnTotalfundsrequired, string tcBuyExchangecode, string tcBuyBooktypecode, int tnBuySettlement, string tcSecOperation, string tcBuySecExchangecode, string tcBuySecBooktypecode, int tnBuySecSettlement, DateTime tdMarketdate, Int32 tnApplyelmrate, Int32 tnNewformat, DateTime tdFinancedate, out Model.clsZipFile loGrid, DateTime tdFinanceplusdate, Int32 tnIncluderepledgestocks, Int32 tnActualLedgermethod, string tcSqExchangecode, string tcSqBooktypecode, Int32 tnSqSettlement, Int32 tnIgnorePrevioustrades, DateTime tdPreviousdate, Int32 tnPartialsquareoff, Int32 tnUseAgreementnumber, string tcT1Booktypecode, Int32 tnT1Settlement, string tcT1SqBooktypecode, Int32 tnT1SqSettlement, Int32 tnMtfcashmargin, Int32 tnCompleteMtfreporting, Int32 tnNewCircular, Int32 tnGrossSettlement, Int32 tnMultiexchange, DateTime tdVardate)
        {
            // loGrid is an out clsZipFile in the middle of the inputs and is returned alongside
            // the main result. tnTotalfundsrequired is a double, not an Int32 like the other tn
            // fields.
            return new BLL.bllNBFCValuation(Session2).ExportSEBIMTFDetails(tnProductcode, tcProducttype, tdTransactiondate, tcOperation, tcXmlFilename, tnTotalfundsrequired, tcBuyExchangecode, tcBuyBooktypecode, tnBuySettlement, tcSecOperation, tcBuySecExchangecode, tcBuySecBooktypecode, tnBuySecSettlement, tdMarketdate, tnApplyelmrate, tnNewformat, tdFinancedate, out loGrid, tdFinanceplusdate, tnIncluderepledgestocks, tnActualLedgermethod, tcSqExchangecode, tcSqBooktypecode, tnSqSettlement, tnIgnorePrevioustrades, tdPreviousdate, tnPartialsquareoff, tnUseAgreementnumber, tcT1Booktypecode, tnT1Settlement, tcT1SqBooktypecode, tnT1SqSettlement, tnMtfcashmargin, tnCompleteMtfreporting, tnNewCircular, tnGrossSettlement, tnMultiexchange, tdVardate);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getProductMaster()
        {
            // Takes no input and returns bllNBFCValuation.getProductMaster's result.
            return new BLL.bllNBFCValuation(Session2).getProductMaster();
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getOperatorWiseSecurity(string Coperator, string OptionType)
        {
            // Passes the operator and option type to
            // bllOperatorWiseSecurity.getOperatorWiseSecurity.
            return new BLL.bllOperatorWiseSecurity(Session2).getOperatorWiseSecurity(Coperator, OptionType);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getOperatorWiseDetails(string OptionType)
        {
            // The WCF name ends in Details but calls getOperatorWiseDetail.
            return new BLL.bllOperatorWiseSecurity(Session2).getOperatorWiseDetail(OptionType);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveOperatorWiseDetail(string tcFilename, string OptionType)
        {
            // The WCF name SaveOperatorWiseDetail maps to SaveOperatorWiseSecurity. The file name
            // and option type go through in that order.
            return new BLL.bllOperatorWiseSecurity(Session2).SaveOperatorWiseSecurity(tcFilename, OptionType);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ImportPoolTransction(DateTime tdTransDate, List<ExchSpanMarginSC> lstExch)
        {
            // Same shape as ImportBenTransction, with the date before the list, but calls
            // ImportPoolTransction.
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                return bll.ImportPoolTransction(tdTransDate, lstExch);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }

        #endregion
        #region DelSebiPayout
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetSebiMtfdata(string tcExchange, string tcfilename, string tcOperation)
        {
            // GetSebiMtfdata takes an error string by reference, so an empty local is supplied.
            // Only the clsZipFile is returned.
            string lcError = string.Empty;
            return new BLL.bllDelSebiPayout(Session2).GetSebiMtfdata(tcExchange, tcfilename, tcOperation, ref lcError);
        }
        #endregion

        #region Payout

        /// <summary>
        /// Forwards the settlement filters, dates and switches to bllDematDetails.Payoutupload in
        /// the same order. DeleteDP89 is the only bool among them, and it is passed unchanged.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Payoutupload(Int32 tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string
        tcPayinpayoutsettlementfilter, string tcExCashsettlementfilter, string tcSource, String tcDematdetails, string tcFilename,
        string tcFileDirectory, string tcExchangecode, string tcBooktypecode, Int32 tnSettlement, string tcDepository, DateTime tdLedgerupto,
        DateTime tdTransactiondate, DateTime tdTransactionplus2date, DateTime tdBuyindate, string tcPayoutallocation,
        string tcNodeliverysettlementfilter, Int32 tnNextsalesdeliveryfirst, Int32 tnTilldateholding, DateTime tdHoldingupto,
        Int32 tnGrossPayin, bool DeleteDP89, Int32 tnSettlementtype, string tcIgnorePayinpayoutsettlementfilter, Int32 tnDp57enabled,
        Int32 tnMultidp, string tcOddlotBooktypecode, Int32 tnOddlotSettlement, Int32 tnAdjustPledgeqty, DateTime tdPledgedate, string tcMainFilename, Int32 tnCommonFileformat, Int32 tnNSDLEncryFile)
        {
            // The argument list mirrors the WCF signature position for position. A change to
            // either must be made to both.
            return new BLL.bllDematDetails(Session2).Payoutupload(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter, tcSource, tcDematdetails, tcFilename,tcFileDirectory, tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdLedgerupto,tdTransactiondate, tdTransactionplus2date, tdBuyindate, tcPayoutallocation,tcNodeliverysettlementfilter, tnNextsalesdeliveryfirst, tnTilldateholding, tdHoldingupto,tnGrossPayin, DeleteDP89, tnSettlementtype, tcIgnorePayinpayoutsettlementfilter, tnDp57enabled,tnMultidp, tcOddlotBooktypecode, tnOddlotSettlement, tnAdjustPledgeqty, tdPledgedate, tcMainFilename, tnCommonFileformat, tnNSDLEncryFile);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public ModDematDetails getClientmasterdetails(String tcExchangecode, String tcClientcode, Int32 tnProductcode, String tcDepository, DateTime tdLedgerupto)
        {
            // Returns a ModDematDetails object rather than a clsZipFile, so that type goes over
            // the wire as declared.
            return new BLL.bllDematDetails(Session2).getClientmasterdetails(tcExchangecode, tcClientcode, tnProductcode, tcDepository, tdLedgerupto);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientlisttable(string tcMainfilter)
        {
            // Passes the single filter string to getClientlisttable.
            return new BLL.bllDematDetails(Session2).getClientlisttable(tcMainfilter);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SavePayoutupload(string tcSource, string tcExchangecode, string tcBooktypecode,
        Int32 tnSettlement, string tcDepository, DateTime tdTransactiondate, string tcPayoutxmlfile, Int32 tnHoldalwaysclear,
        DateTime tdPayoutdate, string tcDematdetails, DateTime tdDeliveryoutdate, bool tlDirectupload, Int32 tnBlockrecord)
        {
            // Forwards the save inputs in order. tlDirectupload is a bool and tnBlockrecord an
            // Int32, both as sent by the client.
            return new BLL.bllDematDetails(Session2).SavePayoutupload(tcSource, tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdTransactiondate, tcPayoutxmlfile, tnHoldalwaysclear, tdPayoutdate, tcDematdetails, tdDeliveryoutdate, tlDirectupload, tnBlockrecord);
        }

        //Direct Payout
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile DirectPayoutupload(Int32 tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string tcPayinpayoutsettlementfilter, string tcExCashsettlementfilter, String tcDematdetails, string tcFilename, string tcFileDirectory, string tcExchangecode, string tcBooktypecode, Int32 tnSettlement, string tcDepository, DateTime tdLedgerupto, string tcNodeliverysettlementfilter, string tcExchangeOperation, DateTime tdNextSettleDate, Int32 tnSettlementtype, string tcMainFilename, DateTime tdTransactiondate, Int32 tnCommonFileformat, Int32 tnAsbadetails)
        {
            // Forwards the direct-payout inputs to DirectPayoutupload in the same order as the WCF
            // signature.
            return new BLL.bllDematDetails(Session2).DirectPayoutupload(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tcPayinpayoutsettlementfilter, tcExCashsettlementfilter, tcDematdetails, tcFilename,
                 tcFileDirectory, tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdLedgerupto, tcNodeliverysettlementfilter,
                 tcExchangeOperation, tdNextSettleDate, tnSettlementtype, tcMainFilename, tdTransactiondate, tnCommonFileformat, tnAsbadetails);
        }

        #endregion

        #region MenuTileThem_Typhoon
        [FaultContract(typeof(string))]
        [OperationContract]
        public string UpdateTilesThm(Dictionary<string, byte[]> _Param)
        {
            // The dictionary of byte arrays goes to UpdateTilesThm undecoded. The reply is a
            // string.
            return new BLL.bllMenuLvlSecurity(Session2).UpdateTilesThm(_Param);
        }


        [FaultContract(typeof(string))]
        [OperationContract]
        public string getBackImgColr(out string mBackground, out string mForeground, out byte[] vWallpaper, out byte[] MyLogo)
        {
            // Four out values, two colour strings and two byte arrays, are set by getBackImgColr
            // and returned with its string result.
            return new BLL.bllMenuLvlSecurity(Session2).getBackImgColr(out mBackground, out mForeground, out vWallpaper, out MyLogo);
        }
        #endregion

        #region BSE/NSE Frr

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile FrrNowVarmargin(DateTime tdIlliquiddate, string tcScripmasterfile, string tcBsebhavcopycsvfile)
        {
            // Passes the illiquid date and two file names to FrrNowVarmargin on
            // bllExchangeSpanMargin.
            return new BLL.bllExchangeSpanMargin(Session2).FrrNowVarmargin(tdIlliquiddate, tcScripmasterfile, tcBsebhavcopycsvfile);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveFrrNowVarmargin(DateTime tdTransct, string tcSaveFile)
        {
            // Passes the date and save-file name to SaveFrrNowVarmargin and returns its string.
            return new BLL.bllExchangeSpanMargin(Session2).SaveFrrNowVarmargin(tdTransct, tcSaveFile);
        }

        #endregion

        #region MenuTileHierarchySetting

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMenuDetaila(bool tilemasterForm)
        {
            // Forwards the tilemasterForm bool to getMenuDetaila unchanged.
            return new BLL.bllMenuLvlSecurity(Session2).getMenuDetaila(tilemasterForm);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateMenusTiles(string tcXmlfile)
        {
            // The XML string goes to UpdateMenusTiles as is; the BLL object is not disposed here.
            BLL.bllMenuLvlSecurity bllR = new BLL.bllMenuLvlSecurity(Session2);
            return bllR.UpdateMenusTiles(tcXmlfile);
        }
        #endregion

        [OperationContract]
        [FaultContract(typeof(string))]
        public string GetStronPass()
        {
            // Builds no BLL object. It asks bllBase.WebConfigVal for the "PswStrngthAllow" setting
            // with the user object and returns that string unchanged.
            return bllBase.WebConfigVal(Session2, "PswStrngthAllow");
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDetail()
        {
            // Takes no input and returns bllResetSession.GetDetail's clsZipFile.
            return new BLL.bllResetSession(Session2).GetDetail();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string saveResetSession(string tcOperator)
        {
            // Passes the operator to saveResetSession and returns its string reply.
            return new BLL.bllResetSession(Session2).saveResetSession(tcOperator);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string CheckingDependencies(string vParam)
        {
            // Passes the parameter string to CheckingDependencies on bllCheckSettingOption.
            return new BLL.bllCheckSettingOption(Session2).CheckingDependencies(vParam);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getCheckSettingOptions(List<modCheckSettingOption> settingoptions, bool FtpPath, bool Email, bool SeverMapPath, bool WCFDuplexService, bool WCFService, bool AppDependencies, bool PortNo)
        {
            // The seven bool flags choose which checks run. They are forwarded in order after the
            // setting list, so flipping two flags on the client changes which checks run.
            return new BLL.bllCheckSettingOption(Session2).getCheckSettingOptions(settingoptions, FtpPath, Email, SeverMapPath, WCFDuplexService, WCFService, AppDependencies, PortNo);
        }


        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile FileImpExpstat(Int32 tnTrandatechk, DateTime tdStartdate, DateTime tdEnddate)
        {
            BLL.bllImportExchange bll = new BLL.bllImportExchange(Session2);
            try
            {
                // Forwards the date-check switch and range to FileImpExpstat inside the usual
                // try/finally release of bllImportExchange.
                return bll.FileImpExpstat(tnTrandatechk, tdStartdate, tdEnddate);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService<BLL.bllImportExchange>(bll, this);
            }
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public List<clsZipFile> getPledgeSetup(List<ExchSpanMarginSC> _listExpoDem, string OptionName, out string WarningMsg)
        {
            // Starts null and is replaced by getPledgeSetup's list, together with the WarningMsg
            // out value, on a normal return.
            List<clsZipFile> mlisst = null;
            BLL.bllImportExchange bllimp = new BLL.bllImportExchange(Session2);
            try
            {
                mlisst = bllimp.getPledgeSetup(_listExpoDem, OptionName, out WarningMsg);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Released through AppUser.DisposeService, unlike getExpoDemattrans, which calls
                // Dispose directly.
                AppUser.DisposeService<BLL.bllImportExchange>(bllimp, this);
            }
            return mlisst;
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetAppWebConfig(int nSoftwareType, string cKey)
        {
            // Passes the software type and key to bllAppWebConfig.GetAppWebConfig and returns its
            // clsZipFile.
            return new BLL.bllAppWebConfig(Session2).GetAppWebConfig(nSoftwareType, cKey);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SetAppWebConfig(List<modAppWebConfig> UpdateDataSource)
        {
            // Sends the modAppWebConfig list to SetAppWebConfig and returns its clsZipFile.
            return new BLL.bllAppWebConfig(Session2).SetAppWebConfig(UpdateDataSource);
        }
    }
}
