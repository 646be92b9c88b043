/*
 * Exposes a WCF service in which each operation hands its arguments to one business object from
 * the BLL namespace and returns that object's result. Arguments are sometimes reordered or
 * converted on the way. Each operation builds a fresh business object and passes it the user
 * object that the constructor fetched through AppUser.GetUserObj(), so that object is the only
 * state the operations share. Because instancing is per call, the constructor and the lookup run
 * once for every incoming request, and nothing from one call carries into the next. Out parameters
 * of the business methods are passed straight through, so WCF returns them in the reply beside the
 * return value, which is usually a clsZipFile. Most operations declare a string fault contract; a
 * handful near the top do not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using BLL;
using System.ServiceModel.Activation;
using System.Web.ApplicationServices;
using System.ServiceModel;

namespace FenraTo.Web.Services
{
    /// <summary>
    /// The empty Namespace puts the contract's messages in no XML namespace instead of WCF's
    /// default one. PerCall gives each request its own instance, so the constructor runs before
    /// every operation. ServiceKnownType makes WCF call the static GetKnownTypes method on
    /// KnownTypesProvider for extra types the serializer must accept. AspNetCompatibility set to
    /// Allowed lets the service run whether or not the host turns compatibility mode on.
    /// </summary>
    [ServiceContract(Namespace = "")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SilverlightFaultBehavior]
    [ServiceKnownType("GetKnownTypes", typeof(KnownTypesProvider))]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]

    public class UtilityService
    {
        /// <summary>
        /// Holds the user object for the current request. It is set once in the constructor and
        /// handed to the constructor of every business object the operations create. With PerCall
        /// instancing it lives for one request only.
        /// </summary>
        Model.modUser Session2 = null;
        
        /// <summary>
        /// Runs at the start of every request because of PerCall instancing. The user lookup
        /// therefore repeats for each call, and its result is never shared between requests.
        /// </summary>
        public UtilityService()
        {
           // An exception from this lookup escapes the constructor, so WCF fails the call before
           // the requested operation body runs.
           Session2 = AppUser.GetUserObj();
        }

        #region SEBIMTFposition
        /// <summary>
        /// Exports position data through bllFTPostionExport. The main result is the returned
        /// clsZipFile, and a second clsZipFile comes back through the out parameter vSingleFile.
        /// </summary>
        [OperationContract]
        public clsZipFile SEBIMTFposition(FTPositionExportParam vParam, out clsZipFile vSingleFile)
        {
            // Both ref lists start empty on every call and are not part of the reply. Whatever the
            // business method puts into them stays on the server and is gone when the call ends.
            List<string[]> vDeleteData = new List<string[]>(); List<string> vOnlineFileNames = new List<string>();
            return new bllFTPostionExport(Session2).SEBIMTFposition(vParam, ref vDeleteData, ref vOnlineFileNames, out vSingleFile);
        }
        #endregion

        #region Ftderivativesposition
        /// <summary>
        /// Same shape as SEBIMTFposition, with the same FTPositionExportParam input. It calls the
        /// Ftderivativesposition method of bllFTPostionExport instead.
        /// </summary>
        [OperationContract]
        public clsZipFile Ftderivativesposition(FTPositionExportParam vParam, out clsZipFile vSingleFile)
        {
            // These are fresh, empty ref lists local to this call. They are never returned, so
            // nothing builds up across requests.
            List<string[]> vDeleteData = new List<string[]>(); List<string> vOnlineFileNames = new List<string>();
            return new bllFTPostionExport(Session2).Ftderivativesposition(vParam, ref vDeleteData, ref vOnlineFileNames, out vSingleFile);
        }
        #endregion

        #region getExchangeDetails
        /// <summary>
        /// Looks up exchange details for the given option type through bllFTPostionExport. The
        /// string is forwarded unchanged, so the values it accepts are decided by that business
        /// class.
        /// </summary>
        [OperationContract]
        public clsZipFile getExchangeDetails(string tcOptionType)
        {
            return new bllFTPostionExport(Session2).getExchangeDetails(tcOptionType);
        }
        #endregion

        #region MyRegion

        /// <summary>
        /// Reads grid data for a client master export from the named file through
        /// BLLClientMasterExport. The file name is passed on without checks.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientMasterExportGridData(string fileName)
        {
           return new BLLClientMasterExport(Session2).getClientMasterExportGridData(fileName);
        }

        #endregion MyRegion

        #region MyRegion

        /// <summary>
        /// Runs the client export described by vParam. The zip data is the return value, and the
        /// zip file name comes back through the out parameter; both are produced by
        /// BLLClientMasterExport.Clientexport.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Clientexport(Model.ClientExportParam vParam, out string zipFileName)
        {
            return new BLLClientMasterExport(Session2).Clientexport(vParam, out zipFileName);
        }


        #endregion MyRegion

        /// <summary>
        /// Returns firm master data from BLLClientMasterExport and takes no input other than the
        /// user object held by this instance. No FaultContract is declared here.
        /// </summary>
        [OperationContract]
        public clsZipFile getFirmMaster()

        {
            return new BLLClientMasterExport(Session2).getFirmMaster();
        }


        #region MyRegion
        /// <summary>
        /// Fetches lien pay-in and payout details. The business method also supplies the next
        /// trading date as a string, which WCF returns in NextTrdDate.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile LienPayinPayoutDetails(out string NextTrdDate)
        {
            return new bllLienPayinPayout(Session2).LienPayinPayoutDetails( out NextTrdDate);
        }
        #endregion MyRegion

        #region Asianlien
        /// <summary>
        /// Accepts forty-eight parameters and forwards each one, in the same order, to
        /// bllLienPayinPayout.Asianlien. Three out values come back: the ListContainer list and the
        /// debit and credit file names. The call is positional and many neighbours share a type, so
        /// an added or reordered parameter must be mirrored exactly in the business method.
        /// Otherwise values would land in the wrong slot and still compile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Asianlien(string tcClientcode, DateTime tdFinancestartdate, DateTime tdFinanceenddate, DateTime tdProjstartdate, DateTime tdProjenddate, DateTime tdProj1startdate, DateTime tdProj1enddate, int tnEntirecompanies, int tnIgnorecredit, string tcBankcode, string tcFilepath, string tcBankformat, DateTime tdTodaydate, string tcPayseries, string tcExchangecode, string tcPaymentline1, string tcPaymentline2, string tcPaymentline3, string tcPaymentline4, DateTime tdVoucherdate, string tcCashbankcode, string tcTransferbankacctno, string tcReceiptline1, string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, string tcCompanybankacctno, string tcLoginname, string tcLoginpassword, string tcServername, string tcDatabasename, string tcRecseries, string tcLienfile, string tcBankBranchcode, int tnIgnoremarginac, string tcFirmFilter, string tcIpaddress, string tcPortnumber, int tnLientodebit, out List<ListContainer> mRecPayContainer, bool tlISO8583, string tcMarkLienFile, bool lbBob, bool lbCanara, int tnPurpose, out string tcDebitfile, out string tcCreditfile, int tnPickupentirelien)
        {
            // The out arguments are mixed in among ordinary ones here, position for position as in
            // the business method's signature. Keep mRecPayContainer, tcDebitfile and tcCreditfile
            // in those slots when editing.
            return new bllLienPayinPayout(Session2).Asianlien(tcClientcode, tdFinancestartdate, tdFinanceenddate, tdProjstartdate, tdProjenddate, tdProj1startdate, tdProj1enddate, tnEntirecompanies, tnIgnorecredit, tcBankcode, tcFilepath, tcBankformat, tdTodaydate, tcPayseries, tcExchangecode, tcPaymentline1, tcPaymentline2, tcPaymentline3, tcPaymentline4, tdVoucherdate, tcCashbankcode, tcTransferbankacctno, tcReceiptline1, tcReceiptline2, tcReceiptline3, tcReceiptline4, tcCompanybankacctno, tcLoginname, tcLoginpassword, tcServername, tcDatabasename, tcRecseries, tcLienfile, tcBankBranchcode, tnIgnoremarginac, tcFirmFilter, tcIpaddress, tcPortnumber, tnLientodebit, out mRecPayContainer, tlISO8583, tcMarkLienFile, lbBob, lbCanara, tnPurpose, out tcDebitfile, out tcCreditfile, tnPickupentirelien);
        }
        #endregion

        #region MyRegion
        /// <summary>
        /// Stores the edited lien grid rows through bllLienPayinPayout. It returns nothing, so the
        /// only sign of success is that no fault comes back.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public void SaveLienGridValue(List<LienPayinPayoutSC> loParam)
        {
            new bllLienPayinPayout(Session2).SaveLienGridValue(loParam);
        }
        #endregion MyRegion

        /// <summary>
        /// Exposes fifteen of the inputs Hrrtlien needs. The business method takes one more string,
        /// which this operation always fills with String.Empty, so clients cannot set it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Hrrtlien(string tcSegmenttype, DateTime tdFinancedate, DateTime tdTodaydate, string tcExchangecode,
        DateTime tdVoucherdate, string tcCashbankcode, string tcReceiptline1, string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, string tcRecseries, int tnLientodebit,
            DateTime tdFinanceplusonedate, int tnPurpose, int tnIgnoresuffix)
        {
            // The extra trailing String.Empty is the business method's sixteenth argument. Every
            // other argument keeps the order it has in this operation's signature.
            return new bllLienPayinPayout(Session2).Hrrtlien(tcSegmenttype, tdFinancedate, tdTodaydate, tcExchangecode, tdVoucherdate, tcCashbankcode, tcReceiptline1, tcReceiptline2, tcReceiptline3, tcReceiptline4, tcRecseries, tnLientodebit, tdFinanceplusonedate, tnPurpose, tnIgnoresuffix, String.Empty);
        }

        /// <summary>
        /// 676 - Deletion of Day Data
        /// </summary>
        [OperationContract]
        public clsZipFile getDeletDayData(string Firmnumber, string tcFormoption, DateTime tdStartdate, DateTime tdEnddate)
        {
            // The argument order differs from this operation's signature: the two dates go first,
            // then tcFormoption, then Firmnumber. For example, getDeletDayData("F1", "X", d1, d2)
            // reaches the business layer as GetDeleteDayData(d1, d2, "X", "F1").
            return new bllDeleteDayData(Session2).GetDeleteDayData(tdStartdate, tdEnddate, tcFormoption, Firmnumber);
        }

        /// <summary>
        /// Processes the given tblDeleteDay rows for the start date, terminal and transaction type
        /// through bllDeleteDayData, and returns the list of rows it produces. Like
        /// getDeletDayData, it declares no FaultContract.
        /// </summary>
        [OperationContract]
        public List<tblDeleteDay> ExProcDelDayData(List<tblDeleteDay> vDelDemaEntyExParm, DateTime tdStartDate, string TerminalNo, string TranType)
        {
            return new bllDeleteDayData(Session2).ExProcDelDayData(vDelDemaEntyExParm, tdStartDate, TerminalNo, TranType);
        }

        /// <summary>
        /// Loads demat detail rows for one settlement through bllDeleteDematDetail. The six keys
        /// are forwarded in the order they are received.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDelDematDetail(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate)
        {
            return new bllDeleteDematDetail(Session2).getDelDematDetail(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate);
        }

        /// <summary>
        /// Returns pay date data through bllDeleteDematDetail. Spinedit and finansYear arrive as
        /// strings and are not parsed here, so their format rules live in the business class.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile OpPayDate(string Firmnumber, string exchangecode, string Gcode, string Spinedit, string finansYear)
        {
            return new bllDeleteDematDetail(Session2).OpPayDate(Firmnumber, exchangecode, Gcode, Spinedit, finansYear);
        }

        /// <summary>
        /// Runs the deletion for the settlements in _listselected and returns the business method's
        /// string result directly to the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcDelDemEntry(List<getSettlementMaster> _listselected, string tctransaction, DateTime tdTransactionDate)
        {
            return new bllDeleteDematDetail(Session2).ExProcDelDemEntry(_listselected, tctransaction, tdTransactionDate);
        }
        #region getFtOdinMarginDetails

        /// <summary>
        /// Returns margin details for the given ctclSoftware value through BLLFTOdinMarginUpload.
        /// The integer is passed on without a range check.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getFtOdinMarginDetails(int ctclSoftware)
        {
            return new BLLFTOdinMarginUpload(Session2).getFtOdinMarginDetails(ctclSoftware);
        }

        #endregion

        #region getOdinMarginUploadExport

        /// <summary>
        /// Builds the margin upload export from the named file, forwarding loadedForm with it. The
        /// file names come back through zipFileNames as a list of string lists.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getOdinMarginUploadExport(string fileName, string loadedForm, out List<List<string>> zipFileNames)
        {
            return new BLLFTOdinMarginUpload(Session2).getOdinMarginUploadExport(fileName, loadedForm, out zipFileNames);
        }
        #endregion
        #region getOdinGridData
       
        /// <summary>
        /// Returns a list of clsZipFile objects for the given files. The business method takes an
        /// array, so the list is copied into one first.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public List<clsZipFile> getOdinGridData(List<string> fileName)
        {
            // List<string>.ToArray is an instance call, so a null list throws
            // NullReferenceException here before the business layer is reached. An empty list
            // becomes an empty array.
            return new BLLFTOdinMarginUpload(Session2).getOdinGridData(fileName.ToArray());
        }
        #endregion

        #region getExchDPC9
        /// <summary>
        /// Returns exchange data for the transaction date from blldpc9fileconversion. The next four
        /// operations use the same business class.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchDPC9(DateTime tdTransactiondate)
        {
            return new blldpc9fileconversion(Session2).getExchDPC9(tdTransactiondate);
        }
        /// <summary>
        /// Forwards to Getdpc9fileconversion, whose name differs from this operation's. Arguments
        /// keep their order, ending with tcBooktype and then tcCDSLBooktype.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDPc9convert(string tcExhange, string tcBooktypecode, int tnSettlement, string tcDp9file, DateTime tdStarddt, DateTime tdEnddate, string tcBooktype, string tcCDSLBooktype)
        {
            return new blldpc9fileconversion(Session2).Getdpc9fileconversion(tcExhange, tcBooktypecode, tnSettlement, tcDp9file, tdStarddt, tdEnddate, tcBooktype, tcCDSLBooktype);
        }
        /// <summary>
        /// Builds a file from the supplied Dpc9fileconvert rows. Besides the return value, the
        /// business method fills two out parameters: the file name in tcdpc9file and the file
        /// details in vFileDetail.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Getdpc9file(List<Dpc9fileconvert> mlistdpc9, out string tcdpc9file, out clsZipFile vFileDetail)
        {
            return new blldpc9fileconversion(Session2).getDpc9file(mlistdpc9, out tcdpc9file, out vFileDetail);
        }
        /// <summary>
        /// Returns exchange and book type data from blldpc9fileconversion.GetExchbooktype. It uses
        /// no input besides the stored user object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetExchBooktype()
        {
            return new blldpc9fileconversion(Session2).GetExchbooktype();
        }
        /// <summary>
        /// Returns setup parameters through blldpc9fileconversion.GetSetup and takes no arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Getsetupparam()
        {
            return new blldpc9fileconversion(Session2).GetSetup();
        }
        #endregion

        #region GetMasterDetails
        /// <summary>
        /// Reads master details for the lcOption choice from
        /// bllFTDealerMasterExport.getMasterDetails. The option string is not checked here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetMasterDetails(string lcOption)
        {
            return new bllFTDealerMasterExport(Session2).getMasterDetails(lcOption);
        }
        #endregion

        #region getFTDelMastExport
        /// <summary>
        /// Passes twenty-two export settings, in the order received, to
        /// bllFTDealerMasterExport.getFTDelMastExport. Many of them are int flags, so two swapped
        /// flags would still compile and go unnoticed.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getFTDelMastExport(int tnEntireclients, string tcClientcode, int tnIgnoreInternetclients, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, string tcFilename, DateTime tdTodaydate, int tnExportactiveclients, int tnMapclientacrossdealers, string tcExportdatafor, string tcFirmfilter, int tnCntDealermapping, int tnIgnoreprovider, int tnDealerHomapping, string OptionTyp, int tnOnlyFileexport, string tcVersionnumber, int tnOnlymodified, int tncodefilter, int tnFTAPi)
        {
            return new bllFTDealerMasterExport(Session2).getFTDelMastExport(tnEntireclients, tcClientcode, tnIgnoreInternetclients, tnTimeselection, tdStartdate, tdEnddate, tcFilepath, tcFilename, tdTodaydate, tnExportactiveclients, tnMapclientacrossdealers, tcExportdatafor, tcFirmfilter, tnCntDealermapping, tnIgnoreprovider, tnDealerHomapping, OptionTyp, tnOnlyFileexport, tcVersionnumber, tnOnlymodified, tncodefilter, tnFTAPi);
        }
        #endregion

        #region getRelFTDelMastExport

        /// <summary>
        /// Runs through bllRelFTDealMastExp, a different business class from the dealer master
        /// export above.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getRelFTDelMastExport(DateTime tdTransactiondate, string tcFilepath, string tcFilename, string tcFirmfilter, int tnSurvFlag, int tnSurvOnoff, string Optiontyp)
        {
            // The transaction date is this operation's first parameter but moves to third place in
            // the business call, after the file path and file name. All the other arguments keep
            // their relative order.
            return new bllRelFTDealMastExp(Session2).getRelFTDelMastExport(tcFilepath, tcFilename, tdTransactiondate, tcFirmfilter, tnSurvFlag, tnSurvOnoff, Optiontyp);
        }
        #endregion

        #region SelectInvestorSegment
        /// <summary>
        /// Lists investor segments from bllExportToPMS. The next several operations use the same
        /// business class.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile SelectInvestorSegment()
        {
            return new bllExportToPMS(Session2).SelectInvestorSegment();
        }
        #endregion

        #region UpExportToPMS
        /// <summary>
        /// The dates arrive as strings and are passed on unparsed. The business method reports a
        /// result string in ocResult and the produced file name in ocFilename.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile UpExportToPMS(string InvestorGroup, string Exchange, string Segment, string FromDate, string ToDate, out string ocResult, out string ocFilename)
        {
            return new bllExportToPMS(Session2).UpExportToPMS(InvestorGroup, Exchange, Segment, FromDate, ToDate, out ocResult, out ocFilename);
        }
        #endregion

        #region UpExportFinacle
        /// <summary>
        /// Works like UpExportToPMS but returns two file names, ocFilename1 and ocFilename2,
        /// besides ocResult. The two ignore options arrive as strings, not booleans.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile UpExportFinacle(string Exchange, string TranDate, string ExpTranDate, string tcIgnoreOwnClient, string tcIgnoreExpiry, out string ocResult, out string ocFilename1, out string ocFilename2)
        {
            return new bllExportToPMS(Session2).UpExportFinacle(Exchange, TranDate, ExpTranDate, tcIgnoreOwnClient, tcIgnoreExpiry, out ocResult, out ocFilename1, out ocFilename2);
        }
        #endregion

        #region Importfinacleresponceproceed

        /// <summary>
        /// Imports the debit and credit response files using the receipt and payment series codes.
        /// Failures come back as a separate clsZipFile through tcFailurefilename.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ImportFinacleresponce(string tcDebitfile, string tcCreditfile, string tcRecSeriescode, string tcPayseriescode, string tcExchange, out clsZipFile tcFailurefilename)
        {
            return new bllExportToPMS(Session2).ImportFinacleresponce(tcDebitfile, tcCreditfile, tcRecSeriescode, tcPayseriescode, tcExchange, out tcFailurefilename);
        }
        #endregion

        #region InsertFinacleresimprecord
        /// <summary>
        /// Forwards to InsertFinrespfilerecord, whose name differs from this operation's. tlInsert
        /// is passed on unchanged, and the string result goes straight back.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string InsertFinacleresimprecord(string tcFilename, bool tlInsert)
        {
            return new bllExportToPMS(Session2).InsertFinrespfilerecord(tcFilename, tlInsert);
        }
        #endregion

        #region UpGetFinacle
        /// <summary>
        /// Takes the same inputs as UpExportFinacle but has no file name outputs. Only ocResult
        /// comes back beside the return value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile UpGetFinacle(string Exchange, string TranDate, string ExpTranDate, string tcIgnoreOwnClient, string tcIgnoreExpiry, out string ocResult)
        {
            return new bllExportToPMS(Session2).UpGetFinacle(Exchange, TranDate, ExpTranDate, tcIgnoreOwnClient, tcIgnoreExpiry, out ocResult);
        }
        #endregion


        #region GetBorrowedFund
        /// <summary>
        /// Reads the borrowed fund data for one transaction date through bllExportToPMS.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetBorrowedFund(DateTime tdTranDate)
        {
            return new bllExportToPMS(Session2).GetBorrowedFund(tdTranDate);
        }
        #endregion

        #region UpdateBorrowedFund
        /// <summary>
        /// Writes a borrowed fund amount for the date. The Double is passed on without rounding or
        /// checks, and the business method's string reply is returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateBorrowedFund(Double tnBorrowFund, DateTime tdTranDate)
        {
            return new bllExportToPMS(Session2).UpdateBorrowedFund(tnBorrowFund, tdTranDate);
        }
        #endregion

        #region GetBankDetails
        /// <summary>
        /// Returns bank master data, plus a string array in RoleButton that the business method
        /// fills. Both travel back in one reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBankmaster(out string[] RoleButton)
        {
            return new BLLDeleteBankRecoDet(Session2).getBankmaster(out RoleButton);
        }
        #endregion

        #region DeleteBankReco
        /// <summary>
        /// Deletes bank reconciliation records for a firm, code, transaction type and date range.
        /// tlCMS comes first, as it does in the business signature.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string DeleteBankReco(bool tlCMS, string FirmNumber, string Oowncode, string TransactionType, DateTime StartDate,DateTime EndDate)
        {
            return new BLLDeleteBankRecoDet(Session2).DeleteBankReco(tlCMS, FirmNumber, Oowncode, TransactionType, StartDate, EndDate);
        }
        #endregion

        /// <summary>
        /// 444/497 Margin Report
        /// </summary>
        #region GetAgeViolation
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAgeViolation(int tnAgeAbove, out string tcFileName)
        {
            // Lists age violations for tnAgeAbove and returns the name of the file the business
            // method produced through tcFileName. getSaveAgeViolation below takes a file name as
            // its only input.
            return new bllProductwiseledgerbalance(Session2).getAgeViolation(tnAgeAbove, out tcFileName);
        }
        #endregion
        #region SaveAgeViolation
        /// <summary>
        /// Saves age violation data from the named file and returns the business method's string
        /// result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getSaveAgeViolation(string tcFileName)
        {
            return new bllProductwiseledgerbalance(Session2).getSaveAgeViolation(tcFileName);
        }
        #endregion

        #region Productwiseledbal
        /// <summary>
        /// Returns product-wise ledger balances for one client code between the two dates, through
        /// getprodwiseledgbalance.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Productwiseledbal(DateTime tdstartdate, DateTime tdEnddate, string tcClientcode)
        {
          return new bllProductwiseledgerbalance(Session2).getprodwiseledgbalance(tdstartdate, tdEnddate, tcClientcode);  
        }
        #endregion
        #region Getcllist
        /// <summary>
        /// Returns the client list from bllProductwiseledgerbalance.getClientlist, with no
        /// filtering here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Getcllist()
        {
            return new bllProductwiseledgerbalance(Session2).getClientlist();
        }
        #endregion
       #region GetSettlement
        /// <summary>
        /// Returns settlement data from BLLContractFileGen. The contract generation operations
        /// below use the same class.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSettle()
           {
           return new BLLContractFileGen(Session2).getSettle();
           }
       #endregion GetSettlement

       #region Getclient
        /// <summary>
        /// Returns clients for the date range through BLLContractFileGen.GetClient.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClient(DateTime startDate, DateTime endDate)
           {
           return new BLLContractFileGen(Session2).GetClient(startDate, endDate);
           }
       #endregion

       #region Generate Contract
        /// <summary>
        /// Takes the settlement and client lists the caller selected, plus many flags. Several file
        /// paths come back through out parameters: a list in VFilePaths and single paths in
        /// vXmlFilePath, datPath, VOpenPosFile and VFinanceBalFile. tnClubbedmastersettings follows
        /// the outs and stays last in the business call. tcreportLoc and ReportLocation are two
        /// separate string inputs in their own positions.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GenerateContract(DateTime startDate, DateTime endDate, List<getSettlementMaster> lstFinalSettle, List<ContractFileGenerationSc> lstFinalClient, int tnIgnoreinstitution, int tnIgnoresubbroker, int tnPrintbouncedcontract, int tnOnlyfailures, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcDigitalprovider, string tcreportLoc, int tnOnlyEConfirm, string ReportLocation, int tnAnglselection, int tnGSTContract, int tnEnableclearcorp, out List<string> VFilePaths, out string vXmlFilePath, out string datPath, out string VOpenPosFile, out string VFinanceBalFile, int tnClubbedmastersettings)
           {
              return new BLLContractFileGen(Session2).GenerateContract(startDate, endDate, lstFinalSettle, lstFinalClient, tnIgnoreinstitution, tnIgnoresubbroker, tnPrintbouncedcontract, tnOnlyfailures, tnIgnoreeconfirm, tnIgnoreFamily,tcDigitalprovider,tcreportLoc, tnOnlyEConfirm, ReportLocation, tnAnglselection,tnGSTContract, tnEnableclearcorp, out VFilePaths, out vXmlFilePath, out datPath, out VOpenPosFile, out VFinanceBalFile, tnClubbedmastersettings);
           }
        /// <summary>
        /// Builds derivative contract output for the chosen settlements and filters. The start and
        /// end contract numbers are doubles, and the XML file names come back through vXmlFileName.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile derivativescontractPDF(List<getSettlementMaster> lstFinalClient, string tcClientfilter, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine, string tcScripfilter, int tnSortorder, int tnEntirecontract, Double tnStartcontractno, Double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, string tcStartClientCode, string tcEndClientCode,out List<string> vXmlFileName)
        {
            return new BLLContractFileGen(Session2).derivativescontractPDF(lstFinalClient, tcClientfilter, tnPrintbouncedcontract, tnOnlyfailures, tnAnglselection, tlContbillcombine, tcScripfilter, tnSortorder, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcCliinstfilter, tcStartClientCode, tcEndClientCode, out vXmlFileName);
        }
       #endregion

       /// <summary>
       /// Returns an int from getCommodity, plus a folder path through tcProfileDownLoadFldr. The
       /// empty-string default for tcFirmNumber applies only to direct C# calls of this method.
       /// </summary>
       [OperationContract]
       [FaultContract(typeof(string))]
       public int GetCommodity(out string tcProfileDownLoadFldr, string tcFirmNumber="")
       {
           return new BLLContractFileGen(Session2).getCommodity(out tcProfileDownLoadFldr, tcFirmNumber);
       }

       #region GetDatewise Transaction
       /// <summary>
       /// Returns derivative settlement data for the selected settlements. The list the business
       /// method produces through its out parameter stays on the server; only the clsZipFile is
       /// returned.
       /// </summary>
       [OperationContract]
       [FaultContract(typeof(string))]
       public clsZipFile getDerSett(DateTime startDate, DateTime endDate, List<getSettlementMaster> lstFinalSettle)
       {
           List<getSettlementMaster> derSettlements = new List<getSettlementMaster>();
           return new BLLContractFileGen(Session2).getDerSett(startDate, endDate, lstFinalSettle, out derSettlements);
       }
       #endregion GetSettlement

       #region DateRange
       /// <summary>
       /// Returns data for the date range through BLLContractFileGen.GetDateRange.
       /// </summary>
       [OperationContract]
       [FaultContract(typeof(string))]
       public clsZipFile GetDateRange(DateTime startDate, DateTime endDate)
       {
           return new BLLContractFileGen(Session2).GetDateRange(startDate, endDate);
       }
        #endregion DateRange

        #region GetFirmNum
       /// <summary>
       /// Returns firm numbers from BLLDelInactiveClient, the class the two deletion operations
       /// below also use.
       /// </summary>
       [OperationContract]
       [FaultContract(typeof(string))]
       public clsZipFile getFirmNum()
        {
            return new BLLDelInactiveClient(Session2).getFirmNum();
        }
        #endregion GetFirmNum

        #region DelInactiveClient
        /// <summary>
        /// Deletes inactive clients of one firm and returns the business method's int result
        /// unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public int delInactiveClient(string FirmNum)
        {
            return new BLLDelInactiveClient(Session2).delInactiveClient(FirmNum);
        }
        #endregion DelInactiveClient

        #region Del List Client
        /// <summary>
        /// Deletes by client code through BLLDelInactiveClient.delClientList and returns its string
        /// reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string delClientList(string cClientCode)
        {
            return new BLLDelInactiveClient(Session2).delClientList(cClientCode);
        }
        #endregion DelInactiveClient

        #region GetExchangeList
        /// <summary>
        /// Returns the exchange list from BLLImportExchTurnover, the class the turnover import
        /// below also uses.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchImpExchTurnover()
        {
            return new BLLImportExchTurnover(Session2).getExchImpExchTurnover();
        }
        #endregion GetExchangeList

        #region ImportExchTurnover
        /// <summary>
        /// Imports a turnover file for one exchange and download date. tnFileType is an int and
        /// tcScriptFile a bool, and both are forwarded as they are.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ImportExchTurnover(string tcExchange, string tcFileName, DateTime tdDwnldDate, int tnFileType, string tcOperation, bool tcScriptFile)
        {
            return new BLLImportExchTurnover(Session2).ImportExchTurnover(tcExchange, tcFileName, tdDwnldDate, tnFileType, tcOperation, tcScriptFile);
        }
        #endregion

        #region PrePrintCheqSetup GetMethods
        /// <summary>
        /// Returns the result of BLLPrePrintChequeSetup.getCBCode, whose name differs from this
        /// operation's.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCBCodeForPrePrint()
        {
            return new BLLPrePrintChequeSetup(Session2).getCBCode();
        }

        #endregion
        
        #region SavePrePrintCheqSetup
        /// <summary>
        /// Saves cheque setup rows held in lst, lstBank and lstBranch, together with the
        /// isGlobalSetting flag. All four are forwarded unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveChequeSetup(List<PrePrintChequeSetupSC> lst, List<PrePrintChequeSetupSC> lstBank, List<PrePrintChequeSetupSC> lstBranch, bool isGlobalSetting)
        {
            return new BLLPrePrintChequeSetup(Session2).SaveChequeSetup(lst, lstBank, lstBranch, isGlobalSetting);
        }

        #endregion

        #region getChequeSetup For PrePrint
        /// <summary>
        /// Reads the cheque setup for a bank and branch pair. RoleButton is filled by the business
        /// method and returned in the same reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getChequeSetup(string tcBankCode, string tcBranchCode, out string[] RoleButton)
        {
            return new BLLPrePrintChequeSetup(Session2).getChequeSetup(tcBankCode, tcBranchCode, out RoleButton);
        }

        #endregion

        #region PrePrintCheqSetupWin GetMethods
        /// <summary>
        /// Same as getCBCodeForPrePrint, but served by bllPrePrintedChqSetupWin.getCBCodeWin.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCBCodeForPrePrintWin()
        {
            return new bllPrePrintedChqSetupWin(Session2).getCBCodeWin();
        }

        #endregion

        #region getChequeSetuWin For PrePrint
        /// <summary>
        /// Saves the Win variant of the setup. Unlike SaveChequeSetup, the first argument is a
        /// single PrePrintedChqWinSC, not a list.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveChequeSetupWin(PrePrintedChqWinSC lst, List<PrePrintedChqWinSC> lstBank, List<PrePrintedChqWinSC> lstBranch, bool ChkGlobalSetting)
        {
            return new bllPrePrintedChqSetupWin(Session2).SaveChequeSetupWin(lst, lstBank, lstBranch, ChkGlobalSetting);
        }

        #endregion

        #region getChequeSetupWin For PrePrint
        /// <summary>
        /// Reads the Win variant of the cheque setup for a bank and branch, with RoleButton filled
        /// by the business method.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getChequeSetupWin(string tcBankCode, string tcBranchCode, out string[] RoleButton)
        {
            return new bllPrePrintedChqSetupWin(Session2).getChequeSetupWin(tcBankCode, tcBranchCode, out RoleButton);
        }

        #endregion


        #region CommonContractSetup GetMethods
        /// <summary>
        /// Returns exchange and branch codes from bllPrePrintedCommonContract, the class the common
        /// contract setup operations below also use.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchangeBranchCode()
        {
            return new bllPrePrintedCommonContract(Session2).getExchangeBranchCode();
        }
        #endregion
        #region getContractSetup For CommonContractSetup
        /// <summary>
        /// Reads the contract setup for one exchange and branch through
        /// bllPrePrintedCommonContract.getContractSetup.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCommonContractSetup(string tcExchCode, string tcBranchCode)
        {
            return new bllPrePrintedCommonContract(Session2).getContractSetup(tcExchCode, tcBranchCode);
        }
        #endregion

        #region SavePrePrintCheqSetup
        /// <summary>
        /// Saves contract setup rows held in three lists, plus the isMergeContractSetting flag,
        /// through SaveContractSetup.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveCommonContractSetup(List<PrePrintedCommonContractSC> lst, List<PrePrintedCommonContractSC> lstExch, List<PrePrintedCommonContractSC> lstBranch, bool isMergeContractSetting)
        {
            return new bllPrePrintedCommonContract(Session2).SaveContractSetup(lst, lstExch, lstBranch, isMergeContractSetting);
        }

        #endregion SavePrePrintCheqSetup

        #region save common contract NSDX
        /// <summary>
        /// Forwards to SaveContractNSDXSetup. All three lists hold PrePrintedCommonContractNCDEXSC
        /// items, so clients must send that type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveCommonContractNSDEXSetup(List<PrePrintedCommonContractNCDEXSC> lst, List<PrePrintedCommonContractNCDEXSC> lstExch, List<PrePrintedCommonContractNCDEXSC> lstBranch, bool isMergeContractSetting)
        {
            return new bllPrePrintedCommonContract(Session2).SaveContractNSDXSetup(lst, lstExch, lstBranch, isMergeContractSetting);
        }
        #endregion save common contract NSDX

        #region save common contract MCX
        /// <summary>
        /// Same pattern with PrePrintedCommonContractMCXSC lists, forwarded to
        /// SaveContractMCXSetup.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveCommonContractMCX(List<PrePrintedCommonContractMCXSC> lst, List<PrePrintedCommonContractMCXSC> lstExch, List<PrePrintedCommonContractMCXSC> lstBranch, bool isMergeContractSetting)
        {
            return new bllPrePrintedCommonContract(Session2).SaveContractMCXSetup(lst, lstExch, lstBranch, isMergeContractSetting);
        }
        #endregion save common contract MCX

        #region Bill PrePrint Setup GetMethods NSDX
        /// <summary>
        /// Calls getBranchCode on bllPrePrintedCommonContract, whereas getBranchCode below calls
        /// bllPrePrintedBillSetup. The two operations reach different business classes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBranchCodeNSDX()
        {
            return new bllPrePrintedCommonContract(Session2).getBranchCode();
        }
        #endregion

        #region Bill PrePrint Setup GetMethods
        /// <summary>
        /// Returns branch codes through bllPrePrintedBillSetup.getBranchCode.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBranchCode()
        {
            return new bllPrePrintedBillSetup(Session2).getBranchCode();
        }
        #endregion

        #region Bill PrePrint Setup GetMethods Cash
        /// <summary>
        /// Cash variant, served by bllPrePrintedBillSetup.getBranchCodeCash.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBranchCodeCash()
        {
            return new bllPrePrintedBillSetup(Session2).getBranchCodeCash();
        }
        #endregion

        #region getBillSetup For BillSetup
        /// <summary>
        /// Reads the bill setup for an exchange, branch and OptionType. The option string is passed
        /// on unchecked.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBillSetup(string tcExchCode, string tcBranchCode, string OptionType)
        {
            return new bllPrePrintedBillSetup(Session2).getBillSetup(tcExchCode, tcBranchCode, OptionType);
        }
        #endregion

        #region SaveBillSetup
        /// <summary>
        /// Saves bill setup rows held in three lists, plus isGlobalSetting, through
        /// bllPrePrintedBillSetup.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveBillSetup(List<PrePrintedBillSetupSC> lst, List<PrePrintedBillSetupSC> lstExch, List<PrePrintedBillSetupSC> lstBranch, bool isGlobalSetting)
        {
            return new bllPrePrintedBillSetup(Session2).SaveBillSetup(lst, lstExch, lstBranch, isGlobalSetting);
        }
        #endregion

        #region SaveBillSetup Cash
        /// <summary>
        /// Cash variant of SaveBillSetup, taking PrePrintedBillSetupCashSC lists.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveBillSetupCash(List<PrePrintedBillSetupCashSC> lst, List<PrePrintedBillSetupCashSC> lstExch, List<PrePrintedBillSetupCashSC> lstBranch, bool isGlobalSetting)
        {
            return new bllPrePrintedBillSetup(Session2).SaveBillSetupCash(lst, lstExch, lstBranch, isGlobalSetting);
        }
        #endregion

        #region TransferNseBooktype
        /// <summary>
        /// Transfers book type data from the named file. The string result is the return value;
        /// scrip details come back through lstBSEScripDet and zip data through loZipData. Both outs
        /// sit among the inputs, with tnCommonEpi and tnslbmfile after them, in the same order as
        /// the business call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string TransferNseBooktype(string tcFilename, string tcExch, string tcExchOperation, int tnCorporateaction, string OptionName, string tcBooktype, DateTime dtTrans, out List<Model.BookTypeTransfer> lstBSEScripDet, string tcSegment, out clsZipFile loZipData,int tnCommonEpi, int tnslbmfile)
        {
            return new BLL.bllNSEBooktypetransfer(Session2).TransferNSEbooktype(tcFilename, tcExch, tcExchOperation, tnCorporateaction, OptionName, tcBooktype, dtTrans, out lstBSEScripDet, tcSegment, out loZipData,tnCommonEpi, tnslbmfile);
        }
        #endregion

        #region BSENseScripcreation
        /// <summary>
        /// Creates scrips from the two input files and the combined file. The defaults of 0, empty
        /// string and 0 on the last three parameters apply only to direct C# calls.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile BSENseScripcreation(string tcBSEFilename, string tcNSEfilename, string OptionName, DateTime dtTransDate, string tcBseNsecombinefile, int tnIgnoreInactive = 0, string FileNamefreepoa = "", int tnUpdateLot = 0)
        {
            return new BLL.bllNSEBooktypetransfer(Session2).BseNseScripcreation(tcBSEFilename, tcNSEfilename, OptionName, dtTransDate, tcBseNsecombinefile, tnIgnoreInactive, FileNamefreepoa, tnUpdateLot);
        }
        #endregion

        #region LockUnlock
        /// <summary>
        /// Reads lock details for the date range and Optionname through bllDeleteDematDetail, the
        /// same class used for demat deletion above.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getLockDetail(DateTime tdFrom, DateTime tdTo,string Optionname)
        {
           return new bllDeleteDematDetail(Session2).getLockDetail(tdFrom, tdTo, Optionname);
        }
       
        /// <summary>
        /// Applies lock or unlock from the given file, with chkDinCrit and three separate dates:
        /// dtCBRec, dtCBPay and DtJouEntry. The business method's string result is returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string updateLockUnlock(string tcLockUnlockfile, int chkDinCrit,DateTime dtCBRec,DateTime dtCBPay,DateTime DtJouEntry)
        {
         return new bllDeleteDematDetail(Session2).updateLockUnlock(tcLockUnlockfile,chkDinCrit, dtCBRec, dtCBPay,DtJouEntry);
        }
        #endregion
        //sms 583
        #region Funds Master 
        #region getMemberShipCode

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMemberShipCode(string tcExchange, string p_Error)
        {
            // p_Error is an ordinary by-value input, not an out parameter. Any value the business
            // method assigns to it does not reach the client.
            return new bllImportHairCut(Session2).getMemberShipCode(tcExchange, p_Error);
            
        }
        #endregion
        #endregion
        #region Miles Export related methods
	    #region getPortfolioProduct
        /// <summary>
        /// getPortfolioProduct
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPortfolioProduct()
        {
            // Returns portfolio products from bllMilesSoftwareExport, the class behind the two
            // export operations that follow.
            return new bllMilesSoftwareExport(Session2).getPortfolioProduct();
        }
        #endregion 

        #region getPortfolioexport
        /// <summary>
        /// getPortfolio Export
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPortfolioexport(DateTime tdStartDate, DateTime tdEndDate, string tcClientFilter, string tcSegment, int tnAngleSelection,
            bool ShowDataGrid, int tnEntireProduct, string tcProduct, int tnTerminalExport, out clsZipFile _FileExport, int tnOnlynbfc, int tnEntirebranch, string tcBranchfilter, int tnIncludebf,
              out string tcCashXMLFile, out string tcDervXMLFile)
        {
            // Besides the return value, three results come back: the export file as _FileExport,
            // and the two XML file names tcCashXMLFile and tcDervXMLFile. Inputs and outputs keep
            // their interleaved order in the business call.
            return new bllMilesSoftwareExport(Session2).getPortfolioexport(tdStartDate, tdEndDate, tcClientFilter, tcSegment, tnAngleSelection,
                                                        ShowDataGrid, tnEntireProduct, tcProduct, tnTerminalExport, out _FileExport, tnOnlynbfc, tnEntirebranch, tcBranchfilter, tnIncludebf, out tcCashXMLFile, out tcDervXMLFile);
        }
        #endregion 
        
        #region getMilesClientListTable
        /// <summary>
        /// Forwards to bllMilesSoftwareExport.getClientListTable, whose name differs from this
        /// operation's. The five inputs keep their order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMilesClientListTable(int _Angleselection, string _Ordercriteria, string _MainString,
             string _tcFirmFilter, int tnOnlynbfc)
        {
            return new bllMilesSoftwareExport(Session2).getClientListTable(_Angleselection, _Ordercriteria, _MainString,_tcFirmFilter, tnOnlynbfc);
        }
        #endregion
        #endregion Miles Export related methods
        #region TransferMaxPosLmt
        /// <summary>
        /// Transfers limits from the file for one firm. tnValuebased is forwarded as an int flag,
        /// and the string result is returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string TransferMaxPosLmt(string tcFileName, string tcFirm,int tnValuebased)
        {
            return new bllMaxPosLmt(Session2).TransferMaxPosLmt(tcFileName, tcFirm, tnValuebased);
        }
        #endregion
        #region GetFirmListForMaxPos
        /// <summary>
        /// Returns the firm list through BLLOutSourceStatic.GetFirm, not through bllMaxPosLmt,
        /// which handles the transfer above.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetFirmListForMaxPos()
        {
            return new BLLOutSourceStatic(Session2).GetFirm();
        }
        #endregion
        #region InsertSebiPayout
        /// <summary>
        /// Inserts one DelSebiPayout object through bllDelSebiPayout. A null object is passed on as
        /// null.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string InsertSebipayout(DelSebiPayout listSeb)
        {
            return new bllDelSebiPayout(Session2).InsertSebiPayout(listSeb);
        }
        #endregion
        #region Interest Rate
        /// <summary>
        /// Updates interest rates from the named file and returns the business method's string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateInterestRate(string tcFilename)
        {
            return new bllInterestRate(Session2).UpdateInterestRate(tcFilename);
        }
        #endregion
        #region Company Issue Size
        #region Company Issue Size Import
        /// <summary>
        /// Sends issue size rows that are already parsed, together with the exchange code, the main
        /// file name and a long file size.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile CompanyIssueDetails(List<ScripIssueSizeSC> lstCompIssueDet, string tcExchangeCode, string tcMainfilename, long lnFilesize)
        {
            return new bllDelSebiPayout(Session2).CompanyIssueDetails(lstCompIssueDet, tcExchangeCode, tcMainfilename, lnFilesize);
        }
        #endregion CompanyIssueSizeImport

        #region Company Issue DetailsForNse
        /// <summary>
        /// Takes a file name where CompanyIssueDetails takes parsed rows. The other three inputs
        /// match that operation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile companyIssueSizeforNSE(string tcfilename, string tcExchangeCode, string tcMainfilename, long lnFilesize)
        {
            return new bllDelSebiPayout(Session2).companyIssueSizeforNSE(tcfilename, tcExchangeCode, tcMainfilename, lnFilesize);
        }
        #endregion CompanyIssueDetails
        #endregion Companyissuesize
        #region GetExchangeListFO
        /// <summary>
        /// Returns the exchange list through bllDelSebiPayout.FOGetExchList.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile FOGetExchList()
        {
            return new bllDelSebiPayout(Session2).FOGetExchList();
        }

        #endregion GetExchangeListFO

        #region Import Contract Multiplier from NSE FO
        /// <summary>
        /// Imports contract multipliers from the file for one exchange. The string result is the
        /// return value, and the data comes back through loZipData.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string GetFOContractMultiplier(string tcfilename, string tcExchangecode, out clsZipFile loZipData)
        {
            return new bllDelSebiPayout(Session2).GetFOContractMultiplier(tcfilename,tcExchangecode,out loZipData);
        }
        #endregion Import Contract Multiplier from NSE FO


        #region Change Firm
        /// <summary>
        /// Renames a firm from tcoldfirmname to tcnewfirmname through bllDelSebiPayout. Neither
        /// name is checked here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateFirmName(string tcoldfirmname,string tcnewfirmname)
        {
            return new bllDelSebiPayout(Session2).UpdateFirmName(tcoldfirmname,tcnewfirmname);
        }
        /// <summary>
        /// Returns two string arrays for the given option type, both filled by the business method:
        /// the result of RoleCheck and RoleButton.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string[] RoleCheckforChangeFirm(out string[] RoleButton,string tcOptionType)
        {
            return new bllDelSebiPayout(Session2).RoleCheck(out RoleButton, tcOptionType);
        }

        /// <summary>
        /// Returns client annexure data for one exchange through bllDelSebiPayout.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClientAnnexure(string tcExchange)
        {
            return new bllDelSebiPayout(Session2).GetClientAnnexure(tcExchange);
        }
        #endregion Change Firm
        #region Rakshak Act
        /// <summary>
        /// Returns firm details from bllRakshakAct.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getFirmDetails()
        {
            return new bllRakshakAct(Session2).getFirmDetails();
        }

        /// <summary>
        /// Saves the given RakshakActSC rows and returns a clsZipFile rather than a status string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile SaveRakshakDetails(List<RakshakActSC> lstRakshak)
        {
            return new bllRakshakAct(Session2).SaveRakshakDetails(lstRakshak);
        }
        /// <summary>
        /// Served by bllNSEBooktypetransfer although it sits in this region. The int lnclearingtype
        /// and the selection object mselection are the last inputs, in that order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetCitiBankLienDetails(string tcFilename, string OptionName, DateTime dtTrans, string tcpledgeedpid, string tcpledgeedpcode, int lnclearingtype, int tnCommRepledge, Model.modSelectioncmmon mselection)
        {
            return new BLL.bllNSEBooktypetransfer(Session2).GetCitiBankLienDetails(tcFilename, OptionName, dtTrans, tcpledgeedpid, tcpledgeedpcode, lnclearingtype,tnCommRepledge, mselection);
        }
        #endregion Rakshak Act

        #region GetAutoStrikemodification
        /// <summary>
        /// Works from the existing and adjusted position files for one symbol and settlement.
        /// inMethodtype is forwarded last.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetAutoStrikemodification(DateTime tdTransactiondate, string tcExistingpositionfile, string tcAdjustedpositionfile, string tcSymbol, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcParentbroker,int inMethodtype)
        {
            return new BLL.bllNSEBooktypetransfer(Session2).GetAutoStrikemodification(tdTransactiondate, tcExistingpositionfile, tcAdjustedpositionfile, tcSymbol, tcExchangecode, tcBooktypecode, tnSettlement, tcParentbroker, inMethodtype);
        }
        #endregion GetAutoStrikemodification

        #region NSE Auction File Transfer
        /// <summary>
        /// Takes sixteen inputs and two outputs. tcFileName and opdate are outputs in the middle of
        /// the list, and tnAddDollar, tcFobgfile and tnCommonfileformat follow them in the same
        /// order in the business call. The penalty amount and tnSttcharges are doubles.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile NseAuctionFileTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcAuctionfile, string tcReportfile, 
                                                  DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, double tnPenaltyamount,
                                                  int tnCsvfile, int tnFtpfileselection, double tnSttcharges, out string tcFileName, out DateTime opdate, int tnAddDollar, string tcFobgfile, int tnCommonfileformat )
        {
            return new BLL.bllNSEBooktypetransfer(Session2).NseAuctionFileTransfer(tcExchangecode, tcBooktypecode, tnSettlement, tcAuctionfile, tcReportfile,
                                                                                tdTransactiondate, tcBooktype, tcExchangeOperation, tnCreditcloseout, tnPenaltyamount,
                                                                                tnCsvfile, tnFtpfileselection, tnSttcharges,out tcFileName, out opdate, tnAddDollar, tcFobgfile, tnCommonfileformat);
        }
        #endregion NSE Auction File Transfer
        
        #region BSE Auction File Transfer
        /// <summary>
        /// Unlike NseAuctionFileTransfer, the outputs come last here and in the opposite order,
        /// opdate before tcFileName.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile BseAuctionFileTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcAuctionfile, DateTime tdTransactiondate, 
                                                 string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, int tnSelfAuction, int tnAutobreakup,int tnChargeServicetax
                                                 ,int tnAspermarkup, int tnAddDollar, 
                                                 out DateTime opdate, out string tcFileName)
        {
            return new BLL.bllNSEBooktypetransfer(Session2).BseAuctionFileTransfer(tcExchangecode, tcBooktypecode, tnSettlement, tcAuctionfile, tdTransactiondate, tcBooktype,
                                                                                tcExchangeOperation, tnCreditcloseout, tnSelfAuction, tnAutobreakup, tnChargeServicetax ,
                                                                                 tnAspermarkup,    tnAddDollar,                             out opdate, out tcFileName);
        }
        #endregion BSE Auction File Transfer




        #region getReversepaymentdet
        /// <summary>
        /// Reads reverse payment details from the payment file through
        /// bllImportHairCut.ReversePaymentdet.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getReversepaymentdet(string tcPaymentfile)
        {
            return new bllImportHairCut(Session2).ReversePaymentdet(tcPaymentfile);
        }
        /// <summary>
        /// Takes separate Jv and receipt settings: a series code, a date, a narration code and four
        /// narration lines each. All of them go to Exportpaymentreverse in the same order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ExportReversepayment(string tcPaymentfile, string tcDebitAc, string tcJvseriescode, string tcReceiptseriescode,
            DateTime tdTransactiondate, DateTime tdJvdate, string tcJvnarrationcode, string tcJvnarration1, string tcJvnarration2, string tcJvnarration3, string tcJvnarration4, DateTime tdRecdate, string tcRecNarrationcode, string tcRecnarration1, string tcRecnarration2, string tcRecnarration3, string tcRecnarration4)
        {
            return new bllImportHairCut(Session2).Exportpaymentreverse(tcPaymentfile, tcDebitAc, tcJvseriescode, tcReceiptseriescode, tdTransactiondate, tdJvdate, tcJvnarrationcode, tcJvnarration1, tcJvnarration2, tcJvnarration3, tcJvnarration4, tdRecdate, tcRecNarrationcode, tcRecnarration1, tcRecnarration2, tcRecnarration3, tcRecnarration4);
        }
        /// <summary>
        /// Returns master details through bllImportHairCut.GetMasterDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetMasterdet()
        {
            return new bllImportHairCut(Session2).GetMasterDetails();
        }

        /// <summary>
        /// Updates reversal payment requests from the given string and returns the business
        /// method's reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string Updatereversalpayreq(string tcPaymentreversal)
        {
            return new bllImportHairCut(Session2).UpdateReversalPayReq(tcPaymentreversal);
        }
        #endregion
        #region BSE Auction File Transfer
        #region getDealerclmapping
        /// <summary>
        /// Returns the client-dealer mapping for the parameters in mMappingParamSC.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDealerclmapping(Model.ClientDealerMappingParamSC mMappingParamSC)
        {
            return new bllFTDealerMasterExport(Session2).GetDealerclmapping(mMappingParamSC);
        }
        #endregion

        #region InvclientParticipantcode
        /// <summary>
        /// Exports participant codes for the selected clients, returning the product file name
        /// through tcProductfile. InvautoSqroffenabled below takes the same parameter list.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile InvclientParticipantcode(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlOmnesysfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreProvider)
        {
            return new BLLClientMasterExport(Session2).InvclientParticipantcode(tcFilepath, tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter, out tcProductfile, tcVersionnumber, tlOmnesysfile, tnTimeselection, tdStartdate, tdEnddate, tnIgnoreProvider);
        }
        #endregion

        #region InvautoSqroffenabled
        /// <summary>
        /// Same parameter list as InvclientParticipantcode, forwarded to InvautoSqroffenabled on
        /// BLLClientMasterExport.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile InvautoSqroffenabled(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlOmnesysfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreProvider)
        {
            return new BLLClientMasterExport(Session2).InvautoSqroffenabled(tcFilepath, tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter, out tcProductfile, tcVersionnumber, tlOmnesysfile, tnTimeselection, tdStartdate, tdEnddate, tnIgnoreProvider);
        }
        #endregion

        #region Invclientsegmentenabled
        /// <summary>
        /// Extends that parameter list with tnOnlymodified and tnIncludeIPO, and moves the provider
        /// flag to second-last place. The business call follows this order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Invclientsegmentenabled(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlOmnesysfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnIgnoreprovider, int tnIncludeIPO)
        {
            return new BLLClientMasterExport(Session2).Invclientsegmentenabled(tcFilepath, tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter, out tcProductfile, tcVersionnumber, tlOmnesysfile, tnTimeselection, tdStartdate, tdEnddate, tnOnlymodified, tnIgnoreprovider, tnIncludeIPO);
        }
        #endregion

        #region btstinfo
        /// <summary>
        /// Here tnTimeselection comes before tlOmnesysfile, tnIgnorefirm is added, and the file
        /// name comes back through tcbtstfile. The business call uses this exact order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile btstinfo(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcbtstfile, string tcVersionnumber, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirm, bool tlOmnesysfile, int tnIgnoreProvider)
        {
            return new BLLClientMasterExport(Session2).btstinfo(tcFilepath, tnEntireclient, tcClientlike, tnOnlyactiveclient, tcFirmfilter, out tcbtstfile, tcVersionnumber, tnTimeselection, tdStartdate, tdEnddate, tnIgnorefirm, tlOmnesysfile, tnIgnoreProvider);
        }
        #endregion

        #region Nowinactiveclient
        /// <summary>
        /// Returns the active and inactive file results through two out parameters. tnEntiredate is
        /// passed together with the two dates.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Nowinactiveclient(string tcFilepath, int tnIgnorefirm, int tnEntiredate, System.DateTime tdStartdate, System.DateTime tdEnddate, bool tlOmnesysfile, out string tcActivefile, out string tcInactiveclient)
        {
            return new BLLClientMasterExport(Session2).Nowinactiveclient(tcFilepath, tnIgnorefirm, tnEntiredate, tdStartdate, tdEnddate, tlOmnesysfile, out tcActivefile, out tcInactiveclient);
        }
        #endregion

        #region Nowclearassign
        /// <summary>
        /// Takes tnAcrossdealer besides the usual client filters. A string result comes back
        /// through tcNowclexchange.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Nowclearassign(string tcFilepath, int tnIgnorefirm, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, int tnTimeselection, System.DateTime tdStartdate, System.DateTime tdEnddate, int tnAcrossdealer, bool tlOmnesysfile, out string tcNowclexchange)
        {
            return new BLLClientMasterExport(Session2).Nowclearassign(tcFilepath, tnIgnorefirm, tnEntireclient, tcClientlike, tnOnlyactiveclient, tnTimeselection, tdStartdate, tdEnddate, tnAcrossdealer, tlOmnesysfile, out tcNowclexchange);
        }
        #endregion

        #endregion BSE Auction File Transfer

        #region SMS 596 - Delete Demat Bill Details
        /// <summary>
        /// Reads bill details for the date range and Option through
        /// bllDeleteDematDetail.getDelBill.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDelBill(DateTime tdStartdate, DateTime tdEnddate,string Option)
        {
            return new bllDeleteDematDetail(Session2).getDelBill(tdStartdate, tdEnddate,Option);
        }
        /// <summary>
        /// Exports details for the selected ExchSpanMarginSC rows within the date range, for the
        /// given option name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ExpDelDetails(List<ExchSpanMarginSC> lstExch, string OptionName, DateTime tdStartdate, DateTime tdEnddate)
        {
            return new bllDeleteDematDetail(Session2).ExpDelDetails(lstExch, OptionName, tdStartdate, tdEnddate);
        }
        #endregion SMS 596

        /// <summary>
        /// Exports client files from the mapping parameters through
        /// bllFTDealerMasterExport.ExportClientAsianFiles.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ExportClientAsianFiles(Model.ClientDealerMappingParamSC mMappingParamSC)
        {
            return new bllFTDealerMasterExport(Session2).ExportClientAsianFiles(mMappingParamSC);
        }

        /// <summary>
        /// Returns a list of clsZipFile objects rather than a single one, built from the mapping
        /// parameters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public List<clsZipFile> getBTSTDetails(Model.ClientDealerMappingParamSC mMappingParamSC)
        {
            return new bllFTDealerMasterExport(Session2).getBTSTDetails(mMappingParamSC);
        }

        #region FTDealer Master Import Export
        /// <summary>
        /// Returns dealer master data and takes no inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetFTDealerMasters()
        {
            return new bllFTDealerMasterExport(Session2).GetFTDealerMasters();
        }
        #endregion

        #region Credit Details
        /// <summary>
        /// Returns credit details master data from bllCreditDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetCreditDetailsMaster()
        {
            return new bllCreditDetails(Session2).GetCreditDetailsMaster();
        }

        /// <summary>
        /// The parameter named mMappingParamSC is a CreditDetailsParam here, not a
        /// ClientDealerMappingParamSC as in the dealer operations. It is forwarded with tcOption.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ExportCreditDetails(Model.CreditDetailsParam mMappingParamSC, string tcOption)
        {
            return new bllCreditDetails(Session2).ExportCreditDetails(mMappingParamSC, tcOption);
        }
        #endregion

        #region Market Rate
        /// <summary>
        /// Returns market rates for the date range, tnAngleselection and a scrip filter string,
        /// through bllMarketRate.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMarketRate(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcScripfilter)
        {
            return new bllMarketRate(Session2).getMarketRate(tdStartdate, tdEnddate, tnAngleselection, tcScripfilter);
        }
        #endregion

        /// <summary>
        /// Passes two int flags to bllDelSebiPayout.UpdateCheckSQL and returns its string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateCheckSQL(int CheckAccountGroup, int CheckAccount)
        {
            return new bllDelSebiPayout(Session2).UpdateCheckSQL(CheckAccountGroup, CheckAccount);
        }
        /// <summary>
        /// Returns the client list through bllUnregisteredSubBrok. All seven inputs, including
        /// tcBackend, go through in order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria,
          string tcMainstring, string tcSubstring, string tcBackend)
        {
            return new bllUnregisteredSubBrok(Session2).getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, OrderCriteria,
                                                                                tcMainstring, tcSubstring, tcBackend);  
        }

        

        /// <summary>
        /// Reads details for one client code and date range through getUnregisteredSubBrok, whose
        /// name differs from this operation's.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getUnregisteredSubBrokDetails(string Clientcode, DateTime ldStartDate, DateTime ldEndDate)
        {
            return new bllUnregisteredSubBrok(Session2).getUnregisteredSubBrok(Clientcode, ldStartDate, ldEndDate);
        }
        /// <summary>
        /// Saves entries through SaveUnRegisteredSubBrok. Two results come back besides the
        /// clsZipFile: the output file name in tcOutputfile and the saved file data in SaveFile.
        /// tcOutputfile sits among the inputs, so any new parameter must keep the same position in
        /// both signatures.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile SaveUnRegiSubBrok(DateTime tdStartdate, DateTime tdEndDate, int tnDatasessionid, string tcSeriescode, string tcSeriestag, string tcExchcode,
                                        string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcOffsetaccount, 
                                         out string tcOutputfile,int tnProductcode,string tcProducttype,string tcBackend, string tcXmlFilename, out clsZipFile SaveFile)
        {
            return new bllUnregisteredSubBrok(Session2).SaveUnRegisteredSubBrok(tdStartdate,tdEndDate,tnDatasessionid,tcSeriescode,tcSeriestag,tcExchcode,
                                                                       tcNarrationline1,tcNarrationline2,tcNarrationline3,tcNarrationline4,tcOffsetaccount,
                                                                       out tcOutputfile, tnProductcode, tcProducttype, tcBackend, tcXmlFilename, out SaveFile);
    }

        #region Bank Rec File
        /// <summary>
        /// Returns data from bllBankRecFile.GetDetails, which takes no arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDetailsforBankRecFile()
        {
            return new BLL.bllBankRecFile(Session2).GetDetails();
        }
        /// <summary>
        /// Reads the bank receipt file using the options in obj. The name of the file to import
        /// comes back through tcFiletoimport, and reversal data through loReversalfile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetBankReceiptData(string tcFileName, int tnAngleselection, Model.BankRecFileSC obj, out string tcFiletoimport,out Model.clsZipFile loReversalfile)
        {
            return new BLL.bllBankRecFile(Session2).GetBankReceiptData(tcFileName, tnAngleselection, obj, out tcFiletoimport, out loReversalfile);
        } 
        #endregion

        #region Act Upload for scripmaster
        /// <summary>
        /// Uploads an act file for the scrip master, with the zip data coming back through
        /// loZipData. The empty-string default of tcFileType applies only to direct C# calls.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string AddLicenseAct(string lcFileName, string tcOption, out clsZipFile loZipData, string tcFileType="")
        {
            return new bllNSEBooktypetransfer(Session2).AddLicenseAct(lcFileName, tcOption, out loZipData, tcFileType);
        }
        #endregion

        /// <summary>
        /// Builds span JV details for the chosen exchanges and dates through bllChequeDishonour.
        /// The series code, four narration lines, tcSpecialjv and the offset account are forwarded
        /// in that order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetManualSpanJVDet(List<getExchangemaster> lstExchange, DateTime ldStartDate, DateTime ldEndDate, string OptionName, string tcSeriescode, string tcNarrationline1,
            string tcNarrationline2, string tcNarrationline3, string tcNarrationline4,string tcSpecialjv,string tcOffsetaccount,int tnOnlyothershort)
        {
            return new bllChequeDishonour(Session2).GetManualSpanJVDet(lstExchange, ldStartDate, ldEndDate, OptionName, tcSeriescode, tcNarrationline1,
                                                tcNarrationline2, tcNarrationline3, tcNarrationline4, tcSpecialjv,
                                                tcOffsetaccount, tnOnlyothershort);
        }

        /// <summary>
        /// Returns client pledge details for the transaction and market dates. The XML file name
        /// comes back through lcXmlFileName.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClientPldgeDetails(DateTime tdTransdate, DateTime tdMarketdate, int tnExchangepledge, out string lcXmlFileName)
        {
            return new bllChequeDishonour(Session2).GetClientPldgeDetails(tdTransdate, tdMarketdate, tnExchangepledge, out lcXmlFileName);
        }

        /// <summary>
        /// Exports pledge scrips using an XML file name as input. The file details come back
        /// through vFileDetail.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ExportExcPledgeScrip(DateTime tdTransactiondate, string tcXmlFile, string tcExchangecode, string tcOperation, out clsZipFile vFileDetail)
        {
            return new bllChequeDishonour(Session2).ExportExcPledgeScrip(tdTransactiondate, tcXmlFile, tcExchangecode,tcOperation,out vFileDetail);
        }


        /// <summary>
        /// Returns series master data through bllDelSebiPayout.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSeriesMaster()
        {
            return new bllDelSebiPayout(Session2).getSeriesMaster();
        }

        /// <summary>
        /// Runs a funds transfer from the file, with separate series code and tag pairs for Py, Re
        /// and Jv. All twelve inputs are forwarded in order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetFundsTransferDet(string tcFiletouse, int tnchkClientbocode, string tcFilepath, string tcPySeriescode, string tcPySeriestag, string tcReSeriescode, string tcReSeriestag, string tcJvSeriescode, string tcJvSeriestag, DateTime dtTransactiondate, string tcExchange, int tnPurpose)
        {
            return new bllDelSebiPayout(Session2).GetFundsTransferDet(tcFiletouse, tnchkClientbocode, tcFilepath, tcPySeriescode, tcPySeriestag, tcReSeriescode, tcReSeriestag, tcJvSeriescode, tcJvSeriestag, dtTransactiondate, tcExchange, tnPurpose);
        }

        #region GSt
        /// <summary>
        /// Returns GST details for the exchange, the transaction date, the date range and the
        /// option type, through bllDelSebiPayout.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetGstDetails(string tcExchange,DateTime tdTransDate, DateTime tdStartDate, DateTime tdEndDate,string tcoptionType)
        {
            return new bllDelSebiPayout(Session2).GetGstDetails(tcExchange, tdTransDate, tdStartDate, tdEndDate,tcoptionType);
        }

        /// <summary>
        /// Forwards the date range to bllScsigstexport.getscsigstexp, whose name differs from this
        /// operation's.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Expscsigstdet(DateTime tdStarddate, DateTime tdEnddate)
        {
            return new bllScsigstexport(Session2).getscsigstexp(tdStarddate, tdEnddate);
        }

        /// <summary>
        /// Returns client adhoc details for the range through the same bllScsigstexport class.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientAdhocDtls(DateTime tdStarddate, DateTime tdEnddate)
        {
            return new bllScsigstexport(Session2).getClientAdhocDtls(tdStarddate, tdEnddate);
        }
        #endregion

        #region Receipt Entry Movement
        /// <summary>
        /// Reads receipt entry movement for one client. The file name comes back through vFileName.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getReceiptEntryMovement(string vClientCode, out string vFileName)
        {
            return new bllRcptEntMvmt(Session2).getReceiptEntryMovement(vClientCode, out vFileName);
        }
        /// <summary>
        /// Applies movement from the given XML file for the client and returns the business
        /// method's bool unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public bool setReceiptEntryMovement(string vReceiptSpanXmlFile, string vClientCode)
        {
            return new bllRcptEntMvmt(Session2).setReceiptEntryMovement(vReceiptSpanXmlFile, vClientCode); ;
        }
        #endregion

        /// <summary>
        /// Exports mobile trading data through bllMaxPosLmt. A second clsZipFile comes back through
        /// lozip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile FTMobileTrading(FTMobileTrading _Ftmobiletrading, string tcFirmfilter, out clsZipFile lozip, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, string tcVersioncontrol, int tnConverttoonline, int tnOnlymodified)
        {
            return new bllMaxPosLmt(Session2).FTMobileTrading(_Ftmobiletrading, tcFirmfilter, out lozip, tnEntiredate, tdStartdate, tdEnddate, tcVersioncontrol, tnConverttoonline, tnOnlymodified);
        }

        /// <summary>
        /// Exports IPO file data for the date range through bllmutualfundSM.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ipofileexp(DateTime tdStartdate, DateTime tdEnddate)
        {
            return new bllmutualfundSM(Session2).ipofileexp(tdStartdate, tdEnddate);
        }

        /// <summary>
        /// Applies the physical flag from tcFilename, passing the main file name beside it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile physicalflag(string tcFilename, string tcMainFilename)
        {
            return new bllmutualfundSM(Session2).physicalflag(tcFilename, tcMainFilename);
        }

        #region dealer2fapsw
        /// <summary>
        /// The dealer file comes back as a clsZipFile through tcdealerfile. tcfilename is the last
        /// input in both signatures.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile dealer2fapsw(DateTime tdStartdate, DateTime tdEnddate, int tnOnlyactiveclient, out clsZipFile tcdealerfile, string tcVersionnumber, bool tlOmnesysfile,string tcfilename)
        {
            return new BLLClientMasterExport(Session2).dealer2fapsw(tdStartdate, tdEnddate, tnOnlyactiveclient, out tcdealerfile, tcVersionnumber, tlOmnesysfile, tcfilename);
        }
        #endregion

        #region Printing Charges
        /// <summary>
        /// Calls getDivReconcilation with the client code and the tdUptoDate cut-off.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDividendReco(string tcClientcode, DateTime tdUptoDate)
        {
            return new bllPrintingcharges(Session2).getDivReconcilation(tcClientcode, tdUptoDate);
        }

        /// <summary>
        /// Returns payment receipt data for the client up to tdEnddate. The file name comes back
        /// through vFileName.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getpaymentrecpt(string tcClientcode, DateTime tdEnddate, out string vFileName)
        {
            return new bllPrintingcharges(Session2).getpaymentrecpt(tcClientcode,  tdEnddate, out vFileName);
        }

        /// <summary>
        /// Posts entries from the XML file using Jv and receipt settings plus a bank code and
        /// cheque number. Two file names come back, vFileName and tcRecfile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile updatepaymententries(string tcxmlfilename, string tcJvseriescode, string tcDebitac, string tcNarration1,
            string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, string tcReceiptseriescode,
            string tcbankcode, string tcChequenumber, out string vFileName, out string tcRecfile)
        {
            return new bllPrintingcharges(Session2).updatepaymententries(tcxmlfilename, tcJvseriescode, tcDebitac, tcNarration1, 
                tcNarration2, tcNarration3, tcNarration4, tdJvdate, tcReceiptseriescode, tcbankcode, tcChequenumber, 
                out vFileName, out tcRecfile);
        }
        #endregion

        /// <summary>
        /// Passes the file name, tldormant and tcRemark to BLLDormantAcc and returns its string
        /// result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateDormantAcc(string tcDormantAccfile,
            bool tldormant, string tcRemark)
        {
            return new BLLDormantAcc(Session2).UpdateDormantAcc(tcDormantAccfile,
             tldormant, tcRemark);
        }

        /// <summary>
        /// Uses the same bllMaxPosLmt class as FTMobileTrading, with four more inputs, three of
        /// them ints named tcTempid, tcTempid2 and tcTempid3. It returns a list of clsZipFile
        /// objects plus lozip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public List<clsZipFile> Offlinenettoonline(FTMobileTrading _Ftmobiletrading, string tcFirmfilter, out clsZipFile lozip, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, string tcVersioncontrol, int tnConverttoonline, int tnOnlymodified, int tcTempid, string tcFilename, int tcTempid2, int tcTempid3)
        {
            return new bllMaxPosLmt(Session2).Offlinenettoonline(_Ftmobiletrading, tcFirmfilter, out lozip, tnEntiredate, tdStartdate, tdEnddate, tcVersioncontrol, tnConverttoonline, tnOnlymodified, tcTempid, tcFilename, tcTempid2, tcTempid3);
        }

        #region UpSegRegallo
        /// <summary>
        /// Imports a response file for one code and transaction date through bllNSEBooktypetransfer
        /// and returns its string result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string importSegregationalloresponse(string tcCCcode, DateTime tdTransactiondate, string tcFilename)
        {
            return new BLL.bllNSEBooktypetransfer(Session2).importSegregationalloresponse(tcCCcode, tdTransactiondate,tcFilename);
        }
        /// <summary>
        /// Returns lookup data through bllNSEBooktypetransfer.getCCLookup.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCCLookup()
        {
            return new BLL.bllNSEBooktypetransfer(Session2).getCCLookup();
        }
        #endregion

    }
}
