/*
 * Exposes the WCF operations for POA, demat, pledge, stock transfer, charge refund and related
 * screens on the partial DayToDayService class. Each operation is a thin entry point: it builds a
 * fresh business-logic object from currentUser and forwards its arguments unchanged, except
 * InsertScripData, which adds a leading empty-string argument. Results return as clsZipFile,
 * string, bool or nothing, and out parameters such as RoleButton travel back to the client in the
 * same reply. Nothing is kept between calls here, so any order such as loading rows before saving
 * them is left to the caller and the BLL classes. Exceptions mostly propagate as they are;
 * CheckRole and CheckSettlement wrap them in FaultException, and two operations call
 * AppUser.DisposeService in a finally block.
 */
using System;
using System.Collections.Generic;
using BLL;
using Model;
using System.ServiceModel;
using BLL;
using System.ServiceModel.Activation;
using System.Data.SqlClient;
using FenraTo.Web;
using FenraTo.Web;
using Oracle.ManagedDataAccess.Client;

using DevExpress.XtraReports.UI;
using System.Web;
using System.Data.Common;
using FenraTo.Web;
using static FenraTo.Web.Global;

namespace FenraTo.Web.Service
{
    public partial class DayToDayService
    {
        #region POA to Ben Formula

        /// <summary>
        /// Forwards twenty-four screen values, in the same order, to PoaToBenLogic. WCF takes the
        /// operation name from the method name and the message element names from the parameter
        /// names, so renaming the method or any parameter changes the contract that existing
        /// clients were built against.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile Poabenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter, string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, double tnHaircut, double tnIgnorevalfactor, string tcXmlFile, DateTime tdPoadate, int tnTransfermodeclearance, DateTime tdSpandate, int tnIgnoreSebimtf)
        {
            // A new PoaToBenLogic is built on every call, so nothing computed here is still held
            // when PoatoBenSave runs; the save must receive everything it needs through its own
            // arguments.
            return new PoaToBenLogic(currentUser).Poabenformula(tnDatasessionid, tnAngleselection, tdTransactiondate, tdEffectivedate, tdFinupto, tnIgnoreamount, tcDematsettlementfilter, tcBackend, tnDisplayledgerbalances, tnClearbalance, tnIgnorefirmnumber, tcFirmfilter, tnIncludefobal, tcBranchFilter, tcDematdetails, tnIncludemargin, tcCashsettlementfilter, tnHaircut, tnIgnorevalfactor, tcXmlFile, tdPoadate, tnTransfermodeclearance, tdSpandate, tnIgnoreSebimtf);
        }

        /// <summary>
        /// Save side of POA to beneficiary, on the same logic class as Poabenformula but through
        /// setPoastkupdate. It returns void, so a normal return gives the client no status text,
        /// unlike most Save operations in this file; failures reach the client only as faults.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public void PoatoBenSave(string tcPoaxmlfile, DateTime tdPoadate, string tcPledgeeDpcode, string tcPledgeeDpid, string tcMarginreqfile, string tcMachineIP, string tcEntryDoneAt, DateTime tdExecutiondate)
        {
            new PoaToBenLogic(currentUser).setPoastkupdate(tcPoaxmlfile, tdPoadate, tcPledgeeDpcode, tcPledgeeDpid, tcMarginreqfile, tcMachineIP, tcEntryDoneAt, tdExecutiondate);
        }
        #endregion POA to Ben

        #region POA Payin
        /// <summary>
        /// Unlike the plain pass-throughs, this keeps the BLL object in a local so the finally
        /// block can hand it to AppUser.DisposeService whether the call succeeds or throws.
        /// tcFilename and tcfilename differ only by case and go to different positions, so they
        /// must not be swapped.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getDospoatomarketinstruction(string tcFilename, DateTime tdPoadate, string tcDpid, string tcTransfercritieria, DateTime tdExecutiondate, string CheqSeries, int tnFileType, int tncopies, string tcfilename, out string p_OutputType)
        {
            // Stays null until the BLL call returns normally; on an exception the method leaves
            // through the rethrow, so a failure never reaches the return below.
            clsZipFile lsOperationStatus = null;
            bllPOAPayin lopoaPayin = new bllPOAPayin(currentUser);
            try
            {
                // p_OutputType is an out parameter, so C# needs it assigned on every normal
                // return; the BLL call's own out argument is the only assignment, which is why no
                // other path returns.
                lsOperationStatus = lopoaPayin.getDospoatomarketinstruction(tcFilename, tdPoadate, tcDpid, tcTransfercritieria, tdExecutiondate, CheqSeries, tnFileType, tncopies, tcfilename, out p_OutputType);
            }
            catch (Exception ex) { throw ex; }
            finally { AppUser.DisposeService(lopoaPayin, this); }
            return lsOperationStatus;
        }
        #endregion
        #region POA Ben
        /// <summary>
        /// Beneficiary-side counterpart of getDospoatomarketinstruction, with an extra tnExtraLine
        /// value; it goes straight to PoaToBenLogic with no disposal step, and the logic class
        /// fills p_OutputType for the reply.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getDospoatobeninstruction(string tcdwFilename, DateTime tdPoadate, string tcDpid, string tcDepository, DateTime tdExecutiondate, string tcBendpcode, int tnFileType, int tncopies, string tcfilename, int tnExtraLine, out string p_OutputType)
        {
            return new PoaToBenLogic(currentUser).getDospoatobeninstruction(tcdwFilename, tdPoadate, tcDpid, tcDepository, tdExecutiondate, tcBendpcode, tnFileType, tncopies, tcfilename, tnExtraLine, out p_OutputType);
        }
        #endregion
        #region InsertShareIO
        #region Zoom_InsertShareIO
        /// <summary>
        /// Sits in the Zoom_InsertShareIO region and shares bllInsertShareIOdetails with
        /// SaveInsertPhysical, but each call gets its own instance.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getScripwisedetails(string ScripCode)
        {
            return new bllInsertShareIOdetails(currentUser).getScripwisedetails(ScripCode);
        }
        #endregion Zoom_InsertShareIO
        /// <summary>
        /// The rows arrive as a typed list plus a parameter object, not as a file name; WCF
        /// serializes both, so DistinctiveNumbrs and modInsertShareIOdetailsparam must stay
        /// compatible with the client proxies.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SaveInsertPhysical(List<DistinctiveNumbrs> listDistinctiveDet, modInsertShareIOdetailsparam param)
        {
            return new bllInsertShareIOdetails(currentUser).SaveInsertPhysical(listDistinctiveDet, param);
        }
        #endregion
        #region ScripWise_DematDetailsDetails
        /// <summary>
        /// tnAngleSelction travels beside the param object rather than inside it, so moving it into
        /// ScripWiseDematDetailsparam would change the message shape clients send.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getSharesDematDetails(ScripWiseDematDetailsparam param, int tnAngleSelction)
        {
            return new bllScripWiseDematDetails(currentUser).getSharesDematDetails(param, tnAngleSelction);
        }

        /// <summary>
        /// The client supplies five values; the service itself puts an empty string in the BLL
        /// method's first position, so that argument cannot be set by a client through this
        /// operation.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string InsertScripData(string fileName, string tcExchange, string tcSettlement, DateTime tdTransactionDate, int tnUniqueMenuID)
        {
            return new bllScripWiseDematDetails(currentUser).InsertScripData("", fileName, tcExchange, tcSettlement, tdTransactionDate, tnUniqueMenuID);
        }
        /// <summary>
        /// RoleButton is an out array returned with the string. Any exception is caught and
        /// rethrown as a FaultException built from ex.Message only, so the client receives that
        /// text as the fault reason and the server-side stack trace is not sent.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string CheckRole(out string[] RoleButton) 
        {
            try 
            {
                return new bllScripWiseDematDetails(currentUser).CheckRole(out RoleButton); 
            }
            catch (Exception ex)
            {
                // A non-generic FaultException is thrown, so the fault the client receives is not
                // typed by the declared string FaultContract; its message is carried as the
                // reason.
                throw new FaultException(ex.Message);
            }
        }
        /// <summary>
        /// Same exception wrapping as CheckRole; the getSettlementMaster item chosen on the client
        /// is passed through whole.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string CheckSettlement(getSettlementMaster SelectedBseEXchItem) 
        {
            try 
            {
                return new bllScripWiseDematDetails(currentUser).CheckSettlement(SelectedBseEXchItem); 
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }
        }
        #endregion ScripWise_DematDetails
        #region Opening Stock
        /// <summary>
        /// Returns RoleButton the same way as CheckRole but has no try/catch, so exceptions leave
        /// the service without being wrapped in a FaultException.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string CheckRoleOpeningBooks(out string[] RoleButton)
        {
            return new bllOpeningStock(currentUser).CheckRoleOpeningBooks(out RoleButton); 
        }
        /// <summary>
        /// Read side for opening stock; it shares modOpeningStockparam with savePortfolio, so
        /// changing that type affects both operations.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getOpeningStockdetails(modOpeningStockparam param)
        {
            return new bllOpeningStock(currentUser).getOpeningStockdetails(param); 
        }
        /// <summary>
        /// Two lists of the same row type arrive separately; the service does not merge or compare
        /// them, so how listdeleteditems and listscrip are combined is decided inside
        /// bllOpeningStock.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string savePortfolio(List<modOpeningStock> listdeleteditems, List<modOpeningStock> listscrip, modOpeningStockparam param)
        { 
            return new bllOpeningStock(currentUser).savePortfolio(listdeleteditems, listscrip, param); 
        }

        #region ZoomForm
        /// <summary>
        /// The substring is forwarded with no check here, so an empty or null lcSubString reaches
        /// bllOpeningStock as is.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile SearchCashCompanyMaster(string lcSubString)
        {
            return new bllOpeningStock(currentUser).SearchCashCompanyMaster(lcSubString); 
        }
        #endregion zoomform
        #endregion
        #region InternalCloseOut
        /// <summary>
        /// Read side of internal close-out; it and SaveinternalCloseOut share
        /// modInternalCloseOutparam.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getInternalCloseOutDetails(modInternalCloseOutparam param)
        { 
            return new bllInternalCloseOut(currentUser).getInternalCloseOutDetails(param); 
        }
        /// <summary>
        /// Receives the edited rows as a typed list together with the same param type used by the
        /// read.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SaveinternalCloseOut(List<InternalCloseOutDetails> listinternalCloseOut, modInternalCloseOutparam param)
        { 
            return new bllInternalCloseOut(currentUser).SaveinternalCloseOut(listinternalCloseOut, param); 
        }
        #endregion InternalCloseOut
        #region NBFCtoPOA
        /// <summary>
        /// Reads through bllNBFCtoPOA, the same class that also serves the BentoBen operations
        /// further down.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getNBFCtoPOAdetails(modNBFCtoPOAparam param)
        { 
            return new bllNBFCtoPOA(currentUser).getNBFCtoPOAdetails(param); 
        }
        /// <summary>
        /// Takes only a file name string, with no param object, unlike the read just above.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SaveNBFCtoPOA(string fileName)
        { 
            return new bllNBFCtoPOA(currentUser).SaveNBFCtoPOA(fileName); 
        }
        #endregion NBFCtoPOA
        #region BuyinReversal

        /// <summary>
        /// Exposed as getBuyInBookType but calls GetBuyInData, so searching for one name will not
        /// find the other; renaming the method to match would rename the WCF operation for clients.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getBuyInBookType(BuyInReversalparam param)
        { 
            return new bllBuyInReversal(currentUser).GetBuyInData(param); 
        }

        /// <summary>
        /// Receives the reversal rows as a list with the same BuyInReversalparam used by the read.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SaveBuyinReversal(List<BuyInReversal> listBuyinRev, BuyInReversalparam param)
        {
            return new bllBuyInReversal(currentUser).SaveBuyinReversal(listBuyinRev,param); 
        }

        #endregion

        #region BentoBen
        /// <summary>
        /// Served by bllNBFCtoPOA rather than a class of its own, and reuses modNBFCtoPOAparam; the
        /// branch list is sent as a separate argument.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getBentoBendetails(List<BranchHoldDetails> filterBranchcode, modNBFCtoPOAparam param)
        { 
            return new bllNBFCtoPOA(currentUser).getBentoBendetails(filterBranchcode, param); 
        }
        /// <summary>
        /// tlProductwiseentry is a bool, whereas most flags in this file are sent as int or short.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SaveBentoBen(string fileName,bool tlProductwiseentry)
        { 
            return new bllNBFCtoPOA(currentUser).SaveBentoBen(fileName , tlProductwiseentry); 
        }
        #endregion BentoBen
        #region CustodialMarkUnmark
        /// <summary>
        /// Returns both the data and RoleButton in one reply, so the client needs no separate role
        /// call for this screen.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getCustodialMarkupdetails(modCustodialMarkUnmarkparam param, out string[] RoleButton)
        { 
            return new bllCustodialMarkUnmark(currentUser).getCustodialMarkupdetails(param, out RoleButton); 
        }
        /// <summary>
        /// Save side of custodial mark/unmark; the rows arrive as a typed list with the shared
        /// param type.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SaveCustodialMark(List<MarkUnmarkDetails> listMarkUnmark, modCustodialMarkUnmarkparam param)
        { 
            return new bllCustodialMarkUnmark(currentUser).SaveCustodialMark(listMarkUnmark,param); 
        }
        #endregion CustodialMarkUnmark
        #region MakerAndChecker
        /// <summary>
        /// Read side of the maker-checker screen through bllMakerCheckerClearance.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getJVCheckerMakerData(modMakerCheckerClearanceparam param)
        { 
            return new bllMakerCheckerClearance(currentUser).getJVCheckerMakerData(param); 
        }
        /// <summary>
        /// indeleteanswer and icjvdetail are forwarded without checks; any meaning of the int is
        /// decided in the BLL class.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string InsertMakerChecker(int indeleteanswer, string icjvdetail)
        { 
            return new bllMakerCheckerClearance(currentUser).InsertMakerChecker(indeleteanswer, icjvdetail); 
        }
        #endregion MakerAndChecker
        #region UnpledgeReq

        /// <summary>
        /// All six unpledge operations use bllUnpledgeRequest; the three that take a file name
        /// return strings and the other three return clsZipFile.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getpledgeSummaryDetails(modPledgeRequestparam param)
        { 
            return new bllUnpledgeRequest(currentUser).getpledgeSummaryDetails(param); 
        }

        /// <summary>
        /// Takes a file name string rather than rows, like the other save operations in this
        /// region.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SavepledgeSummaryDetails(string fileName)
        { 
            return new bllUnpledgeRequest(currentUser).SavepledgeSummaryDetails(fileName); 
        }

        /// <summary>
        /// Same shape as SavepledgeSummaryDetails but calls a different BLL method.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SavePledgeResponce(string fileName)
        { 
            return new bllUnpledgeRequest(currentUser).SavePledgeResponce(fileName); 
        }

        /// <summary>
        /// tcoption is forwarded as is; any selection by its value happens in the BLL class.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile GetPledgeDetails(string tcoption)
        { 
            return new bllUnpledgeRequest(currentUser).GetPledgeDetails(tcoption); 
        }

        /// <summary>
        /// Shares modPledgeRequestparam with getpledgeSummaryDetails.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getUnpledgeReqDetails(modPledgeRequestparam param)
        { 
            return new bllUnpledgeRequest(currentUser).getUnpledgeReqDetails(param); 
        }
        /// <summary>
        /// Completes the region's file-name-based updates.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string UpdateUnpledgerequest(string fileName)
        { 
            return new bllUnpledgeRequest(currentUser).UpdateUnpledgerequest(fileName);
        }

        #endregion UnpledgeReq

        #region InsertStockTransfer

        /// <summary>
        /// Read side of stock transfer insertion through bllInsertStockTransfer.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getInsertStockDetails(InsertStockTransferparam param)
        { 
            return new bllInsertStockTransfer(currentUser).getInsertStockDetails(param); 
        }

        /// <summary>
        /// Receives two lists of different row types plus the param object, in that order, so
        /// positional callers must keep them apart.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SaveInsertStockDetails(List<InsertStockDetails> lstInsertStockDetails, List<DematshareInOutEditDetZoom> listallocategrid, InsertStockTransferparam param)
        { 
            return new bllInsertStockTransfer(currentUser).SaveInsertStockDetails(lstInsertStockDetails, listallocategrid, param);
        }

        #endregion InsertStockTransfer

        #region TurnoverChargesRefund

        #region ChequeBounceCharges 
        
        /// <summary>
        /// Besides the returned clsZipFile, three out values (a file name and two clsZipFile
        /// objects) go back in the same reply.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile ChequeBounceChargesDetails(getTurnChargesRefund param, out string tcOutputfile, out clsZipFile lozip, out clsZipFile JvOutFile)
        {
            return new bllTurnoverChargesRefund(currentUser).ChequeBounceChargesDetails(param, out tcOutputfile, out lozip,out JvOutFile);
        }

        /// <summary>
        /// Saves with a file name string and returns JvOutFile as an extra out clsZipFile.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile SaveChequeBounceChargesDetails(getTurnChargesRefund param, string tcChequexmlfile, out clsZipFile JvOutFile)
        {
            return new bllTurnoverChargesRefund(currentUser).SaveChequeBounceChargesDetails(param, tcChequexmlfile, out JvOutFile);
        }

        #endregion

        #endregion TurnoverChargesRefund

        #region NBFCValuation

        /// <summary>
        /// Exposed as RefreshNBFCValSc but calls RefreshNBFCVal; RoleButton comes back as an out
        /// array.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile RefreshNBFCValSc(out string[] RoleButton)
        {
            return new bllNBFCValuation(currentUser).RefreshNBFCVal(out RoleButton); 
        }

        /// <summary>
        /// Exposed as NBFCDataSave but calls NBFCFile, so searching for one name will not find the
        /// other.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string NBFCDataSave(string XmlFileName)
        {
            return new bllNBFCValuation(currentUser).NBFCFile(XmlFileName); 
        }
        #endregion NBFCValuation

        #region StrikePrice

        /// <summary>
        /// Strike price lookups are served by bllNBFCValuation, the same class as the NBFC
        /// valuation operations.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getStrikePriceDtls(string tcExchangeCode, string tcBookType, int tnSettlement, string tcCompCode)
        {
            return new bllNBFCValuation(currentUser).getStrikePriceDtls(tcExchangeCode, tcBookType, tnSettlement, tcCompCode); 
        }

        /// <summary>
        /// The out RoleButton sits between tlIncludebf and tlOptionsatprevclose, so positional
        /// callers must keep that order exactly.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile RefreshStrikePrice(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, string tcNotionalfilter, bool tlIncludebf, out string[] RoleButton, bool tlOptionsatprevclose)
        {
            return new bllNBFCValuation(currentUser).RefreshStrikePrice(tnAngleselection, tcClientfilter, tcScripfilter, tcCashhavingfilter, tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter, tcNotionalfilter, tlIncludebf, out RoleButton, tlOptionsatprevclose);
        }

        /// <summary>
        /// Forwards three doubles and a file name to bllNBFCValuation; no range checks are made
        /// here.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SaveStrikePrice(DateTime tdTransactiondate, string tXmlFilename, double tnBonusmultiplier, double tnReductionvalue, string tcExchangeOperation, double tnHavalarate)
        {
            return new bllNBFCValuation(currentUser).SaveStrikePrice(tdTransactiondate, tXmlFilename, tnBonusmultiplier, tnReductionvalue, tcExchangeOperation, tnHavalarate); 
        }
        #endregion StrikePrice

        #region BonusAllocation

        /// <summary>
        /// Served by bllBonusallocation even though the called method is named for demerger.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getScripDemerger(List<BonusallocationSC> mList, string tcScripcode, string tcExchange, string tcBooktypecode, int tnSettlement, DateTime tdUptodt, bool tlMaincompanyclosure, bool tlPoastock, bool tlOnlyPOA)
        {
            return new bllBonusallocation(currentUser).getScripDemerger(mList, tcScripcode, tcExchange, tcBooktypecode, tnSettlement, tdUptodt, tlMaincompanyclosure, tlPoastock, tlOnlyPOA);
        }

        /// <summary>
        /// Three separate dates, tdUpdate, tdEntrydate and tdPOADate, are forwarded in distinct
        /// positions among fifteen arguments.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string getScripDemergerSave(DateTime tdUpdate, string tcExchcode, string tcBooktypecode, string tcTranBooktypecode, int tnSettlement, string tcScripcode, string tcXmlfile, int tnMaincompanyclose, string tcPOABooktypecode, bool tlPoastock, DateTime tdEntrydate, bool tlOnlyPoastock, int tnOpensettlement, DateTime tdPOADate,int tnAvoidfraction)
        {
            return new bllBonusallocation(currentUser).getScripDemergerSave(tdUpdate, tcExchcode, tcBooktypecode, tcTranBooktypecode, tnSettlement, tcScripcode, tcXmlfile, tnMaincompanyclose, tcPOABooktypecode, tlPoastock, tdEntrydate, tlOnlyPoastock, tnOpensettlement, tdPOADate,tnAvoidfraction);
        }

        #endregion

        #region Change Execution Date

        /// <summary>
        /// Two ranges are given: serial numbers with tnEntireserialno, and batch numbers with
        /// tnEntirebatch; no check is made here that a start is not above its end.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile GetChangeExecdateDet(string tcDepository,
                                     string tcExchangecode,
                                     int tnEntireserialno,
                                     long tnStartserialno,
                                     long tnEndserialno,
                                     DateTime tdOldExecutiondate,
                                     int tnOnlybentoclient,
                                     int tnPledgeinstruction,
                                     int tnEntirebatch,
                                     long tnStartbatchnumber,
                                     long tnEndbatchnumber)
        {
            return new bllChExecDate(currentUser).GetChangeExecdateDet(tcDepository, tcExchangecode, tnEntireserialno, tnStartserialno, tnEndserialno, tdOldExecutiondate, tnOnlybentoclient, tnPledgeinstruction, tnEntirebatch, tnStartbatchnumber, tnEndbatchnumber);
        }

        /// <summary>
        /// Returns a bool, unlike the string results of most save operations here.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public bool SaveChangeExecDate(DateTime tdNewExecutiondate, string FileName, int tnPledgeinstruction,string tcOptionType,string tcCurrentstatus)
        {
            return new bllChExecDate(currentUser).SaveChangeExecDate(tdNewExecutiondate, FileName,tnPledgeinstruction, tcOptionType, tcCurrentstatus);
        }

        #endregion

        #region DeleteStockTransfer

        /// <summary>
        /// Read side of stock transfer deletion; the date range is forwarded without checks.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getDeleteStockTransfer(int nAngleselection, string cDematsettlementfilter, DateTime dStartdate, DateTime dEnddate, string cScripfilter)
        {
            return new bllDeleteStockTransfer(currentUser).getDeleteStockTransfer(nAngleselection, cDematsettlementfilter, dStartdate, dEnddate, cScripfilter);
        }

        /// <summary>
        /// Takes only a file name string.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string setDeleteStockTransfer(string cTradexmlfile)
        {
            return new bllDeleteStockTransfer(currentUser).setDeleteStockTransfer(cTradexmlfile);
        }

        #endregion

        #region TransactionBook

        /// <summary>
        /// Sits in the TransactionBook region and uses bllTransactionBook.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string saveSEBIMtfOTP(string cTradexmlfile, string tcMachineIP, string tcDoneAt, ModPledOTSave _param)
        {
            return new bllTransactionBook(currentUser).saveSEBIMtfOTP(cTradexmlfile, tcMachineIP, tcDoneAt, _param);
        }
        
        #endregion

        #region Pooltopool
        /// <summary>
        /// Pool-to-pool transfer is handled by bllDematShareDeletion, not a class named for the
        /// transfer.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SavePooltoPooltransfer(string tcXmlFilename, DateTime tdExecutiondate, DateTime tdTransactionDate, string tcClientCode, string tcScripCode, string tcOptionType)
        {
            return new bllDematShareDeletion(currentUser).SavePooltoPooltransfer(tcXmlFilename,tdExecutiondate,tdTransactionDate, tcClientCode,  tcScripCode, tcOptionType);
        }
        #endregion

        #region PledgeCharges

        /// <summary>
        /// Returns the charge data and RoleButton together.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getPledgeChargesDetail(out string[] RoleButton)
        {
            return new bllPledgeCharges(currentUser).getPledgeChargesDetail(out RoleButton);
        }

        /// <summary>
        /// Takes a WriteOffExProcParam even though it serves pledge charges.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile ExProcPldgeeCharges(WriteOffExProcParam vGetWriteOffExProcExeParm)
        {
            return new bllPledgeCharges(currentUser).ExProcPldgeeCharges(vGetWriteOffExProcExeParm); ;
        }

        #endregion

        #region LDClassLibrary

        /// <summary>
        /// Returns a string for the given DP code with no check here.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string getDepository(string Dpcode)
        {
            return new bllLDClassLibrary(currentUser).getDepository(Dpcode);
      
        }
        #endregion

        #region ShortageAllocation

        /// <summary>
        /// Served by bllNBFCValuation although it sits in a ShortageAllocation region; the four int
        /// flags are forwarded in order.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getSEBQtrlySummary(int tnConsiderassettle,int tnIgnoreinstitution,int tnIgnoreSubbroker,int tnIgnoreclientwithzero)
        {
            return new bllNBFCValuation(currentUser).getSEBQtrlySummary(tnConsiderassettle, tnIgnoreinstitution, tnIgnoreSubbroker, tnIgnoreclientwithzero);
        }
        #endregion

        #region TurnoverChargesRefund

        /// <summary>
        /// Exposed as getTurnoverChargesDetails but calls bllTurnoverChargesRefundFill.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getTurnoverChargesDetails(string tcOption)
        {
            return new bllTurnoverChargesRefund(currentUser).bllTurnoverChargesRefundFill(tcOption);
        }

        /// <summary>
        /// Six out values return with the clsZipFile: four strings, one clsZipFile and the CSV file
        /// name, all filled by the BLL call.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getTurnoChargesRefundDetails(getTurnChargesRefund TurnChargesRefund, out string tcOutputfile, out clsZipFile SaveFile, out string jvSaveFileMsg, out string jvFileSave, out string dpFileSave, out string CsvFileName)
        {
            return new bllTurnoverChargesRefund(currentUser).getTurnChargesRefund(TurnChargesRefund, out tcOutputfile, out SaveFile, out jvSaveFileMsg, out jvFileSave, out dpFileSave, out CsvFileName);
        }
        
        /// <summary>
        /// Exposed as getProductFOBrokerage but calls GetProductBrokerage.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string getProductFOBrokerage(getTurnChargesRefund TurnChargesRefund)
        {
            return new bllTurnoverChargesRefund(currentUser).GetProductBrokerage(TurnChargesRefund);
        }
        #endregion

        #region NOC_500

        /// <summary>
        /// All NOC_500 operations use bllDeliveryRequest, each on a fresh instance.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getBranchList()
        {
            return new bllDeliveryRequest(currentUser).getBranchList();
        }
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getClientList(string ClientName, string BranchCode)
        {
            return new bllDeliveryRequest(currentUser).getClientList(ClientName, BranchCode);
        }
        /// <summary>
        /// Returns two out strings alongside the client data; both are set by the BLL call.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getClient(string ClientCode, string BranchCode, string OptionCalled, out string ClientExistMessage, out string TransDateCheck)
        {
            return new bllDeliveryRequest(currentUser).getClient(ClientCode, BranchCode, OptionCalled, out ClientExistMessage, out TransDateCheck);
        }
       
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getDPCodes(string ClientCode)
        {
            return new bllDeliveryRequest(currentUser).getDPCodes(ClientCode);
        }
        /// <summary>
        /// tnEntirerefno and tcReferencenumber are forwarded together; how one affects the other is
        /// decided in the BLL class.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getDeliveryRequest(string ClientCode, DateTime transactiondate, string PanNumber, int tnEntirerefno, String tcReferencenumber)
        {
            return new bllDeliveryRequest(currentUser).getDeliveryRequest(ClientCode, transactiondate, PanNumber, tnEntirerefno, tcReferencenumber);
        }
        /// <summary>
        /// Takes a raw byte array alongside the entity, so the byte layout is agreed between client
        /// and BLL, not here.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string InsertUpdateDeliveryRequest(byte[] deliveryParameter, DeliveryRequestEntity deliveryRequest)
        {
            return new bllDeliveryRequest(currentUser).InsertUpdateDeliveryRequest(deliveryParameter, deliveryRequest);
        }

        #endregion

        #region NBFCtoSecurities
        /// <summary>
        /// Same disposal pattern as getDospoatomarketinstruction; the return inside try still lets
        /// the finally block run before the value reaches the caller.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getSecuritytoNBFC(ModNBFCtoSecurities nbfc)
        {
            bllNBFCtoSecurities BLL = new bllNBFCtoSecurities(currentUser);
            try
            {
                return BLL.getSecuritytoNBFC(nbfc);
            }
            catch (Exception ex) { throw ex; }
            finally { AppUser.DisposeService(BLL, this); }
        }
        #endregion

        #region  Shortage Allocation

        /// <summary>
        /// Returns the shortage data with RoleButton in one reply.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getInterMktShort(string SettlementFilter, string Exchange, string BookType, int Settlement, out string[] RoleButton)
        {
            return new bllShortageAllocation(currentUser).getInterMktShort(SettlementFilter, Exchange, BookType, Settlement, out RoleButton);
        }
        /// <summary>
        /// Export takes only a file name string.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile ExportIntMktShort(string FileName)
        {
            return new bllShortageAllocation(currentUser).ExportIntMktShort(FileName);
        }

        #endregion  Shortage Allocation



    }
}
