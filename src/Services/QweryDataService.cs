/*
 * Exposes a long list of service operations. Nearly every one builds a single business-layer
 * object from the BLL namespace with the user held in Session2, forwards its arguments to it and
 * returns what it gets back, mostly a Model.clsZipFile. Session2 is set once per instance by a
 * constructor and read by every operation; with one instance per call, each request gets its own.
 * A few operations do their own work: SendEmail reads a sender address from the database and mails
 * a file confined to the Reports folder, and three report-name methods write a DataTable as XML
 * under Reports/WebDownload. The DP* dashboard operations choose between two BLL methods by
 * IsNSDL, and MarginFundingriskfactor disposes both its BLL object and Session2 when it finishes.
 */
#region Using List...

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ServiceModel;
using BLL;
using Model;
using ICSharpCode.SharpZipLib.Zip;

#endregion

namespace FenraTo.Web.Services
{
    /// <summary>
    /// With compatibility mode Allowed, the service runs whether or not the host turns ASP.NET
    /// compatibility on; when it is on, requests also see HttpContext. PerCall makes the host
    /// create a new instance, running the parameterless constructor, for every operation call, so
    /// Session2 is never shared between two requests and nothing set in one call survives to the
    /// next.
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    [SilverlightFaultBehavior]
    [ServiceContract(Namespace = "")]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class QweryDataService
    {
        /// <summary>
        /// The user object handed to every BLL constructor in this class. It is null until a
        /// constructor runs. MarginFundingriskfactor disposes it and sets it back to null, so any
        /// operation run on the same instance after that passes null to its BLL object.
        /// </summary>
        modUser Session2 = null;

        /// <summary>
        /// The host uses this constructor. It resolves the user once through AppUser.GetUserObj(),
        /// before any operation on the instance runs, and every operation of that call then reuses
        /// the same object.
        /// </summary>
        public QweryDataService()
        {
            Session2 = AppUser.GetUserObj();
        }

        /// <summary>
        /// Lets a caller supply the user directly instead of resolving it through AppUser. The
        /// reference is kept as given, so MarginFundingriskfactor later disposes this caller's own
        /// object.
        /// </summary>
        public QweryDataService(modUser CurrentUser)
        {
            this.Session2 = CurrentUser;
        }

        #region Operation Contract...

        /// <summary>
        /// [FaultContract(typeof(string))] declares that a fault from this operation may carry a
        /// string detail; most operations below declare the same. Stockreco passes its five
        /// arguments in order to bllStockRecoBenToDel.Stockreco and returns its clsZipFile
        /// unchecked, so a null result reaches the client as null.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile Stockreco(DateTime tdPayindate, int tnAngleselection, DateTime tdAuctionPayindate, DateTime tdCloseoutdate, string OptionType)
        {
            bllStockRecoBenToDel BLLobj = new bllStockRecoBenToDel(Session2);
            return BLLobj.Stockreco(tdPayindate, tnAngleselection, tdAuctionPayindate, tdCloseoutdate, OptionType);
        }

        /// <summary>
        /// Uses the same BLL class as Stockreco, with client, branch and scrip codes placed between
        /// tnAngleselection and the auction date. The three codes are all strings and sit side by
        /// side, so swapping two of them on either side of the call still compiles and silently
        /// sends wrong values.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile StockrecoBreakup(DateTime tdPayindate, int tnAngleselection, string tcClientcode, string tcBranchcode, string tcScripcode, DateTime tdAuctionPayindate, DateTime tdCloseoutdate)
        {
            bllStockRecoBenToDel BLLobj = new bllStockRecoBenToDel(Session2);
            return BLLobj.StockrecoBreakup(tdPayindate, tnAngleselection, tcClientcode, tcBranchcode, tcScripcode, tdAuctionPayindate, tdCloseoutdate);
        }
        
        /// <summary>
        /// Forwards a long positional list to bllRelRiskFact.RelRiskFact. Runs of int flags,
        /// doubles, dates and filter strings sit next to each other, so the compiler cannot catch
        /// two swapped neighbours of the same type; any parameter added here must be inserted at
        /// the matching position in the BLL call as well. lcXmlFileName travels back to the client
        /// as an out value.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile RelRiskFact(
               string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring,
               string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter,
               string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest,
               int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate,
               string tcComFirmnumber, double tnSchemeper, string p_Opt, int tnDelayedpaycharges, int tnDpCharges, DateTime tdDpStartdate, DateTime tdDpenddate, double tnBentopoolcharge,
               double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnExcludepoa, string tcFinancialYear, out string lcXmlFileName, int tnLoginFirm, int tnSpanchargecode,
               int tnFuturereceipt, DateTime tdSpandate, int tnIgnorecusaaccount, int tnIgnorePoabenefitflag, int tnage, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin)
        {
            // Gives the out parameter a value first. The BLL call then assigns it again through
            // its own out argument, so a call that succeeds never returns this empty string.
            lcXmlFileName = string.Empty;

            // A fresh bllRelRiskFact is built per call and is not disposed here, unlike the BLL
            // objects in the cash-segment operations further down.
            bllRelRiskFact BLLObj = new bllRelRiskFact(Session2);

            return BLLObj.RelRiskFact(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring,
               tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter,
               tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, tnClitypeusd, tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest,
               tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate,
               tcComFirmnumber, tnSchemeper, p_Opt, tnDelayedpaycharges, tnDpCharges, tdDpStartdate, tdDpenddate, tnBentopoolcharge,
               tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce, tcDematfilter, tnExcludepoa, tcFinancialYear, out lcXmlFileName, tnLoginFirm, tnSpanchargecode,
               tnFuturereceipt, tdSpandate, tnIgnorecusaaccount, tnIgnorePoabenefitflag, tnage, tnDeducttodayqty, tdPoadate, tnIgnoreFundedstocks, tnExcludeSebimtfledgerbalance, tnFastmethod, tnIntradaymargin);
        }

        /// <summary>
        /// Breakup form of RelRiskFact: it adds tcClientcode and tcBranchcode, drops many of the
        /// charge and DP inputs and returns no out file name. tnAboveage sits before
        /// tnIgnorePoabenefitflag here, while RelRiskFact puts tnIgnorePoabenefitflag before tnage,
        /// so a client building both calls has to follow each signature separately.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile RelRiskFactBreakup(
               string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring,
               string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter,
               string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, string tcClientcode, string tcBranchcode, DateTime tdCommoditydate,
               string tcComFirmnumber, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode,
               double tnChargeabove, int tnIncludemargin, DateTime tdSpandate, int tnIgnorecusaaccount, int tnAboveage, int tnIgnorePoabenefitflag, DateTime tdPoadate, int tnIgnoreFundedstocks, int tnFastmethod)
        {
            // A separate bllRelRiskFact instance from the one RelRiskFact uses, since each
            // operation call runs on its own service instance.
            bllRelRiskFact BLLObj = new bllRelRiskFact(Session2);
            return BLLObj.RelRiskFactBreakup(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate,
                                             tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter,
                                             tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, tcClientcode, tcBranchcode, tdCommoditydate,
                                             tcComFirmnumber, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove,
                                             tnIncludemargin, tdSpandate, tnIgnorecusaaccount, tnAboveage, tnIgnorePoabenefitflag, tdPoadate, tnIgnoreFundedstocks, tnFastmethod);
        }

        /// <summary>
        /// GetExchangeDetails, getFormAssignSetting and GetDates all take the same two inputs, a
        /// transaction date and an option name, and each reaches a different method on
        /// bllRelRiskFact. The option name passes through untouched, so its meaning is set by the
        /// BLL.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile GetExchangeDetails(DateTime tdTransactiondate, string OptionName)
        {
            bllRelRiskFact BLLObj = new bllRelRiskFact(Session2);
            return BLLObj.getExchangeDetails(tdTransactiondate, OptionName);
        }

        /// <summary>
        /// WCF takes the operation name from the method name unless OperationContract sets Name, so
        /// the lower-case spelling here is part of the wire contract; renaming the method breaks
        /// existing clients.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile getFormAssignSetting(DateTime tdTransactiondate, string OptionName)
        {
            bllRelRiskFact BLLObj = new bllRelRiskFact(Session2);
            return BLLObj.getFormAssignSetting(tdTransactiondate, OptionName);
        }

        /// <summary>
        /// The attribute order differs from the neighbouring methods and has no effect. This is not
        /// getDateCriteria, which calls bllMarRiskMonitor.GetDates with only a date.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetDates(DateTime tdTransactiondate, string OptionName)
        {
            bllRelRiskFact BLLObj = new bllRelRiskFact(Session2);
            return BLLObj.GetDates(tdTransactiondate, OptionName);
        }

        /// <summary>
        /// Returns the string that bllRelRiskFact.GetStockLimit produces from the firm number, file
        /// name and start date, passed in that order; no clsZipFile is involved.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public string SaveStockLimitFile(string tcFirmnumber, string tcFilename, DateTime tdStartdate)
        {
            bllRelRiskFact BLLObj = new bllRelRiskFact(Session2);
            return BLLObj.GetStockLimit(tcFirmnumber, tcFilename, tdStartdate);
        }

        /// <summary>
        /// Unlike the other operations, this one wraps its BLL call in try/finally and tears down
        /// afterwards: it disposes the bllMarRiskMonitor object, disposes Session2 and sets it to
        /// null, then forces garbage collection before returning. p_Error is passed by ref, so the
        /// BLL can read and change the message the client sent. ExpFileDet and lcExpXmlFileName
        /// come back as outs, while lcXmlFileName is only an input here, unlike in RelRiskFact.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile MarginFundingriskfactor(
            string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring,
            string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter,
            string tcDatastring, string tcUserid, string tcUserpass, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnLoginFirmSetting, string lcXmlFileName,
            string tcFinancialyear, string OptionType, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, int tnTransfermodeclearance, int tnIgnoreAdhoc, ref string p_Error, out clsZipFile ExpFileDet, bool tlCallingfromDashBoard,
            string tcClientcode, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation, int tnDeducttodayqty, DateTime tdPoadate, out string lcExpXmlFileName, int tnIgnoreCashVarmargin, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIgnoreFundedstocks, int tnIntradaymargin, int tnUserdefined1, int tnUserdefined2, int tnUserdefined3, int tnUserdefined4, int tninterestnetmethod,int tnInterest5050mtf)
        {
            // Stays null if the BLL call throws; the exception then leaves the method and this
            // value is never returned.
            clsZipFile objClsZipFile = null;
            bllMarRiskMonitor BLLObj = new bllMarRiskMonitor(Session2);
            // The try exists for the finally block; the catch adds no handling of its own.
            try
            {
                objClsZipFile = BLLObj.MarginFundingriskfactor(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring,
            tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter,
            tcDatastring, tcUserid, tcUserpass, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, tnLoginFirmSetting, lcXmlFileName,
            tcFinancialyear, OptionType, tnFuturereceipt, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tnTransfermodeclearance, tnIgnoreAdhoc, ref p_Error, out ExpFileDet, tlCallingfromDashBoard,
            tcClientcode, tnIgnorecusaaccount, tnage, tnIgnorePOAValuation, tnDeducttodayqty, tdPoadate, out lcExpXmlFileName, tnIgnoreCashVarmargin, tnExcludeSebimtfledgerbalance, tnFastmethod, tnIgnoreFundedstocks, tnIntradaymargin, tnUserdefined1, tnUserdefined2, tnUserdefined3, tnUserdefined4, tninterestnetmethod, tnInterest5050mtf);
            }
            catch (Exception ex)
            {
                // Rethrows the same exception object. The finally block still runs before the
                // caller sees it.
                throw ex;
            }
            finally
            {
                // Cleanup runs after a normal return and after a failure alike.
                BLLObj.Dispose();
                BLLObj = null;

                // Any later use of Session2 on this instance sees null. For a host-created
                // per-call instance this is the end of its use; a caller that used the modUser
                // constructor loses its object here, because it is disposed.
                if (Session2 != null)
                    Session2.Dispose();
                Session2 = null;

                // GC.Collect() forces a full, blocking collection, and doing it twice in a row
                // makes every call of this operation pay for two of them on the request thread
                // before the result is returned.
                GC.Collect();
                GC.Collect();
                // Tells the runtime to skip any finalizer registered for this service instance.
                GC.SuppressFinalize(this);
            }

            // Reached only when the BLL call returned normally.
            return objClsZipFile;
        }

        /// <summary>
        /// The BLL method is bllDematCharges.bllBenChargesFill() and takes no arguments, so what
        /// comes back depends only on the user in Session2 and on what the BLL reads.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile FillDelayedExchChg()
        {
            bllDematCharges BLLObj = new bllDematCharges(Session2);
            return BLLObj.bllBenChargesFill();
        }

        /// <summary>
        /// Returns bllMarRiskMonitor.CreateTable() through a local. It takes no inputs, so the
        /// result depends only on Session2.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile CreateCriteria()
        {
            bllMarRiskMonitor objbllMarRiskMonitor = new bllMarRiskMonitor(Session2);
            Model.clsZipFile lSRPDetails = objbllMarRiskMonitor.CreateTable();
            return lSRPDetails;
        }

        [OperationContract]
        public void DoWork()
        {
            return;
        }

        /// <summary>
        /// A null from getBrokerageDetails becomes a bare FaultException with no detail, so the
        /// client sees a generic fault instead of a null reply. Any non-null value is returned as
        /// it is.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getBrokergeDetails()
        {
            BLLClientwiseBrokerage objbllBrokerage = new BLLClientwiseBrokerage(Session2);
            clsZipFile msgDosType = objbllBrokerage.getBrokerageDetails();
            if (msgDosType == null) throw new FaultException();
            return msgDosType;
        }

        /// <summary>
        /// Forwards every input in its contract order, then appends two empty strings as the final
        /// arguments of BLLClientwiseBrokerage.getBrokerage. A client cannot set those two values
        /// through this operation.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getBrokerage(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string lcFirmFilter, int tnEntireproduct, string tcProductfilter, string lcReportOutput, string OptionType)
        {
            BLLClientwiseBrokerage objbllBrokerage = new BLLClientwiseBrokerage(Session2);
            return objbllBrokerage.getBrokerage(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, lcFirmFilter, tnEntireproduct, tcProductfilter, lcReportOutput, OptionType, "", "");
        }

        /// <summary>
        /// Takes the getBrokerage filters plus output settings (file name, copies, company name,
        /// the gcSetupDate and gcSetupTime flags, report number and selection) and a start and end
        /// client name. All are forwarded in order to BLLClientwiseBrokerage.getDosFile, with
        /// nothing added.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getDosFile(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string lcFirmFilter, string lcProductFilter, string ctxtFileName, int tnCopies, string gcCompanyName, string lcReportOutput, bool gcSetupDate, bool gcSetupTime, string lcReportNo, string lcReportSelect, int tnEntireproduct, string tcProductfilter, string OptionType, String tcStartclientname, String tcEndclientname)
        {
            BLLClientwiseBrokerage objbllBrokerage = new BLLClientwiseBrokerage(Session2);
            return objbllBrokerage.getDosFile(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, lcFirmFilter, lcProductFilter, ctxtFileName, tnCopies, gcCompanyName, lcReportOutput, gcSetupDate, gcSetupTime, lcReportNo, lcReportSelect, tnEntireproduct, tcProductfilter, OptionType, tcStartclientname, tcEndclientname);
        }

        /// <summary>
        /// The BLL method is getNbfcscripDetails. Zone, region and branch each arrive as an int
        /// tnEntire... value followed by a filter string, a pattern many operations in this class
        /// repeat.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getNbfcExpo(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcMainstring, string tcSubstring)
        {
            BLLNbfcExpo objbllNbfcExpo = new BLLNbfcExpo(Session2);
            return objbllNbfcExpo.getNbfcscripDetails(tnDatasessionid, tdStartdate, tdEnddate, tdMarketdate, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcMainstring, tcSubstring);
        }

        /// <summary>
        /// Same null handling as getBrokergeDetails: a null from the BLL becomes a FaultException
        /// without detail, and anything else is returned unchanged.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getNbfcDetails()
        {
            BLLNbfcExpo objbllNbfcExpo = new BLLNbfcExpo(Session2);
            clsZipFile msgDosType = objbllNbfcExpo.getNbfcDetails();
            if (msgDosType == null) throw new FaultException();
            return msgDosType;
        }

        /// <summary>
        /// Takes the getNbfcExpo filters plus p_XmlFileName and print settings. p_XmlFileName is an
        /// input here, passed just before ctxtFileName in the BLL call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getDosNbfcFile(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcMainstring, string tcSubstring, string p_XmlFileName, string ctxtFileName, int tnCopies, string gcCompanyName, bool gcSetupDate, bool gcSetupTime)
        {
            BLLNbfcExpo objbllNbfcExpo = new BLLNbfcExpo(Session2);
            return objbllNbfcExpo.getDosFile(tnDatasessionid, tdStartdate, tdEnddate, tdMarketdate, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcMainstring, tcSubstring, p_XmlFileName, ctxtFileName, tnCopies, gcCompanyName, gcSetupDate, gcSetupTime);
        }

        /// <summary>
        /// BLLClientwiseBrokerage also serves getCompanylisttable with the same two inputs; the two
        /// operations differ only in the BLL method they call.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getClientlisttable(int tnAngleselection, string lcFilter)
        {
            BLLClientwiseBrokerage objbllBrokerage = new BLLClientwiseBrokerage(Session2);
            return objbllBrokerage.getClientlisttable(tnAngleselection, lcFilter);
        }

        /// <summary>
        /// Forwards to bllBranchwise.getBranchExpense. PreFinancialYear comes last in both the
        /// contract and the call, after the option name tcoptnname.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getBranchwiseExpense(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcFirmfilter, string tcoptnname, string PreFinancialYear)
        {
            bllBranchwise objbllBranchwise = new bllBranchwise(Session2);
            return objbllBranchwise.getBranchExpense(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter, tcoptnname, PreFinancialYear);
        }

        /// <summary>
        /// A no-argument lookup through bllBranchwise; the result depends only on the user in
        /// Session2.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getExpenDetails()
        {
            bllBranchwise objbllBranchwise = new bllBranchwise(Session2);
            return objbllBranchwise.getExpenDetails();
        }

        /// <summary>
        /// The BLL method is getDosBranchExpnFile. lcReportType and PreFinancialYear close the list
        /// in the same order on both sides.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getDosBranchExpen(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcFirmfilter, string ctxtFileName, int tnCopies, string gcCompanyName, bool gcSetupDate, bool gcSetupTime, string lcReportType, string PreFinancialYear)
        {
            bllBranchwise objbllBranchwise = new bllBranchwise(Session2);
            return objbllBranchwise.getDosBranchExpnFile(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter, ctxtFileName, tnCopies, gcCompanyName, gcSetupDate, gcSetupTime, lcReportType, PreFinancialYear);
        }

        /// <summary>
        /// The bllCashSegmentCumulative operations here and below dispose the BLL object after
        /// taking its result. There is no try/finally, so Dispose runs only when the BLL call
        /// returns normally.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getCashSegmentCumul(string _OptionType)
        {
            bllCashSegmentCumulative objbllCashSegment = new bllCashSegmentCumulative(Session2);
            clsZipFile CashSegmentDetails = objbllCashSegment.getCashSegmentFill(_OptionType);
            objbllCashSegment.Dispose();

            objbllCashSegment = null;

            return CashSegmentDetails;

        }

        /// <summary>
        /// tcOutputfile is an out value filled by getCashCumulativeDetails and sent back next to
        /// the returned clsZipFile. Dispose runs after the out value has been set.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getCashSegmentDetails(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement,
           DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend,
           string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype,
           bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcFirmFilter,
           string tcProductfilter, string tcScripFilter, string OptType, int EntireAccounts, string tnReportOutType, bool IncludeCharges, int tnExcludeOptionsbf,out string tcOutputfile)
        {
            bllCashSegmentCumulative objbllCashSegment = new bllCashSegmentCumulative(Session2);
            clsZipFile CashSegmentDetails = objbllCashSegment.getCashCumulativeDetails(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement,
           tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
           tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype,
           tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter,
           tcProductfilter, tcScripFilter, OptType, EntireAccounts, tnReportOutType, IncludeCharges, tnExcludeOptionsbf, out tcOutputfile);

            objbllCashSegment.Dispose();

            objbllCashSegment = null;

            return CashSegmentDetails;

        }

        /// <summary>
        /// Takes two transaction-type strings, tcCashTransactiontype and tcFoTransactiontype, where
        /// getCashSegmentDetails takes one. It returns tcFullFilePath as an out value.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getCashPlustTransaction(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement,
          DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend,
          string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcCashTransactiontype, string tcFoTransactiontype,
          bool tlIgnorebroughtforward, string tcClientfilter, string tcFirmFilter,
          string tcProductfilter, string tcScripFilter, string OptType,out string tcFullFilePath)

        {
            bllCashSegmentCumulative objbllCashSegment = new bllCashSegmentCumulative(Session2);
            clsZipFile CashSegmentDetails = objbllCashSegment.getCashPlustTransDetails(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement,
          tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
          tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcCashTransactiontype, tcFoTransactiontype,
          tlIgnorebroughtforward, tcClientfilter, tcFirmFilter,
          tcProductfilter, tcScripFilter, OptType,out tcFullFilePath);

            objbllCashSegment.Dispose();

            objbllCashSegment = null;

            return CashSegmentDetails;

        }

        /// <summary>
        /// The underscore-prefixed inputs go straight to getCashSegmentClientList in the same
        /// order: angle selection, order criteria, main string, firm filter.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getCashSegClientList(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter)
        {
            bllCashSegmentCumulative objbllClientList = new bllCashSegmentCumulative(Session2);
            clsZipFile CashSegmentDetails = objbllClientList.getCashSegmentClientList(_Angleselection, _Ordercriteria, _MainString, _tcFirmFilter);
            objbllClientList.Dispose();

            objbllClientList = null;

            return CashSegmentDetails;


        }

        /// <summary>
        /// Returns two clsZipFile values, the method result and _ClientDet as an out, along with
        /// the out file name p_OutFile. The BLL sets all of them before it is disposed.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getCashSegmentClientPDFList(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter, out clsZipFile _ClientDet, out string p_OutFile)
        {
            bllCashSegmentCumulative objbllClientList = new bllCashSegmentCumulative(Session2);
            clsZipFile CashSegmentDetails = objbllClientList.getCashSegmentClientPDFList(_Angleselection, _Ordercriteria, _MainString, _tcFirmFilter,out _ClientDet,out p_OutFile);
            objbllClientList.Dispose();

            objbllClientList = null;

            return CashSegmentDetails;


        }

        /// <summary>
        /// The BLL method name here is all lower-case, getcompanylisttable; it shares the input
        /// pair with getClientlisttable.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getCompanylisttable(int tnAngleselection, string lcFilter)
        {
            BLLClientwiseBrokerage objbllBrokerage = new BLLClientwiseBrokerage(Session2);
            return objbllBrokerage.getcompanylisttable(tnAngleselection, lcFilter);
        }

        /// <summary>
        /// Passes the filter entity and the list-parameter object straight to
        /// getTransactionDosFile. Both are deserialized from the request, so members the client
        /// left unset arrive with their default values.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getGlobalNetPostionDosReport(string ClientCode, Model.CashSegmentClientEntitySC objCashPlusFilterCriteria, Model.CashSegListParam _listParam, string tnReportOutType)
        {
            bllCashSegmentCumulative objbllCashPlusSegment = new bllCashSegmentCumulative(Session2);
            clsZipFile cashDetails = objbllCashPlusSegment.getTransactionDetailsDosFile(ClientCode, objCashPlusFilterCriteria, _listParam, tnReportOutType);
            objbllCashPlusSegment.Dispose();

            objbllCashPlusSegment = null;

            return cashDetails;
        }

        /// <summary>
        /// getBillSummaryDosReport makes exactly this BLL call with the same five inputs, so a
        /// change to one of the two operations usually needs the same change in the other.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getCashSegmentDosReport(string ClientCode, Model.CashSegmentClientEntitySC objCashSegmentFilterCriteria, Model.CashSegListParam _listParam, System.Collections.Generic.List<Model.getClientlisttable> _ClientList,string vClientListFileName)
        {
            bllCashSegmentCumulative objbllCashSegment = new bllCashSegmentCumulative(Session2);
            clsZipFile cashDetails = objbllCashSegment.getCashSegmentDosFile(ClientCode, objCashSegmentFilterCriteria, _listParam, _ClientList, vClientListFileName);
            objbllCashSegment.Dispose();

            objbllCashSegment = null;

            return cashDetails;
        }

        /// <summary>
        /// Like getCashSegmentDosReport, but calls getCashSegmentCostBasisDos and takes no
        /// client-list file name.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getCashSegCostBasisDosReport(string ClientCode, Model.CashSegmentClientEntitySC objCashSegmentFilterCriteria, Model.CashSegListParam _listParam, System.Collections.Generic.List<Model.getClientlisttable> _ClientList)
        {
            bllCashSegmentCumulative objbllClientList = new bllCashSegmentCumulative(Session2);
            clsZipFile CashSegmentDetails = objbllClientList.getCashSegmentCostBasisDos(ClientCode, objCashSegmentFilterCriteria, _listParam, _ClientList);
            objbllClientList.Dispose();

            objbllClientList = null;

            return CashSegmentDetails;


        }

        /// <summary>
        /// Here tcClientfilter sits where getCashSegmentDetails has tcMainstring, and
        /// tchavingfilter follows tcSubstring; the BLL getCashSegmentCostBasis receives them in
        /// exactly this order.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getCashSegmentCostBasisDetails(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement,
        DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
        int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring,string tchavingfilter, string tcFirmFilter, int tnMarkethistory, DateTime tdMarketdate,        
        string tcProductfilter, int tnShowpendingtrades)
        {
            bllCashSegmentCumulative objbllCashSegment = new bllCashSegmentCumulative(Session2);
            clsZipFile CashSegmentDetails = objbllCashSegment.getCashSegmentCostBasis(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement,
        tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
        tnDatasessionid, tcBackend, tcClientfilter, tcSubstring, tchavingfilter, tcFirmFilter,  tnMarkethistory,  tdMarketdate, 
        tcProductfilter, tnShowpendingtrades);

            objbllCashSegment.Dispose();

            objbllCashSegment = null;

            return CashSegmentDetails;

        }

        /// <summary>
        /// Forwards to getJobbingDelivery with tnAngleselection first, ahead of the exchange flag.
        /// This order differs from the cash-segment operations above, which start with the exchange
        /// flag.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile getJobbingDelivery(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, int tnFirmselection, string tcFirmFilter, string OptType)
        {
            bllCashSegmentCumulative objbllCashSegment = new bllCashSegmentCumulative(Session2);
            clsZipFile CashSegmentDetails = objbllCashSegment.getJobbingDelivery(tnAngleselection, tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tcClientfilter, tnFirmselection, tcFirmFilter, OptType);

            objbllCashSegment.Dispose();

            objbllCashSegment = null;

            return CashSegmentDetails;

        }

        /// <summary>
        /// Forwards to bllFirmIntialMarginExposureCalculation.derpossummary. vXmlFileName is an out
        /// the BLL fills, and tnPickupltp and tdMarketdate follow it at the end of both lists.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile derpossummary(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnVallan, DateTime tdTransactiondate, string tcDbfalias,
                                       int tnAngleselection, string tcBackend, int tnOnlyfofa, DateTime tdFinancedate, int tnExcludebillspan, bool tlFamily, int tnOnlyviolation,
                                       double tnViolationamount, string tcOrderdataby, int tnIgnoresubbroker, int tnClienttrades, int tnFoStocks, int tnMarginstock,
                                       string tcSettlementfilter, int tnIlliquidpickup, DateTime tdIlliquiddate, int tnAllSms, int tnCorporateCollateralfactor, out string vXmlFileName, int tnPickupltp,DateTime tdMarketdate)
        {
            bllFirmIntialMarginExposureCalculation objbllFirmIntialMarginExposureCalculation = new bllFirmIntialMarginExposureCalculation(Session2);
            return objbllFirmIntialMarginExposureCalculation.derpossummary(tnDatasessionid, tcExchangecode, tcBooktypecode, tnVallan, tdTransactiondate, tcDbfalias,
                                                                   tnAngleselection, tcBackend, tnOnlyfofa, tdFinancedate, tnExcludebillspan, tlFamily, tnOnlyviolation,
                                                                   tnViolationamount, tcOrderdataby, tnIgnoresubbroker, tnClienttrades, tnFoStocks, tnMarginstock,
                                                                   tcSettlementfilter, tnIlliquidpickup, tdIlliquiddate, tnAllSms, tnCorporateCollateralfactor, out vXmlFileName, tnPickupltp, tdMarketdate);
        }

        /// <summary>
        /// Forwards the file path, the XML file, a version string and the three switches, and
        /// returns the BLL's risk file name through tcRiskfile.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile OmnenowRisklimitfile(string tcFilepath, string tcDeposxmlfile, string tcVersionnumber, bool tlOmnesysfile, string tcExchangeoperation, int tnIgnoreProvider, out string tcRiskfile)
        {
            bllFirmIntialMarginExposureCalculation objbllFirmIntialMarginExposureCalculation = new bllFirmIntialMarginExposureCalculation(Session2);
            return objbllFirmIntialMarginExposureCalculation.OmnenowRisklimitfile(tcFilepath, tcDeposxmlfile, tcVersionnumber, tlOmnesysfile, tcExchangeoperation, tnIgnoreProvider, out tcRiskfile);
        }

        /// <summary>
        /// TranDate and LedgerDate arrive as strings, not DateTime, so their format is whatever the
        /// client sends. Exchange and OutputFileName follow them in the same order as in the BLL
        /// call.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile DosFONOPLFileCreation(string cZipFileName, string calledFor, int tnCopies, string CompName, string TranDate, string LedgerDate, string Exchange, string OutputFileName)
        {
            bllFirmIntialMarginExposureCalculation objbllFirmIntialMarginExposureCalculation = new bllFirmIntialMarginExposureCalculation(Session2);
            return objbllFirmIntialMarginExposureCalculation.DosFONOPLFileCreation(cZipFileName, calledFor, tnCopies, CompName, TranDate, LedgerDate,Exchange,OutputFileName);
        }

        /// <summary>
        /// nCclposting is an out int filled by bllBillSummary.Billsummary. tnIncludefomarginaccount
        /// comes after that out in both lists, so any insertion has to keep that position.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile BillSummary(string tcBackend, int tnDatasessionid,
                              string tcDbfalias, int tnIncludejv, int tnAngleselection, string tcBillsumfilter, string tcLedgersumfilter,
                              DateTime tdLedgerdate, int tnClearbalance, DateTime tdTransactiondate, int tnIncludefinancialbalance,int tnIncludeMargin, out int nCclposting,int tnIncludefomarginaccount)
        {

            bllBillSummary objbllBillSummary = new bllBillSummary(Session2);
            clsZipFile msgZErrType = objbllBillSummary.Billsummary(tcBackend, tnDatasessionid, tcDbfalias, tnIncludejv, tnAngleselection, tcBillsumfilter,
                                   tcLedgersumfilter, tdLedgerdate, tnClearbalance, tdTransactiondate,tnIncludefinancialbalance,tnIncludeMargin, out  nCclposting, tnIncludefomarginaccount);
            // Disposed only after a normal return; if Billsummary throws, this line is skipped.
            objbllBillSummary.Dispose();
            objbllBillSummary = null;
            return msgZErrType;

        }

        /// <summary>
        /// The dates are strings here as well. This bllBillSummary instance is not disposed, unlike
        /// the one in BillSummary.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile DosBillSumFileCreation(string cZipFileName, string calledFor, int tnCopies, string CompName, string TranDate, string LedgerDate)
        {
            bllBillSummary objbllBillSummary = new bllBillSummary(Session2);
            return objbllBillSummary.DosBillSum(cZipFileName, calledFor, tnCopies, CompName, TranDate, LedgerDate);
        }

        /// <summary>
        /// Forwards to getPortfolioposition on bllCashSegmentCumulative. tcClientfilter comes
        /// before the market-history flag and the market date, and OptType comes last.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getPortfolioposition(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, string OptType)
        {
            bllCashSegmentCumulative objbllPortfolio = new bllCashSegmentCumulative(Session2);
            clsZipFile departmentDetails = objbllPortfolio.getPortfolioposition(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tcBackend, tcMainstring, tcSubstring, tcClientfilter, tnMarkethistory, tdMarketdate, tcFirmfilter, OptType);

            objbllPortfolio.Dispose();

            objbllPortfolio = null;

            return departmentDetails;

        }

        /// <summary>
        /// Adds file type, copies, file name, option type and criteria to the getPortfolioposition
        /// inputs. It returns p_OutputType through out before the BLL object is disposed.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getPortfolioDosFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, int tnFileType, int tncopies, string tcfilename, string tcOptionType,string tcCriteria,out string p_OutputType)
        {
            bllCashSegmentCumulative objbllPortfolio = new bllCashSegmentCumulative(Session2);
            clsZipFile portfolioFile = objbllPortfolio.getPortfolioDosFile(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tcBackend, tcMainstring, tcSubstring, tcClientfilter, tnMarkethistory, tdMarketdate, tcFirmfilter, tnFileType, tncopies, tcfilename, tcOptionType, tcCriteria, out p_OutputType);

            objbllPortfolio.Dispose();

            objbllPortfolio = null;

            return portfolioFile;
        }

        /// <summary>
        /// Looks up product details for one transaction date through bllIntialMarginStatement.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getExchProductDetails(DateTime tdTransactiondate)
        {
            bllIntialMarginStatement objbllIntialMargin = new bllIntialMarginStatement(Session2);
            return objbllIntialMargin.getExchProductDetails(tdTransactiondate);

        }

        /// <summary>
        /// The BLL method is LoadIntiakMarginGrid. The whole parameter object is forwarded as
        /// received, and this operation does no validation.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getIntialMarginGrid(InitialMarginParam tcInitialMarginParam)
        {
            bllIntialMarginStatement objbllIntialMargin = new bllIntialMarginStatement(Session2);
            return objbllIntialMargin.LoadIntiakMarginGrid(tcInitialMarginParam);

        }

        /// <summary>
        /// Forwards the client-code and client-name ranges and the filter to
        /// bllIntialMarginStatement.getClientList in the order received.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getIntialMarginClientlist(int _Angleselection, string _Ordercriteria, string _Fostring, string _StartClientCode, string _EndClientCode, string _StartClientName, string _EndClientName, string _ClientFilter)
        {
            bllIntialMarginStatement objbllIntialMargin = new bllIntialMarginStatement(Session2);
            return objbllIntialMargin.getClientList(_Angleselection, _Ordercriteria, _Fostring, _StartClientCode, _EndClientCode, _StartClientName, _EndClientName, _ClientFilter);

        }

        /// <summary>
        /// Takes the same parameter object as getIntialMarginGrid plus output settings, and returns
        /// p_OutputType through out.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getDosInitialmargin(Model.InitialMarginParam tcInitialMarginParam, string tcfilename, int tncopies,int tnFileType,string OptionTyp, out string p_OutputType)
        {
            bllIntialMarginStatement objbllIntialMargin = new bllIntialMarginStatement(Session2);
            return objbllIntialMargin.getDosInitialmargin(tcInitialMarginParam, tcfilename, tncopies, tnFileType, OptionTyp, out p_OutputType);

        }

        /// <summary>
        /// The POA date comes twice, as the DateTime tdPOAdate and as the string tcPoadate at the
        /// end of the list. Both are forwarded, and this operation does not compare them.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getStockLimitVioDosFile(string tcfirmnumber, DateTime tdPOAdate, int tnIgnorefirm, string tcNBFCfirmnumber, string txtfilename, int tnCopies, string tcCompanyname, int tnAscenorder, string tcOrderwise, double tnTurnover, string tcOutputType, string tcPoadate)
        {
            bllstocklimitviolation objbllBenePOA = new bllstocklimitviolation(Session2);
            return objbllBenePOA.getStocklimitViolationDosFile(tcfirmnumber, tdPOAdate, tnIgnorefirm, tcNBFCfirmnumber, txtfilename, tnCopies, tcCompanyname, tnAscenorder, tcOrderwise, tnTurnover, tcOutputType, tcPoadate);
        
        }

        /// <summary>
        /// Calls getNBFCScripExpo on bllstocklimitviolation; the BLL method is not named after the
        /// operation.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getStockLimitViolation(string tcfirmnumber, DateTime tdPOAdate, int tnIgnorefirm, string tcNBFCfirmnumber, int tnAscendingorder, string tcOrderwise)
        {
            bllstocklimitviolation objbllBenePOA = new bllstocklimitviolation(Session2);
            return objbllBenePOA.getNBFCScripExpo(tcfirmnumber, tdPOAdate, tnIgnorefirm, tcNBFCfirmnumber, tnAscendingorder, tcOrderwise);

        }

        /// <summary>
        /// RoleButton is an out string array returned by GetFirm beside the firm data.
        /// getSelectionDetails, getBranchDetails, getExchBookDetails and RoleCheckforDelPos return
        /// role arrays the same way.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getStocklimitMaster(out string[] RoleButton)
        {
            bllstocklimitviolation objbllPending = new bllstocklimitviolation(Session2);
            return objbllPending.GetFirm(out RoleButton);
        }

        /// <summary>
        /// Reads the exchange list through bllInterSettlementTransfer; it takes no inputs besides
        /// the user in Session2.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile GetExchanges()
        {
            bllInterSettlementTransfer objbllTransfer = new bllInterSettlementTransfer(Session2);
            return objbllTransfer.GetExchanges();
        }

        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile GetLastSlipNumber(string Depository, string SlipBookNumber, string Exchange)
        {
            return null;
        }

        /// <summary>
        /// bllBillDataGeneration serves this and the next several operations. Each builds its own
        /// instance, so nothing a BLL object holds in one call is visible in the next.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getSavedSettlements()
        {
            BLL.bllBillDataGeneration BLLObj = new bllBillDataGeneration(Session2);
            return BLLObj.getSavedSettlements();
        }

        /// <summary>
        /// lcSeriesTag selects the details, and RoleButton comes back as an out array from the same
        /// BLL call.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getSelectionDetails(string lcSeriesTag, out string[] RoleButton)
        {
            BLL.bllBillDataGeneration BLLObj = new bllBillDataGeneration(Session2);
            return BLLObj.getSelectionDetails(lcSeriesTag, out RoleButton);
        }

        /// <summary>
        /// nCommodity is an out int from getSettlementMaster, returned beside the settlement data.
        /// The BLL method name has a capital M.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getSettlementmaster(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, out int nCommodity)
        {
            BLL.bllBillDataGeneration BLLObj = new bllBillDataGeneration(Session2);
            return BLLObj.getSettlementMaster(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, out nCommodity);
        }

        /// <summary>
        /// Passes one filter string through to getJVDetails unchanged.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getJVDetails(string _FilterCriteria)
        {
            BLL.bllBillDataGeneration BLLObj = new bllBillDataGeneration(Session2);
            return BLLObj.getJVDetails(_FilterCriteria);
        }

        /// <summary>
        /// The filter comes before the angle selection here, the reverse of most operations in this
        /// class.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getClientInfo(string _Filter,int _AngleSelection)
        {
            BLL.bllBillDataGeneration BLLObj = new bllBillDataGeneration(Session2);
            return BLLObj.getClientInfo(_Filter, _AngleSelection);
        }

        /// <summary>
        /// Both filters precede the angle selection, again the reverse of the usual order here.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getBillPrefix(string _MainFilter, string _SubFilter,int _AngleSelection)
        {
            BLL.bllBillDataGeneration BLLObj = new bllBillDataGeneration(Session2);
            return BLLObj.getBillPrefix(_MainFilter, _SubFilter, _AngleSelection);
        }

        /// <summary>
        /// Always passes true as the second BLL argument; the client cannot choose that value.
        /// ValidateBillDataGeneration does the same with its own BLL.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public string ExecuteProcedures(Model.BillDataGenerationEntity objBillDataGenerationEntity)
        {
            bllBillDataGeneration BLLObj = new bllBillDataGeneration(Session2);
            return BLLObj.ExecuteProcedures(objBillDataGenerationEntity, true);
        }

        /// <summary>
        /// Returns nothing, so the client learns about a failure only through the exception.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public void Execute_ContractNumber(List<BillDataGenerationEntity> objBillDataGenerationEntity)
        {
            BLL.bllBillDataGeneration BLLObj = new bllBillDataGeneration(Session2);
            BLLObj.Execute_ContractNumber(objBillDataGenerationEntity);
        }

        /// <summary>
        /// Goes through bllValidateBillDataGeneration, not bllBillDataGeneration, and passes a
        /// fixed true as its second argument.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public string ValidateBillDataGeneration(BillDataGenerationEntity _objBillDataGenerationEntity)
        {
            BLL.bllValidateBillDataGeneration BLLObj = new bllValidateBillDataGeneration(Session2);
            return BLLObj.ValidateBillDataGeneration(_objBillDataGenerationEntity, true);
        }

        /// <summary>
        /// Writes a log line with DateTime.Now before and after the BLL call, so the log shows how
        /// long the run took. If the call throws, the end line is never written and the exception
        /// goes on to the client.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public string GlobalBillDataGeneration(List<Model.BillDataGenerationEntity> _objBillDataGenerationEntity)
        {
            BLL.bllBase.WriteLog("Global", "Starts : " + System.DateTime.Now.ToString(), "Bill");
            BLL.bllValidateBillDataGeneration BLLObj = new bllValidateBillDataGeneration(Session2);
            string result = BLLObj.GlobalBillDataGeneration(_objBillDataGenerationEntity);
            BLL.bllBase.WriteLog("Global", "Ends : " + System.DateTime.Now.ToString(), "Bill");
            return result;
        }

        /// <summary>
        /// Hands the byte array from the client unchanged to bllBillDataGeneration.CreateXMLfile.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile CreateXMLfile(byte[] objByte)
        {
            BLL.bllBillDataGeneration BLLObj = new bllBillDataGeneration(Session2);
            return BLLObj.CreateXMLfile(objByte);
        }

        /// <summary>
        /// Settlement lookup through bllShortageDelivery. It takes the same first six inputs as
        /// getSettlementmaster, plus an option name.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getSettlementDetails(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string OptionName)
        {
            BLL.bllShortageDelivery BLLObj = new bllShortageDelivery(Session2);
            return BLLObj.getSettlementDetails(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, OptionName);
        }

        /// <summary>
        /// Disposes the BLL after a normal return. Setting param to null only drops this method's
        /// local reference.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getProbableShortage(Model.ShortageDeliveryEntity param)
        {
            BLL.bllShortageDelivery BLLObj = new bllShortageDelivery(Session2);
            clsZipFile result = BLLObj.getProbableShortage(param);

            BLLObj.Dispose();
            BLLObj = null;
            param = null;

            return result;
        }

        /// <summary>
        /// Forwards to getShortageDelivery. tcExcelFileName is an input here, followed by firm
        /// filter, product filter and market date.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getShortageDelivery(int tnAngleselection, int tnDatasessionid, string tcBackEnd, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcExcelFileName, string tcFirmFilter, string tcProductfilter, DateTime tdMarketdate)
        {
            bllShortageDelivery objbllShortageDelivery = new bllShortageDelivery(Session2);
            return objbllShortageDelivery.getShortageDelivery(tnAngleselection, tnDatasessionid, tcBackEnd, tcMainstring, tcSubstring, tnOnlymismatch, tcShortagecriteria, tcExchangecode, tcBooktypecode, tnStartsettlement, tcNodelfilter, tcPhysicalfilter, tcDematfilter, tcSettlementfilter, tcExcelFileName, tcFirmFilter, tcProductfilter,tdMarketdate);

        }

        /// <summary>
        /// Hands the whole entity to getShortDeliveryDosFile. getProbableShortDosFile below takes
        /// the same entity.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getShortDeliveryDosFile(Model.ShortageDeliveryEntity objShortageDeliveryEntity)
        {
            bllShortageDelivery objbllShortageDelivery = new bllShortageDelivery(Session2);
            return objbllShortageDelivery.getShortDeliveryDosFile(objShortageDeliveryEntity);
        }

        /// <summary>
        /// The same entity type as getProbableShortage, turned into a file by
        /// getProbableShortDosFile.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getProbableShortDosFile(Model.ShortageDeliveryEntity objShortageDeliveryEntity)
        {
            bllShortageDelivery objbllShortageDelivery = new bllShortageDelivery(Session2);
            return objbllShortageDelivery.getProbableShortDosFile(objShortageDeliveryEntity);
        }

        /// <summary>
        /// Reads most BLL inputs from the entity and fills the rest with fixed values: 1, three
        /// empty strings and 1 in positions two to six, and an empty string in position fifteen.
        /// The entity itself goes last. A null entity throws NullReferenceException before the BLL
        /// is called.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public string GetShortageReportName(Model.ShortageDeliveryEntity objShortageDeliveryEntity)
        {
            string result = new bllShortageDelivery(Session2).getShortageDeliveryRpt(objShortageDeliveryEntity.AngleSelection, 1, "", "", "", 1, objShortageDeliveryEntity.TransactionType, objShortageDeliveryEntity.ExchangeCode, objShortageDeliveryEntity.BookType, objShortageDeliveryEntity.Settlement, objShortageDeliveryEntity.NodelFilter, objShortageDeliveryEntity.PhysicalFilter, objShortageDeliveryEntity.DematFilter, objShortageDeliveryEntity.SettlementFilter, string.Empty, objShortageDeliveryEntity.tcProductfilter, objShortageDeliveryEntity.tdMarketdate, objShortageDeliveryEntity);
            return result;

        }

        /// <summary>
        /// Returns the company list through bllBeneficiaryPOAStock; it takes no inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getAllCompanies()
        {
            bllBeneficiaryPOAStock objbllBeneficiaryPOAStock = new bllBeneficiaryPOAStock(Session2);
            return objbllBeneficiaryPOAStock.getAllCompanies();
        }

        /// <summary>
        /// Reads the beneficiary master through the same BLL class as getAllCompanies.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getBenMaster()
        {
            bllBeneficiaryPOAStock objbllBeneficiaryPOAStock = new bllBeneficiaryPOAStock(Session2);
            return objbllBeneficiaryPOAStock.getBenMaster();
        }

        /// <summary>
        /// The BLL method is getBeneficiaryGrid. ExcelFileName is an input that follows
        /// tcPerPoastring, and tnSebimtfclients closes both lists.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getStockAcrossBeneficiary(string tcExchangecode, string tcBendpcode, string tcBendpid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate,DateTime tdMarketdate, string tcStartcode, string tcEndcode,
            string tcBackend, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireexchange, int tnEntiredp, int tnEntiredate,
            int tnEntireclients, int tnLasclients, int tnLastvaluation,int  tnIlliquidpickup,DateTime tdIlliquiddate,string tcPerPoastring,string ExcelFileName,
            int tnEntirescrips, string tcStartscripcode, string tcEndscripcode, int tnEntireproduct, string tcProductcode, int tnSebimtfclients)
        {
            bllBeneficiaryPOAStock objbllBeneficiaryPOAStock = new bllBeneficiaryPOAStock(Session2);
            return objbllBeneficiaryPOAStock.getBeneficiaryGrid(tcExchangecode, tcBendpcode, tcBendpid, tdStartdate, tdEnddate, tdPoadate,tdMarketdate, tcStartcode, tcEndcode,
            tcBackend, tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tnEntireexchange, tnEntiredp, tnEntiredate,
            tnEntireclients, tnLasclients, tnLastvaluation, tnIlliquidpickup, tdIlliquiddate, tcPerPoastring, ExcelFileName,
            tnEntirescrips, tcStartscripcode, tcEndscripcode, tnEntireproduct, tcProductcode, tnSebimtfclients);
        }

        /// <summary>
        /// Unlike its neighbours this operation declares no FaultContract. p_OutputType is an input
        /// here, whereas many other file operations return it as out. tcXMLFileNm comes back
        /// through out, and the criteria object o sits between tcPerPoastring and the scrip range.
        /// </summary>
        [OperationContract]
        public clsZipFile getBeneficiaryPOADosFile(String ctxtFilename, String p_OutputType, int tnCopies, String companyName, string tcExchangecode, string tcBendpcode, string tcBendpid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdMarketdate, string tcStartcode, string tcEndcode,
            string tcBackend, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireexchange, int tnEntiredp, int tnEntiredate,
            int tnEntireclients, int tnLasclients, int tnLastvaluation, int tnIlliquidpickup, DateTime tdIlliquiddate, string tcPerPoastring, BeneficiaryPOAStockEntity o,
            int tnEntirescrips, string tcStartscripcode, string tcEndscripcode, int tnEntireproduct, string tcProductcode, int tnSebimtfclients, out System.String tcXMLFileNm)
        {
            bllBeneficiaryPOAStock objbllBeneficiaryPOAStock = new bllBeneficiaryPOAStock(Session2);

            return objbllBeneficiaryPOAStock.getBeneficiaryPOADosFile(ctxtFilename, p_OutputType, tnCopies, companyName, tcExchangecode, tcBendpcode, tcBendpid, tdStartdate, tdEnddate, tdPoadate, tdMarketdate, tcStartcode, tcEndcode,
            tcBackend, tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tnEntireexchange, tnEntiredp, tnEntiredate,
            tnEntireclients, tnLasclients, tnLastvaluation, tnIlliquidpickup, tdIlliquiddate, tcPerPoastring, o,
              tnEntirescrips, tcStartscripcode, tcEndscripcode, tnEntireproduct, tcProductcode, tnSebimtfclients, out  tcXMLFileNm);
        }

        /// <summary>
        /// This one also declares no FaultContract. It forwards the angle selection and filter to
        /// getClientAccFilter.
        /// </summary>
        [OperationContract]
        public clsZipFile getClientAccFilter(int tnAngleselection, string lcFilter)
        {
            bllBeneficiaryPOAStock objbllBeneficiaryPOAStock = new bllBeneficiaryPOAStock(Session2);
            return objbllBeneficiaryPOAStock.getClientAccFilter(tnAngleselection, lcFilter);
        }

        /// <summary>
        /// A no-argument read through bllClientControl.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ClientControlDetails()
        {
            bllClientControl objbllClient = new bllClientControl(Session2);
            return objbllClient.ClientControlDetails();
        }

        /// <summary>
        /// Another no-argument read through bllClientControl, for the exchange preferences.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ClientControlExchPref()
        {
            bllClientControl objbllClient = new bllClientControl(Session2);
            return objbllClient.ClientControlExchPref();
        }

        /// <summary>
        /// Passes the constant false to the BLL between tnApprovedscrips and tnIgnoreCuspastocks, a
        /// value the client cannot set; GetDosClientControl passes no such constant. p_OutputType
        /// comes back through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ClientControl(System.DateTime tdStartdate, System.DateTime tdEnddate, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring,
            int tnIgnorefirmnumber, int tnIgnoresubbroker, DateTime tdSpandate, int tnApplycredit, int tnIncludebenbalance,
            DateTime tdPoadate, string tcFirmfilter,
        int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter,
         string tcFamilyfilter, string tcSubgroupfilter, string tcTeamleaderfilter, string tcIntroducerfilter, string tcRelmanagerfilter, string tcDealerfilter,
        System.DateTime tdMarketdate, int tnUptodate, string PreFinancialYear, out string p_OutputType,int tnApprovedscrips, int tnIgnoreCuspastocks, 
        int tnIncludecashmargin, int tnCompletemaster)
        {
            bllClientControl objbllClient = new bllClientControl(Session2);
            return objbllClient.ClientControl(tdStartdate, tdEnddate, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring,
                tnIgnorefirmnumber, tnIgnoresubbroker, tdSpandate, tnApplycredit, tnIncludebenbalance,
                            tdPoadate, tcFirmfilter,
            tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionfilter, tnEntirebranch, tcBranchfilter,tcFamilyfilter,
            tcSubgroupfilter, tcTeamleaderfilter, tcIntroducerfilter, tcRelmanagerfilter, tcDealerfilter,
                            tdMarketdate, tnUptodate, PreFinancialYear, out p_OutputType,tnApprovedscrips,false,tnIgnoreCuspastocks, tnIncludecashmargin,tnCompletemaster);
        }

        /// <summary>
        /// Adds four exchange codes, the sort field (a string despite the name tnOrderBy), an
        /// ascending flag, a filter and file output settings to the ClientControl inputs.
        /// Everything is forwarded in order, and p_OutputType comes back through out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetDosClientControl(System.DateTime tdStartdate, System.DateTime tdEnddate, int tnAngleselection,
            int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring,
            int tnIgnorefirmnumber, int tnIgnoresubbroker, DateTime tdSpandate, int tnApplycredit, int tnIncludebenbalance,
            DateTime tdPoadate, string tcFirmfilter,
        int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter,
            string tcFirstExch, string tcSecondExch, string tcThirdExch, string tcFourthExch, string tnOrderBy, int tnAscending, string tcFilterBy,
            string tcfilename, int tncopies, int tnFileType, string tcFirmname,
            string tcFamilyfilter, string tcSubgroupfilter, string tcTeamleaderfilter, string tcIntroducerfilter, string tcRelmanagerfilter, string tcDealerfilter,
            
        System.DateTime tdMarketdate, int tnUptodate, string PreFinancialYear, out string p_OutputType, int tnApprovedscrips, int tnIgnoreCuspastocks, int tnIncludecashmargin, int tnCompletemaster)
        {
            bllClientControl objbllClient = new bllClientControl(Session2);
            return objbllClient.GetDosClientControl(tdStartdate, tdEnddate, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring,
                tnIgnorefirmnumber, tnIgnoresubbroker, tdSpandate, tnApplycredit, tnIncludebenbalance,
                            tdPoadate, tcFirmfilter,
            tnEntireZone, tcZoneFilter, tnEntireRegion, tcRegionfilter, tnEntirebranch, tcBranchfilter,tcFirstExch,
            tcSecondExch,tcThirdExch,tcFourthExch,tnOrderBy,tnAscending,tcFilterBy,tcfilename,tncopies,tnFileType,tcFirmname,
            tcFamilyfilter, tcSubgroupfilter, tcTeamleaderfilter, tcIntroducerfilter, tcRelmanagerfilter, tcDealerfilter,
                            tdMarketdate, tnUptodate, PreFinancialYear, out p_OutputType,tnApprovedscrips, tnIgnoreCuspastocks, tnIncludecashmargin,tnCompletemaster);
        }

        /// <summary>
        /// tnAboveage is a double here, while RelRiskFactBreakup declares a parameter of the same
        /// name as int. tdSpandate comes last.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Clientcontrolbreakup(int tnAngleselection, string tcMainstring, string tcSubstring, string tcFirmFilter, DateTime tdPoadate, int tnProductgroup, string tcClientcode, string tcBranchcode, int tnIgnorecusaaccount, double tnAboveage, DateTime tdMarketdate,DateTime tdSpandate)
        {
            bllClientControl objbllClient = new bllClientControl(Session2);
            return objbllClient.Clientcontrolbreakup(tnAngleselection, tcMainstring, tcSubstring, tcFirmFilter, tdPoadate, tnProductgroup, tcClientcode, tcBranchcode, tnIgnorecusaaccount, tnAboveage, tdMarketdate, tdSpandate);
        }

        /// <summary>
        /// bllNotionalProfitLossDer serves this and several operations below. tcFileName is an out
        /// the BLL fills beside the list.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, int tnPrintbouncedContract, int tnOnlyFailure, int tnMergedContract, DateTime tdTransDate, out string tcFileName)
        {
            bllNotionalProfitLossDer objbllNotionalProfitLoss = new bllNotionalProfitLossDer(Session2);
            return objbllNotionalProfitLoss.getClientList(_Angleselection, _Ordercriteria, _Cashstring, _Fostring, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, tnPrintbouncedContract, tnOnlyFailure, tnMergedContract, tdTransDate, out  tcFileName);
        }

        /// <summary>
        /// The same inputs as getClientList minus the out file name, sent to
        /// getContConfPDFClientList.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getContConfPDFClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, int tnPrintbouncedContract, int tnOnlyFailure, int tnMergedContract, DateTime tdTransDate)
        {
            bllNotionalProfitLossDer objbllNotionalProfitLoss = new bllNotionalProfitLossDer(Session2);
            return objbllNotionalProfitLoss.getContConfPDFClientList(_Angleselection, _Ordercriteria, _Cashstring, _Fostring, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcClientfilter, tnPrintbouncedContract, tnOnlyFailure, tnMergedContract, tdTransDate);
        }

        /// <summary>
        /// Forwards to the clsZipFile-returning getNotionalProfitLoss. GetNotionalReportName uses a
        /// different overload that returns a DataTable.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getNotionalProfitLoss(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter,
                                               string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter,
                                               string tcFosettlementfilter, bool tlIncludebf, bool tlOptionsatprevclose, bool IsSMS)
        {
            bllNotionalProfitLossDer objbllNotionalProfitLoss = new bllNotionalProfitLossDer(Session2);
            return objbllNotionalProfitLoss.getNotionalProfitLoss(tnAngleselection, tcClientfilter, tcScripfilter, tcCashhavingfilter,
                                               tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter,
                                               tcFosettlementfilter, tlIncludebf, tlOptionsatprevclose, IsSMS);
        }

        /// <summary>
        /// The client codes come as one string, with the criteria object after them.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getNotionalProfitLossDosFile(string Clientcodes,
                Model.NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria
            )
        {
            bllNotionalProfitLossDer objbllNotionalProfitLoss = new bllNotionalProfitLossDer(Session2);
            return objbllNotionalProfitLoss.getNotionalProfitLossDosFile(Clientcodes
                                                   , objNotionalPrfLossFilterCriteria
                                                );
        }

        /// <summary>
        /// Builds and sends one message from _EmailParam. The sender address comes from the GBLINFO
        /// table in the user's schema, recipients from semicolon-separated lists, and the SMTP
        /// host, port and SSL switch from the system.net/mailSettings section of the web
        /// configuration. The file named by AttachmentPath under Reports is attached. When
        /// ReportCode is set, the outcome is logged as Y or N through bllSMS.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public void SendEmail(EmailParameter _EmailParam)
        {
            try
            {
                // Created first; host, port and SSL are set on it just before sending.
                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();

                // Opens the configuration for the running application's virtual path. Sections[0]
                // of the mailSettings group is cast to SmtpSection, so a different first section
                // makes the cast throw.
                System.Configuration.Configuration objSmtp = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(System.Web.Hosting.HostingEnvironment.ApplicationVirtualPath);
                System.Configuration.ConfigurationSectionGroup oMail = objSmtp.GetSectionGroup("system.net/mailSettings");
                System.Net.Configuration.SmtpSection oSMTP = (System.Net.Configuration.SmtpSection)oMail.Sections[0];
                System.Net.Mail.MailMessage objEmail = new System.Net.Mail.MailMessage();

                // Asks the server for a delivery notification only when delivery fails.
                objEmail.DeliveryNotificationOptions = System.Net.Mail.DeliveryNotificationOptions.OnFailure;

                // Reads the VALUE of the GBLINFO row with SR = 9 for the user's firm; it becomes
                // the From address. The schema name comes from Session2.UserName and the firm
                // number is bound as :FIRMNO.
                String lcSelect = "Select VALUE FROM " + this.Session2.UserName + ".GBLINFO WHERE SR = 9 AND FIRMNO=:FIRMNO";
                // Each call opens its own database connection with the session's data source, user
                // and password instead of going through a BLL object.
                String connString = @"datasource=" + this.Session2.DataString + ";user id=" + this.Session2.UserName + ";password=" + this.Session2.Password + ";persist security info=true"; 
                connString = connString + ";self tuning=false;statement cache size=0;connection lifetime=inactive";
                Oracle.ManagedDataAccess.Client.OracleConnection objConn = new Oracle.ManagedDataAccess.Client.OracleConnection(connString);
                objConn.Open();

                Oracle.ManagedDataAccess.Client.OracleCommand objCommand = objConn.CreateCommand();
                objCommand.CommandText = lcSelect;
                // Oracle commands bind by position unless BindByName is set; this works because
                // the query has only one parameter.
                objCommand.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("FIRMNO", this.Session2.FirmNumber));
                objCommand.ExecuteNonQuery();

                Oracle.ManagedDataAccess.Client.OracleDataReader objReader = objCommand.ExecuteReader();

                string vFrmMail = string.Empty;
                // If several rows match, the loop keeps the last value. If none match, vFrmMail
                // stays empty and the next check throws.
                while (objReader.Read())
                {
                    vFrmMail = Convert.ToString(objReader[0]);
                }

                if (string.IsNullOrEmpty(vFrmMail))
                {
                    // Goes to the outer catch, which records an N status when ReportCode is set
                    // and rethrows the message.
                    throw new Exception("Please Set System ID From CSD.");
                }

                // Trimmed so spaces stored around the value do not end up in the address. The
                // display name comes from Session2.
                objEmail.From = new System.Net.Mail.MailAddress(vFrmMail.Trim(), this.Session2.FromEmailDisplayName);

                // Ends the database work before any recipient is parsed.
                objCommand.Dispose();
                objCommand = null;
                objConn.Close();

                // Clears the locals that held the connection string with its password, the sender
                // and the query text.
                connString = vFrmMail = lcSelect = string.Empty;

                if (_EmailParam.ToAddress != null)
                {
                    if (_EmailParam.ToAddress.Contains(';'))
                    {
                        string[] toAdd = _EmailParam.ToAddress.Split(';');
                        foreach (string t in toAdd)
                        {
                            if (!string.IsNullOrWhiteSpace(t))
                                objEmail.To.Add(new System.Net.Mail.MailAddress(t));
                        }
                    }
                    else
                        objEmail.To.Add(new System.Net.Mail.MailAddress(_EmailParam.ToAddress));
                }

                // Cc follows the same splitting rule, but a single value is also skipped when
                // blank.
                if (_EmailParam.CcAddress != null)
                {
                    if (_EmailParam.CcAddress.Contains(';'))
                    {
                        string[] tocc = _EmailParam.CcAddress.Split(';');
                        foreach (string t in tocc)
                        {
                            if (!string.IsNullOrWhiteSpace(t))
                                objEmail.CC.Add(new System.Net.Mail.MailAddress(t));
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(_EmailParam.CcAddress))
                            objEmail.CC.Add(new System.Net.Mail.MailAddress(_EmailParam.CcAddress));
                    }
                }

                // Bcc follows the same rule as Cc, including the blank check on a single value.
                if (_EmailParam.BccAddress != null)
                {
                    if (_EmailParam.BccAddress.Contains(';'))
                    {
                        string[] toBcc = _EmailParam.BccAddress.Split(';');
                        foreach (string t in toBcc)
                        {
                            if (!string.IsNullOrWhiteSpace(t))
                                objEmail.Bcc.Add(new System.Net.Mail.MailAddress(t));
                        }
                    }
                    else {
                        if (!string.IsNullOrWhiteSpace(_EmailParam.BccAddress))
                            objEmail.Bcc.Add(new System.Net.Mail.MailAddress(_EmailParam.BccAddress));
                    }
                }

                // Marked high priority. The body is sent as plain text, so any markup in Message
                // shows as literal text.
                objEmail.Priority = System.Net.Mail.MailPriority.High;
                objEmail.Subject = _EmailParam.Subject;
                // GetMailContent appends four blank lines and a signature block built from the
                // Session2 company fields.
                objEmail.Body = _EmailParam.Message + GetMailContent();
                objEmail.IsBodyHtml = false;

                // Sends over the network to the host and port read from the configuration above.
                smtp.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                smtp.Host = oSMTP.Network.Host;
                smtp.Port = oSMTP.Network.Port;

                Boolean enableSSL = false;
                // When SSL is on, the allowed protocols are set to TLS 1.0, 1.1 and 1.2 on
                // ServicePointManager. That is a process-wide setting, so it stays in force for
                // every later outgoing connection of the application, not only this mail. When SSL
                // is off, the setting is left as it was.
                if (oSMTP.Network.EnableSsl == true)
                {
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                    enableSSL = true;
                }
                smtp.EnableSsl = enableSSL;

                System.Net.Mail.Attachment attachment;
                // An attachment is always added. GetAttachmentFullPath throws for a path that
                // resolves outside Reports, and a null AttachmentPath throws in Path.Combine, so
                // neither case sends anything.
                attachment = new System.Net.Mail.Attachment(GetAttachmentFullPath(_EmailParam.AttachmentPath));
                objEmail.Attachments.Add(attachment);
                smtp.Send(objEmail);

                // Logged as Y only after Send returns without error.
                if (!string.IsNullOrWhiteSpace(_EmailParam.ReportCode))
                {
                    _EmailParam.SendStatus = "Y";
                    string result = new bllSMS(Session2).InsertEmailLogDtls(_EmailParam);
                }
            }
            catch (Exception ex) {
                // Logs N for any failure, including configuration, database and address errors
                // raised before sending. If this logging call throws, its exception replaces the
                // original one, and a null _EmailParam throws again here.
                if (!string.IsNullOrWhiteSpace(_EmailParam.ReportCode))
                {
                    _EmailParam.SendStatus = "N";
                    string result = new bllSMS(Session2).InsertEmailLogDtls(_EmailParam);
                }
                // Only the message text is kept; the original exception type, stack and inner
                // exception are dropped.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Public but not an operation contract, so clients cannot call it remotely. It returns the
        /// Reports folder under the application base: a base of D:\site\ gives D:\site\Reports/.
        /// </summary>
        public string getDownloadPath()
        {
            return string.Format("{0}Reports/", AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Resolves attachmentPath against the Reports folder and rejects any result that does not
        /// start with that folder, compared without regard to case. For example, WebDownload/a.pdf
        /// becomes &lt;base&gt;Reports\WebDownload\a.pdf and passes, while ..\web.config resolves
        /// to &lt;base&gt;web.config and throws. An absolute attachmentPath makes Path.Combine
        /// ignore the base, so it passes only if it already lies inside Reports.
        /// </summary>
        private string GetAttachmentFullPath(string attachmentPath)
        {
            // The base path keeps the trailing separator from getDownloadPath, so a sibling folder
            // such as ReportsOld does not match the prefix test.
            string basePath = System.IO.Path.GetFullPath(getDownloadPath());
            string fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(basePath, attachmentPath));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid attachment path.");
            return fullPath;
        }

        /// <summary>
        /// Reads Session2 fields, so it throws NullReferenceException once Session2 is null, for
        /// example after MarginFundingriskfactor has run on the same instance.
        /// </summary>
        public string GetMailContent()
        {
            String msg = Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine;
            msg += Qwery.Language.Labels.signature + Environment.NewLine;
            msg += "Phone   :   " + Session2.CompanyPhone + Environment.NewLine;
            msg += "Email   :   " + Session2.CompanyEmail + Environment.NewLine;
            msg += "Website:    " + Session2.WebSite + Environment.NewLine;
            msg += "Address  :  " + Session2.CompanyAddress;
            return msg;
        }

        /// <summary>
        /// Runs the notional profit-and-loss query for the form's account, writes the DataTable
        /// with its schema to Reports/WebDownload/&lt;name&gt;Output.txt and returns only the name,
        /// so the client can fetch the file later. The name uses the hour, minute and second
        /// without padding: at 09:05:07 it is Notional_profit_Loss_9_5_7. Two calls within the same
        /// second write to the same file.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public string GetNotionalReportName(NotionalPrfLossFilterCriteria objNotionalProfitLoss)
        {
            String lcReportName = string.Format("Notional_profit_Loss_{0}_{1}_{2}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            DataTable dtNotional = new DataTable();
            // Set from the form type. BillView gives 1, or 2 when OperatorCriteria is exactly
            // "Group Code " including its trailing space; LedgerView gives 4, or 5 with that
            // criteria; DematView gives 3; any other form type leaves 0.
            int nNotionalParam = 0;
            string cOOwncode = string.Empty;
            string cOOwncodeTo = string.Empty;

            if (objNotionalProfitLoss.FormType == FormTypeName.BillView || objNotionalProfitLoss.FormType == FormTypeName.LedgerView)
            {
                if (objNotionalProfitLoss.OperatorCriteria == "Group Code ")
                    nNotionalParam = objNotionalProfitLoss.FormType == FormTypeName.BillView ? 2 : 5;
                else
                    nNotionalParam = objNotionalProfitLoss.FormType == FormTypeName.BillView ? 1 : 4;
            }
            else if (objNotionalProfitLoss.FormType == FormTypeName.DematView)
            {
                nNotionalParam = 3;
            }

            // The account code goes into cOOwncode for BillView and into cOOwncodeTo for
            // LedgerView; DematView fills neither.
            if (objNotionalProfitLoss.FormType == FormTypeName.BillView)
                cOOwncode = objNotionalProfitLoss.OOWNCODE;
            else if (objNotionalProfitLoss.FormType == FormTypeName.LedgerView)
                cOOwncodeTo = objNotionalProfitLoss.OOWNCODE;

            // EntireAccounts of 1 clears both codes whatever the form type. A BillView call with
            // OOWNCODE set and EntireAccounts 1 therefore passes two empty codes.
            if (objNotionalProfitLoss.EntireAccounts == 1)
                cOOwncode = cOOwncodeTo = string.Empty;


            // This getNotionalProfitLoss overload returns a DataTable rather than a clsZipFile. It
            // gets four fixed empty strings, then the cash and F&O strings, EntireAccounts and the
            // two option flags from the criteria.
            dtNotional = new bllNotionalProfitLossDer(Session2).getNotionalProfitLoss(nNotionalParam, cOOwncode, cOOwncodeTo, "", "", "", "", objNotionalProfitLoss.CashString, objNotionalProfitLoss.FoString, objNotionalProfitLoss.EntireAccounts, objNotionalProfitLoss.tlIncludebf, objNotionalProfitLoss.tlOptionsatprevclose);
            // DataTable.WriteXml refuses to serialize a table with no name, so TableName must be
            // set first. All three report-name methods use "Notional".
            dtNotional.TableName = "Notional";

            String filePath = string.Format("{0}Reports/", AppDomain.CurrentDomain.BaseDirectory);
            // Writes XML with the inline schema, so a reader can restore the column types; the
            // .txt extension does not change the format. WriteXml does not create folders, so
            // Reports/WebDownload must already exist or this throws.
            dtNotional.WriteXml(filePath + "WebDownload/" + lcReportName + "Output.txt", XmlWriteMode.WriteSchema);

            return lcReportName;
        }

        /// <summary>
        /// Passes a fixed false as the third argument of getStockLimitDetails. tcXmlFileName comes
        /// back through out.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getStockLimitDetails(DateTime tdTransactionDate, out  string tcXmlFileName)
        {
            
             
                bllStockLimit objbllStockLimit = new bllStockLimit(Session2);
                return objbllStockLimit.getStockLimitDetails(tdTransactionDate, out tcXmlFileName,false);
                             
            
        }

        /// <summary>
        /// The BLL method is getDepositorName on bllBenificiaryToPool; it takes no inputs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getDepositoryList()
        {
            bllBenificiaryToPool objbllBenificiaryToPool = new bllBenificiaryToPool(Session2);
            return objbllBenificiaryToPool.getDepositorName();
        }

        /// <summary>
        /// Passes the client category string unchanged to GetNormalClients.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetNormalClients(string ClientCategory)
        {
            bllBenificiaryToPool objbllBenificiaryToPool = new bllBenificiaryToPool(Session2);
            return objbllBenificiaryToPool.GetNormalClients(ClientCategory);

        }

        /// <summary>
        /// Forwards a long mixed list in order to GetBenToPoolExport. WarningMsg is an out placed
        /// between tnCusaaccount and tcNseXmlfile, so parameters on either side of it cannot be
        /// moved across it casually.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile GetBenToPoolExport(string ListFileName, string BentopoolFile, string serial, string tcCertificatesubject, string tcDpcode, int tnDirectexport, int tndatasessionid, DateTime tdExecutiondate, string tcOperation, string tcTransfercriteria, int tnEdpmversion, int tnSpeedeexport, int tnPrefixformat, string tcTransferreasoncode, string tctransfer, int tnPhysicaltransfer, int tnOfferforbuy, int tnCusaaccount, out string WarningMsg, string tcNseXmlfile, int tnEasiformat, int tnUccFormat, int tnBlockwithearlypayin)
        {
            bllBenificiaryToPool objbllBenificiaryToPool = new bllBenificiaryToPool(Session2);
            return objbllBenificiaryToPool.GetBenToPoolExport(ListFileName, BentopoolFile, serial, tcCertificatesubject, tcDpcode, tnDirectexport, tndatasessionid, tdExecutiondate, tcOperation, tcTransfercriteria, tnEdpmversion, tnSpeedeexport, tnPrefixformat, tcTransferreasoncode, tctransfer, tnPhysicaltransfer, tnOfferforbuy, tnCusaaccount, out WarningMsg, tcNseXmlfile, tnEasiformat, tnUccFormat, tnBlockwithearlypayin);

        }

        /// <summary>
        /// Returns the BLL's string result for marking a slip book number as used. It takes the
        /// book type, book number, slip book and exchange code in that order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateSlipBookNumberUsed(int Used, string CBooktypeCode, int BookNumber, string slipBook, string ExchCode)
        {
            bllBenificiaryToPool objbllBenificiaryToPool = new bllBenificiaryToPool(Session2);
            return objbllBenificiaryToPool.UpdateSlipBookNumberUsed(Used, CBooktypeCode, BookNumber, slipBook, ExchCode);

        }

        /// <summary>
        /// Forwards the filter strings, the stock exchange code and the client-code and client-name
        /// ranges to bllTransactions.getTransactions.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getTransactions(int tnAngleselection, string tcClientfilter, string tcScripfilter,
                                               string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype,
                                               string tcCashsettlementfilter, string tcFosettlementfilter, int tnStockExchangeCode, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {
            bllTransactions objbllTransactions = new bllTransactions(Session2);
            return objbllTransactions.getTransactions(tnAngleselection, tcClientfilter, tcScripfilter, tcCashhavingfilter, tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter, tnStockExchangeCode, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname);
        }

        /// <summary>
        /// Hands the client code and the criteria object to getTransactionDosFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getTransactionDosFile(string ClientCode,
               Model.NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria
           )
        {
            bllTransactions objbllTransactions = new bllTransactions(Session2);
            return objbllTransactions.getTransactionDosFile(ClientCode
                                                   , objNotionalPrfLossFilterCriteria
                                                );
        }

        /// <summary>
        /// Follows the same file scheme as GetNotionalReportName with the prefix Transactions_, but
        /// numbers form types differently: BillView is 1, DematView 2, LedgerView 3, anything else
        /// 0, and there is no Group Code case. BillView and DematView put OOWNCODE into cOOwncode,
        /// LedgerView into cOOwncodeTo, and EntireAccounts of 1 clears both.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string GetTxnReportName(NotionalPrfLossFilterCriteria objNotionalProfitLoss)
        {
            String lcReportName = string.Format("Transactions_{0}_{1}_{2}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            DataTable dtNotional = new DataTable();
            int nNotionalParam = 0;
            string cOOwncode = string.Empty;
            string cOOwncodeTo = string.Empty;

            if (objNotionalProfitLoss.FormType == FormTypeName.BillView)
                nNotionalParam = 1;
            else if (objNotionalProfitLoss.FormType == FormTypeName.DematView)
                nNotionalParam = 2;
            else if (objNotionalProfitLoss.FormType == FormTypeName.LedgerView)
                nNotionalParam = 3;


            if (objNotionalProfitLoss.FormType == FormTypeName.BillView || objNotionalProfitLoss.FormType == FormTypeName.DematView)
                cOOwncode = objNotionalProfitLoss.OOWNCODE;
            else if (objNotionalProfitLoss.FormType == FormTypeName.LedgerView)
                cOOwncodeTo = objNotionalProfitLoss.OOWNCODE;

            if (objNotionalProfitLoss.EntireAccounts == 1)
                cOOwncode = cOOwncodeTo = string.Empty;



            // Calls the DataTable-returning overload of bllTransactions.getTransactions with four
            // fixed empty strings, then the criteria's cash and F&O strings, EntireAccounts, stock
            // exchange code and client ranges.
            dtNotional = new bllTransactions(Session2).getTransactions(nNotionalParam, cOOwncode, cOOwncodeTo, "", "", "", "", objNotionalProfitLoss.CashString, objNotionalProfitLoss.FoString, objNotionalProfitLoss.EntireAccounts, objNotionalProfitLoss.StockExchangeCode, objNotionalProfitLoss.tcStartclientcode, objNotionalProfitLoss.tcEndclientcode, objNotionalProfitLoss.tcStartclientname, objNotionalProfitLoss.tcEndclientname);
            dtNotional.TableName = "Notional";

            // Builds the same Reports/ base as getDownloadPath, so the file lands under
            // Reports/WebDownload.
            String filePath = string.Format("{0}Reports/", AppDomain.CurrentDomain.BaseDirectory);
            dtNotional.WriteXml(filePath + "WebDownload/" + lcReportName + "Output.txt", XmlWriteMode.WriteSchema);

            return lcReportName;
        }

        /// <summary>
        /// tcFileName1 and tcFileName2 come back as outs. tdTransactionDate follows them at the end
        /// of both lists.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAutobooktypetransfer(int tnAngleSelection, string tcMainDematsettlementfilter,
            string tcCashsettlementfilter, string tcNodelsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string tcExCashSettlementfilter,
            out string tcFileName1, out string tcFileName2, DateTime tdTransactionDate)
        {
            bllBrokTally objbllBrokTally = new bllBrokTally(Session2);
            return objbllBrokTally.getAutobooktypetransfer(tnAngleSelection, tcMainDematsettlementfilter,
            tcCashsettlementfilter, tcNodelsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tcExCashSettlementfilter,
            out tcFileName1, out tcFileName2, tdTransactionDate);

        }

        /// <summary>
        /// Passes two file names and three dates, in the order execution, DO execution and
        /// transaction, to SaveAutobooktypetransfer, and returns its string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveAutobooktypetransfer(string tcDelFilename,  string tcToBeDelFilename,
            DateTime tdExecutionDate, DateTime tdDoExecutionDate, DateTime tdTransactionDate)
        {
            bllBrokTally objbllBrokTally = new bllBrokTally(Session2);
            return objbllBrokTally.SaveAutobooktypetransfer(tcDelFilename, tcToBeDelFilename,
             tdExecutionDate, tdDoExecutionDate, tdTransactionDate);
        }

        /// <summary>
        /// The exchange, segment, operation and WapOperation lists go through as received; a null
        /// list from the client reaches the BLL as null.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchObligationData(List<string> loExchange, List<string> loSegmentPermitted, List<string> loExchangeOperation, DateTime tdStartDate, DateTime tdEndDate, int tnIncludeCustodian, int tnTransactiontype, List<string> WapOperation)
        {
            bllBrokTally objbllBrokTally = new bllBrokTally(Session2);
            return objbllBrokTally.getExchObligationData(loExchange, loSegmentPermitted, loExchangeOperation, tdStartDate, tdEndDate, tnIncludeCustodian, tnTransactiontype,WapOperation);

        }

        /// <summary>
        /// A no-argument read through bllBrokTally.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getExchObligationDetails()
        {
            bllBrokTally objbllBrokTally = new bllBrokTally(Session2);
            return objbllBrokTally.getExchObligationDetails();
        }

        /// <summary>
        /// tnOptionType selects the branch details, and RoleButton comes back as an out array.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBranchDetails(int tnOptionType, out string[] RoleButton)
        {
            bllBrokTally objbllTrade = new bllBrokTally(Session2);
            return objbllTrade.getBranchDetails(tnOptionType, out RoleButton);
        }

        /// <summary>
        /// tnIncludecustodian comes last after the cash and F&amp;O filters, in both the contract
        /// and the BLL call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getBrokTally(System.DateTime tdTransactiondate, string tcBillfilter, string tcLedgerfilter, string tcBranchfilter, int tnAngleselection, string tcCashfilter, string tcFofilter, int tnIncludecustodian)
        {
            bllBrokTally objbllBrokTally = new bllBrokTally(Session2);
            return objbllBrokTally.getBrokTally(tdTransactiondate, tcBillfilter, tcLedgerfilter, tcBranchfilter, tnAngleselection, tcCashfilter, tcFofilter,tnIncludecustodian);
        }

        /// <summary>
        /// Hands the whole criteria object to getBrokTallyDosFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile getBrokTallyDosFile(BrokTallyCriteria objBrokTallyCriteria)
        {
            bllBrokTally objbllBrokTally = new bllBrokTally(Session2);
            return objbllBrokTally.getBrokTallyDosFile(objBrokTallyCriteria);
        }

        /// <summary>
        /// Follows the same file scheme as GetNotionalReportName with the prefix Broker_tally_, but
        /// takes every query input straight from the criteria object, with no form-type mapping. A
        /// null criteria throws before any file is written.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string GetBrokTallyReportName(BrokTallyCriteria objBrokTallyCriteria)
        {
            String lcReportName = string.Format("Broker_tally_{0}_{1}_{2}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            DataTable dtNotional = new bllBrokTally(Session2).getBrokTallydt(objBrokTallyCriteria.TransactionDate, objBrokTallyCriteria.BillFilter, objBrokTallyCriteria.LedgerFilter, objBrokTallyCriteria.BranchFilter, objBrokTallyCriteria.tnAngleselection, objBrokTallyCriteria.tcCashfilter, objBrokTallyCriteria.tcFofilter, objBrokTallyCriteria.tnIncludecustodian);
            dtNotional.TableName = "Notional";

            String filePath = string.Format("{0}Reports/", AppDomain.CurrentDomain.BaseDirectory);
            dtNotional.WriteXml(filePath + "WebDownload/" + lcReportName + "Output.txt", XmlWriteMode.WriteSchema);

            return lcReportName;
        }

        /// <summary>
        /// A no-argument read through bllUltimateStatusDelivery.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getGeneralUltimateStatusDetails()
        {
            BLL.bllUltimateStatusDelivery objbllUltimateStatusDelivery = new bllUltimateStatusDelivery(Session2);
            return objbllUltimateStatusDelivery.getGeneralUltimateStatusDetails();
        }

        /// <summary>
        /// IsDashBoad is forwarded last as received, so the BLL can tell dashboard calls apart.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getNetFinalDelivery(int tnAngleselection, string tcFirmFilter, DateTime tdStartdate,
                                                int tnProductgroup, string tcClientfilter, string tcScripfilter, int tnLoginfirm, string _ProductFilter, int tnOnlymismatch, bool IsDashBoad)
        {
            bllUltimateStatusDelivery objbllUltimateStatusDelivery = new bllUltimateStatusDelivery(Session2);
            return objbllUltimateStatusDelivery.getNetFinalDelivery(tnAngleselection, tcFirmFilter, tdStartdate, tnProductgroup, tcClientfilter, tcScripfilter, tnLoginfirm, _ProductFilter, tnOnlymismatch, IsDashBoad);
        }

        /// <summary>
        /// Forwards the angle selection, order criteria, main string and POA date to
        /// getNetFinalClientList.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getNetFinalClientList(int _Angleselection, string _Ordercriteria, string _MainString, DateTime tdPoadate)
        {
            bllUltimateStatusDelivery objbllUltimateStatusDelivery = new bllUltimateStatusDelivery(Session2);
            return objbllUltimateStatusDelivery.getNetFinalClientList(_Angleselection, _Ordercriteria, _MainString, tdPoadate);
        }

        /// <summary>
        /// Hands the client code and the criteria object to getUltimateDosFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getUltimateDosFile(string ClientCode,
               Model.UltimateStatusDeliveryCriteria objUltimateStatusDeliveryCriteria
           )
        {
            bllUltimateStatusDelivery objbllUltimateStatusDelivery = new bllUltimateStatusDelivery(Session2);
            return objbllUltimateStatusDelivery.getUltimateDosFile(ClientCode
                                                   , objUltimateStatusDeliveryCriteria
                                                );
        }

        /// <summary>
        /// tlBrowseData is forwarded last; getSpanMarginDosFile takes the same flag.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getClientSpanMargin(DateTime Transactiondate, int Angleselection, string Clientfilter, string Scripfilter, string Mainstring,
                         DateTime Previousdate, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, bool tlBrowseData)
        {
            BLL.bllClientSpanMargin objbllClientSpanMargin = new bllClientSpanMargin(Session2);
            return objbllClientSpanMargin.getClientSpanMargin(Transactiondate, Angleselection, Clientfilter, Scripfilter, Mainstring,
                         Previousdate, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tlBrowseData);
        }

        /// <summary>
        /// The default of false for _CheckLedgerBalance applies only to direct C# callers; a
        /// service client supplies the value in its request.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getClientSpanClientList(int _Angleselection, string _MainString, string _ClientCode, string _ScripCode, string tcExchange, bool _CheckLedgerBalance = false)
        {
            BLL.bllClientSpanMargin objbllClientSpanMargin = new bllClientSpanMargin(Session2);
            return objbllClientSpanMargin.getClientSpanClientList(_Angleselection, _MainString, _ClientCode, _ScripCode, tcExchange, _CheckLedgerBalance);
        }

        /// <summary>
        /// Hands the client code, the criteria and the browse flag to getSpanMarginDosFile.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getSpanMarginDosFile(string ClientCode,
               Model.ClientSpanMarginCriteria objClientSpanMarginCriteria, bool tlBrowseData)
        {
            bllClientSpanMargin objbllClientSpanMargin = new bllClientSpanMargin(Session2);
            return objbllClientSpanMargin.getSpanMarginDosFile(ClientCode, objClientSpanMarginCriteria, tlBrowseData);
        }

        /// <summary>
        /// Reads settlement details for one exchange and date through bllClientSpanMargin.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSettleDtls(string tcExchange, DateTime tdTransactiondate)
        {
            bllClientSpanMargin objClientSpanMargin = new bllClientSpanMargin(Session2);
            return objClientSpanMargin.getSettleDtls(tcExchange, tdTransactiondate);
        }

        /// <summary>
        /// Calls bllMarRiskMonitor.GetDates, not the bllRelRiskFact method that the operation named
        /// GetDates uses.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDateCriteria(DateTime tdTransactiondate)
        {
            bllMarRiskMonitor objbllMarRiskMonitor = new bllMarRiskMonitor(Session2);
            return objbllMarRiskMonitor.GetDates(tdTransactiondate);
        }

        /// <summary>
        /// Returns exchange and book details for the date range, with RoleButton as an out array.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getExchBookDetails(DateTime tdStartDate, DateTime tdEndDate, out string[] RoleButton)
        {
            bllSubBrokPosting objbllSubBrokPosting = new bllSubBrokPosting(Session2);
            return objbllSubBrokPosting.getExchBookDetails(tdStartDate, tdEndDate, out RoleButton);
        }

        /// <summary>
        /// mResult is passed by ref, so the BLL can read the client's value and change it.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile getSubBrokerage(string FileName, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker, int Position, ref string mResult)
        {
            bllSubBrokPosting objbllSubBrokPosting = new bllSubBrokPosting(Session2);
            return objbllSubBrokPosting.getSubBrokerage(FileName, tnEntirebranch, tcBranchcode, tnRegisteredsubroker, Position, ref mResult);
        }

        /// <summary>
        /// Forwards the TDS and GST settings (percentage, accounts and the four GST account codes)
        /// in order. tnUseStoreddata comes last.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile UpdateSubBrokPosting(string tcSubBrokFile, string tcBrokPostingFile, int tnEntirebranch, string tcBranchcode,
            int tnRegisteredsubroker, int Position, int tnUseselectedSeries, double tnTdspercentage, string tcTdsperaccount,
            DateTime tdStartdate, DateTime tdEnddate, int tnApplygst, string tcCgstAccountcode, string tcSgstAccountcode,
            string tcIgstAccountcode,string tcUgstAccountcode, int tnUseStoreddata)
        {
            bllSubBrokPosting objbllSubBrokPosting = new bllSubBrokPosting(Session2);
            return objbllSubBrokPosting.UpdateSubBrokPosting(tcSubBrokFile, tcBrokPostingFile, tnEntirebranch, tcBranchcode,
            tnRegisteredsubroker, Position, tnUseselectedSeries, tnTdspercentage, tcTdsperaccount,
            tdStartdate, tdEnddate, tnApplygst, tcCgstAccountcode, tcSgstAccountcode,
            tcIgstAccountcode, tcUgstAccountcode,tnUseStoreddata);
        }

        /// <summary>
        /// Validates the substring through bllSubBrokPosting.getClientValidate.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getClientValidate(string tcSubstring)
        {
            bllSubBrokPosting objClientSpanMargin = new bllSubBrokPosting(Session2);
            return objClientSpanMargin.getClientValidate(tcSubstring);
        }

        /// <summary>
        /// bllRunningBalance serves this and the next two operations.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getClientListDetails(string tcMainString, string tcOrderCriteria, int tnAngleselection, int tnMarkettype)
        {
            BLL.bllRunningBalance objbllRunningBalance = new bllRunningBalance(Session2);
            return objbllRunningBalance.getClientListDetails(tcMainString, tcOrderCriteria, tnAngleselection, tnMarkettype);
        }

        /// <summary>
        /// Passes the criteria object and a separate client filter string to
        /// getInterestCalculation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getInterestCalculation(Model.RunningBalanceCriteria objRunningBalanceCriteria, string tcClientFilter)
        {
            BLL.bllRunningBalance objbllRunningBalance = new bllRunningBalance(Session2);
            return objbllRunningBalance.getInterestCalculation(objRunningBalanceCriteria, tcClientFilter);
        }


        /// <summary>
        /// The same two inputs as getInterestCalculation, sent to getRunningBalanceDosFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getRunningBalanceDosFile(Model.RunningBalanceCriteria objRunningBalanceCriteria, string tcClientFilter)
        {
            BLL.bllRunningBalance objbllRunningBalance = new bllRunningBalance(Session2);
            return objbllRunningBalance.getRunningBalanceDosFile(objRunningBalanceCriteria, tcClientFilter);
        }

        /// <summary>
        /// tcopt comes last after the market date in both lists.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getBenholdingsum(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdMarketdate, string tcopt)
        {
            bllBeneficiaryHolding objbllBenHolding = new bllBeneficiaryHolding(Session2);
            return objbllBenHolding.getBenHolding(tnEntireexchange, tcExchange, tdTransactiondate, tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate,tcopt);
        }

        /// <summary>
        /// p_OutputType is an input here, placed before tcBendpcode.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getBenholdingdosfile(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, string tcFileName, int tnCopies, string p_OutputType,
            string tcBendpcode, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            bllBeneficiaryHolding objbllBenHolding = new bllBeneficiaryHolding(Session2);
            return objbllBenHolding.getBenholdingDosfile(tnEntireexchange, tcExchange, tdTransactiondate, tcBeneficiaryfilter, tcFileName, tnCopies, p_OutputType,
                                                        tcBendpcode, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter,tdMarketdate);
        }

        /// <summary>
        /// Calls the one-argument GetMasterDetails; getCommonMasterDetails below calls the
        /// two-argument form with an option name.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getMasterDet(string tcSelection)
        {
            bllBeneficiaryHolding objbllBenHolding = new bllBeneficiaryHolding(Session2);
            return objbllBenHolding.GetMasterDetails(tcSelection);
        }

        /// <summary>
        /// Calls the GetMasterDetails form that also takes vOptionName.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getCommonMasterDetails(string tcSelection, string vOptionName)
        {
            bllBeneficiaryHolding objbllBeneficiaryHolding = new bllBeneficiaryHolding(Session2);
            return objbllBeneficiaryHolding.GetMasterDetails(tcSelection, vOptionName);
        }

        /// <summary>
        /// Forwards IsClientOrCompany and tcOptionName after the order criteria.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetStockAgeingRangeUDS(int tnAngleselection, string tcMainstring, string tcSubstring, string tcOrdercriteria, bool IsClientOrCompany, string tcOptionName)
        {
            bllBeneficiaryHolding objbllBeneficiaryHolding = new bllBeneficiaryHolding(Session2);
            return objbllBeneficiaryHolding.GetStockAgeingRangeUDS(tnAngleselection, tcMainstring, tcSubstring, tcOrdercriteria, IsClientOrCompany, tcOptionName);
        }

        /// <summary>
        /// A no-argument exchange list through bllBeneficiaryHolding.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExch()
        {
            bllBeneficiaryHolding objbllBenHolding = new bllBeneficiaryHolding(Session2);
            return objbllBenHolding.GetExchange();
        }

        /// <summary>
        /// Passes tcOption unchanged to getBenid.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile GetBenid(string tcOption)
        {
            bllBeneficiaryHolding objbllBenHolding = new bllBeneficiaryHolding(Session2);
            return objbllBenHolding.getBenid(tcOption);
        }

        /// <summary>
        /// Goes through bllBeneficiarydetails, not bllBeneficiaryHolding, with a branch filter and
        /// POA date.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getScrip(string tcoption, string tcBranchfilter, DateTime tdPoadate)
        {
            bllBeneficiarydetails objbllBendetails = new bllBeneficiarydetails(Session2);
            return objbllBendetails.GetScriplist(tcoption, tcBranchfilter, tdPoadate);
        }

        /// <summary>
        /// Forwards every filter in order to GetBeneficiarydet. tnIncludenotionalentries comes
        /// last.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public Model.clsZipFile getBeneficiarydetails(int tnEntireexchange, string tcExchange, DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, int tnInclDirectpayout,
            string tcUploadTrantype, string tcScripfilter, string tcClientfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, string tcOptionType, DateTime tdMarketdate, int tnIncludenotionalentries)
        {
            bllBeneficiarydetails objbllBendetails = new bllBeneficiarydetails(Session2);
            return objbllBendetails.GetBeneficiarydet(tnEntireexchange, tcExchange, tdStartdate, tdEnddate, tcBeneficiaryfilter, tnInclDirectpayout, tcUploadTrantype, tcScripfilter, tcClientfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tcOptionType, tdMarketdate, tnIncludenotionalentries);
        }

        /// <summary>
        /// The same filters as getBeneficiarydetails plus file settings. p_OutputType is an input
        /// placed before tcBendpcode.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getBeneficiaryDetDosprint(int tnEntireexchange, string tcExchange, DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, string tcFileName, int tnCopies, string p_OutputType,
            string tcBendpcode, int tnInclDirectpayout, string tcUploadTrantype, string tcScripfilter, string tcClientfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, string tcOptionType, DateTime tdMarketdate, int tnIncludenotionalentries)
        {
            bllBeneficiarydetails objbllBendetails = new bllBeneficiarydetails(Session2);
            return objbllBendetails.getBenDetailsDosfile(tnEntireexchange, tcExchange, tdStartdate, tdEnddate, tcBeneficiaryfilter, tcFileName, tnCopies, p_OutputType,
                                                         tcBendpcode, tnInclDirectpayout, tcUploadTrantype, tcScripfilter, tcClientfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tcOptionType, tdMarketdate, tnIncludenotionalentries);
        }

        /// <summary>
        /// Hands the criteria object to bllDelSharesDemat.getDelSharesDemat.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDelSharesDemat(Model.DelSharesDematCriteria objDelSharesDematCriteria)
        {
            BLL.bllDelSharesDemat objbllDenSharesDemat = new bllDelSharesDemat(Session2);
            return objbllDenSharesDemat.getDelSharesDemat(objDelSharesDematCriteria);
        }

        /// <summary>
        /// The same inputs as getGlobalDelSharesClList, but routed through bllDelSharesDemat
        /// instead of bllGlobalDeliveryShares.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDelSharesClList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, DateTime tdPoadate)
        {
            BLL.bllDelSharesDemat objbllClientList = new bllDelSharesDemat(Session2);
            return objbllClientList.getClientList(_Angleselection, _Ordercriteria, _Cashstring, _Fostring, tdPoadate);
        }

        /// <summary>
        /// Hands the client codes and criteria to getDelSharesDematDosFile.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDelSharesDematDosFile(string Clientcodes,
               Model.DelSharesDematCriteria objDelSharesDematCriteria
           )
        {
            bllDelSharesDemat objBllDelSharesDemat = new bllDelSharesDemat(Session2);
            return objBllDelSharesDemat.getDelSharesDematDosFile(Clientcodes, objDelSharesDematCriteria);
        }

        /// <summary>
        /// bllGlobalDeliveryShares serves this and the next three operations. Each disposes the BLL
        /// only after a normal return.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getGlobalDelSharesDemat(int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcScripfilter, int tnDematAngleSelection, string tcFirmFilter, string tcProductFilter, DateTime tdMarketdate)
        {
            bllGlobalDeliveryShares objBllDelSharesDemat = new bllGlobalDeliveryShares(Session2);
            clsZipFile result = objBllDelSharesDemat.getDelSharesDemat(tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnOnlymismatch, tcShortagecriteria, tcExchangecode, tcBooktypecode, tnStartsettlement, tcNodelfilter, tcPhysicalfilter, tcDematfilter, tcSettlementfilter, tcClientfilter, tcScripfilter, tnDematAngleSelection, tcFirmFilter, tcProductFilter, tdMarketdate);
            objBllDelSharesDemat.Dispose();
            objBllDelSharesDemat = null;
            return result;
        }

        /// <summary>
        /// Disposed after the list is taken.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getGlobalDelSharesClList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, DateTime tdPoadate)
        {
            bllGlobalDeliveryShares objbllClientList = new bllGlobalDeliveryShares(Session2);
            clsZipFile result = objbllClientList.getClientList(_Angleselection, _Ordercriteria, _Cashstring, _Fostring, tdPoadate);
            objbllClientList.Dispose();
            objbllClientList = null;
            return result;
        }

        /// <summary>
        /// result starts as an empty string and is passed as the last BLL argument after the
        /// criteria object.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getGlobalDelSharesDosFile(string ClientCode,
                int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnOnlymismatch, string tcShortagecriteria, string tcExchangecode, string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter, string tcDematfilter, string tcSettlementfilter, string tcClientfilter, string tcScripfilter, int tnDematAngleSelection, string tcFirmFilter,
                UltimateStatusDeliveryCriteria objUltimateStatusDeliveryCriteria
            )
        {
            String result = string.Empty;
            bllGlobalDeliveryShares objBllDelSharesDemat = new bllGlobalDeliveryShares(Session2);
            clsZipFile resultfile = objBllDelSharesDemat.getGlobalSharesDosFile(ClientCode, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnOnlymismatch, tcShortagecriteria, tcExchangecode, tcBooktypecode, tnStartsettlement, tcNodelfilter, tcPhysicalfilter, tcDematfilter, tcSettlementfilter, tcClientfilter, tcScripfilter, tnDematAngleSelection, tcFirmFilter,
                                                objUltimateStatusDeliveryCriteria, result);
            objBllDelSharesDemat.Dispose();
            objBllDelSharesDemat = null;
            return resultfile;
        }

        /// <summary>
        /// Reads the settlement date for one exchange, book type and settlement number.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getSettleDate(string tcExchange, string tcBooktype, int tnSettlement)
        {
            bllGlobalDeliveryShares objBllDelSharesDemat = new bllGlobalDeliveryShares(Session2);
            clsZipFile result = objBllDelSharesDemat.getSettleDate(tcExchange, tcBooktype, tnSettlement);
            objBllDelSharesDemat.Dispose();
            objBllDelSharesDemat = null;
            return result;
        }

        /// <summary>
        /// A no-argument read through BLLClientDematConf; the instance is not disposed.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDematClient()
        {
            BLLClientDematConf objBllDemataccount = new BLLClientDematConf(Session2);
            clsZipFile demataccountDetails = objBllDemataccount.getDematClient();

            return demataccountDetails;
        }


        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDematHldgsDatfiles(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria,
              string tcMainstring, string tcSubstring, string tcBackend, string ReportLocation, string tcDigitalprovider, DateTime tdStartdate, DateTime tdEnddate, String DigitalFileName = "")
        {
            BLLClientDematConf objbllAccountHolding = new BLLClientDematConf(Session2);
            return objbllAccountHolding.getDematHldgsDatfiles(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria,
               tcMainstring, tcSubstring, tcBackend, ReportLocation, tcDigitalprovider, tdStartdate, tdEnddate, "");

        }

        /// <summary>
        /// Passes the main and sub strings to getDematClientList.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDematClientList(string tcMainstring, string tcSubstring)
        {
            BLLClientDematConf objbllAccountHolding = new BLLClientDematConf(Session2);
            return objbllAccountHolding.getDematClientList(tcMainstring, tcSubstring);
        }

        /// <summary>
        /// Forwards the client filter, exchange and client-name range to demattransaction.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile demattransaction(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary,
            string tcClientfilter, int tnEntireexchange, string tcExchangecode, string tcStartclientnamefilter, string tcEndclientnamefilter)
        {
            BLLClientDematConf objbllAccountHolding = new BLLClientDematConf(Session2);
            return objbllAccountHolding.demattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary,
      tcClientfilter, tnEntireexchange, tcExchangecode, tcStartclientnamefilter, tcEndclientnamefilter);
        }

        /// <summary>
        /// Forwards the alphabetic, name-range and UDS selection inputs in order; p_OutputType
        /// comes back through out.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDosdemattransaction(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary,
           int tnEntireexchange, string tcExchangecode, int tnConfirmationStment, int tnFileType, int tncopies, string tcfilename, String ctxtAlphaSelFrom,String ctxtAlphaSelTo,String ctxtCompNamFrom,String ctxtCompNamTo,String UDSstr,int redAlpha,int redRange, int redUds, int chkEntAcc, int chkAlphaSel, out string p_OutputType)
        {
            BLLClientDematConf objbllAccountHolding = new BLLClientDematConf(Session2);
            return objbllAccountHolding.getDosdemattransaction(tcDatacriteria, tdStartdate, tdEnddate, tnIncludebeneficiary,
            tnEntireexchange, tcExchangecode, tnConfirmationStment, tnFileType, tncopies, tcfilename, ctxtAlphaSelFrom, ctxtAlphaSelTo, ctxtCompNamFrom, ctxtCompNamTo, UDSstr, redAlpha, redRange, redUds, chkEntAcc, chkAlphaSel, out p_OutputType);
        }

        /// <summary>
        /// bllArbitrageSummary serves this and the next two operations, and each disposes it after
        /// a normal return.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getArbitrageSummary(DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, DateTime tdProfitStartdate, DateTime tdProfitEnddate,
                                                DateTime tdProfitmarketdate, int tnAngleselection)
        {
            bllArbitrageSummary objArbitrageSummary = new bllArbitrageSummary(Session2);
            clsZipFile lzip = objArbitrageSummary.getArbitrageSummary(tdStartdate, tdEnddate, tdMarketdate, tdProfitStartdate, tdProfitEnddate,
                                               tdProfitmarketdate, tnAngleselection);
            objArbitrageSummary.Dispose();
            objArbitrageSummary = null;
            return lzip;
        }

        /// <summary>
        /// Calls GetDates on bllArbitrageSummary with only the transaction date.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getLastTradeDate(DateTime tdTransactiondate)
        {
            bllArbitrageSummary objArbitrageSummary = new bllArbitrageSummary(Session2);
            clsZipFile lzip = objArbitrageSummary.GetDates(tdTransactiondate);

            objArbitrageSummary.Dispose();
            objArbitrageSummary = null;

            return lzip;
        }

        /// <summary>
        /// The same dates as getArbitrageSummary plus file settings and an option type;
        /// p_OutputType comes back through out.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDosArbitrageSmry(DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, DateTime tdProfitStartdate, DateTime tdProfitEnddate,
                                                DateTime tdProfitmarketdate, int tnAngleselection, int tnFileType, int tncopies, string tcfilename,string OptionType, out string p_OutputType)
        {
            bllArbitrageSummary objArbitrageSummary = new bllArbitrageSummary(Session2);
            clsZipFile lzip = objArbitrageSummary.getDosArbitrageSmry(tdStartdate, tdEnddate, tdMarketdate, tdProfitStartdate, tdProfitEnddate,
                                               tdProfitmarketdate, tnAngleselection, tnFileType, tncopies, tcfilename,OptionType, out p_OutputType);

            objArbitrageSummary.Dispose();
            objArbitrageSummary = null;

            return lzip;
        }

        /// <summary>
        /// Passes the option string to getDetailsForExcise.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDetailsForExcise(string lcOption)
        {
            BLLExciseTaxPayable BLLObj = new BLLExciseTaxPayable(Session2);
            return BLLObj.getDetailsForExcise(lcOption);
        }

        /// <summary>
        /// Hands the turnover criteria object to getClientTurnplusbrok.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientTurnplusbrok(ModTurnoverSC _Turnover)
        {
            bllTurnoverdetails objbllTurnover = new bllTurnoverdetails(Session2);
            return objbllTurnover.getClientTurnplusbrok(_Turnover);

        }

        /// <summary>
        /// Forwards the client code and name ranges, the client filter and lcFilter in order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getTurnovrClient(int tnAngleselection, string tcOrdercriteria, string tcStartclientcode, string tcEndclientcode,
                string tcStartclientname, string tcEndclientname, string tcClientfilter, string lcFilter)
        {
            bllTurnoverdetails objbllTurnover = new bllTurnoverdetails(Session2);
            return objbllTurnover.getTurnovrClient(tnAngleselection, tcOrdercriteria, tcStartclientcode, tcEndclientcode,
                tcStartclientname, tcEndclientname, tcClientfilter, lcFilter);
        }

        /// <summary>
        /// Returns a list of clsZipFile rather than a single one; p_OutputType comes back through
        /// out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public List<clsZipFile> getDosClientTurnplusbrok(ModTurnoverSC _Turnover, string tcfilename, int tncopies, int tnFileType, string OptionTyp, out string p_OutputType)
        {
            bllTurnoverdetails objbllTurnover = new bllTurnoverdetails(Session2);
            return objbllTurnover.getDosClientTurnplusbrok(_Turnover, tcfilename, tncopies,tnFileType,OptionTyp, out p_OutputType);
        }

        /// <summary>
        /// Reads actual settlement data for a transaction date and a market date.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getActualsettlementofclfund(DateTime dTransactionDate, DateTime dMarketDate)
        {
            BLLActualsettlementReport BLLObj = new BLLActualsettlementReport(Session2);
            return BLLObj.getActualsettlementofclfund(dTransactionDate, dMarketDate);
        }

        /// <summary>
        /// Returns the BLL's string result for saving the parameter object.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public string SaveUpdateActualsettlementofclFund(ActualSettlementReportParam mdataParam)
        {
            BLLActualsettlementReport BLLObj = new BLLActualsettlementReport(Session2);
            return BLLObj.SaveUpdateActualsettlementofclFund(mdataParam);
        }

        /// <summary>
        /// Reads dates for one transaction date through BLLActualsettlementReport.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDateforFundAndSecurity(DateTime dTransactionDate)
        {
            BLLActualsettlementReport BLLObj = new BLLActualsettlementReport(Session2);
            return BLLObj.getDateforFundAndSecurity(dTransactionDate);
        }

        /// <summary>
        /// Reuses the turnover criteria type ModTurnoverSC for actual profit and loss, with OptType
        /// after it.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getActualprofitloss(ModTurnoverSC _ActualprofitlossParam, string OptType)
        {
            bllCashSegmentCumulative objbllCashSegment = new bllCashSegmentCumulative(Session2);
            clsZipFile CashSegmentDetails = objbllCashSegment.getActualprofitloss(_ActualprofitlossParam,OptType);

            objbllCashSegment.Dispose();

            objbllCashSegment = null;

            return CashSegmentDetails;

        }

        /// <summary>
        /// Takes the same criteria as getActualprofitloss plus file settings; p_OutputType comes
        /// back through out.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDosActualprofitloss(ModTurnoverSC _ActualprofitlossParam, string tcfilename, int tncopies, int tnFileType, string OptType, out string p_OutputType)
        {
            bllCashSegmentCumulative objbllCashSegment = new bllCashSegmentCumulative(Session2);
            clsZipFile CashSegmentDetails = objbllCashSegment.getDosActualprofitloss(_ActualprofitlossParam, tcfilename,tncopies,tnFileType,OptType, out p_OutputType);

            objbllCashSegment.Dispose();

            objbllCashSegment = null;

            return CashSegmentDetails;
        }

        /// <summary>
        /// tdHoldingdate sits where getBenholdingsum has tdTransactiondate.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getStockAgeing(int tnEntireexchange, string tcExchange, DateTime tdHoldingdate, string tcBeneficiaryfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            bllBeneficiaryHolding objbllBenHolding = new bllBeneficiaryHolding(Session2);
            return objbllBenHolding.getStockAgeing(tnEntireexchange, tcExchange, tdHoldingdate, tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate);
        }

        /// <summary>
        /// RunDate and RunTime are booleans forwarded after tcBendpcodefilter.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getStockAgeingDosfile(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, string tcFileName, int tnCopies, string p_OutputType,
            string tcBendpcodefilter, bool RunDate, bool RunTime, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            bllBeneficiaryHolding objbllBenHolding = new bllBeneficiaryHolding(Session2);
            return objbllBenHolding.getStockAgeingDosfile(tnEntireexchange, tcExchange, tdTransactiondate, tcBeneficiaryfilter, tcFileName, tnCopies, p_OutputType,
                                                        tcBendpcodefilter,RunDate,RunTime, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate);
        }

        /// <summary>
        /// Reads the stock valuation up to tdHoldingupto through bllStockRecoBenToDel.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getStockValuation(int tnAngleselection, DateTime tdHoldingupto)
        {
            bllStockRecoBenToDel objbllStockRecoBenToDel = new bllStockRecoBenToDel(Session2);
            return objbllStockRecoBenToDel.getStockValuation(tnAngleselection, tdHoldingupto);

        }

        /// <summary>
        /// tcReportOutput comes after OptionType, and p_OutputType comes back through out.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDosStockValuation(int tnAngleselection, DateTime tdHoldingupto, int tnFileType, int tncopies, string tcfilename, string OptionType,string tcReportOutput, out string p_OutputType)
        {
            bllStockRecoBenToDel objbllStockRecoBenToDel = new bllStockRecoBenToDel(Session2);
            return objbllStockRecoBenToDel.getDosStockValuation(tnAngleselection, tdHoldingupto, tnFileType, tncopies, tcfilename, OptionType,tcReportOutput, out p_OutputType);

        }

        /// <summary>
        /// Makes exactly the same BLL call as getCashSegmentDosReport with the same inputs, and
        /// disposes the object afterwards.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getBillSummaryDosReport(string ClientCode, Model.CashSegmentClientEntitySC objCashSegmentFilterCriteria, Model.CashSegListParam _listParam, System.Collections.Generic.List<Model.getClientlisttable> _ClientList,string vClientListFileName)
        {
            bllCashSegmentCumulative objbllCashSegment = new bllCashSegmentCumulative(Session2);
            clsZipFile cashDetails = objbllCashSegment.getCashSegmentDosFile(ClientCode, objCashSegmentFilterCriteria, _listParam, _ClientList, vClientListFileName);
            objbllCashSegment.Dispose();

            objbllCashSegment = null;

            return cashDetails;
        }

        /// <summary>
        /// Forwards the vallan range, main string, dates and option type to
        /// getBillsummaryInformation.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getBillsummaryInformation(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan,
            String MainString, DateTime tdStartDate, DateTime tdEndDate, String OptionType)
        {
            bllCashSegmentCumulative objbllBillSummaryInformation = new bllCashSegmentCumulative(Session2);
            clsZipFile billsummaryDetails = objbllBillSummaryInformation.getBillsummaryInformation(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan, tnEndvallan, MainString, tdStartDate, tdEndDate, OptionType);
            objbllBillSummaryInformation.Dispose();

            objbllBillSummaryInformation = null;

            return billsummaryDetails;

        }

        /// <summary>
        /// The BLL method is getDematClientList on bllNotionalProfitLossDer.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDematClientLst(int _Angleselection, string _Ordercriteria, string _Mainstring, string _Substring)
        {
            bllNotionalProfitLossDer objbllNotionalProfitLoss = new bllNotionalProfitLossDer(Session2);
            return objbllNotionalProfitLoss.getDematClientList(_Angleselection, _Ordercriteria, _Mainstring, _Substring);
        }

        /// <summary>
        /// Passes the angle selection and substring to getCompanyList.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getCompanyList(int _Angleselection, string _Substring)
        {
            bllNotionalProfitLossDer objbllNotionalProfitLoss = new bllNotionalProfitLossDer(Session2);
            return objbllNotionalProfitLoss.getCompanyList(_Angleselection, _Substring);
        }

        /// <summary>
        /// tcClientorScrip is passed second, after the main string.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getScripMaster(string tcMainString, string tcClientorScrip)
        {
            bllNotionalProfitLossDer objbllScripMaster = new bllNotionalProfitLossDer(Session2);
            return objbllScripMaster.getScripMaster(tcMainString, tcClientorScrip);
        }

        /// <summary>
        /// Forwards the dates, client ranges, LTP flag, product breakup and VaR date in order.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getDematpluspledgeholding(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcStartclientnamefilter, string tcEndclientnamefilter, string tcStartclientcode, string tcEndclientcode,int tnPickupLtp, DateTime tdMarketdate,int tnProductbreakup, DateTime tdVardate)
        {

            bllNotionalProfitLossDer objbllNotional = new bllNotionalProfitLossDer(Session2);
            return objbllNotional.getDematpluspledgeholding(tnAngleselection, tdStartdate, tdEnddate, tcClientfilter, tcStartclientnamefilter, tcEndclientnamefilter, tcStartclientcode, tcEndclientcode, tnPickupLtp, tdMarketdate, tnProductbreakup, tdVardate);
           
                
        }

        /// <summary>
        /// Hands the client codes and criteria to getShareIODematDosFile.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getShareIODematDosFile(string Clientcodes,
    Model.NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria
    )
        {
            bllNotionalProfitLossDer objbllNotional = new bllNotionalProfitLossDer(Session2);
            return objbllNotional.getShareIODematDosFile(Clientcodes
                                                   , objNotionalPrfLossFilterCriteria
                                                );
        }

        /// <summary>
        /// Hands the parameter object to bllPoolDetails.getPoolDetails.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getPoolDetails(PoolDetailsparam param)
        {
            BLL.bllPoolDetails objbllDematPool = new bllPoolDetails(Session2);
            return objbllDematPool.getPoolDetails(param);

        }

        /// <summary>
        /// Sends the same parameter object to getPoolDetailsDosfile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DOSPoolDetails(PoolDetailsparam param)
        {
            BLL.bllPoolDetails objbllDematPool = new bllPoolDetails(Session2);
            return objbllDematPool.getPoolDetailsDosfile(param);
        }

        /// <summary>
        /// The BLL method is getCBankSummary. PreFinancialYear comes last.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getCashBankRefresh(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange,
    string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode
     , int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,string PreFinancialYear)
        {
            BLL.bllCashBankRegi objbllCash = new bllCashBankRegi(Session2);
            return objbllCash.getCBankSummary(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode,
            tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter,PreFinancialYear);
        }

        /// <summary>
        /// Forwards the cash-bank, exchange, branch, zone and region inputs together with the print
        /// settings, in order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCBankSummaryDos(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange,
    string tcExchangecode, string tcBranchcode, int tnProductcode, string p_OutputType, string p_XmlFileName,
    string lcDosFileName, int tnCopies, string tcCashbankName, int tncopgReportoutput, int tnEntireexchange, int tnEntirebranch,
      string CompanyName, int tnEntFirm, string Firmname, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
       string tcproductDisp, string tcPrOption)
        {
            bllCashBankRegi objbllCash = new bllCashBankRegi(Session2);
            return objbllCash.getCBankSummaryDos(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange,
    tcExchangecode, tcBranchcode, tnProductcode, p_OutputType, p_XmlFileName,
    lcDosFileName, tnCopies, tcCashbankName, tncopgReportoutput, tnEntireexchange, tnEntirebranch,
      CompanyName, tnEntFirm, Firmname, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter,
       tcproductDisp, tcPrOption);
        }

        /// <summary>
        /// tcOption is the fifth contract parameter but goes to getCashBankSummary right after
        /// tnProductcode; p_OutputType comes back through out.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getCashBankSummarySC(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnParticularexchange, string tcOption,
    string tcExchangecode, int tnEntirebranch, string tcBranchcode, int tnProductcode
     , int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
      int tnEntireexchange, string CompanyName, string tcCashbankName, int tnEntFirm, string Firmname,
       string p_XmlFileName, int tnCopies, string tcproductDisp, int tncopgReportoutput,string PreFinancialYear, out string p_OutputType)
        {
            bllCashBankRegi objbllCash = new bllCashBankRegi(Session2);
            return objbllCash.getCashBankSummary(tcCashbankcode, tdStartdate, tdEnddate, tnParticularexchange, tcExchangecode, tnEntirebranch, tcBranchcode, tnProductcode,
           tcOption, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter,PreFinancialYear, out p_OutputType);
        }

        /// <summary>
        /// tcFiletoimport comes back through out, in the middle of both lists after
        /// tcExchangeOperation.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getNotionalTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcRcbdlfile, DateTime tdTransactiondate,
                                             String tcBooktype, String tcDepository, String tcExchangeOperation, out string tcFiletoimport, int tnDirectpayoutallocation,
                                             string tcNsdlbooktype, string tcCdslbooktype, DateTime tdExecutiondate, string tcFiletype,int tnCommonFileformat)
        {
            bllNormalInterDepository objbllNormalInterDepository = new bllNormalInterDepository(Session2);
            return objbllNormalInterDepository.getNotionalTransfer(tcExchangecode, tcBooktypecode, tnSettlement, tcRcbdlfile, tdTransactiondate,
                                                                    tcBooktype, tcDepository, tcExchangeOperation, out tcFiletoimport, tnDirectpayoutallocation,
                                                                    tcNsdlbooktype, tcCdslbooktype, tdExecutiondate, tcFiletype,tnCommonFileformat);
        }

        /// <summary>
        /// Forwards the depository, address, DP id, output file and copy settings in order.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getNotionalTransferDosFile(string tcDepository, string tcAddress, string tcDpId, string tcFileName, string tcExchange,
            string tcBookType, int tnSettlement, string tcCMBPID, DateTime tdExecutionDate, string tcOutputFileName, int tnNoOfCopies, int tnExtraBlankLine,
            string tcAction)
        {
            bllNormalInterDepository objbllNormalInterDepository = new bllNormalInterDepository(Session2);
            return objbllNormalInterDepository.getNotionalTransferDosFile(tcDepository, tcAddress, tcDpId, tcFileName, tcExchange, tcBookType, tnSettlement, tcCMBPID,
                tdExecutionDate, tcOutputFileName, tnNoOfCopies, tnExtraBlankLine, tcAction);
        }

        /// <summary>
        /// Returns a string, with vFileDetail as an out clsZipFile; tnCommonFileformat comes last.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public string ExportNotionalTransfer(string tcXmlfile, DateTime tdExecutiondate, int tnDirectexport, int
          tnTransnet, int tnSettlementPocket, string tcDepository, string tcOperation, string tcExchangecode, int tnSettlement,
            string tcGroupCode, string tcDpCode, string tcFiletoimport, out clsZipFile vFileDetail,int tnCommonFileformat)
        {
            bllNormalInterDepository objbllNormalInterDepository = new bllNormalInterDepository(Session2);
            return objbllNormalInterDepository.ExportNotionalTransfer(tcXmlfile, tdExecutiondate, tnDirectexport,
               tnTransnet, tnSettlementPocket, tcDepository, tcOperation, tcExchangecode, tnSettlement,
                 tcGroupCode, tcDpCode, tcFiletoimport, out vFileDetail,tnCommonFileformat);
        }
        
        /// <summary>
        /// Goes through bllBeneficiaryHolding. tnFreezerecords comes last.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getPOAtoNBFCExport(string tcCertificatesubject, string tcDpcode, int tnDirectexport,
            string tcFilepath, string tcBentopoolXmlfile, DateTime tdExecutiondate, int tnEdpmversion, int tnSpeedeexport, int tnPrefixformat, 
            string tcTransferreasoncode,string tcTransferreason,int tnPhysicaltransfer,
            string tcDepository, string tcTransfercriteria, string tcInstructiontype, int tnFreezerecords)
        {
            bllBeneficiaryHolding objbllPOAtoNBFC = new bllBeneficiaryHolding(Session2);
            return objbllPOAtoNBFC.getPOAtoNBFCExport(tcCertificatesubject, tcDpcode, tnDirectexport,
             tcFilepath, tcBentopoolXmlfile, tdExecutiondate, tnEdpmversion, tnSpeedeexport, tnPrefixformat,
             tcTransferreasoncode, tcTransferreason, tnPhysicaltransfer, tcDepository, tcTransfercriteria, tcInstructiontype, tnFreezerecords);
        }

        /// <summary>
        /// Returns a list of clsZipFile built by bllBenificiaryToPool.ExportDeliveryPosition.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public List<clsZipFile> ExportDeliveryPosition(string tcXmlfile, string tcDpCode, int tnSpeedeformat,
           int tnDirectexport, DateTime tdExecutiondate, int tnNsdledpm, string tcDepository, int tnTransnet, string tcFiletoimport, DateTime tdTransDate)
        {
            bllBenificiaryToPool objbllBenificiaryToPool = new bllBenificiaryToPool(Session2);
            return objbllBenificiaryToPool.ExportDeliveryPosition(tcXmlfile, tcDpCode, tnSpeedeformat,
               tnDirectexport, tdExecutiondate, tnNsdledpm, tcDepository, tnTransnet, tdTransDate);
        }

        /// <summary>
        /// The BLL method is getDepositoryForDelPos.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile GetDpName()
        {
            bllBenificiaryToPool objbllBenificiaryToPool = new bllBenificiaryToPool(Session2);
            return objbllBenificiaryToPool.getDepositoryForDelPos();
        }

        /// <summary>
        /// Returns the BLL's string and RoleButton as an out array for the three role names.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string RoleCheckforDelPos(string AddRole, string EditRole, string DeleteRole, out string[] RoleButton)
        {
            string result = new bllLDClassLibrary(Session2).CommonRolesDetails(AddRole, EditRole, DeleteRole, out RoleButton);
            return result;
        }

        /// <summary>
        /// Goes through bllBusinessIntel with the pledge filter and branch, region and zone
        /// filters.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile GetPledgeDetails(DateTime tdHoldingupto, DateTime tdMarketdate,
            string tcPledgefilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter)
        {
            bllBusinessIntel objbllBusiness = new bllBusinessIntel(Session2);
            return objbllBusiness.GetPledgeDetails(tdHoldingupto, tdMarketdate,
            tcPledgefilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter);
        }

        /// <summary>
        /// The same filters as GetPledgeDetails plus file name, copies and an input p_OutputType.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile GetPledgeDetailsDosFile(DateTime tdHoldingupto, DateTime tdMarketdate,
          string tcPledgefilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter,
          string tcFileName, int tnCopies, string p_OutputType)
        {
            bllBusinessIntel objbllBenHolding = new bllBusinessIntel(Session2);
            return objbllBenHolding.getPledgeDtlsDosfile(tdHoldingupto, tdMarketdate,
            tcPledgefilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter,
            tcFileName, tnCopies, p_OutputType);
        }

        /// <summary>
        /// Returns a list of clsZipFile from bllEarlyPayIn.ExportEarlyPayin.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public List<clsZipFile> ExportEarlyPayin(string tcXmlfile, string tcDpCode, int tnSpeedeformat,
         int tnActualpayin, int tnDirectexport, DateTime tdExecutiondate, int tnNsdledpm, string tcDepository, int tnTransnet,
         string tcFiletoimport, DateTime tdPreviousexecutiondate, bool tlPrincipaltoearlypayin,string tcTransfercriteria,int tnPrefixformat,
          string tcTransferreasoncode,string tcTransferreason,int tnPhysicaltransfer,int tnEasiformat,
          int tnDailyscripmaster, DateTime tdTransactiondate, int tnSLBMrevpaying, string tcDematsettlementfilter, string tcExchange, string Operation)
        {
            bllEarlyPayIn objbllPayIn = new bllEarlyPayIn(Session2);
            return objbllPayIn.ExportEarlyPayin(tcXmlfile, tcDpCode, tnSpeedeformat,
             tnActualpayin, tnDirectexport, tdExecutiondate, tnNsdledpm, tcDepository,tnTransnet,
             tdPreviousexecutiondate,tlPrincipaltoearlypayin, tcTransfercriteria, tnPrefixformat,
             tcTransferreasoncode, tcTransferreason, tnPhysicaltransfer, tnEasiformat,
              tnDailyscripmaster, tdTransactiondate, tnSLBMrevpaying, tcDematsettlementfilter, tcExchange, Operation);
        }

        /// <summary>
        /// Returns the BLL's string for the given file name.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetNotionalfile(string filename)
        {
            bllEarlyPayIn objbllPayIn = new bllEarlyPayIn(Session2);
            return objbllPayIn.GetNotionalfile(filename);
        }


        /// <summary>
        /// Forwards the client ranges, date range, status, exchange and print settings in order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile getCollateralStatement(int tnAngleselection, string tcClientfilter, string tcStartclientname, string tcEndclientname, DateTime tdStartTransactiondate, DateTime tdEndTransactiondate, 
            string tcStatus, string tcExchangecode, string tcStartclientcode, string tcEndclientcode, string tcFileName, int tnNoOfCopies, int tnPageSkip, string tcReportselect)
        {
            bllNotionalProfitLossDer objbllNotional = new bllNotionalProfitLossDer(Session2);
            return objbllNotional.getCollateralStatement(tnAngleselection, tcClientfilter, tcStartclientname, tcEndclientname, tdStartTransactiondate, tdEndTransactiondate, tcStatus, tcExchangecode, tcStartclientcode, tcEndclientcode, tcFileName, tnNoOfCopies, tnPageSkip, tcReportselect);


        }

        /// <summary>
        /// Disposes the bllCashSegmentCumulative object after a normal return, like the other
        /// operations on that class.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDerBillBreakup(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
           DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend,
           string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype,
           bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter,
           string tcProductfilter, string tcScripfilter, int tnExcludeOptionsbf)
        {
            bllCashSegmentCumulative objbllCashSegment = new bllCashSegmentCumulative(Session2);
            clsZipFile CashSegmentDetails = objbllCashSegment.getDerBillBreakup(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement,
           tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
           tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype,
           tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmfilter,
           tcProductfilter, tcScripfilter, tnExcludeOptionsbf);

            objbllCashSegment.Dispose();

            objbllCashSegment = null;

            return CashSegmentDetails;

        }

        /// <summary>
        /// Forwards the date range, firm flag, main string, firm filter and group code.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getJournalacctbifur(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcMainstring, string tcFirmfilter,string tcGroupcode)
        {
            bllBranchwise objbllBranchwise = new bllBranchwise(Session2);
            return objbllBranchwise.getJournalacctbifur(tdStartdate, tdEnddate, tnIgnorefirmnumber, tcMainstring, tcFirmfilter, tcGroupcode);

        }

        /// <summary>
        /// Returns a string, not a clsZipFile, and disposes the BLL afterwards.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public string getAccountaddress(string tcMainstring, string tcAccountFilter)
        {
            bllCashSegmentCumulative objbllCashSegment = new bllCashSegmentCumulative(Session2);
            string CashSegmentDetails = objbllCashSegment.getAccountaddress(tcMainstring, tcAccountFilter);
            objbllCashSegment.Dispose();

            objbllCashSegment = null;

            return CashSegmentDetails;

        }

        /// <summary>
        /// ExpFileName comes back through out before the BLL object is disposed.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getGlobalposadd(string tcXmlfile,string OptionType, out string ExpFileName)
        {
            bllCashSegmentCumulative objbllCashSegment = new bllCashSegmentCumulative(Session2);
            clsZipFile globalPosition = objbllCashSegment.getGlobalposadd(tcXmlfile,OptionType, out ExpFileName);

            objbllCashSegment.Dispose();

            objbllCashSegment = null;

            return globalPosition;
        }

        /// <summary>
        /// Hands the turnover criteria object to Sebimtfclientreport.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile Sebimtfclientreport(ModTurnoverSC _Param)
        {
            bllTurnoverdetails objbllTurnover = new bllTurnoverdetails(Session2);
            return objbllTurnover.Sebimtfclientreport(_Param);

        }

        /// <summary>
        /// Hands the client-list object to getSEBIMTFClientlist.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile getSEBIMTFClientlist(ModClientlist _Client)
        {
            bllTurnoverdetails objbllTurnover = new bllTurnoverdetails(Session2);
            return objbllTurnover.getSEBIMTFClientlist(_Client);

        }

        /// <summary>
        /// Goes through bllBillSummary. The square-off and T1 book type and settlement values
        /// follow the main ones, and tnExcludedirectclients comes last.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SebimtfSaudatransfer(int tnProductcode, string tcProducttype,
               DateTime tdTransactiondate, DateTime tdPreviousdate, DateTime tdBankpreviousdate, int tnClearBalance, DateTime tdFinancedate,
            int tnIncludefo, int tnApplyelmonNormalstk, DateTime tdVardate, int tnIncludenormalstk, int tnIncludemarginac,
            DateTime tdSqoffdate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement,
            DateTime tdGlobalstartdate, DateTime tdFundedstockdate, DateTime tdSpandate, int tnIncludemarginbenstocks, DateTime tdPoadate,
            int tnIncludenoneligible, int tnFundedstockatcost, int tnMarksebimtffirst, int tnSebimtfinbothexchng, int tnIncluderepledge,
            int tnCtclDefaultSquareoff, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement, int tnExcludedirectclients)
        {
            bllBillSummary objbllSummary = new bllBillSummary(Session2);
            return objbllSummary.SebimtfSaudatransfer(tnProductcode, tcProducttype,
               tdTransactiondate, tdPreviousdate, tdBankpreviousdate, tnClearBalance, tdFinancedate,
            tnIncludefo, tnApplyelmonNormalstk, tdVardate, tnIncludenormalstk, tnIncludemarginac,
            tdSqoffdate, tcExchangecode, tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement,
            tdGlobalstartdate, tdFundedstockdate, tdSpandate, tnIncludemarginbenstocks, tdPoadate, tnIncludenoneligible, tnFundedstockatcost,
            tnMarksebimtffirst, tnSebimtfinbothexchng, tnIncluderepledge, tnCtclDefaultSquareoff, tcT1Booktypecode, tnT1Settlement, tcT1Sqbooktypcode, tnT1Sqsettlement, tnExcludedirectclients);
        }

        /// <summary>
        /// The T1 book types and settlements follow the square-off values, as in
        /// SebimtfSaudatransfer.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SebimtfSaudaOthtransfer(int tnProductcode, string tcProducttype, string tcExchangecode,
          string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, int tnIgnoremargincheck,int tnSebimtfinboth, 
          string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement)
        {
            bllBillSummary objbllSummary = new bllBillSummary(Session2);
            return objbllSummary.SebimtfSaudaOthtransfer(tnProductcode, tcProducttype, tcExchangecode,
             tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement, tnIgnoremargincheck,tnSebimtfinboth,
             tcT1Booktypecode, tnT1Settlement,  tcT1Sqbooktypcode,  tnT1Sqsettlement);
        }

        /// <summary>
        /// A very long positional list; tnSaveNormalTrade is a bool among ints, and the narration
        /// strings run 1 to 4 in order. Any change must keep both sides in the same order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SaveSebimtfSaudaothertransfer(int tnProductcode, string tcSebimtfxmlfile, string tcExchangecode,
             string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, DateTime tdTransactiondate,
           int tnIgnoremargincheck, string tcProducttype, string tcCashsettlementfilter, bool tnSaveNormalTrade,
           DateTime tdPreviousdate, DateTime tdBankpreviousdate, int tnClearBalance, DateTime tdFinancedate, int tnIncludefo, int tnApplyelmonNormalstk,
           DateTime tdVardate, int tnIncludenormalstk, int tnIncludemarginac, DateTime tdSqoffdate, DateTime tdGlobalstartdate, DateTime tdFundedstockdate, DateTime tdSpandate,
           int tnIncludemarginbenstocks, DateTime tdPoadate, string tcSebimtfMainxmlfile, int tnStopfurthertransfer, int tnIncludenoneligible,
           String tcVoucherseries, DateTime tdVoucherdate, String tcNarration1, String tcNarration2, String tcNarration3, String tcNarration4, String tcSeriestag, 
           string tcOffsettaccount, int tnSqoffsebimtffirst, int tnFundedstockatcost, int tnSebimtfinbothexchng, int tnIgnoreIntradayTrades, int tnMarksebimtffirst, int tnIncluderepledge, 
           int tnCtclDefaultSquareoff, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement, int tnControlbuyingpower, int tnExcludedirectclients,
           int tnUsemarginaccount, int tnMovenormalsaletomtf, DateTime tdTminus1date, int tnTodeliverforsale, int tnIgnorefreestocks)
        {
            bllBillSummary objbllSummary = new bllBillSummary(Session2);
            return objbllSummary.SaveSebimtfSaudaothertransfer(tnProductcode, tcSebimtfxmlfile, tcExchangecode,
             tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement, tdTransactiondate,
           tnIgnoremargincheck, tcProducttype, tcCashsettlementfilter, tnSaveNormalTrade,
           tdPreviousdate, tdBankpreviousdate, tnClearBalance, tdFinancedate, tnIncludefo, tnApplyelmonNormalstk,
           tdVardate, tnIncludenormalstk, tnIncludemarginac, tdSqoffdate, tdGlobalstartdate, tdFundedstockdate, tdSpandate,
           tnIncludemarginbenstocks, tdPoadate, tcSebimtfMainxmlfile, tnStopfurthertransfer, tnIncludenoneligible,
           tcVoucherseries, tdVoucherdate, tcNarration1, tcNarration2, tcNarration3, tcNarration4, tcSeriestag,
            tcOffsettaccount, tnSqoffsebimtffirst, tnFundedstockatcost, tnSebimtfinbothexchng, tnIgnoreIntradayTrades, tnMarksebimtffirst, tnIncluderepledge,
             tnCtclDefaultSquareoff, tcT1Booktypecode, tnT1Settlement, tcT1Sqbooktypcode, tnT1Sqsettlement, tnControlbuyingpower, tnExcludedirectclients, tnUsemarginaccount,
            tnMovenormalsaletomtf, tdTminus1date, tnTodeliverforsale, tnIgnorefreestocks);
        }

        /// <summary>
        /// Returns an EmailParameter filled by bllClientControl for the client code.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public EmailParameter GetClientEmailDetails(string cClientCode)
        {
            return new bllClientControl(Session2).GetClientEmailDetails(cClientCode);
        }

        /// <summary>
        /// tcEndDate is a DateTime despite its tc prefix, placed after tcExchangecode.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getbenaccount(DateTime tdStartdate, DateTime tdenddate, int tnPledgetminus1, string tcExchangeOperation, int tnIncludeOwnPoaccount, string lcFileName, int tnNewFormat, string tcExchangecode, DateTime tcEndDate, int tnIgnoreRemissier, int tnSingleproaccount, int tnIncludeCdsl, int tnIncludensdl)
        {
            bllBeneficiaryHolding objbllPOAtoNBFC = new bllBeneficiaryHolding(Session2);
            return objbllPOAtoNBFC.getbenaccount(tdStartdate, tdenddate, tnPledgetminus1, tcExchangeOperation, tnIncludeOwnPoaccount, lcFileName, tnNewFormat,tcExchangecode,tcEndDate,tnIgnoreRemissier,tnSingleproaccount,tnIncludeCdsl,tnIncludensdl);
        }


        /// <summary>
        /// tcexporfile comes back through out, between the start date and tcOperation.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile getbenfilexport(string tcFilepath, string tcxmlfilename, DateTime dtstartdate, out  string tcexporfile, string tcOperation, string tcExchangecode, int tnOldformat, string lcFileName)
        {
            bllBeneficiaryHolding objbllPOAtoNBFC = new bllBeneficiaryHolding(Session2);
            return objbllPOAtoNBFC.getbenfilexport(tcFilepath, tcxmlfilename, dtstartdate, out  tcexporfile, tcOperation, tcExchangecode,tnOldformat,lcFileName);
        }

        /// <summary>
        /// Goes through bllmutualfundSM; lcuccrecofile comes back through out.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getregofsec(DateTime tdStartDate, DateTime tdEndDate, string tcStartclientcode, string tcEndclientcode,
                string tcClientfilter, int tnAngleselection, string tcFirmfilter,string tcoptname,
               int tnEntireProduct, string tcProductfilter, out string lcuccrecofile)
        {
            bllmutualfundSM objbllMf = new bllmutualfundSM(Session2);
            return objbllMf.getregofsec(tdStartDate, tdEndDate, tcStartclientcode, tcEndclientcode, tcClientfilter, tnAngleselection, tcFirmfilter, tcoptname, tnEntireProduct, tcProductfilter, out lcuccrecofile);
        }

        /// <summary>
        /// Hands the dashboard criteria and transaction date to bllDashBoard.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDashBoardSelectionCriteria(Model.modDashBoard vDashBoardCriteria, DateTime dTransactiondate)
        {
            bllDashBoard objbllDashBoard = new bllDashBoard(Session2);
            return objbllDashBoard.GetDashBoardSelectionCriteria(vDashBoardCriteria, dTransactiondate);
        }

        /// <summary>
        /// Forwards the angle selection, order criteria and the main and sub strings.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDashBoradClientListTable(int nAngleSelection,string cOrderCriteria,string cMainString, string cSubString)
        {
             bllDashBoard objbllDashBoard = new bllDashBoard(Session2);
             return objbllDashBoard.GetDashBoradClientListTable(nAngleSelection, cOrderCriteria, cMainString, cSubString);
        }

        /// <summary>
        /// Passes the client code and Optype to GetClientInformation.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetClientInformation(string vClientCode,string Optype)
        {
            bllDashBoard objbllDashBoard = new bllDashBoard(Session2);
            return objbllDashBoard.GetClientInformation(vClientCode,Optype);
        }

        /// <summary>
        /// Forwards the client code, firm number, vDpBoid and software type.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetClientImages(string vClientCode, int vFirmNo, string vDpBoid, string vSoftwareType)
        {
            bllDashBoard objbllDashBoard = new bllDashBoard(Session2);
            return objbllDashBoard.GetClientImages(vClientCode, vFirmNo, vDpBoid, vSoftwareType);
        }

        /// <summary>
        /// Passes the client code and software type to GetClientNotes.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetClientNotes(string vClientCode, string vSoftwareType)
        {
            bllDashBoard objbllDashBoard = new bllDashBoard(Session2);
            return objbllDashBoard.GetClientNotes(vClientCode,vSoftwareType);
        }

        /// <summary>
        /// Hands the client code and the MISC context object to getMiscDetails.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getMiscDetails(string tcClientCode, Model.MISCDetails MISCDataContext)
        {
            bllDashBoard objbllMiscClient = new bllDashBoard(Session2);
            return objbllMiscClient.getMiscDetails(tcClientCode, MISCDataContext);
        }

        /// <summary>
        /// Forwards the balance and stock flags, firm filter, three dates and client code in order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Nbfcctrl(int tnClearbalance, int tnClearstocks, string tcFirmFilter,
             DateTime tdPoadate, DateTime tdFinancedate,
              DateTime tdMarketdate, int tnTransfermodeclearance, string tcClientcode)
        {
            bllDashBoard objbllDashBoard = new bllDashBoard(Session2);
            return objbllDashBoard.Nbfcctrl(tnClearbalance, tnClearstocks, tcFirmFilter,tdPoadate,tdFinancedate,tdMarketdate, tnTransfermodeclearance,tcClientcode);
        }

        /// <summary>
        /// Returns the BLL's string, with vClosingDate as an out date.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetCDSLClosingDate22(out DateTime vClosingDate)
        {
            return new bllDashBoard(Session2).GetCDSLClosingDate22(out  vClosingDate);
        }

        /// <summary>
        /// IsNSDL picks the branch. The NSDL method gets every input and reports problems through
        /// vError. The other branch calls GetCDSLHolding with the firm number, start client code,
        /// both dates, financial year and p_cBoidMultiple only.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DPClientWiseHolding(DateTime p_HoldingDate, DateTime p_ClosingDate, string p_FromClientCode, string p_ToClientCode, string p_FinYear, bool p_Ledgerbal, bool p_NoHolding, bool IsNSDL,int vFirmNumber, string vDp_ID, string p_cBoidMultiple, out  string vError)
        {
            // Set before branching because only the NSDL method assigns vError through out; the
            // other branch returns with it empty.
            vError = string.Empty;
            if(IsNSDL)
            return new bllDashBoard(Session2).NSDLClientWiseHolding(p_HoldingDate, p_ClosingDate, p_FromClientCode, p_ToClientCode, p_FinYear, p_Ledgerbal, p_NoHolding, IsNSDL, vFirmNumber, vDp_ID, out vError);
            else
            return new bllDashBoard(Session2).GetCDSLHolding(vFirmNumber, p_FromClientCode, p_HoldingDate, p_ClosingDate, p_FinYear, p_cBoidMultiple);
        }

        /// <summary>
        /// The non-NSDL branch calls GetCDSLTransaction with the firm, start client, date range,
        /// financial year and a fixed true.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DPClientWiseTransaction(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, string p_FromClientCode, string p_ToClientCode, int p_SortOrder, string p_FinYear, bool p_HoldingLedgerbal, bool p_NoHolding, bool IsNSDL, int vFirmNumber, string vDp_ID, out  string vError)
        {
            // The non-NSDL branch leaves this empty value in place.
            vError = string.Empty;
            if(IsNSDL)
            return new bllDashBoard(Session2).NSDLClientWiseTransaction(p_FromTransactionDate, p_ToTransactionDate, p_FromClientCode, p_ToClientCode, p_SortOrder, p_FinYear, p_HoldingLedgerbal, p_NoHolding, IsNSDL, vFirmNumber, vDp_ID, out vError);
            else
            return new bllDashBoard(Session2).GetCDSLTransaction(vFirmNumber, p_FromClientCode, p_FromTransactionDate, p_ToTransactionDate, p_FinYear, true);
             
        }

        /// <summary>
        /// p_SortOrder is an Int64 here. The non-NSDL branch calls GetCDSLFinancialStatement
        /// without the sort order or the end client code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DPClientWiseLedger(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, string p_FromClientCode, string p_ToClientCode, Int64 p_SortOrder, string p_FinancialYear, bool IsNSDL, int vFirmNumber, string vDp_ID, out  string vError)
        {
            vError = string.Empty;
            if(IsNSDL)
            return new bllDashBoard(Session2).NSDLClientWiseLedger(p_FromTransactionDate, p_ToTransactionDate, p_FromClientCode, p_ToClientCode, p_SortOrder, p_FinancialYear, IsNSDL, vFirmNumber, vDp_ID, out vError);
            else
            return new bllDashBoard(Session2).GetCDSLFinancialStatement(vFirmNumber, p_FromClientCode, p_FromTransactionDate, p_ToTransactionDate, p_FinancialYear);
        }

        /// <summary>
        /// The non-NSDL branch calls GetCDSLSlipBookDetails with only the firm number and client
        /// code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DPClientInstructions(string p_ClientCode, DateTime p_FromInstructionDate, DateTime p_ToInstructionDate, int p_FormSlipNo, int p_ToSlipNo, string p_SettlementNo, int p_InstructionsType, string p_FinancialYear, bool IsNSDL, int vFirmNumber, string vDp_ID, out  string vError)
        {
            vError = string.Empty;
            if(IsNSDL)
                return new bllDashBoard(Session2).NSDLClientInstructions(p_ClientCode, p_FromInstructionDate, p_ToInstructionDate, p_FormSlipNo, p_ToSlipNo, p_SettlementNo, p_InstructionsType, p_FinancialYear, IsNSDL, vFirmNumber, vDp_ID, out vError);
            else
            return new bllDashBoard(Session2).GetCDSLSlipBookDetails(vFirmNumber, p_ClientCode);
        }

        /// <summary>
        /// Both outs get defaults first. The NSDL method sets both, while CDSLClientInformation
        /// sets only vSignature, so vError stays empty on that branch.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DPClientInformation(string p_ClientCode, bool p_IsHolding, bool p_IsTransaction, bool p_IsLedgerBalance, bool p_IsInstruction, bool p_IsFees, bool p_IsSignature, bool p_IsDemat, bool p_IsRemat, string p_FinancialYear, bool IsNSDL, int vFirmNumber, string vDp_ID, Boolean vCDSLAllHolding, DateTime vCDSLFromDate, DateTime vCDSLToDate, out byte[] vSignature, out  string vError)
        {
            vSignature = null;
            vError = string.Empty;
            if(IsNSDL)
                return new bllDashBoard(Session2).NSDLClientInformation(p_ClientCode, p_IsHolding, p_IsTransaction, p_IsLedgerBalance, p_IsInstruction, p_IsFees, p_IsSignature, p_IsDemat, p_IsRemat, p_FinancialYear, IsNSDL, vFirmNumber, vDp_ID, vCDSLAllHolding, vCDSLFromDate, vCDSLToDate, out vSignature, out vError);
            else
            return new bllDashBoard(Session2).CDSLClientInformation(vFirmNumber, p_ClientCode, vCDSLFromDate, vCDSLToDate, p_FinancialYear, vCDSLAllHolding, out  vSignature);
        }

        /// <summary>
        /// Both branches assign vError through out. The non-NSDL call passes an empty string as its
        /// first argument.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile GetDPParam(string Clientcode, bool vIsFinanciaYear, bool vIsDpDetails, bool vIsHoldingDates, bool IsNSDL, out string vError)
        {
            if (IsNSDL)
                return new bllDashBoard(Session2).GetNSDLParam(Clientcode, vIsFinanciaYear, vIsDpDetails, vIsHoldingDates, out vError);
            else
                return new bllDashBoard(Session2).GetCDSLParam("", Clientcode, vIsFinanciaYear, vIsDpDetails, vIsHoldingDates, out vError);
        }

        /// <summary>
        /// Distinct from getClientlisttable, which differs only in letter case and goes through
        /// BLLClientwiseBrokerage; this one uses bllCashDerFinPortfolio and disposes it.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria, string tcMainstring, string tcSubstring, string tcBackend, string tcFirmfilter)
        {
            BLL.bllCashDerFinPortfolio objbllDerPortfolio = new bllCashDerFinPortfolio(Session2);
            clsZipFile portfolioDetails = objbllDerPortfolio.GetClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, OrderCriteria, tcMainstring, tcSubstring, tcBackend, tcFirmfilter);
            objbllDerPortfolio.Dispose();

            objbllDerPortfolio = null;

            return portfolioDetails;

        }
        
        /// <summary>
        /// Forwards the dates, including the financial start date, and the client ranges, then
        /// disposes the BLL after a normal return.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile GetCashDerFinPortfolio(DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdFinancialstartdate,
          int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring,
          string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {
            BLL.bllCashDerFinPortfolio objbllDerPortfolio = new bllCashDerFinPortfolio(Session2);
            clsZipFile portfolioDetails = objbllDerPortfolio.GetCashDerFinPortfolio(tdStartdate, tdEnddate, tdPoadate, tdFinancialstartdate,
            tnAngleselection, tcBackend, tcMainstring, tcSubstring, tcClientfilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname);
            objbllDerPortfolio.Dispose();

            objbllDerPortfolio = null;

            return portfolioDetails;

        }

        /// <summary>
        /// Passes the date range and the three client codes to IVRLogDetails.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public clsZipFile IVRLogDetails(DateTime tdStartDate, DateTime tdEndDate, string LDClientCode, string CDSLCode, string NSDLCode)
        {
            bllDashBoard objbllDashBoard = new bllDashBoard(Session2);
            return objbllDashBoard.IVRLogDetails(tdStartDate, tdEndDate, LDClientCode, CDSLCode, NSDLCode);
        }

        /// <summary>
        /// Returns the list of strings from bllLDClassLibrary.GetRolesDetails for the three role
        /// names.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public List<string> GetRolesDetails(string AddRole, string EditRole, string DeleteRole)
        {
            List<string> objList = new bllLDClassLibrary(Session2).GetRolesDetails(AddRole, EditRole, DeleteRole);
            return objList;
        }

        /// <summary>
        /// Hands the shortage entity to getProbableBreak; this BLL is not disposed.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile getProbableBreak(Model.ShortageDeliveryEntity param)
        {
            BLL.bllShortageDelivery BLLObj = new bllShortageDelivery(Session2);
            return BLLObj.getProbableBreak(param);
        }

        /// <summary>
        /// Forwards the transaction date and angle selection to bllMFRiskMonitoringView.
        /// </summary>
        [FaultContract(typeof(string))]        
        [OperationContract]
        public Model.clsZipFile GetStocklimitViewdetails(DateTime dTransactionDate,int nAngleSelection)
        {
            bllMFRiskMonitoringView objMFRiskMonitoringView = new bllMFRiskMonitoringView(Session2);
            return objMFRiskMonitoringView.GetStocklimitViewdetails(dTransactionDate, nAngleSelection);
        }

        /// <summary>
        /// The same entity as getProbableBreak, sent to getExchProbableBreak.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public Model.clsZipFile getExchProbableBreak(Model.ShortageDeliveryEntity param)
        {
            BLL.bllShortageDelivery BLLObj = new bllShortageDelivery(Session2);
            return BLLObj.getExchProbableBreak(param);
        }

        /// <summary>
        /// Returns the BLL's string, with dTransdate as an out date.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string getTransDateDt(out DateTime dTransdate)
        {
            bllMFRiskMonitoringView objMFRiskMonitoringView = new bllMFRiskMonitoringView(Session2);
            return objMFRiskMonitoringView.getTransDateDt(out dTransdate);
        }
        #endregion
    }
}
