/*
 * Exposes the back-office operations grouped in the regions below (broker and OFS transfer, demat
 * and physical share deletion, demat edition and modification, payment requests, intraday payout
 * and institutional summary) as WCF operations. Most of them build a new business-layer object
 * around the class's currentUser and forward their arguments to one method of it, returning that
 * method's clsZipFile or string unchanged, along with any out values. No instance state is carried
 * from one call to the next here, so operations can be called in any order the business layer
 * itself accepts. Nothing is caught in this class, so exceptions from the business layer leave
 * through WCF's fault handling.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Web;
using System.Xml.Serialization;
using BLL;
using System.Runtime;
using Model;

namespace FenraTo.Web.Service
{
    public partial class DayToDayService
    {
        #region Broker Transfer Screen
        /// <summary>
        /// A string FaultContract lets the business layer report errors to the client as
        /// FaultException&lt;string&gt;. With no Name set on OperationContract, the wire name of
        /// each operation is the method name, so renaming any method in this class breaks existing
        /// clients.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetBrTrans(string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcTerminalfilter, int tnInstitutionalmarker, 
                                     string tcProductfilter, string tcTransactiontype, string tcTerminalcodefilter, string tchecklockstatus, string tcTradenumber, string tcTradesource, string tcCpCode, string tcTrfClientcode,
                                     DateTime tdTransactiondate, bool lbProductchange, int tnProductcode)
        {
            // All 19 arguments go across by position in the order received. Many neighbours share
            // the string type, so swapping two of them still compiles and silently sends, for
            // example, a client filter where a scrip filter is expected.
            return new bllAutoBrTransTransfer(currentUser).getTransactionDataforBrTransfer(tcCashsettlementfilter, tcFosettlementfilter, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, tcTerminalfilter,
                                        tnInstitutionalmarker, tcProductfilter, tcTransactiontype, tcTerminalcodefilter, tchecklockstatus, tcTradenumber, tcTradesource, tcCpCode, tcTrfClientcode, 
                                        tdTransactiondate, lbProductchange, tnProductcode);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getclientnetrate(string lcFileName, string ReplaceCode, int ReplaceProdcutCode, string OptionName)
        {
            // The operation name getclientnetrate differs from the business method
            // fngetclientnetrate, so a search by operation name will not find the implementation.
            return new bllAutoBrTransTransfer(currentUser).fngetclientnetrate(lcFileName, ReplaceCode, ReplaceProdcutCode, OptionName);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public String Clientradesforbrtrf(string lcFileName, int tnInstmarker)
        {
            // Forwards to setClienttradesforbrtrf, whose name differs from this operation's; the
            // string result is returned to the client as is.
            return new bllAutoBrTransTransfer(currentUser).setClienttradesforbrtrf(lcFileName, tnInstmarker);
        }
        #endregion

        #region OFS Transfer

        /// <summary>
        /// The OFS operations use the same business class as the broker-transfer operations, each
        /// on a fresh instance. mList is handed on exactly as WCF deserialized it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getOFSTrntrfdet(List<getSettlementMaster> mList, DateTime tdTransactiondate, string tcClientcode, string tcScripcode, string tcBuysell, string tcAllocationmethod)
        {
            return new bllAutoBrTransTransfer(currentUser).getOFSTrntrfdet(mList, tdTransactiondate, tcClientcode, tcScripcode, tcBuysell, tcAllocationmethod);
        }

        /// <summary>
        /// Takes the same List&lt;getSettlementMaster&gt; type as getOFSTrntrfdet, together with
        /// the tcXmlfile name, the client, the scrip and the transaction date.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string UpdateOfsTrftran(List<getSettlementMaster> mList, string tcXmlfile, string tcClientcode, string tcScripcode, DateTime tdTrandate)
        {
            return new bllAutoBrTransTransfer(currentUser).UpdateOfsTrftran(mList, tcXmlfile, tcClientcode, tcScripcode, tdTrandate);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string UpdateClDailytranedit(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcXmlfile, string tcTrantype, string tcClearexchcode, string tcClearbooktypecode, int tnClearsettlement)
        {
            // The trade exchange, book type and settlement, and then their clearing counterparts,
            // are forwarded in the same positions. Each pair shares a type, so the compiler will
            // not catch it if the trade and clearing values are mixed up.
            return new bllAutoBrTransTransfer(currentUser).UpdateClDailytranedit(tcExchcode, tcBooktypecode, tnSettlement, tcXmlfile, tcTrantype,tcClearexchcode, tcClearbooktypecode, tnClearsettlement);
        }
        #endregion

        #region Dematshare Deletion

        /// <summary>
        /// Every deletion operation, including the physical-share and settlement-lock ones further
        /// down, builds its own bllDematShareDeletion for the current user.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDematShareClientList(string tcCashstring, string tcFostring, string CalledFrom, string lcFilter, string OptionType)
        {
            // CalledFrom and OptionType are passed through untouched. Any branching on them
            // happens in getClientlisttable, not here.
            return new bllDematShareDeletion(currentUser).getClientlisttable(tcCashstring, tcFostring, CalledFrom, lcFilter, OptionType);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDematTransactionforDelete(string tcDematsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcMethod, string tcTrantype, string tcDepository, string tcExcashsettlementfilter, string tchecklockstatus, string Option)
        {
            // Eleven arguments are forwarded by position. Note that tcExcashsettlementfilter,
            // tchecklockstatus and Option sit at the end, after the depository.
            return new bllDematShareDeletion(currentUser).getDematTransactionData(tcDematsettlementfilter, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, tcMethod, tcTrantype, tcDepository, tcExcashsettlementfilter, tchecklockstatus, Option);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public String DeleteDematShareDeltionFile(string lcFileName, DateTime tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            // The operation name DeleteDematShareDeltionFile and the business method
            // setDelteFileName are spelled as they stand. Renaming either one breaks the contract
            // or the build.
            return new bllDematShareDeletion(currentUser).setDelteFileName(lcFileName, tdTransactionDate, tcClientCode, tcScripCode);
        }
        #endregion

        #region Physical SHare Deletion
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getPhysicalSharesForDelete(string tcPhysicalsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter)
        {
            // Takes the physical settlement filter, a date range and client and scrip filters, and
            // hands them to the business method of the same name.
            return new bllDematShareDeletion(currentUser).getPhysicalSharesForDelete(tcPhysicalsettlementfilter, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string setPhysicaltradesfordelete(string tcXmlFilename, DateTime tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            // Returns the string that setPhysicaltradesfordelete produces for the given XML file
            // name, date, client and scrip.
            return new bllDematShareDeletion(currentUser).setPhysicaltradesfordelete(tcXmlFilename, tdTransactionDate, tcClientCode, tcScripCode);
        }
        #endregion

        #region Dematshare Share Deletion
        [OperationContract]
        [FaultContract(typeof(string))]
        public string CheckSettleLock(List<getSettlementMaster> tcSettlementfilter)
        {
            // Although the parameter is named like a string filter, it is a list of settlement
            // masters, and it is forwarded as a list to CheckSettlementLockForDelete.
            return new bllDematShareDeletion(currentUser).CheckSettlementLockForDelete(tcSettlementfilter);
        }
        #endregion

        #region DematShare Edition
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDematShareEditionDet(modDematshareInOutEdit param)
        {
            // The whole modDematshareInOutEdit object is passed on, so any field the client fills
            // in reaches the business layer without being checked here.
            return new bllDematshareInOutEdit(currentUser).getDematShareEditionDet(param);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDematShareEditionDetZoom(DematshareInOutEditDet listDematEditition)
        {
            // Receives one DematshareInOutEditDet row and returns the business layer's zipped
            // result for it.
            return new bllDematshareInOutEdit(currentUser).getDematShareEditionDetZoom(listDematEditition);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveDematShareEditionDet(DematshareInOutEditDet listDematEdititionparam, List<DematshareInOutEditDetZoom> listDematEditition, modDematshareInOutEdit param, List<DematshareInOutEditDetZoom> listdeleteditems)
        {
            // Both lists are List<DematshareInOutEditDetZoom>, so swapping listDematEditition and
            // listdeleteditems would compile and pass the wrong rows to SaveDematShareEditionDet.
            return new bllDematshareInOutEdit(currentUser).SaveDematShareEditionDet(listDematEdititionparam, listDematEditition, param, listdeleteditems);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDematshareCllstEdit(string tcCashstring, string tcFostring)
        {
            return null;
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDematTransactionforedit(string tcDematsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcMethod, string tcTrantype, string tcDepository, string tcExcashsettlementfilter, string tchecklockstatus)
        {
            return null;
        }
        #endregion

        #region Auto Demat Modification
        /// <summary>
        /// Each modification operation creates its own bllAutoDematModification for the current
        /// user.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile AutoDematCllist(string tcCashstring, string tcFostring, string CalledFrom, string lcFilter = "")
        {
            // The default of "" for lcFilter only applies to C# code that calls this method
            // directly, because WCF does not carry parameter defaults into the contract.
            return new bllAutoDematModification(currentUser).getAutoDematModiCllist(tcCashstring, tcFostring, CalledFrom, lcFilter);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetAutoDematTransModification(string tcDematsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcMethod, string tcTrantype, string tcDepository, string tcExcashsettlementfilter, string tchecklockstatus)
        {
            // Ten filter and option arguments are forwarded by position to
            // getAutoDemattradesforedit.
            return new bllAutoDematModification(currentUser).getAutoDemattradesforedit(tcDematsettlementfilter, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, tcMethod, tcTrantype, tcDepository, tcExcashsettlementfilter, tchecklockstatus);
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public string setClientradesforModi(string lcFileName, string lcDematOptionType, string lcDematTransactionType, DateTime tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            // Forwards to setClienttradesforModi, whose spelling differs from the operation name
            // setClientradesforModi.
            return new bllAutoDematModification(currentUser).setClienttradesforModi(lcFileName, lcDematOptionType, lcDematTransactionType, tdTransactionDate, tcClientCode, tcScripCode);
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDpCodeIDDep(string tcClientCode, string tcDpCode, string tcDpid = " ")
        {
            // The default tcDpid is a single space, not an empty string. As with other defaults,
            // it only takes effect for direct C# callers.
            return new bllAutoDematModification(currentUser).DpCodedpIDDepository(tcClientCode, tcDpCode, tcDpid);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDirectClient(string tcClientCode, string tcDircCode)
        {
            // Forwards the client code and tcDircCode to DirectClientDetails.
            return new bllAutoDematModification(currentUser).DirectClientDetails(tcClientCode, tcDircCode);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getParticularClientDetails(int vAngle, string vClientCode)
        {
            // vAngle and vClientCode reach getParticularClientDetails in the same order.
            return new bllAutoDematModification(currentUser).getParticularClientDetails(vAngle, vClientCode);
        }
        #endregion

        #region Payment Request
        /// <summary>
        /// Each payment-request operation creates its own bllPaymentDetail for the current user.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getPaymentRequest(string tcClientcode, string tcPannumber, string tcFormStatus)
        {
            return new bllPaymentDetail(currentUser).GetPaymentrelease(tcClientcode, tcPannumber, tcFormStatus);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string SetPaymentRequest_Save(string _XmlDocument, string tcEntryDoneAt, string tcRequestedBy, string UserAction, string OptionCalled)
        {
            // The XML document arrives as a plain string and is passed on without being parsed
            // here. UserAction and OptionCalled are forwarded for the business layer to act on.
            return new bllPaymentDetail(currentUser).PaymentReq_Save(_XmlDocument, tcEntryDoneAt, tcRequestedBy, UserAction, OptionCalled);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile LDClientDebarred(string tcClientcode, out bool ReplyMessage)
        {
            // ReplyMessage is an out parameter, so WCF returns it in the reply next to the zipped
            // data. It is set only by GetClientDebarred.
            return new bllPaymentDetail(currentUser).GetClientDebarred(tcClientcode, out ReplyMessage);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile LDGridData(DateTime FrmDate, DateTime ToDate, string PendingStatus, string tcMainString, string ExcelName, Int32 tnEntirerefno,
         string tcReferencenumber, string tcClientcode)
        {
            // Eight arguments are forwarded by position. tnEntirerefno, tcReferencenumber and
            // tcClientcode come after ExcelName in both signatures.
            return new bllPaymentDetail(currentUser).getGridData(FrmDate, ToDate, PendingStatus, tcMainString, ExcelName,tnEntirerefno,tcReferencenumber,tcClientcode);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile LDUpdateQuery(string tcClientCode)
        {
            // Hands the client code to UpdateQuery and returns the zipped result.
            return new bllPaymentDetail(currentUser).UpdateQuery(tcClientCode);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string LDSave_PaymentPenToInProc()
        {
            // Takes no arguments, so what it saves depends only on the business layer and the
            // current user.
            return new bllPaymentDetail(currentUser).SavePendingtoInProcess();
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile LDImport_PaymentRequest(string cFileName)
        {
            // The import operation forwards the file name to UpdateChangePay, a business method
            // with a different name.
            return new bllPaymentDetail(currentUser).UpdateChangePay(cFileName);
        }
        #endregion

        #region IntradayPayout
        /// <summary>
        /// Each intraday-payout operation creates its own bllIntraDayPayout for the current user.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getIntraDayPayout(string tcClientcode, string tcFormStatus)
        {
            return new bllIntraDayPayout(currentUser).GetIntraDayPayRelease(tcClientcode, tcFormStatus);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getIntraDayVerification()
        {
            // Takes no arguments and returns the verification data from GetIntraDayVerification.
            return new bllIntraDayPayout(currentUser).GetIntraDayVerification();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string getIntraDaySave(string _XmlDocument, out Int32 tnBatchNo)
        {
            // tnBatchNo is an out value filled by IntraDaySave and sent back to the client
            // together with the returned string.
            return new bllIntraDayPayout(currentUser).IntraDaySave(_XmlDocument, out tnBatchNo);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetCalloutDetails()
        {
            // The operation name GetCalloutDetails maps to the business method GetBankChqDetails.
            return new bllIntraDayPayout(currentUser).GetBankChqDetails();
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getIntraDayFilePayOut(string FileName, DateTime tdVoucherDate, string tcExchangeCode, out string Directrypath)
        {
            // Directrypath is assigned by ProcessFilePayImport and returned to the client as an
            // out value, alongside the zipped result.
            return new bllIntraDayPayout(currentUser).ProcessFilePayImport(FileName, tdVoucherDate, tcExchangeCode, out Directrypath);
        }
        #endregion

        #region Institutional Summary

        /// <summary>
        /// Each institutional-summary operation creates its own bllInstitutionalsumm for the
        /// current user.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetCustmrkupsum(string tcClientfilter, DateTime tdTransactiondate, string tcCashclientfilter, string tcTrantype)
        {
            return new bllInstitutionalsumm(currentUser).Getcustmrkup(tcClientfilter, tdTransactiondate, tcCashclientfilter, tcTrantype);
        }


        [FaultContract(typeof(string))]
        [OperationContract]
        public string UpdateCustmrkup(string tcFilename, string tcSaudaType, DateTime TdTrandate, int tnClearingexchange)
        {
            // Forwards the file name, sauda type, transaction date and clearing exchange number to
            // UpdtCustMrksum.
            return new bllInstitutionalsumm(currentUser).UpdtCustMrksum(tcFilename, tcSaudaType, TdTrandate, tnClearingexchange);
        }

        /// <summary>
        /// This operation declares no string FaultContract, so FaultException&lt;string&gt; is not
        /// part of its WCF contract, unlike the other operations in this class. It returns an int
        /// instead of a string or zip.
        /// </summary>
        [OperationContract]
        public int GetContractCancelled(List<Institutionalsumm> mcontractCancelled, int tnZoomMenuUniqueID, int tnClearingmethod)
        {
            return new bllInstitutionalsumm(currentUser).GetContractCancel(mcontractCancelled, tnZoomMenuUniqueID, tnClearingmethod);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Getfilepathname(string tcfinancialyear)
        {
            // Passes the financial year string to GetFilepath.
            return new bllInstitutionalsumm(currentUser).GetFilepath(tcfinancialyear);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetfirmBehaviour()
        {
            // Takes no arguments and returns whatever GetFirmbehaviour produces for the current
            // user.
            return new bllInstitutionalsumm(currentUser).GetFirmbehaviour();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetBatchno()
        {
            // Takes no arguments and returns the result of GetBatch.
            return new bllInstitutionalsumm(currentUser).GetBatch();
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetnetRate(string tcExchangecode, string tcBooktypecode, string tcNewClientCode,
                 string tcScripCode, string tcBuySell, Double tnMarket, Int32 tnQuantity, DateTime tdtrandate, Int32 tnProduct)
        {
            // tnMarket (a Double), tnQuantity, the date and tnProduct follow the code and buy/sell
            // arguments in the same order as GetInstnetrate expects.
            return new bllInstitutionalsumm(currentUser).GetInstnetrate(tcExchangecode, tcBooktypecode, tcNewClientCode, tcScripCode, tcBuySell, tnMarket, tnQuantity, tdtrandate, tnProduct);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientlist()
        {
            // Returns the client list from the business method of the same name.
            return new bllInstitutionalsumm(currentUser).getClientlist();
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getcheckedclient(string tcclientcode, string tcExch, string tcFamilyfilter, Int32 lninstshortcodefield)
        {
            // Forwards the client, exchange, family filter and lninstshortcodefield to
            // Checkinstclient.
            return new bllInstitutionalsumm(currentUser).Checkinstclient(tcclientcode, tcExch, tcFamilyfilter, lninstshortcodefield);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetInstitutionalsummary(string tcExchangecode, string tcBooktype, Int32 tnSettlement, string tcClientfilter, DateTime tdTransactiondate, Int32 tnPrintbouncecontract, Int32 tnOnlyfailures, Boolean tlContbillcombile, string tcExchoperation, string tcScripfilter, Int32 tnSortorder, Int32 tnEntirecontract, Int32 tnstartcontractno, Int32 tnendcontractno, Int32 tnIgnoresubbrok, Int32 tnIgnoreeconfirmation, Int32 tnIgnorefamily,
                                                                          string tcSaudatype, string tcOptionname, Int32 tnTurnoverautorein, Int32 tnRunTurnbrokonrefresh, string tcBooktypecode, Int32 tnManualoverride, Int32 tnTerminalbrkup, Int32 tnCtclTerminalbreakup, string tcStarttime, string tcEndtime, int tnOrignalMktaverage, string tcSettlementfilter, int tnClearingmethod, List<Model.getSettlementMaster> lo)
        {
            // All 31 arguments, ending with the settlement list lo, are passed by position. Both
            // tcBooktype and tcBooktypecode are forwarded in their own slots, and the long run of
            // Int32 flags means that a misplaced flag would still compile.
            return new bllInstitutionalsumm(currentUser).getInstitutionalsumm(tcExchangecode, tcBooktype, tnSettlement, tcClientfilter, tdTransactiondate, tnPrintbouncecontract, tnOnlyfailures, tlContbillcombile, tcExchoperation, tcScripfilter, tnSortorder,
                                                                          tnEntirecontract, tnstartcontractno, tnendcontractno, tnIgnoresubbrok, tnIgnoreeconfirmation, tnIgnorefamily, tcSaudatype, tcOptionname, tnTurnoverautorein, tnRunTurnbrokonrefresh,
                                                                          tcBooktypecode, tnManualoverride, tnTerminalbrkup, tnCtclTerminalbreakup, tcStarttime, tcEndtime, tnOrignalMktaverage, tcSettlementfilter,tnClearingmethod, lo);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getfamily(string tcExchgroupvallan, DateTime tdTransactiondate, string tcFamily, string lcOption, Int32 tnClearingmethod, string lcClientlistoption = " ")
        {
            // lcClientlistoption defaults to a single space for direct C# callers. All six values
            // are forwarded to getinstfamily, with tnClearingmethod before the option.
            return new bllInstitutionalsumm(currentUser).getinstfamily(tcExchgroupvallan, tdTransactiondate, tcFamily, lcOption,tnClearingmethod, lcClientlistoption);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExecuteInstupdate(string tcfilename, string tcExchcode, string tcgroupcode, int tnvallan, DateTime tdSaudadate, string tcScripcode, string tcScripname, string tcBuysell, string tcSaudatype,
                                        string tcOperation, int tnProduct, int tnSubProduct, string tcOldClientid, int tnBlockdeal, int tnAllturnbrokY, List<OrderTradeDet> mCashrestlist,
                                        bool tbCashsegment, int tnOldinstmrk, bool tbRunTurnoverBrokerage, bool tbTurnAutoreinitialize,string tcClearexchcode,string tcClearbooktypecode,string tcClearbooktype, int tnClearvallan, int tnClearingmethod)
        {
            // The 25 caller values are forwarded unchanged and in the same order to
            // ExProcDataUpdation, with mCashrestlist in the sixteenth position.
            return new bllInstitutionalsumm(currentUser).ExProcDataUpdation(tcfilename, tcExchcode, tcgroupcode, tnvallan, tdSaudadate, tcScripcode, tcScripname, tcBuysell, tcSaudatype, tcOperation, tnProduct, tnSubProduct,
                                        tcOldClientid, tnBlockdeal, tnAllturnbrokY, mCashrestlist, tbCashsegment, tnOldinstmrk, tbRunTurnoverBrokerage, tbTurnAutoreinitialize, tcClearexchcode, tcClearbooktypecode, tcClearbooktype, tnClearvallan,tnClearingmethod);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string ExecuteProcCashTurnbrok(string tcExchcode, string tcBooktype, string tcBooktypecode, Int32 tnVallan, DateTime tdTrandate, Int32 tnOptionpremiumcheck, Int32 tnIgnorecustodiantrad,
                                                 Int32 tnManualoverride, Int32 tnOnlyInst, Int32 tnOnlyFamily, string tcStartfamily, Int32 tnOnlyClient, string tcStartClient, Int32 tnOnlyScrip, string tcStartscrip,
                                                 Int32 tnInstitutionalmarket, string tcOptionType, int tnClearingmethod)
        {
            // Besides the caller's 17 values and tnClearingmethod, this call always inserts the
            // fixed sequence 0, "TRCONFIRMATION", 0, "TRCONFIRMATION", "", "". Clients cannot vary
            // these, and editing them here changes every call.
            return new bllInstitutionalsumm(currentUser).ExProcCashTurnbrok(tcExchcode, tcBooktype, tcBooktypecode, tnVallan, tdTrandate, tnOptionpremiumcheck, tnIgnorecustodiantrad,
                                        tnManualoverride, tnOnlyInst, tnOnlyFamily, tcStartfamily, tnOnlyClient, tcStartClient, tnOnlyScrip, tcStartscrip, tnInstitutionalmarket, tcOptionType,0,"TRCONFIRMATION",0,"TRCONFIRMATION","","",tnClearingmethod);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExecuteProcinstunmark(List<Institutionalsumm> mTradeList)
        {
            // The trade list is handed to ExProcinstunmark as received.
            return new bllInstitutionalsumm(currentUser).ExProcinstunmark(mTradeList);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string ExecuteProcCashRestoremarket(string tcExchcode, string tcBooktype, string tcBooktypecode, Int32 tnVallan, string tcClientcode, string tcScripcode, string tcBuySell,
                                       Int32 tninstitutionlot, Int32 tninstitutionmarker, Int32 tnBlockdeal, string tcOptionType, int tnClearingmethod)
        {
            // After the caller's eleven values, it always adds 0, "TRCONFIRMATION", 0,
            // "TRCONFIRMATION", then tnClearingmethod.
            return new bllInstitutionalsumm(currentUser).ExProcCashRestoremarket(tcExchcode, tcBooktype, tcBooktypecode, tnVallan, tcClientcode, tcScripcode, tcBuySell, tninstitutionlot, tninstitutionmarker, tnBlockdeal, tcOptionType, 0, "TRCONFIRMATION", 0, "TRCONFIRMATION",tnClearingmethod);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string ExecuteProcFoRestoremarket(string tcExchcode, string tcBooktypecode, Int32 tnSettlement, string tcClientcode, string tcScripcode, string tcBuySell,
                                                    Int32 tninstitutionmarker, Double tnStrikePrice, string tcOptiontype)
        {
            // This operation takes no clearing-method parameter. After the caller's nine values,
            // every argument is fixed: 0, "TRCONFIRMATION", 0, "TRCONFIRMATION", 0.
            return new bllInstitutionalsumm(currentUser).ExecuteProcFoRestoremarket(tcExchcode, tcBooktypecode, tnSettlement, tcClientcode, tcScripcode, tcBuySell, tninstitutionmarker, tnStrikePrice, tcOptiontype,0, "TRCONFIRMATION",0, "TRCONFIRMATION",0);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetBSE6a7afile(string tcExchangecode, string tcBooktypecode, Int32 tnSettlement, DateTime tdtrandate, string tcExchangeOperation, string tcOddlotbooktypecode,
                                         Int32 tnOddlotsettlement, string tcResponsefile, out string tcBSE6a7afile, out clsZipFile vFileDetail, bool IsZoomCall, string[] tcZoomMenuDetails, string tcT1booktypecode, int tnT1Settlement, string tcOddlotT1booktypecode, int tnT1OddlotSettlement,int tnClearingmethod)
        {
            // tcBSE6a7afile and vFileDetail are both out values from getBse6a7afile, so the client
            // gets a file name and a second clsZipFile in addition to the returned zip.
            return new bllInstitutionalsumm(currentUser).getBse6a7afile(tcExchangecode, tcBooktypecode, tnSettlement, tdtrandate, tcExchangeOperation, tcOddlotbooktypecode, tnOddlotsettlement,
                                                                         tcResponsefile, out tcBSE6a7afile, out vFileDetail, IsZoomCall, tcZoomMenuDetails, tcT1booktypecode, tnT1Settlement, tcOddlotT1booktypecode, tnT1OddlotSettlement, tnClearingmethod);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetOrddetwithTrade(string tcExchangecode, string tcBooktypecode, Int32 tnSettlement, string tcClientCode, string tcScripCode, Int32 tnBlockdeal, Int32 tnInstMark,
                                                String tcBuySell, Double tnStrikeprice, String tcOptiontype, Boolean tbCashSegment, String tcMenuOptiontype, Int32 tnProductcode, String tcTerminal,
                                                String tcCtclTerminalid, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            // Forwards 18 values to getorderandtrade. Time-window strings and tnClearingmethod
            // come last.
            return new bllInstitutionalsumm(currentUser).getorderandtrade(tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tnBlockdeal, tnInstMark,
                                                                    tcBuySell, tnStrikeprice, tcOptiontype, tbCashSegment, tcMenuOptiontype, tnProductcode, tcTerminal, tcCtclTerminalid, tcStarttime, tcEndtime, tnClearingmethod);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetOrderwisedetails(string tcExchangecode, string tcBooktypecode, Int32 tnSettlement, string tcClientCode, string tcScripCode, Int32 tnBlockdeal, Int32 tnInstitutionallot,
                                                String tcBuySell, Double tnStrikeprice, String tcOptiontype, Boolean tbCashSegment, String tcMenuOptiontype, out string tcXMLFileName, Int32 tnProductcode,
                                                String tcTerminal, String tcCtclTerminalid, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            // tcXMLFileName is an out value in the thirteenth position, between tcMenuOptiontype
            // and tnProductcode. It is set by getorderwisedet and sent back with the zipped
            // result.
            return new bllInstitutionalsumm(currentUser).getorderwisedet(tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tnBlockdeal, tnInstitutionallot,
                                                                    tcBuySell, tnStrikeprice, tcOptiontype, tbCashSegment, tcMenuOptiontype, out tcXMLFileName, tnProductcode, tcTerminal, tcCtclTerminalid, tcStarttime, tcEndtime, tnClearingmethod);
        }

        #endregion
    }
}
