/*
 * Publishes bonus allocation, LiquidBees, receipt request, cash-equivalent, institutional XLS, SMS
 * charge, NBFC, audit, defaulter, short-margin, offline order entry and POA transfer operations as
 * WCF operations on DayToDayService. Each operation builds a new business-layer object from
 * currentUser on every call, forwards its arguments to it by position and returns that object's
 * result unchanged. currentUser is the only state the operations share. Most results travel as
 * Model.clsZipFile, and out parameters go back to the client as extra values in the same WCF
 * reply. Only the NBFC-to-securities operations pass their business object to
 * AppUser.DisposeService, from a finally block.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using BLL;
using Model;

namespace FenraTo.Web.Service
{
    public partial class DayToDayService
    {
        /// <summary>
        /// Saves a bonus allocation through bllBonusallocation.genBonusallocatesaved, and the
        /// generated data comes back only through loListout. The inputs are forwarded in their
        /// declared order. Many neighbours share a type (several strings, DateTimes, ints and
        /// bools), so if either signature is reordered the code still compiles but sends values to
        /// the wrong parameter. Renaming a parameter also changes the published WCF message
        /// contract.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public string getExportBonusalloc(string tcXmlfile, string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate
            , string tcScripcode, string tcTranBooktypecode, DateTime tdTransactiondate, DateTime tdDematdate, string tcNewScripcode
            , string tcNewScripname, string tcNewIsincode, string strOption, Double tnBonusRate, bool tblAllocatebyqty, bool tlPOAstock
            , bool tlOnlyPOA, string tcPOABooktypecode, DateTime tdEntrydate, int tnStartratio, int tnEndratio, int tnAvoidfraction, int tnOpenSettlement
            , DateTime tdPOADate, int tnFundedstock, string tcFundedstockExch, string tcFundedstockBooktype, int tnFundedstockVallan, out Model.clsZipFile loListout)
        {
            // The out parameter is given a new clsZipFile first. The call below passes it again as
            // out, so the client ends up with whatever genBonusallocatesaved assigns to it.
            loListout = new Model.clsZipFile();
            new BLL.bllBonusallocation(currentUser).genBonusallocatesaved(tcXmlfile, tcExchcode, tcBooktypecode, tnSettlement, tdUpdate, tcScripcode
                 , tcTranBooktypecode, tdTransactiondate, tdDematdate, tcNewScripcode, tcNewScripname, tcNewIsincode, strOption, tnBonusRate
                 , tblAllocatebyqty, tlPOAstock, tlOnlyPOA, tcPOABooktypecode, tdEntrydate, tnStartratio, tnEndratio, tnAvoidfraction, tnOpenSettlement, tdPOADate, tnFundedstock, tcFundedstockExch, tcFundedstockBooktype, tnFundedstockVallan, out loListout);

            // Sends back the caller's own XML file name unchanged, so the return value holds
            // nothing new for the client.
            return tcXmlfile;
        }

        /// <summary>
        /// Returns bonus allocation details for the supplied BonusallocationSC rows and ScripDataSC
        /// list, together with the exchange, book type, settlement, scrip, ratio range, date and
        /// option filters. The spelling tnEndration is part of the published parameter names, so
        /// renaming it changes the contract clients bind to.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getdetforBonusalloc(List<Model.BonusallocationSC> mList, string tcExchange, string tcBooktypecode, int tnSettlement, string tcscripcode, int tnStartratio, int tnEndration
       , DateTime tdUptodt, int tnAvoidfraction, string strOption, bool tlAllocatebyqty, bool tlPoastock, int tnPoolaccount, DateTime tdStartdate, DateTime tdEnddate, List<Model.ScripDataSC> mScriplist, bool tbOnlyPOA, int tnAngleselection, bool tlOnlyPool, bool tlRightsOption, string tcRightsFilename, int tnIncludeT1os)
        {
            return new BLL.bllBonusallocation(currentUser).getBonusallcdet(mList, tcExchange, tcBooktypecode, tnSettlement, tcscripcode, tnStartratio, tnEndration, tdUptodt, tnAvoidfraction, strOption, tlAllocatebyqty, tlPoastock, tnPoolaccount, tdStartdate, tdEnddate, mScriplist, tbOnlyPOA, tnAngleselection, tlOnlyPool, tlRightsOption, tcRightsFilename, tnIncludeT1os);
        }

        /// <summary>
        /// Returns LiquidBees data for one scrip up to tdUptodt by forwarding the XML file name,
        /// exchange, book type, settlement and scrip code to bllBonusallocation.getLiquidbees in
        /// that order.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getLiquidbees(string tcXmlfilename, string tcExchange, string tcBooktypecode, int tnSettlement
            , string tcScripcode, DateTime tdUptodt)
        {
            return new BLL.bllBonusallocation(currentUser).getLiquidbees(tcXmlfilename, tcExchange, tcBooktypecode, tnSettlement
                , tcScripcode, tdUptodt);
        }

        /// <summary>
        /// Saves a LiquidBees allocation through bllBonusallocation.saveLiquidbees and returns its
        /// string. The operation name and the business-layer name differ in case, so a search for
        /// one will not match the other.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public string saveliquidbeesalloc(string tcXmlfile, string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate, string tcScripcode, string tcTranBooktypecode, string tcOption)
        {
            return new BLL.bllBonusallocation(currentUser).saveLiquidbees(tcXmlfile, tcExchcode, tcBooktypecode, tnSettlement, tdUpdate, tcScripcode, tcTranBooktypecode, tcOption);
        }

        /// <summary>
        /// Forwards ISIN, client code and scrip code to checkisincode and returns its string. All
        /// three are strings, so only their position keeps them apart.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public string checkisin(string tcisincode, string tcClientcode, string tcScripcode)
        {
            return new BLL.bllBonusallocation(currentUser).checkisincode(tcisincode, tcClientcode, tcScripcode);
        }

        /// <summary>
        /// Takes no input and returns the master data that GetMasterdetforBonus builds.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getMasterdetforBonusalloc()
        {
            return new BLL.bllBonusallocation(currentUser).GetMasterdetforBonus();
        }

        /// <summary>
        /// Returns the client's bank account data as a clsZipFile. It also fills ClientName, PanNo
        /// and Branchcode through out parameters, and WCF sends these in the same reply.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetBankAccount(string ClientCode,
            out string ClientName, out string PanNo, out string Branchcode)
        {
            return new BLL.bllReceiptRequest(currentUser).GetBankAccount(ClientCode
                , out ClientName, out PanNo, out Branchcode);
        }

        /// <summary>
        /// Lists receipt requests between fromdate and todate. NoofRec is a string, not a number.
        /// The status, option, main string, Excel file name, reference selection and nUniqAspID are
        /// passed through in the order declared here.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetReceiptRequest(DateTime fromdate, DateTime todate, string tcReceiptstatus, string OptionType,
            string NoofRec, string tcMainString, string ExcelFileName, int tnEntirerefno, string tcReferencenumber, int nUniqAspID)
        {
            return new BLL.bllReceiptRequest(currentUser).GetReceiptRequest(fromdate, todate, tcReceiptstatus, OptionType, NoofRec,
                tcMainString, ExcelFileName, tnEntirerefno, tcReferencenumber, nUniqAspID);
        }

        /// <summary>
        /// Returns receipt request details for one client, chosen by ClientCode and token. getImage
        /// further down takes the same pair.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetClientReceiptRequestDetails(string ClientCode,int token)
        {
            return new BLL.bllReceiptRequest(currentUser).GetClientReceiptRequestDetails(ClientCode, token);
        }

        /// <summary>
        /// Loads the opening data for a date range and receipt status.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetReceiptRequestInitialData(DateTime From, DateTime To, string tcReceiptstatus)
        {
            // The business method takes a fourth string, and this operation always passes it an
            // empty string, so a client cannot choose that value.
            return new BLL.bllReceiptRequest(currentUser).GetReceiptRequestInitialData(From, To, tcReceiptstatus,"");
        }

        /// <summary>
        /// Passes the named file to bllReceiptRequest.SetReceiptRequest and returns the integer it
        /// produces.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public int SetReceiptRequest(string FileName)
        {
            return new BLL.bllReceiptRequest(currentUser).SetReceiptRequest(FileName);
        }

        /// <summary>
        /// Forwards a status condition, a new status value, a date range, nUniqAspID and a list of
        /// ReceiptRequestEntity to bllReceiptRequest.BulkUpdate. The operation returns void, so a
        /// client can only read success as a reply that carries no fault.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public void BulkUpdate(string StatusCond,string StatusUpdate,DateTime FrmDate,DateTime ToDate,int nUniqAspID,List<ReceiptRequestEntity> _RecReq)
        {
            new BLL.bllReceiptRequest(currentUser).BulkUpdate(StatusCond,StatusUpdate,FrmDate,ToDate, nUniqAspID,_RecReq);
        }

        /// <summary>
        /// Hands the XML file, date range and nUniqAspID to bllReceiptRequest.BulkEditSave. Like
        /// BulkUpdate, it returns void.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public void BulkEditSave(string tcXmlFile, DateTime FrmDate, DateTime ToDate, int nUniqAspID)
        {
            new BLL.bllReceiptRequest(currentUser).BulkEditSave(tcXmlFile, FrmDate, ToDate, nUniqAspID);
        }

        /// <summary>
        /// Returns bllReceiptRequest.getImage's clsZipFile for the same ClientCode and token pair
        /// used by GetClientReceiptRequestDetails.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getImage(string ClientCode, int token)
        {
            return new BLL.bllReceiptRequest(currentUser).getImage(ClientCode, token);
        }

        /// <summary>
        /// Passes the named file to bllReceiptRequest.ImportUpdate and returns its clsZipFile.
        /// ChangeDeliveryStatus further down follows the same file-name-only pattern on the same
        /// class.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile ImportUpdate(string FileName)
        {
            return new BLL.bllReceiptRequest(currentUser).ImportUpdate(FileName);
        }

        /// <summary>
        /// Takes no arguments and returns the opening cash-equivalent data from bllCashEquivalents.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getColCashEquilanDetails()
        {
            return new BLL.bllCashEquivalents(currentUser).getColCashEquilanDetails();
        }

        /// <summary>
        /// Returns grid data for a client, exchange, group and product code. OptionName goes last
        /// to ColCashEquilanGridDetails, and the three codes before it are plain strings that must
        /// stay in this order.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile ColCashEquilanGridDetails(string lcClienCode, string lcExchCode, string lcGroupCode, int lnProductCode,string OptionName)
        {
            return new BLL.bllCashEquivalents(currentUser).ColCashEquilanGridDetails( lcClienCode,  lcExchCode,  lcGroupCode,  lnProductCode, OptionName);
        }

        /// <summary>
        /// Forwards the approval file name and OptionName to UpdCashEquApprl and returns its string
        /// reply.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public string UpdCashEquApprl(string CashEqulFile,string OptionName)
        {
            return new BLL.bllCashEquivalents(currentUser).UpdCashEquApprl( CashEqulFile,  OptionName);
        }

        /// <summary>
        /// Passes the main string straight to bllCashEquivalents.getCompanyDetails.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getCompanyDetails(string tcMainstring)
        {
            return new BLL.bllCashEquivalents(currentUser).getCompanyDetails(tcMainstring);
        }

        //INSTITUTIONAL XLS
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile InstXLSGetClient(string tcClientFilter, DateTime tdTransactiondate, int tnAnglselection
            , string tcContractselfilter, string tcCashclientfilter, string tcfoclientfilter, int tnClearingmethod)
        {
            // Returns the clients for a transaction date, filtered by the client, contract, cash
            // and FO filter strings, the angle selection and the clearing method, all forwarded
            // unchanged to bllInstutionalXLSConfirmation.
            return new BLL.bllInstutionalXLSConfirmation(currentUser).InstXLSGetClient(tcClientFilter, tdTransactiondate, tnAnglselection
            , tcContractselfilter, tcCashclientfilter, tcfoclientfilter, tnClearingmethod);
        }

        /// <summary>
        /// Returns a list of clsZipFile rather than a single one, so a client must handle several
        /// files in one reply. The mail fields, tlSendMail and ClubExcel pass through unchanged,
        /// and what they do is decided in the business layer.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public List<clsZipFile> Instexcelreport(List<Model.getFIIXLSClientDetail> vFIISelected, DateTime tdTransactiondate, int tnAnglselection
            , string tcContractselfilter, string tcFamilyfilter, string tcCashclientfilter, string tcfoclientfilter, string tcFromEmailId
            , string tcSubject, string tcEmailBody, bool tlSendMail, bool ClubExcel, string tcToEmailId, int tnClearingmethod)
        {
            // tcFamilyfilter sits between the contract and cash filters, which InstXLSGetClient
            // does not have. Matching the business method by position is the only thing that keeps
            // these similar string filters apart.
            return new BLL.bllInstutionalXLSConfirmation(currentUser).Instexcelreport( vFIISelected,  tdTransactiondate,  tnAnglselection
            ,  tcContractselfilter,  tcFamilyfilter,  tcCashclientfilter,  tcfoclientfilter,  tcFromEmailId
            ,  tcSubject,  tcEmailBody,  tlSendMail,  ClubExcel,  tcToEmailId,  tnClearingmethod);
        }

        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getFIIXLSFamilyMaster(string lcSearchstring, string lcSubString)
        {
            // Forwards the search string and sub-string to getFIIXLSFamilyMaster in that order.
            return new BLL.bllInstutionalXLSConfirmation(currentUser).getFIIXLSFamilyMaster(lcSearchstring, lcSubString);
        }
        //END

        //SMS CHARGES
        [OperationContract()]
        [FaultContract(typeof(string))]
        public clsZipFile getSmsMasterDtls()
        {
            // The operation name adds Sms, while the business-layer method is called
            // getMasterDtls.
            return new BLL.bllSmsCharges(currentUser).getMasterDtls();
        }

        [OperationContract()]
        [FaultContract(typeof(string))]
        public clsZipFile getSmsClientDtls(string tcMainString)
        {
            // Passes the main string unchanged to bllSmsCharges.getSmsClientDtls.
            return new BLL.bllSmsCharges(currentUser).getSmsClientDtls(tcMainString);
        }

        /// <summary>
        /// Forwards the journal date, special JV, series, exchange, book type, settlement, credit
        /// account, four narration lines and tnFilegeneration to bllSmsCharges.GenerateSmsCharges.
        /// The narration lines are four separate strings, so their order decides which line each
        /// text fills.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GenerateSmsCharges(DateTime tdJournaldate, string tcSpecialjv,
            string tcSeriescode, string tcExchangecode, string tcBooktypecode, int tnSettlement,
            string tcCreditAccount, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4,
             int tnFilegeneration)
        {
            return new BLL.bllSmsCharges(currentUser).GenerateSmsCharges(tdJournaldate, tcSpecialjv,
            tcSeriescode, tcExchangecode, tcBooktypecode, tnSettlement,
            tcCreditAccount, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tnFilegeneration);
        }
        //END

        //NBFC LETTERS
        [OperationContract()]
        [FaultContract(typeof(string))]
        public clsZipFile GetFirmNUmber()
        {
            // The operation is named GetFirmNUmber, but it calls bllNbfcLetters.GetFirmNumber. The
            // published name keeps its own casing.
            return new BLL.bllNbfcLetters(currentUser).GetFirmNumber();
        }
        //END

        //NBFC TO SECURITIES
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getNBFCtoSecuritiesDetails()
        {
            // The business object is kept in a local variable so that the finally block can hand
            // it, together with this service instance, to AppUser.DisposeService.
            bllNBFCtoSecurities _NBFC = new bllNBFCtoSecurities(currentUser);
            // The return expression is evaluated before finally runs, so the result is already
            // computed when the object is passed to DisposeService. If the call throws, finally
            // still runs before the exception leaves the method.
            try
            {
                return _NBFC.getNBFCtoSecuritiesDetails();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(_NBFC, this);
            }
        }

        /// <summary>
        /// Follows the same create, call, dispose pattern as getNBFCtoSecuritiesDetails, with the
        /// result narrowed by the firm string.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getNBFCtoSecuritiesDetailsFilter(string firm)
        {
            bllNBFCtoSecurities _NBFC = new bllNBFCtoSecurities(currentUser);
            try
            {
                return _NBFC.getNBFCtoSecuritiesDetailsFilter(firm);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(_NBFC, this);
            }
        }


        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetNBFCtoSecurity(ModNBFCtoSecurities nbfc)
        {
            // The single ModNBFCtoSecurities argument is passed as it is to GetNBFCtoSecuritybll,
            // and the object is disposed in finally like the other NBFC operations.
            bllNBFCtoSecurities _NBFC = new bllNBFCtoSecurities(currentUser);
            try
            {
                return _NBFC.GetNBFCtoSecuritybll(nbfc);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(_NBFC, this);
            }
        }
        /// <summary>
        /// Forwards the import, NBFC and securities file names, the directory, NBFC voucher fields,
        /// securities voucher fields, bank export format, account details, transfer flag, breakup
        /// value, minimum balance, option, purpose and tnautomarkbankreco to
        /// InsertNBFCtoSecuritybll and returns its string. Many NBFC and securities parameters
        /// mirror each other, so aligned order is what keeps each value on the correct side.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string insertNBFCtoSecurity(string icimportfile, string icnbfcfile, string icsecuritiesfile, string icfiledirectory, string icnbfcvoucherseries, string icnbfcexchange, double innbfcvoucherno, DateTime idnbfcvoucherdate, string icnbfccashbank, string icnbfcchequenumber, string icnbfcnarrationline1, string icnbfcnarrationline2, string icnbfcnarrationline3, string icnbfcnarrationline4, string icsecuritiesfirmnumber, string icsecuritiesvoucherseries, string icsecuritiesexchange, double insecuritiesvoucherno, DateTime idsecuritiesvoucherdate, string icsecuritiescashbank, string icsecuritiesnarrationline1, string icsecuritiesnarrationline2, string icsecuritiesnarrationline3, string icsecuritiesnarrationline4, string icexportbankformat, string icnbfcshortcode, string icnbfcbankaccountnumber, string icnbfcbankbranch, string icsecuritiesbankaccountnumber, string icnbfctransfer, long NNbfcBreakupValue, long NNbfcMinimumBalance, string tcOption, int tnPurpose,int tnautomarkbankreco)
        {
            bllNBFCtoSecurities _NBFC = new bllNBFCtoSecurities(currentUser);
            try
            {
                return _NBFC.InsertNBFCtoSecuritybll(icimportfile, icnbfcfile, icsecuritiesfile, icfiledirectory, icnbfcvoucherseries, icnbfcexchange, innbfcvoucherno, idnbfcvoucherdate, icnbfccashbank, icnbfcchequenumber, icnbfcnarrationline1, icnbfcnarrationline2, icnbfcnarrationline3, icnbfcnarrationline4, icsecuritiesfirmnumber, icsecuritiesvoucherseries, icsecuritiesexchange, insecuritiesvoucherno, idsecuritiesvoucherdate, icsecuritiescashbank, icsecuritiesnarrationline1, icsecuritiesnarrationline2, icsecuritiesnarrationline3, icsecuritiesnarrationline4, icexportbankformat, icnbfcshortcode, icnbfcbankaccountnumber, icnbfcbankbranch, icsecuritiesbankaccountnumber, icnbfctransfer, NNbfcBreakupValue, NNbfcMinimumBalance, tcOption, tnPurpose, tnautomarkbankreco);


            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(_NBFC, this);
            }

        }

        /// <summary>
        /// Returns showDD's string and fills chequeno and cashamount through out parameters for an
        /// account type, cash or bank code, series and voucher number. If showDD throws, the client
        /// gets a fault instead of these values, and the business object is still disposed.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public string GetChequeDD(string tcAccounttype,string tcCashbankcode,string tcSeriescode,int tnVoucherno,out string chequeno, out double cashamount)
        {
            bllNBFCtoSecurities _NBFC = new bllNBFCtoSecurities(currentUser);
            try
            {
                return _NBFC.showDD(tcAccounttype, tcCashbankcode, tcSeriescode,tnVoucherno, out chequeno,out cashamount);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                AppUser.DisposeService(_NBFC, this);
            }
        }

        //END NBFC TO SECURITIES

        //AUDIT
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile AuditReceiptRequest(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, int tnEntireOperator)
        {
            // Forwards the date range, operator code and tnEntireOperator unchanged to
            // bllAuditBranchMaster.getAuditReceiptRequest.
            return new BLL.bllAuditBranchMaster(currentUser).getAuditReceiptRequest(tdStartdate, tdEnddate, tcOperator, tnEntireOperator);
        }
        //END

        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile ChangeDeliveryStatus(string FileName)
        {
            // Passes the file name to bllReceiptRequest.ChangeDeliveryStatus and returns its
            // clsZipFile.
            return new BLL.bllReceiptRequest(currentUser).ChangeDeliveryStatus(FileName);
        }

        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getClientdefaulter(DateTime dtTrDate)
        {
            // Returns BLLDefaulterTag.getClientdefaulter's data for the given transaction date.
            return new BLL.BLLDefaulterTag(currentUser).getClientdefaulter(dtTrDate);
        }

        [OperationContract()]
        [FaultContract(typeof(string))]
        public string updateDefTag(List<string> lstDefaulter)
        {
            // Sends the defaulter list as it is to updateDefTag. Nothing here checks for a null or
            // empty list, so how those cases are handled is left to the business layer.
            return new BLL.BLLDefaulterTag(currentUser).updateDefTag(lstDefaulter);
        }

        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getShortMarginCli(DateTime ldStartDate, DateTime ldEndDate)
        {
            // Returns short-margin client data for the start and end dates, passed in that order.
            return new BLL.BLLShortMarginClient(currentUser).getShortMarginCli(ldStartDate, ldEndDate);
        }

        #region POA TO NBFC - 20-05-2024
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getExchangeOfDate(DateTime tdTransactiondate)
        {
            // Returns PoaToNbfcLogic.getExchangeOfDate's data for one transaction date.
            return new BLL.PoaToNbfcLogic(currentUser).getExchangeOfDate(tdTransactiondate);
        }

        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getDPDetAndFirmNum(out string[] RoleButton)
        {
            // Besides the clsZipFile, it sends back a string array RoleButton through an out
            // parameter that the business layer fills.
            return new BLL.PoaToNbfcLogic(currentUser).getDPDetAndFirmNum(out RoleButton);
        }

        /// <summary>
        /// Forwards the POA date, transfer criteria, execution date, exchange, book type,
        /// settlement, approved-scrips flag, backend DP id and code, securities firm number and the
        /// double tnMarketcap to poatonbfcinstruction.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile poatonbfcinstruction(DateTime tdPoadate, string tcTransfercritieria, DateTime tdExecutiondate, string tcExchangecode
            , string tcBooktypecode, int tnSettlement, int tnBenapprovedscrips, string tcBendpid, string tcBendpcode, string tcSecuritiesFirmnumber, double tnMarketcap)
        {
            return new BLL.PoaToNbfcLogic(currentUser).poatonbfcinstruction(tdPoadate, tcTransfercritieria, tdExecutiondate, tcExchangecode
            , tcBooktypecode, tnSettlement, tnBenapprovedscrips, tcBendpid, tcBendpcode, tcSecuritiesFirmnumber, tnMarketcap);
        }

        /// <summary>
        /// Passes the file name, negligible flag, POA date, exchange, book type, vallan,
        /// transaction date, backend DP id and code, tnToBeHold, securities firm, transfer type and
        /// reason to poatonbfcUpdation, and returns its string.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public string poatonbfcUpdation(string tcFilePOAtoNBFC, string tcIsNegligible, DateTime tdPoadate, string tcExchCode
            , string tcBookType, int tnVallan, DateTime tdTranDate, string tcBendpid, string tcBendpcode, double tnToBeHold, string tcSecuritiesFirm
            , string tcTransferType, string tcReasonForTransfer)
        {
            return new BLL.PoaToNbfcLogic(currentUser).poatonbfcUpdation(tcFilePOAtoNBFC, tcIsNegligible, tdPoadate, tcExchCode
            , tcBookType, tnVallan, tdTranDate, tcBendpid, tcBendpcode, tnToBeHold, tcSecuritiesFirm, tcTransferType, tcReasonForTransfer);
        }
        #endregion

        #region POA OFF TO NBFC - 18-06-2024

        /// <summary>
        /// Uses the same PoaToNbfcLogic class as the operations above, forwarding the POA date, DP
        /// id, depository, backend, execution date, backend DP id and code, and securities firm
        /// number.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile poaofftobeninstruction(DateTime tdPoadate, string tcDpid, string tcDepository, string tcBackend, DateTime tdExecutiondate, string tcBendpid, string tcBendpcode, string tcSecuritiesfirmno)
        {
            return new BLL.PoaToNbfcLogic(currentUser).poaofftobeninstruction(tdPoadate, tcDpid, tcDepository, tcBackend, tdExecutiondate, tcBendpid, tcBendpcode, tcSecuritiesfirmno);
        }
        /// <summary>
        /// Unlike poatonbfcUpdation, tcTransferType comes right after tnVallan here, and there is
        /// no negligible flag, POA date or reason. The two calls therefore cannot be swapped
        /// without remapping arguments.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public string poaofftonbfcUpdation(string tcFilePOAOffToNBFC, string tcExchCode
            , string tcBookType, int tnVallan, string tcTransferType, DateTime tdTranDate, string tcBendpid, string tcBendpcode, double tnToBeHold, string tcSecuritiesFirm)
        {
            return new BLL.PoaToNbfcLogic(currentUser).poaofftonbfcUpdation(tcFilePOAOffToNBFC, tcExchCode
            , tcBookType, tnVallan, tcTransferType, tdTranDate, tcBendpid, tcBendpcode, tnToBeHold, tcSecuritiesFirm);
        }
        #endregion

        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getEnamDetails(int tnAngleSelection,string Filename)
        {
            // Returns BLLEnamDataMig.getEnamDetails for an angle selection and file name.
            return new BLL.BLLEnamDataMig(currentUser).getEnamDetails(tnAngleSelection, Filename);
        }

        #region Offline Order Entry

        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getSetupParameter(string Option)
        {
            // The operation name is singular, but it calls bllOfflineOrderEntry.getSetupParameters
            // with the option string.
            return new BLL.bllOfflineOrderEntry(currentUser).getSetupParameters(Option);
        }

        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile RefreshOfflineData(DateTime previuosDate)
        {
            // Calls RefereshData with the date. The spellings previuosDate and RefereshData stand
            // as they are in the contract and the business layer.
            return new BLL.bllOfflineOrderEntry(currentUser).RefereshData(previuosDate);
        }

        [OperationContract()]
        [FaultContract(typeof(string))]
        public string SaveOfflineEntry(ModOfflineOrderEntry formParam, List<ModOfflineOrderEntryGrid> gridParam)
        {
            // Passes one form model and a list of grid rows to SaveOfflineEntry and returns its
            // string.
            return new BLL.bllOfflineOrderEntry(currentUser).SaveOfflineEntry(formParam, gridParam);
        }

        [OperationContract()]
        [FaultContract(typeof(string))]
        public string getExchnageAndClosingMarket(string exchange, string booktype, int settlement, string tcScripCode, out string Marketrate)
        {
            // Returns a string and also sends back Marketrate as an out string for the exchange,
            // book type, settlement and scrip code.
            return new BLL.bllOfflineOrderEntry(currentUser).getExchnageAndClosingMarket(exchange, booktype, settlement, tcScripCode, out Marketrate);
        }

        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getBenHolding(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, DateTime tdMarketdate)
        {
            // Forwards the entire-exchange flag, exchange, transaction date, beneficiary filter
            // and market date to getBenHolding in that order.
            return new BLL.bllOfflineOrderEntry(currentUser).getBenHolding(tnEntireexchange, tcExchange, tdTransactiondate, tcBeneficiaryfilter, tdMarketdate);
        }
        #endregion

        #region POA To BEN
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile poatobendetails(out string NextTrdDate)
        {
            // Returns PoaToBenLogic.poatobendetails' clsZipFile and also NextTrdDate as an out
            // string.
            return new BLL.PoaToBenLogic(currentUser).poatobendetails(out NextTrdDate);
        }

        /// <summary>
        /// XmlFileName is an out parameter placed in the middle of the inputs, after
        /// tcExchangecode. It must keep that position in both this signature and the business call,
        /// or the later arguments shift.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile poatobeninstruction(int tnDatasessionid, DateTime tdPoadate, string tcDpid, int tnProductpickup, string tcDepository, string tcTransfercritieria
            , string tcBackend, DateTime tdExecutiondate, int tnBenapprovedscrips, int tnIlliquidscrips
            , string tcBendpid, string tcBendpcode, DateTime tdMarketdate, DateTime tdIlldate, string tcExchangecode, out string XmlFileName, string tcBooktypecode, int tnSebimtfapprovedscrips
            , int tnOnlySebimtfclients, int tnOnlyApprovedScrips, int tnAngleselection, string ImportfileName, string tcCashsettlementfilter
            , string tcPhysicalsettlementfilter, string tcDematsettlementfilter,int tnPeakshortage)
        {
            return new BLL.PoaToBenLogic(currentUser).poatobeninstruction(tnDatasessionid, tdPoadate, tcDpid, tnProductpickup, tcDepository, tcTransfercritieria
            , tcBackend, tdExecutiondate, tnBenapprovedscrips, tnIlliquidscrips
            , tcBendpid, tcBendpcode, tdMarketdate, tdIlldate, tcExchangecode, out XmlFileName, tcBooktypecode, tnSebimtfapprovedscrips
            , tnOnlySebimtfclients, tnOnlyApprovedScrips, tnAngleselection, ImportfileName, tcCashsettlementfilter
            , tcPhysicalsettlementfilter, tcDematsettlementfilter, tnPeakshortage);
        
        }

        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile poatobenmarginshortfall(string tcPoaxmlfile, DateTime tdPoadate, int tnSpanshortfall,int tnpeakshortage)
        {
            // Forwards the POA XML file name, POA date and the two shortfall flags to
            // poatobenmarginshortfall.
            return new BLL.PoaToBenLogic(currentUser).poatobenmarginshortfall(tcPoaxmlfile, tdPoadate, tnSpanshortfall,tnpeakshortage);
        }

        /// <summary>
        /// Exports POA to BEN instructions through PoaToBenLogic.Poatobenexport. It forwards the
        /// certificate subject, depository, DP, settlement, cheque, reason and prefix settings, and
        /// returns WarningMsg as an out string next to the clsZipFile. tnChequeno is a long, unlike
        /// the other numeric flags, which are ints.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile Poatobenexport(string tcCertificateSubject
            , string tcDpid
            , string tcDepository
            , string tcPoadepository
            , string tcPoaXmlfile
            , DateTime tdExecutiondate
            , string tcExchangecode
            , string tcBooktype
            , string tcBooktypecode
            , int tnSettlement, string tcExchangeOperation
            , int tnSpicePoa, long tnChequeno, string tcPoadpid
            , int tnDirectexport
            , int tnNsdledpm
            , string tcDpcode
            , int tnSettlementPocket
            , string tcLastExportedFile
            , string tcReasoncode
            , string tcReasondesc
            , int tnPhysicaltransfer
            , int tnPrefixformat, string tcPrefix, string tcPoadpcode
            ,out string WarningMsg)
        {
            return new BLL.PoaToBenLogic(currentUser).Poatobenexport(tcCertificateSubject
             , tcDpid
             , tcDepository
             , tcPoadepository
             , tcPoaXmlfile
             , tdExecutiondate
             , tcExchangecode
             , tcBooktype
             , tcBooktypecode
             , tnSettlement, tcExchangeOperation
             , tnSpicePoa, tnChequeno, tcPoadpid
             , tnDirectexport
             , tnNsdledpm
             , tcDpcode
             , tnSettlementPocket
             , tcLastExportedFile
             , tcReasoncode
             , tcReasondesc
             , tnPhysicaltransfer
             , tnPrefixformat, tcPrefix, tcPoadpcode
            ,out WarningMsg);
        }

        [OperationContract()]
        [FaultContract(typeof(string))]
        public Model.clsZipFile poatobenSms(string tcPoabenXmlfile)
        {
            // Passes the POA to BEN XML file name to poatobenSms and returns its clsZipFile.
            return new BLL.PoaToBenLogic(currentUser).poatobenSms(tcPoabenXmlfile);
        }
        #endregion
    }
}
