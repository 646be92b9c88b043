/*
 * Exposes WCF service operations, each a thin layer that builds a business-layer object from
 * currentUser and forwards its parameters to one method on that object. The operations are grouped
 * by region and cover client security, IBT, custodial DVP breakups, shortages, bank receipt
 * imports, payment maker-checker, interest accrual, dividend allocation, POA pay-in, manual trade
 * entry and auto pay vouchers. Results come back as clsZipFile, string or int, and any out or ref
 * parameters travel back to the client in the WCF reply. This code keeps no fields of its own, and
 * every operation constructs a fresh business object for its call. The maker-checker, POA
 * instruction, POA stock update and auto pay operations wrap the call in try/catch/finally,
 * passing the object and this service to AppUser.DisposeService after the call, whether it
 * returned or threw.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Data.SqlClient;
using FenraTo.Web;
using ICSharpCode.SharpZipLib.Zip;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using System.Net.Mail;
using System.Collections.Generic;
using System.Net.Mime;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Data.Sql;
using BLL;
using Model;
namespace FenraTo.Web.Service
{
    public partial class DayToDayService
    {
        #region Member Login User Security And Branch Settingd
        /// <summary>
        /// FaultContract(typeof(string)) declares that a SOAP fault with a string detail may be
        /// returned, and OperationContract publishes the method. The bank code goes unchanged to
        /// BllManualReconciliation.getClientSec, whose name differs from this operation's, and the
        /// zipped result is returned as is.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile getClientSecurity(string tcBankCode)
        {
            // The reconciliation object lives only in this local, so nothing from it is kept once
            // the call returns.
            BllManualReconciliation oBllManualReconciliation = new BllManualReconciliation(currentUser);
            return oBllManualReconciliation.getClientSec(tcBankCode);
        }
        #endregion

        #region IBT Approval With Logistics


        /// <summary>
        /// Takes no input, so the zipped lookup depends only on currentUser and what
        /// bllIBTLookup.GetIBTLookup produces.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile GetIBTLookup()
        {
            return new bllIBTLookup(currentUser).GetIBTLookup();
        }

        /// <summary>
        /// Builds a separate bllIBTLookup instance, so nothing from an earlier GetIBTLookup call is
        /// shared at this level. The string reply from UpdateIBT is relayed unchanged.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public string UpdateIBT(ScIBTLookup vIBT)
        {
            return new bllIBTLookup(currentUser).UpdateIBT(vIBT);
        }
        #endregion

        #region IPO Allotment

        /// <summary>
        /// The two filter strings and the two int angle values pass through in the same order to
        /// bllCustodianDVPTradeBreakup.getCustodialClientlisttable.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile getCustodialClientlisttable(string tcCashstring, string tcFostring, int tnclientcodeAngle, int tnScripCodeAngle)
        {
            return new bllCustodianDVPTradeBreakup(currentUser).getCustodialClientlisttable(tcCashstring, tcFostring, tnclientcodeAngle, tnScripCodeAngle);
        }

        /// <summary>
        /// Exchange, group, client, scrip and operation are all strings and only Vallan is an int,
        /// so swapping two string arguments would still compile. Keep this positional call aligned
        /// with SetCustodialDVPBreakup's parameter order.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public string SetCustodialDVPBreakup(string Exchcode, string Groupcode, int Vallan, string ClientCode, string ScripCode, string Operation)
        {
            return new bllCustodianDVPTradeBreakup(currentUser).SetCustodialDVPBreakup (Exchcode, Groupcode ,Vallan ,ClientCode, ScripCode, Operation);
        }

        #endregion

        #region Securities Shortage Delivery             
        /// <summary>
        /// RoleButton is an out array assigned by
        /// bllScripWiseMarkupDelivery.getNoDeliveryInformation and returned to the client alongside
        /// the zipped data.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]        
        public clsZipFile getNoDeliveryInformation(string SettlementFilter, string OptionName, string FilterString, out string[] RoleButton)
        {
            return new bllScripWiseMarkupDelivery(currentUser).getNoDeliveryInformation(SettlementFilter, OptionName, FilterString, out RoleButton);
        }        

        /// <summary>
        /// Uses the same business class as getNoDeliveryInformation but a new instance. The file
        /// name, rate and filter criteria are passed unchanged and the string result is returned.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public string GetXMLFileName(string FileName, string RateOfAmount, string FilterCriteria)
        {
            return new bllScripWiseMarkupDelivery(currentUser).GetXMLFileName(FileName, RateOfAmount, FilterCriteria);
        }
        #endregion

        #region Decal PickUp Client

        /// <summary>
        /// Nine parameters go through positionally: the cash and Fo strings, two angle ints, start
        /// and end client codes, start and end client names, and a client filter. With seven of
        /// them strings, a reorder here would not be caught by the compiler.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile getClientlisttable(string tcCashstring, string tcFostring, int tnclientcodeAngle, int tnScripCodeAngle, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter)
        {
            return new bllScripWiseMarkupDelivery(currentUser).getClientlisttable(tcCashstring, tcFostring, tnclientcodeAngle, tnScripCodeAngle, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter);
        }

        #endregion

        #region Shortage Allocation
        /// <summary>
        /// Calls bllShortageAllocation.InternalMarketShortage, whose name differs from this
        /// operation's, passing all filters, the market date and the out RoleButton array straight
        /// through.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile ShortageAllocation(string SettlementFilter, string Exchange, string BookType, int Settlement, int AllowReduction, string InternalCode, string tcProductfilter, DateTime tdMarketdate, out string[] RoleButton)
        {
            return new bllShortageAllocation(currentUser).InternalMarketShortage(SettlementFilter, Exchange, BookType, Settlement, AllowReduction, InternalCode, tcProductfilter, tdMarketdate, out RoleButton);
        }

        /// <summary>
        /// The file name, path, filter, internal code and payout date are forwarded to
        /// GetShortageXMLFile in declaration order, and its zipped output is returned.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile GetShortageXMLFile(string FileName, string FilePath, string FilterCriteria, string tcInternalcode, DateTime tdPayoutdate)
        {
            return new bllShortageAllocation(currentUser).GetShortageXMLFile(FileName, FilePath, FilterCriteria, tcInternalcode, tdPayoutdate);
        }

        /// <summary>
        /// Looks up the given internal code through a fresh bllShortageAllocation and returns its
        /// zipped result.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile GetInternalCode(string InternalCode)
        {
            return new bllShortageAllocation(currentUser).GetInternalCode(InternalCode);
        }
        #endregion

        #region YesBank Receipt
        /// <summary>
        /// Hands the file name to bllYesBankReceipt.YesBank and returns the zipped result
        /// unchanged.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile YesBank(string FileName)
        {
            return new bllYesBankReceipt(currentUser).YesBank(FileName);
        }

        /// <summary>
        /// Maps to GetAccountNumber in the business class. RoleButton is filled by that call and
        /// comes back to the caller in the reply.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile getAccountNumber(string ClientCode, string AccountNumber, string tcOptionType, out string[] RoleButton)
        {
            return new bllYesBankReceipt(currentUser).GetAccountNumber(ClientCode, AccountNumber, tcOptionType, out RoleButton);
        }

        /// <summary>
        /// Parameterless lookup. It builds its own bllYesBankReceipt, as every operation in this
        /// region does.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile GetClientCode()
        {
            return new bllYesBankReceipt(currentUser).GetClientCode();
        }

        /// <summary>
        /// Parameterless lookup that returns whatever GetNarrationCode produces for the current
        /// user.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile GetNarrationCode()
        {
            return new bllYesBankReceipt(currentUser).GetNarrationCode();
        }

        /// <summary>
        /// tcVoucherfile and vFileDetail are out values set by YesBankAdd, so the client receives
        /// three results: the returned clsZipFile, a voucher file string, and a second clsZipFile.
        /// Here tdVoucherdate is a DateTime, and tnPurpose is passed in its declared place just
        /// before the two outs.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile YesBankAdd(string fileName, string tcYesbankXmlfile, DateTime tdVoucherdate, string tcSeriescode, string tcSeriestag, string Narration1, string Narration2, string Narration3, string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath, string tcYesbankcode, DateTime tdShortDate, string OptionName, int tnPurpose, out string tcVoucherfile, out clsZipFile vFileDetail)
        {
            return new bllYesBankReceipt(currentUser).YesBankAdd(fileName, tcYesbankXmlfile, tdVoucherdate, tcSeriescode, tcSeriestag, Narration1, Narration2, Narration3, Narration4, tcCashbankcode, tcExchangecode, tcFilepath, tcYesbankcode, tdShortDate, OptionName, tnPurpose, out tcVoucherfile, out vFileDetail);
        }

        /// <summary>
        /// Has the same shape as YesBankAdd, except that tdVoucherdate arrives as a string. The
        /// business AtomYesBankAdd takes tnPurpose after the two out parameters, so the argument
        /// order in the call differs from this signature.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile AtomYesBankAdd(string fileName, string tcYesbankXmlfile, string tdVoucherdate, string tcSeriescode, string tcSeriestag, string Narration1, string Narration2, string Narration3, string Narration4, string tcCashbankcode, string tcExchangecode, string tcFilepath, string tcYesbankcode, DateTime tdShortDate, string OptionName, int tnPurpose, out string tcVoucherfile, out clsZipFile vFileDetail)
        {
            return new bllYesBankReceipt(currentUser).AtomYesBankAdd(fileName, tcYesbankXmlfile, tdVoucherdate, tcSeriescode, tcSeriestag, Narration1, Narration2, Narration3, Narration4, tcCashbankcode, tcExchangecode, tcFilepath, tcYesbankcode, tdShortDate, OptionName, out tcVoucherfile, out vFileDetail, tnPurpose);
        }

        /// <summary>
        /// Returns whatever GetYesBankImage produces for the given image name.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile GetYesBankImage(string ImageName)
        {
            return new bllYesBankReceipt(currentUser).GetYesBankImage(ImageName);
        }


        /// <summary>
        /// Forwards the XML file, branch code, the int tnThirdpartycollection and the third-party
        /// account to AtomBankAdd in that order.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile AtomBankAdd(string tcAtombankXmlfile,string BranchCode ,int tnThirdpartycollection, string tcThirdPartyaccount)
        {
            return new bllYesBankReceipt(currentUser).AtomBankAdd(tcAtombankXmlfile, BranchCode , tnThirdpartycollection, tcThirdPartyaccount);
        }
        #endregion

        #region Payment Import Export

        /// <summary>
        /// Sits under the payment import region but is still served by bllYesBankReceipt. It uses
        /// the same XML file parameter name as AtomBankAdd.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile PaymentImportData(string tcAtombankXmlfile)
        {
            return new bllYesBankReceipt(currentUser).PaymentImportData(tcAtombankXmlfile);
        }

         /// <summary>
         /// The business object is created before the try, so the finally block can always hand it,
         /// together with this service, to AppUser.DisposeService once PaymentCheckerMaker returns
         /// or throws.
         /// </summary>
         [OperationContract, FaultContract(typeof(string))]
        public clsZipFile PaymentCheckerMaker(DateTime tdEffectiveDate ,DateTime tdLastDate,int IncludeFO ,int ThisrPartyCheque, string OptioName)
        {

            bllMakerChecker oBLLMakerChecker = new bllMakerChecker(currentUser);
            try
            {                
                // The return value is computed first; the finally block then runs before the
                // caller receives that value.
                return oBLLMakerChecker.PaymentCheckerMaker (tdEffectiveDate, tdLastDate, IncludeFO, ThisrPartyCheque, OptioName);
            }
            catch (Exception ex)
            {
                // Rethrows the caught exception, so it still propagates after the finally block
                // has run.
                throw ex;
            }
            finally
            {
               FenraTo.Web.AppUser.DisposeService(oBLLMakerChecker, this);
            }
            
        }

         /// <summary>
         /// Saves through PaymentMakerCheckerSave, whose name swaps Maker and Checker relative to
         /// this operation. Disposal follows the same try/finally pattern as PaymentCheckerMaker.
         /// </summary>
         [OperationContract, FaultContract(typeof(string))]
         public string PaymentCheckerMakerSave(string FileName, string OptionName)
         {

             bllMakerChecker oBLLMakerChecker = new bllMakerChecker(currentUser);
             try
             {
                 return oBLLMakerChecker.PaymentMakerCheckerSave(FileName, OptionName);
             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {
                FenraTo.Web.AppUser.DisposeService(oBLLMakerChecker, this);
             }

         }


         /// <summary>
         /// The voucher number array is forwarded as is. How an empty or null array is treated is
         /// left to PaymentCheckerMakerDelete.
         /// </summary>
         [OperationContract, FaultContract(typeof(string))]
         public string PaymentCheckerMakerDelete(string[] VouchrNumber)
         {

             bllMakerChecker oBLLMakerChecker = new bllMakerChecker(currentUser);
             try
             {
                 return oBLLMakerChecker.PaymentCheckerMakerDelete(VouchrNumber);
             }
             catch (Exception ex)
             {
                 throw ex;
             }
             finally
             {
                FenraTo.Web.AppUser.DisposeService(oBLLMakerChecker, this);
             }

         }

        #endregion

        #region Auto Calculate Client Interest
         /// <summary>
         /// p_Error is a ref string, so the caller's value is sent in. Whatever getAccruedrealized
         /// leaves in it is returned in the reply along with the zipped data.
         /// </summary>
         [OperationContract, FaultContract(typeof(string))]
         public clsZipFile getAccruedrealized(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, DateTime tdStartdate, DateTime tdEnddate, string tcDatacriteria, string tcExchangeoperation,int tnDifference , ref string p_Error)
         {
             return new bllAccuredBrok(currentUser).getAccruedrealized(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan, tnEndvallan, tdStartdate, tdEnddate, tcDatacriteria, tcExchangeoperation, tnDifference, ref p_Error);
         }



       
        #endregion

        #region Institutional Trading Order
        /// <summary>
        /// Marked only with OperationContract, so unlike the other operations here it declares no
        /// string fault contract. The list, transaction date and menu id go to UpdateOmgeoblock,
        /// whose name differs from this operation's.
        /// </summary>
        [OperationContract]
        public string UpdateOmgeoBl(List<Institutionalsumm> mList, DateTime tdTransactionDate, int tnMenuUniqueID)
        {
            return new bllInstitutionalsumm(currentUser).UpdateOmgeoblock(mList, tdTransactionDate, tnMenuUniqueID);
        }
        
        #endregion

        #region Beneficiary Dividend Allocation

        /// <summary>
        /// GetsearchClient and GetsearchtdsClient take identical parameters. They differ only in
        /// the business method called: getSearchClientlist here and getSearchtdsClientlist below.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile GetsearchClient(string tcFirmnumber, string tcFiltercond, string tcBranchFilter, string tcSubstring)
        {
            return new bllBeneficiaryDivAllocation(currentUser).getSearchClientlist(tcFirmnumber, tcFiltercond, tcBranchFilter, tcSubstring);
        }

        /// <summary>
        /// Same four filter strings as GetsearchClient, routed to getSearchtdsClientlist instead.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile GetsearchtdsClient(string tcFirmnumber, string tcFiltercond, string tcBranchFilter, string tcSubstring)
        {
            return new bllBeneficiaryDivAllocation(currentUser).getSearchtdsClientlist(tcFirmnumber, tcFiltercond, tcBranchFilter, tcSubstring);
        }

        /// <summary>
        /// Maps to GetMasterDetails, passing the two strings in the same order.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile Getmaster(string tcMainstring, string tcstring)
        {
            return new bllBeneficiaryDivAllocation(currentUser).GetMasterDetails(tcMainstring, tcstring);
        }

        /// <summary>
        /// Sends the list of BeneficiaryDivAllocationSC rows to GetDivAllocation, along with the
        /// scrip, transaction date, per-share rate, debit quantity, the allocate-by-quantity bool
        /// and the scrip XML file.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile GetDivallocationDet(List<Model.BeneficiaryDivAllocationSC> mList, string tcScripcode, DateTime tdTransactiondt, double tnRatepershare, int tnDebitqtyforDiv, Boolean tlAllocatebyqty, string tcScripxmlfile)
        {
            return new bllBeneficiaryDivAllocation(currentUser).GetDivAllocation(mList,tcScripcode,tdTransactiondt,tnRatepershare,tnDebitqtyforDiv ,tlAllocatebyqty,tcScripxmlfile);
        }



        /// <summary>
        /// Twenty-one parameters pass positionally to JvExportforBenDiv. The four narration strings
        /// and the series code and tag are adjacent strings, as are the two dates. Keep the order
        /// exactly matched to the business signature, because swaps among same-typed neighbours
        /// compile silently.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile ExportJVfordivallocation(string tcXmlfilename ,string tcScripcode, string tcScripname, string tcJvnumber, int tnUseseries, string tcDebitaccode, string tcExchCode, string tcNarraion1, string tcNarraion2, string tcNarraion3, string tcNarraion4, string tcSeriscode, string tcSeriestag, DateTime tdUpdatedt, DateTime tdJvDate, int tnMarkDebitqty, double tnRatepershare, bool tbBeneficiarydiv, bool lbScripimport,string tcTdsaccount, double tnTdsrate)
        {
            return new bllBeneficiaryDivAllocation(currentUser).JvExportforBenDiv(tcXmlfilename,tcScripcode, tcScripname, tcJvnumber, tnUseseries, tcDebitaccode, tcExchCode, tcNarraion1, tcNarraion2, tcNarraion3, tcNarraion4, tcSeriscode, tcSeriestag, tdUpdatedt, tdJvDate, tnMarkDebitqty, tnRatepershare, tbBeneficiarydiv, lbScripimport,tcTdsaccount,tnTdsrate);
        }

        /// <summary>
        /// Returns the zipped result of GetLastseriesnumber for the given series code.
        /// </summary>
        [FaultContract(typeof(string)), OperationContract]
        public clsZipFile GetLastseriesno(string tcSeriescode)
        {
            return new bllBeneficiaryDivAllocation(currentUser).GetLastseriesnumber(tcSeriescode);
        }

        /// <summary>
        /// Forwards scrip, transaction date, rate per share, end date and scrip XML file to
        /// GetDivPoolAllocation.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getDivPoolAlloc(string tcScripcode, DateTime tdTransactiondt, double tnRatepershare, DateTime tdEnddate, string tcScripxmlfile)
        {
            return new bllBeneficiaryDivAllocation(currentUser).GetDivPoolAllocation(tcScripcode, tdTransactiondt, tnRatepershare, tdEnddate, tcScripxmlfile);
        }

        /// <summary>
        /// Returns the int produced by GetLockstatus for the JV date. The meaning of its values is
        /// defined by the business class.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public int getLockstate(DateTime tdJvdate)
        {
            return new bllBeneficiaryDivAllocation(currentUser).GetLockstatus (tdJvdate);
        }
        #endregion

        #region POA PayIn

        /// <summary>
        /// Passes the transaction date and option string to POAPayinDetails.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile POAPayinDetails(DateTime TranDate, string tcOption)
        {
            return new bllPOAPayin(currentUser).POAPayinDetails(TranDate, tcOption);
        }

        /// <summary>
        /// All fifty parameters are forwarded in declaration order to
        /// bllPOAPayin.poatomarketinstruction. Many of them are ints next to other ints, so a
        /// misplaced argument would not be flagged by the compiler.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile poatomarketinstruction(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, String tcDematsettlementfilter, DateTime tdPoadate, String tcDpid, int tnProductpickup,
            String tcDepository, String tcTransfercritieria, String tcBackend, DateTime tdExecutiondate, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorenbfcfirm, String tcNbfcFirmnumber, int tnOnlylasclient, int tnSpicepoa,
            int tnCheckholding, int multiDP, String tcResponseFile, int tnPoainNbfc, string tcSecuritiesFirmnumber, string OptionName, int tnOfferforbuy, String tcExchangecode, String tcBooktype, String tcBooktypecode, int tnSettlement,
            string tcOperation, int tnIgnoreSpanclient, DateTime tdTransactiondate, string tcScripfilter, string tcPoadpid, string tcPoadpcode, int tnOnlyFinance, DateTime tdFinancedate, int tnUseallPoaid, string tcEarlyPayinsettlement,
            int tnNonpoastocks, int tnUsedeemedpayin, int tnUseonlyunpledge, int tnChecksegment, int tnMarketHoursPayin, int tnOtprejectedrecords, DateTime tdOtpdate, int tnIncludepledgestocks, int tnNoTradeupload, String tcFilename, int tnOnlydefaultproduct)
        {
            // Starts null and is returned only after a successful call. If the business call
            // throws, the exception propagates and this line's value is never returned.
            clsZipFile loclsZipFile = null;
            bllPOAPayin bllpoaPayin = new bllPOAPayin(currentUser);
            try
            {
                loclsZipFile = bllpoaPayin.poatomarketinstruction(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tdPoadate, tcDpid, 
                    tnProductpickup, tcDepository, tcTransfercritieria, tcBackend, tdExecutiondate, tnTimeselection, tdStartdate, tdEnddate, tnIgnorenbfcfirm, tcNbfcFirmnumber, 
                    tnOnlylasclient, tnSpicepoa, tnCheckholding, multiDP, tcResponseFile, tnPoainNbfc, tcSecuritiesFirmnumber, OptionName, tnOfferforbuy, tcExchangecode, 
                    tcBooktype, tcBooktypecode, tnSettlement, tcOperation, tnIgnoreSpanclient, tdTransactiondate, tcScripfilter, tcPoadpid, tcPoadpcode, tnOnlyFinance, 
                    tdFinancedate, tnUseallPoaid, tcEarlyPayinsettlement, tnNonpoastocks, tnUsedeemedpayin, tnUseonlyunpledge, tnChecksegment, tnMarketHoursPayin, tnOtprejectedrecords,
                    tdOtpdate, tnIncludepledgestocks, tnNoTradeupload, tcFilename, tnOnlydefaultproduct);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on both success and failure, before the stored result is returned below.
                FenraTo.Web.AppUser.DisposeService(bllpoaPayin, this);
            }
            return loclsZipFile;
        }

        /// <summary>
        /// Forwards every argument in declaration order to bllPOAPayin.poaExport. That includes two
        /// out values, WarningMsg and a second clsZipFile, loGrid, which are filled by the business
        /// call and returned in the reply with the main result.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile poaExport(int tnDatasessionid, string tcCertificateSubject, string tcDpid, long tnChequeno, int tnLasclients, string tcBackend, int tnHoldingbalance, string tcPoaFile, DateTime tdExecutiondate,
            int tnSpicePoa, string tcFilepath, int tnMultidp, int tnDirectexport, int tnNsdledpm, int tnSettlementPocket, string tcTransferto, string tcDepository, int tnPrefixformat, int tnReasoncode, string tcReasondesc,
            int tnPhysicaltransfer, string tcPoadpid, string tcPoadpcode, string tcPrefix, int tnBatchnumber, int tnOfferforbuy, int tnDireExpLDDp, DateTime tdPoadate, string tcOption, out string WarningMsg, int tnEasiformat,
            int tnNonpoastocks, int tnTransnetformat, int tnEdisnsdlearlypayin, int tnDirectAPI, int tnMarketHoursPayin, out clsZipFile loGrid, string tcExchangeOperation, string tcDdpiPoaid, string tcDdpiPoacode, int tnUccCompulsory, int tnCommonformat, string tcBooktype)
        {
            return new bllPOAPayin(currentUser).poaExport(tnDatasessionid, tcCertificateSubject, tcDpid, tnChequeno, tnLasclients, tcBackend, tnHoldingbalance, tcPoaFile, tdExecutiondate, tnSpicePoa,
                tcFilepath, tnMultidp, tnDirectexport, tnNsdledpm, tnSettlementPocket, tcTransferto, tcDepository, tnPrefixformat, tnReasoncode, tcReasondesc, tnPhysicaltransfer, tcPoadpid,
                tcPoadpcode, tcPrefix, tnBatchnumber, tnOfferforbuy, tnDireExpLDDp, tdPoadate, tcOption, out WarningMsg, tnEasiformat, tnNonpoastocks, tnTransnetformat, tnEdisnsdlearlypayin, tnDirectAPI, tnMarketHoursPayin,
                out loGrid, tcExchangeOperation, tcDdpiPoaid, tcDdpiPoacode, tnUccCompulsory, tnCommonformat, tcBooktype);
        }

        [FaultContract(typeof(string)), OperationContract]
        public string setPoastkupdate(string tcPoaxmlfile, DateTime tdPoadate)
        {
            // Holds the string reply so it can be returned after the finally block has disposed
            // the business object.
            string l = null;
            bllPOAPayin bllpoaPayin = new bllPOAPayin(currentUser);
            try
            {
                // The POA XML file and date go unchanged to setPoastkupdate.
                l = bllpoaPayin.setPoastkupdate(tcPoaxmlfile, tdPoadate);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Releases the business object through DisposeService whether or not
                // setPoastkupdate threw.
                FenraTo.Web.AppUser.DisposeService(bllpoaPayin, this);
            }
            return l;
        }


        /// <summary>
        /// Forwards the angle selection, transaction date and two filter strings to getcompaylist.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getcompaylist(int tnAngleselection, DateTime tdTransaction, string tcMainstring, string tcSubstring)
        {
            return new bllPOAPayin(currentUser).getcompaylist(tnAngleselection, tdTransaction, tcMainstring, tcSubstring);
        }
        #endregion

        #region Manual Trade Entry


        /// <summary>
        /// Parameterless lookup served by BllManualTransEntryMTC.getMasterDtls.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getMasterDtls()
        {
            return new BllManualTransEntryMTC(currentUser).getMasterDtls();
        }

        /// <summary>
        /// Eight arguments, including the data session id and index order, pass unchanged to
        /// CompanyForExchange_Booktype.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile CompanyForExchange_Booktype(string tcExchangecode, string tcBooktypecode, int tnFullstkcode, string tcDbfalias, int tnIndexorder, int tnDatasessionid, string tcMainstring, int tnAngleselection)
        {
            return new BllManualTransEntryMTC(currentUser).CompanyForExchange_Booktype(tcExchangecode, tcBooktypecode, tnFullstkcode, tcDbfalias, tnIndexorder, tnDatasessionid, tcMainstring, tnAngleselection);
        }


        /// <summary>
        /// Maps to getClientNetRate. The market rate, strike price and quantity are doubles passed
        /// unchanged, and the string result is returned.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string ClientNetRateDtls(string tcExchcode, string tcExchangeoperation, string tcBooktypecode, int tnProductcode, string tcClientcode, string tcInternalclientcode, string tcScripcode, DateTime tdTransactiondate, string tcBuyselltype, double tnMarketrate, double tnStrikeprice, string tcInstrumenttype, double tnQuantity)
         {
            return new BllManualTransEntryMTC(currentUser).getClientNetRate(tcExchcode, tcExchangeoperation, tcBooktypecode, tnProductcode, tcClientcode, tcInternalclientcode, tcScripcode, tdTransactiondate, tcBuyselltype, tnMarketrate, tnStrikeprice, tcInstrumenttype, tnQuantity);
         }

        /// <summary>
        /// All eleven values, ending with the member code and the client-to-client bool, go to
        /// SaveManualTransEntry in declaration order.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SaveManualTransEntry(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcManualEntryFile, string tcOperation, DateTime tdTransactiondate, string tcFilepath, string tcBooktype, int tnConvertqtystring, string tcMembercode, bool tlClienttoclient)
        {
            return new BllManualTransEntryMTC(currentUser).SaveManualTransEntry(tcExchangecode, tcBooktypecode, tnSettlement, tcManualEntryFile, tcOperation, tdTransactiondate, tcFilepath, tcBooktype, tnConvertqtystring, tcMembercode, tlClienttoclient);
        }

        /// <summary>
        /// Maps to getClientList in the business class, passing the main string and option.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getMTCClientList(string tcMainstring, string tcOption)
        {
            return new BllManualTransEntryMTC(currentUser).getClientList(tcMainstring, tcOption);
        }

        /// <summary>
        /// Returns the int produced by getCheckLockStatus. The tlFinance bool and tdFinancedate are
        /// passed alongside the exchange, book type and vallan values.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public int getCheckLockStatus(string tcFieldname, string tcExchange, string tcBooktypecode, int tnVallan, string tcDbfalias, DateTime tdFinancedate, bool tlFinance)
        {
            return new BllManualTransEntryMTC(currentUser).getCheckLockStatus(tcFieldname, tcExchange, tcBooktypecode, tnVallan, tcDbfalias, tdFinancedate, tlFinance);
        }


        #endregion

        #region Auto Pay Voucher
        /// <summary>
        /// FinUptoDate is an out string assigned by AutoPayVoucherDetails and sent to the client in
        /// the reply. The business object is disposed in the finally block.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile AutoPayVoucherDetails(out string FinUptoDate)
        {
            bllAutoPayVoucher bllAutopayvoucher = new bllAutoPayVoucher(currentUser);
            try
            {
                return bllAutopayvoucher.AutoPayVoucherDetails(out FinUptoDate);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                FenraTo.Web.AppUser.DisposeService(bllAutopayvoucher, this);
            }
        }


        /// <summary>
        /// Forwards all parameters in declaration order. lcFirstex and lcSecondex are out strings
        /// set by payauto and sent back with the zipped result.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile payauto(DateTime tdVoucherdate, DateTime tdEffectivedate, DateTime tdLastdate, int tnDatasessionid, int tnIgnoreamount, string tcSeriescode, string tcBackend, int tnSeriescorrelate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement,
            int tnSettleselect, int tnVoucherno, string tcCqddno, string tcClientcategory, string tcBankcode, int tnIncludefobal, string tcBranchFile,
            int tnClearbalance, int tnIncludemargin, int tnEntirebank, string tcClientbankcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4,
            string tcCashsettlementfilter, int tnEntireOperation, string tcOperationcode, int tnIgnoreAdhoc, int tnProducbreakup, out string lcFirstex, out string lcSecondex, int tnIgnoreNriclient, int tnNRILogic, int tnIgnoresebimtf)
        {
            // Created before the try so that the finally block always has an object to pass to
            // DisposeService.
            bllAutoPayVoucher bllautopayvoucher = new bllAutoPayVoucher(currentUser);
            try
            {
                return bllautopayvoucher.payauto(tdVoucherdate, tdEffectivedate, tdLastdate, tnDatasessionid, tnIgnoreamount, tcSeriescode, tcBackend, tnSeriescorrelate, 
                    tcExchangecode, tcBooktype, tcBooktypecode, tnSettlement, tnSettleselect, tnVoucherno, tcCqddno, tcClientcategory, tcBankcode, tnIncludefobal, tcBranchFile,
                    tnClearbalance, tnIncludemargin, tnEntirebank, tcClientbankcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4,
                    tcCashsettlementfilter, tnEntireOperation, tcOperationcode, tnIgnoreAdhoc, tnProducbreakup, out  lcFirstex, out lcSecondex,
                    tnIgnoreNriclient, tnNRILogic, tnIgnoresebimtf);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                FenraTo.Web.AppUser.DisposeService(bllautopayvoucher, this);
            }
        }

        /// <summary>
        /// Seventeen values, including four narration lines, the cheque number and payment purpose,
        /// go to payautoSave in declaration order. The object is disposed in finally, as in the
        /// other auto pay operations.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile payautoSave(DateTime tdVoucherdate, DateTime tdStartdate, string tcXmlFile, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4,
                string tcCashbankcode, string tcExchangecode, int tnCqddno, bool tlAutoBankpickup, int tnRtgsgeneratechequeno, string tcCliTransferfile, int tnProducbreakup, int tnPaymentpurpose)
        {
            bllAutoPayVoucher bllautopayvoucher = new bllAutoPayVoucher(currentUser);
            try
            {
                return bllautopayvoucher.payautoSave(tdVoucherdate, tdStartdate, tcXmlFile, tcSeriescode, tcSeriestag, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4,
               tcCashbankcode, tcExchangecode, tnCqddno, tlAutoBankpickup, tnRtgsgeneratechequeno, tcCliTransferfile, tnProducbreakup, tnPaymentpurpose);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                FenraTo.Web.AppUser.DisposeService(bllautopayvoucher, this);
            }
        }
        #endregion
    }

}
