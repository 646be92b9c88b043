/*
 * Exposes a set of WCF operations for day-to-day back-office work: MTF square-off, IPO and
 * dividend allocation, custodial POA and offer-for-sale requests, IPV details, margin pledges,
 * brokerage updates and related jobs. Each operation builds a new business-layer object from the
 * partial class's currentUser, passes its arguments through in order and returns the result
 * unchanged. No state passes between calls except that user. Most operations return
 * Model.clsZipFile, and out parameters are filled by the business call itself. Only
 * Exchangerecpayconversion and insertInstitutionalpayout wrap the call in try/finally so that
 * AppUser.DisposeService runs afterwards.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Model;
using BLL;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using System.Xml.XPath;
using ICSharpCode.SharpZipLib.Zip;
using System.Web;
using DevExpress.Compression;
using AppUser = FenraTo.Web.AppUser;


namespace FenraTo.Web.Service
{
    public partial class DayToDayService
    {
        #region "Day To Day Part"

        #region "Sebi MTF 14. Square Off File"
        /// <summary>
        /// Builds a bllNBFCValuation for the caller and passes all eighteen inputs through in their
        /// declared order. tcResult is assigned by the business call and goes back to the client in
        /// the reply together with the returned clsZipFile. tnMtfvalfactor arrives as an int and
        /// tnManualvalfactor as a double, and neither is converted here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getSebiMtfSqrOff(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, DateTime tdLedgerdate,
            int tnOnlyproductcr, string OptionName, int tnMtfvalfactor, double tnManualvalfactor, DateTime tdPreviousDt, int tnFullsquareoff,
            int tnOnlinesquareoff, string tcSebimtfsqoff, string tcExchangecode, string tcBooktypecode, string tcExchangeOperation, string tcBooktype,
            int tnSettlement, int tnAboveaamount, out string tcResult)
        {
            BLL.bllNBFCValuation _NBFCValuationBLL = new BLL.bllNBFCValuation(currentUser);
            // The arguments are positional, and many neighbours share a type (string, int,
            // DateTime). If either signature were reordered, the code would still compile but
            // would send values to the wrong parameters.
            return (_NBFCValuationBLL).getSebiMtfSqrOff(tnProductcode, tcProducttype, tdTransactiondate, tdLedgerdate, tnOnlyproductcr, OptionName, tnMtfvalfactor,
                                                     tnManualvalfactor, tdPreviousDt, tnFullsquareoff, tnOnlinesquareoff, tcSebimtfsqoff, tcExchangecode, tcBooktypecode, tcExchangeOperation, tcBooktype, tnSettlement, tnAboveaamount, out tcResult);
        }

        /// <summary>
        /// Belongs to the same square-off region as getSebiMtfSqrOff. It takes a file name plus a
        /// separate square-off exchange code and operation (tcSqExchangecode,
        /// tcSqExchangeOperation) alongside the primary ones. The returned clsZipFile is not
        /// inspected here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        //setting the sebi mtf square off
        public Model.clsZipFile setSebiMtfSqrOff(string tcFileName, string tcExchangecode, string tcBooktypecode, string tcExchangeOperation, string tcBooktype, string tcProducttype, DateTime tdTransactiondate, int tnSettlement, int tnProductcode, string tcSqExchangecode, string tcSqExchangeOperation)
        {
            BLL.bllNBFCValuation _NBFCValuationBLL = new BLL.bllNBFCValuation(currentUser);
            return (_NBFCValuationBLL).setSebiMtfSqrOff(tcFileName, tcExchangecode, tcBooktypecode, tcExchangeOperation, tcBooktype, tcProducttype, tdTransactiondate, tnSettlement, tnProductcode, tcSqExchangecode, tcSqExchangeOperation);
        }
        #endregion
        #region "IPV Allocation"
        /// <summary>
        /// IsNsdl is a bool, while IsDP28file and IsCommonFile are ints. All three are forwarded
        /// untouched, so whatever their values mean is decided inside bllBeneficiaryDivAllocation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getipoallocation(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement,
            string tcDp29file, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, bool IsNsdl, int IsDP28file, int IsCommonFile)
        {
            BLL.bllBeneficiaryDivAllocation _BeneficiaryDivAllocationBLL = new BLL.bllBeneficiaryDivAllocation(currentUser);
            return (_BeneficiaryDivAllocationBLL).getipoallocation(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, tcDp29file, tdTransactiondate,
                                                              tcBooktype, tcExchangeOperation, IsNsdl, IsDP28file, IsCommonFile);
        }



        /// <summary>
        /// Returns a plain string rather than a clsZipFile. tcXmlFile and tnMarketrate are
        /// forwarded without any check, so an empty, null or zero value reaches the business layer
        /// exactly as the client sent it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string saveipoalloc(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcScripcode, string tcXmlFile, DateTime tdTransactiondt, double tnMarketrate)
        {
            BLL.bllBeneficiaryDivAllocation _BeneficiaryBLL = new BLL.bllBeneficiaryDivAllocation(currentUser);
            return (_BeneficiaryBLL).saveipoalloc(tcExchcode, tcBooktypecode, tnSettlement, tcScripcode, tcXmlFile, tdTransactiondt, tnMarketrate);
        }
        #endregion




        #region  Non Elegible Scrips
        /// <summary>
        /// Both tcOutputfile and vFileDetail are out parameters set by the business call. WCF sends
        /// them back as extra parts of the reply, so the client receives the returned clsZipFile, a
        /// second clsZipFile and a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile NonEligibleScrips(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode,
            string tcBooktype, string tcBooktypecode, int tnSettlement, string tcExchangeOperation, out string tcOutputfile, int tnOdinfile, out Model.clsZipFile vFileDetail)
        {
            BLL.bllNBFCValuation _NBFCValuationBLL = new BLL.bllNBFCValuation(currentUser);
            return (_NBFCValuationBLL).NonEligibleScrips(tnProductcode, tcProducttype, tdTransactiondate, tcExchangecode, tcBooktype, tcBooktypecode,
                                                     tnSettlement, tcExchangeOperation, out tcOutputfile, tnOdinfile, out vFileDetail);
        }

        #endregion
        #region "Margin Stock Movement"
        /// <summary>
        /// Passes a date range, an angle selection, a client filter and a caller tag straight
        /// through. This layer does not check that tdStartdate comes before tdEnddate.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile mtfstockmovement(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, string tcClientfilter, string tcCalledFor)
        {
            BLL.bllNBFCValuation _NBFCValuationBLL = new BLL.bllNBFCValuation(currentUser);
            return (_NBFCValuationBLL).mtfstockmovement(tdStartdate, tdEnddate, tnAngleselection, tcClientfilter, tcCalledFor);
        }
        #endregion

        #region "Stock Transfer and POA request module"

        #region "Offer For Sale"

        /// <summary>
        /// Sits in the offer-for-sale region but is served by bllCustodialTradesPOARequest, like
        /// the POA operations below. It forwards the main and sub strings with the transaction
        /// date.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getCompanyList(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdTransactiondate)
        {

            BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest _CSTradesPOARequestBLL = new BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest(currentUser);
            return (_CSTradesPOARequestBLL).getCompanyList(tnAngleselection, tcMainstring, tcSubstring, tdTransactiondate);
        }


        #endregion

        #region  Customer Consent File
        /// <summary>
        /// dEndDate is a nullable DateTime, so a client may omit the end date and null is
        /// forwarded. vExchangeCode defaults to a single space and tnIncludePledgestocks to 0.
        /// These C# defaults only help in-process callers, because WCF does not carry default
        /// values into the service contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getCustodialTradesPOARequest(DateTime dPOADate, string cScripfilter, DateTime tdFinancedate, string cCutOffTime, string OptionName,
            DateTime? dEndDate, string vExchangeCode = " ", int tnIncludePledgestocks = 0)
        {
            BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest _CSTradesPOARequestBLL = new BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest(currentUser);
            return (_CSTradesPOARequestBLL).getCustodialTradesPOARequest(dPOADate, cScripfilter, tdFinancedate, cCutOffTime, OptionName, dEndDate, vExchangeCode, tnIncludePledgestocks);
        }

        /// <summary>
        /// Shares the POA date, optional end date and cut-off time parameters of
        /// getCustodialTradesPOARequest and takes the POA XML as a string. IsNonPOA is forwarded as
        /// given, and the business layer's string result is returned directly.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string setCustodialTradesPOARequest(string tcPoaxmlfile, DateTime tdPoadate, DateTime? dEndDate, string cCutOffTime, bool IsNonPOA)
        {
            BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest _CSTradesPOARequestBLL = new BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest(currentUser);
            return (_CSTradesPOARequestBLL).setCustodialTradesPOARequest(tcPoaxmlfile, tdPoadate, dEndDate, cCutOffTime, IsNonPOA);
        }
        #endregion

        #region "Offer For Sale"

        /// <summary>
        /// Sends the request XML string with a date, exchange code and option type to
        /// bllCustodialTradesPOARequest and returns its clsZipFile without change.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile setOfferForSaleRequest(string tcPoaxmlfile, DateTime tdPoadate, string vExchangeCode, string vOptionType)
        {
            BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest _CSTradesPOARequestBLL = new BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest(currentUser);
            return (_CSTradesPOARequestBLL).setOfferForSaleRequest(tcPoaxmlfile, tdPoadate, vExchangeCode, vOptionType);
        }

        #endregion

        #region  Customer Consent File Delig and NSE
        /// <summary>
        /// ExportDataView is an out clsZipFile filled by the business call. The client therefore
        /// gets two clsZipFile objects back: the return value and this out value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile OfferForSellExport(DateTime dPOADate, string cScripfilter, string vExchangeCode, string vExchangeOperation, out Model.clsZipFile ExportDataView)
        {
            BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest _CSTradesPOARequestBLL = new BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest(currentUser);
            return (_CSTradesPOARequestBLL).OfferForSellExport(dPOADate, cScripfilter, vExchangeCode, vExchangeOperation, out ExportDataView);
        }

        #endregion
        #region "Load Custodial Exchanges"
        /// <summary>
        /// Lists exchanges for the custodial screens. The filter string and option type are handed
        /// on unchanged to a new bllCustodialTradesPOARequest.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]

        public Model.clsZipFile GetExchangeList(string mFilterString, string vOptionType)
        {
            BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest _bllCustodialTrades = new BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest(currentUser);
            return (_bllCustodialTrades).GetExchangeList(mFilterString, vOptionType);
        }
        #endregion
        /// <summary>
        /// Counterpart for non-POA requests. It adds a client filter next to the scrip filter and
        /// keeps the single-space default for vExchangeCode, which, as above, only applies to
        /// direct C# callers.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getCustodialTradesNonPOARequest(DateTime dPOADate, string cClientFilter, string cScripFilter, DateTime tdFinanceDate,
            string OptionName, string vExchangeCode = " ")
        {
            BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest _CSTradesPOARequestBLL = new BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest(currentUser);
            return (_CSTradesPOARequestBLL).getCustodialTradesNonPOARequest(dPOADate, cClientFilter, cScripFilter, tdFinanceDate, OptionName, vExchangeCode);
        }

        /// <summary>
        /// IsCheckLedgerBalance and cOptionType are forwarded with the client code. Any decision
        /// about whether to check the balance is made in the business layer, not here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile CheckLedgerBalance(string cClientCode, bool IsCheckLedgerBalance, string cOptionType)
        {
            BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest _CSTradesPOARequestBLL = new BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest(currentUser);
            return (_CSTradesPOARequestBLL).CheckLedgerBalance(cClientCode, IsCheckLedgerBalance, cOptionType);
        }

        #region MailBackJV for Finance
        /// <summary>
        /// Uses bllJvForReversalFinance rather than the POA business class. It forwards the start
        /// and end JV numbers, date, series code and tag, exchange code and the four narration
        /// lines in that order. vFileDetail is an out clsZipFile that the business call fills.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetJvForReversalFinance(string tcStartJvnumber, string tcEndJvnumber, string tcFilepath,
            DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2,
            string tcNarrationline3, string tcNarrationline4, out Model.clsZipFile vFileDetail)
        {
            BLL.DayToDay.Demat_Stock_Transfer.bllJvForReversalFinance _bllJV = new BLL.DayToDay.Demat_Stock_Transfer.bllJvForReversalFinance(currentUser);
            return (_bllJV).GetJvForReversalFinance(tcStartJvnumber, tcEndJvnumber, tdTransactiondate, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1,
                                                tcNarrationline2, tcNarrationline3, tcNarrationline4, out vFileDetail);
        }
        #endregion
        #endregion

        #region Non POA TO Block Funds
        /// <summary>
        /// Takes no inputs at all. Everything the business call uses must come from the currentUser
        /// context passed to its constructor.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetNonPOABlockFunds()
        {
            BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest _bllCustodialTrades = new BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest(currentUser);
            return (_bllCustodialTrades).GetNonPOABlockFunds();

        }
        #endregion
        #region  clsPOADIVAllocation
        /// <summary>
        /// mList arrives as a list of BeneficiaryDivAllocationSC deserialized by WCF and is handed
        /// on directly. A rate of zero or an empty list is passed through unchecked.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetPOADivAllocation(List<BeneficiaryDivAllocationSC> mList, string tcScripcode, DateTime tdRecorddate, double tnRatepershare, DateTime tdEnddate)
        {
            BLL.bllBeneficiaryDivAllocation _POADIVAllocationBLL = new BLL.bllBeneficiaryDivAllocation(currentUser);
            return (_POADIVAllocationBLL).GetPOADivAllocation(mList, tcScripcode, tdRecorddate, tnRatepershare, tdEnddate);
        }

        /// <summary>
        /// Saves the allocation sent as an XML string. blValiduptodt is forwarded as given, and the
        /// business layer's string result is returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SavePoaDivalloc(string tcXmlFile, DateTime tdRecorddate, bool blValiduptodt)
        {
            BLL.bllBeneficiaryDivAllocation _POADIVAllocationBLL = new BLL.bllBeneficiaryDivAllocation(currentUser);
            return (_POADIVAllocationBLL).SavePoaDivalloc(tcXmlFile, tdRecorddate, blValiduptodt);
        }

        #endregion
        #region "Software Used by Clients"
        /// <summary>
        /// The only operation here that returns a List of SoftwareInstallRecord. IsSoftwareUsed is
        /// an out string assigned by bllMenuLevelSecurities and returned in the same reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public List<Model.SoftwareInstallRecord> CheckSoftwareInstalled(out string IsSoftwareUsed)
        {
            BLL.bllMenuLevelSecurities _bllMenuLevel = new BLL.bllMenuLevelSecurities(currentUser);
            return (_bllMenuLevel).CheckSoftwareInstalled(out IsSoftwareUsed);

        }
        #endregion
        #region "IPV DETAILS"
        /// <summary>
        /// The IPV operations write this.currentUser, which is the same member the other operations
        /// use without the this prefix. The date range, client code and status are forwarded
        /// unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetIpvDetails(DateTime dStartDate, DateTime dEndDate, string cClientCode, string cStatus)
        {
            BLL.DayToDay.General_Deductions.bllIpvDetails _bllipv = new BLL.DayToDay.General_Deductions.bllIpvDetails(this.currentUser);
            return (_bllipv).GetIpvDetails(dStartDate, dEndDate, cClientCode, cStatus);
        }


        /// <summary>
        /// Takes a file name in place of GetIpvDetails' status argument, with the same date range
        /// and client code, and returns the business layer's clsZipFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]

        public Model.clsZipFile SetIpvDetails(DateTime dStartDate, DateTime dEndDate, string cClientCode, string cFileName)
        {
            BLL.DayToDay.General_Deductions.bllIpvDetails _bllipv = new BLL.DayToDay.General_Deductions.bllIpvDetails(this.currentUser);
            return (_bllipv).SetIpvDetails(dStartDate, dEndDate, cClientCode, cFileName);
        }


        /// <summary>
        /// Queries documents by receipt date, client code, mobile number, document type and status.
        /// Each filter is forwarded as sent, including empty strings.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]

        public Model.clsZipFile GetIpvDocumentDetails(DateTime dReceiptDate, string cClientCode, string cMobileNo, string cDocumentType, string cStatus)
        {
            BLL.DayToDay.General_Deductions.bllIpvDetails _bllipvdoc = new BLL.DayToDay.General_Deductions.bllIpvDetails(this.currentUser);
            return (_bllipvdoc).GetIpvDocumentDetails(dReceiptDate, cClientCode, cMobileNo, cDocumentType, cStatus);
        }
        #endregion
        #region "Update POA to Margin Pledge Creation"
        /// <summary>
        /// The machine IP and entry location (tcMachinIP, tcEntryDoneAt) are supplied by the
        /// client, not worked out by the service. They are forwarded with the pledgee DP details
        /// and execution date.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdatePoatoMarginPledge(string tcPledgeeDpcode, string tcPledgeeDpid, string tcMarginreqfile, string tcMachinIP, string tcEntryDoneAt, DateTime tdExecutiondate, int tnProductcode)
        {
            BLL.bllPoaMarginPledgeRequest _PoatoMarginPledgeBLL = new BLL.bllPoaMarginPledgeRequest(currentUser);
            return _PoatoMarginPledgeBLL.UpdatePoatoMarginPledge(tcPledgeeDpcode, tcPledgeeDpid, tcMarginreqfile, tcMachinIP, tcEntryDoneAt, tdExecutiondate, tnProductcode);
        }
        /// <summary>
        /// Forwards eleven inputs to bllPoaMarginPledgeRequest, including an XML file string and a
        /// from/to date pair. The order matters because several DateTime and string parameters sit
        /// next to each other.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getPoatoMarginPledge(DateTime tdPoadate, string tcScripfilter, string tcClientfilter, DateTime tdMarketdate, string tcPledgeedpcode, string tcPledgeedpid, int tnAngleselection, string tcOptiontype, string tcXmlfile, DateTime tdFromdte, DateTime tdTodate)
        {
            BLL.bllPoaMarginPledgeRequest _PoaMarginPledgeBLL = new BLL.bllPoaMarginPledgeRequest(currentUser);
            return (_PoaMarginPledgeBLL).getPoatoMarginPledge(tdPoadate, tcScripfilter, tcClientfilter, tdMarketdate, tcPledgeedpcode, tcPledgeedpid, tnAngleselection, tcOptiontype, tcXmlfile, tdFromdte, tdTodate);

        }
        /// <summary>
        /// Returns the business layer's execution date as a string. No conversion to DateTime
        /// happens in the service.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getPledgeExecutiondt()
        {
            BLL.bllPoaMarginPledgeRequest _PoaMarginPledgeBLL = new BLL.bllPoaMarginPledgeRequest(currentUser);
            return _PoaMarginPledgeBLL.getPledgeExecutiondt();
        }
        #endregion
        #region "BulkRecords DP Modificatiion"
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getproductdetails()
        {
            // The business object is created inline and not kept in a local variable, so the
            // result is returned directly from the new instance.
            return new BLL.bllAutoDematModification(currentUser).getproductdetails();
        }
        #endregion
        #region Exchcange Receipt Payment conversion
        /// <summary>
        /// One of two operations that dispose their business object. The try/finally around the
        /// call makes AppUser.DisposeService run whether the conversion returns or throws.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile Exchangerecpayconversion(string tcRecpayfile, string tcExchangeOperation, string tcBankcode, string tcBankname)
        {
            BLL.bllCashBankPayDetails _bllCashBank = new BLL.bllCashBankPayDetails(currentUser);
            try
            {
                // The return value is computed before the finally block runs, so disposal happens
                // after the result is produced.
                return _bllCashBank.Exchangerecpayconversion(tcRecpayfile, tcExchangeOperation, tcBankcode, tcBankname);
            }
            catch (Exception ex)
            {
                // Rethrows whatever the business call raised. The finally block still runs before
                // the exception leaves the operation.
                throw ex;
            }
            finally { 
                // Runs on both the success path and the exception path, passing both the business
                // object and this service instance to AppUser.DisposeService.
                AppUser.DisposeService(_bllCashBank, this); 
            }
        }
        #endregion
        #region POA Sq Off Revert
        /// <summary>
        /// Forwards the MTF XML and the square-off exchange, book type, book type code, settlement
        /// and operation to bllPoaMarginPledgeRequest. It returns that class's string result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string OTPNonConfSqOffsave(string tcSebimtfxmlfile, string tcProducttype, DateTime tdTransactiondate, int tnProductcode, string tcSqExchangecode,
            string tcSqBooktype, string tcSqBooktypecode, int tnSqSettlement, string tcSqExchangeOperation)
        {
            BLL.bllPoaMarginPledgeRequest _POASqOff = new BLL.bllPoaMarginPledgeRequest(currentUser);
            return _POASqOff.OTPNonConfSqOffsave(tcSebimtfxmlfile, tcProducttype, tdTransactiondate, tnProductcode, tcSqExchangecode, tcSqBooktype,
                                             tcSqBooktypecode, tnSqSettlement, tcSqExchangeOperation);
        }
        #endregion
        #region Institutional Payout Settlement
        /// <summary>
        /// Creates a bllInstitutionalsumm and returns its product list as a clsZipFile, with no
        /// inputs from the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getProduct()
        {
            BLL.bllInstitutionalsumm _bllInstitutionalsumm = new BLL.bllInstitutionalsumm(currentUser);
            return _bllInstitutionalsumm.getProduct();
        }
        #endregion
        #region Brokerage Updation and Bulk Adjustment Bill Update
        /// <summary>
        /// Forwards sixteen inputs in their declared order. Several bool flags sit next to each
        /// other (product change, cash segment, client code change, terminal), so the order must
        /// match bllInstitutionalsumm exactly. The start and end times are passed as strings,
        /// unparsed.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getBulkbrokeragedet(string tcXmlfilename, double tnBrokerage, string tcBroktype, string tcOptionname, string tcBrokcode,
         DateTime tdTransactiondate, bool tlProductchange, int tnProductcode, bool tlCashSegment, bool tlClientcodechange, string tcClientcode, int tnIgnoreSpecialInd,
          bool tlTerminal, string tcStarttime, string tcEndtime, int tnClearingexchange)
        {
            BLL.bllInstitutionalsumm _bllInstitutionalsumm = new BLL.bllInstitutionalsumm(currentUser);
            return _bllInstitutionalsumm.getBulkbrokeragedet(tcXmlfilename, tnBrokerage, tcBroktype, tcOptionname, tcBrokcode, tdTransactiondate,
                                                           tlProductchange, tnProductcode, tlCashSegment, tlClientcodechange, tcClientcode, tnIgnoreSpecialInd, tlTerminal, tcStarttime, tcEndtime, tnClearingexchange);

        }


        /// <summary>
        /// Applies the update with fewer inputs than getBulkbrokeragedet: there is no brokerage
        /// amount, type, option name or code. It returns the business layer's string result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateBulkbrokerage(string tcXmlfilename, DateTime tdTransactiondate, bool tlProductchange, int tnProductcode, bool tlCashSegment, bool tlClientcodechange, string tcClientcode, bool tlTerminal, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            BLL.bllInstitutionalsumm _bllInstitutionalsumm = new BLL.bllInstitutionalsumm(currentUser);
            return _bllInstitutionalsumm.UpdateBulkbrokerage(tcXmlfilename, tdTransactiondate, tlProductchange, tnProductcode, tlCashSegment,
                                                                 tlClientcodechange, tcClientcode, tlTerminal, tcStarttime, tcEndtime, tnClearingmethod);
        }


        #endregion
        #region Sebi Mtf Enrichment status
        /// <summary>
        /// Builds bllSebiMTFEnrichmentStatus inline from this.currentUser and forwards the
        /// transaction date, the T-minus-1 date and the exchange operation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetSebiMtfEnrichmentStatus(DateTime dTransactionDate, DateTime dTminus1Date, string cExchangeOperation)
        {
            return new BLL.DayToDay.General_Deductions.bllSebiMTFEnrichmentStatus(this.currentUser).GetSebiMtfEnrichmentStatus(dTransactionDate, dTminus1Date, cExchangeOperation);
        }
        #endregion
        #endregion
        #region "NBFC to Securities Module"
        /// <summary>
        /// The second operation that disposes its business object. The try/finally makes
        /// AppUser.DisposeService run after insertInstitutionalpayout returns or throws.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile insertInstitutionalpayout(string lcJustfilename, string lcoption, string lcInstitutionalFile, InstitutionpayoutSC _InstitutionpayoutSC)
        {
            BLL.bllNBFCtoSecurities _NBFCtoSecurities = new BLL.bllNBFCtoSecurities(currentUser);
            try
            {
                return _NBFCtoSecurities.insertInstitutionalpayout(lcJustfilename, lcoption, lcInstitutionalFile, _InstitutionpayoutSC);
            }
            catch (Exception ex)
            {
                // Rethrows the business layer's exception so the caller still sees the failure;
                // cleanup is left to the finally block.
                throw ex;
            }
            finally
            {
                // Runs on every exit path and hands bllNBFCtoSecurities and this service instance
                // to AppUser.DisposeService.
                AppUser.DisposeService(_NBFCtoSecurities, this);
            }
        }


        #endregion
        #region  save Opening Stock Extra Holding
        /// <summary>
        /// Takes separate lists of deleted and current extra-holding rows plus a parameter object
        /// and forwards all three to bllOpeningStock. Empty lists are passed through as they are.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string saveClextraholding(List<Model.modClextraholdings> listdeleteditems, List<Model.modClextraholdings> listclextraholding, Model.modOpeningStockparam param)
        {
            BLL.bllOpeningStock _bllExtraClientHoldings = new BLL.bllOpeningStock(currentUser);
            return _bllExtraClientHoldings.saveClextraholding(listdeleteditems, listclextraholding, param);
        }
        #endregion
    }
}
