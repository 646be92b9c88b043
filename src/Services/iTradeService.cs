/*
 * Serves client scrip additional-margin screens and the equate scheduler over WCF, forwarding each
 * operation to bllClientScripAdditionalMargin or BLLIequateScheduler. The constructor fetches the
 * calling user into Session2, and most operations build their business object with that user.
 * InsertEquateSpanfiledetails builds its scheduler without a user. IequateScheduler passes a long
 * list of export switches straight through, and returns results both as a clsZipFile and through
 * three ref parameters.
 */
using System;
using System.Web;
using Model;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Activation;
using BLL;
using Oracle.ManagedDataAccess.Client;
namespace FenraTo.Web.Services
{  
    /// <summary>
    /// PerCall gives every request its own iTradeService instance, so the user loaded by the
    /// constructor belongs to that request alone.
    /// </summary>
    [ServiceContract(Namespace = "")]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SilverlightFaultBehavior]

    public class iTradeService
    {
        /// <summary>
        /// Starts as null and is set in the constructor before any operation can run.
        /// </summary>
        Model.modUser Session2 = null;
        public iTradeService()
        {
            Session2 = AppUser.GetUserObj();
        }
        #region Client ScripMargin
        /// <summary>
        /// vRecordnumber is nullable and is forwarded unchanged with the AllRecords flag. The
        /// business layer reports the row total back through vCount.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClScriptAddMargin(int? vRecordnumber, bool AllRecords, out int vCount)
        {
            return new bllClientScripAdditionalMargin(Session2).getbllClientAddMarView(vRecordnumber, AllRecords, out vCount);
        }
       
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClScriptAddMarginGrid(string ClientCode,string FirmDetails)
        {
            return new bllClientScripAdditionalMargin(Session2).getClientAddMarGrid(ClientCode, FirmDetails);
        }

        /// <summary>
        /// The search text and the ViewState string go to the business layer unchanged, and the
        /// matching count returns in vCount.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClientScriptMarginSearch(int? vRecordnumber, string tcSubString, string ViewState,out int vCount)
        {
            return new bllClientScripAdditionalMargin(Session2).getbllClientAddMarginSearch(vRecordnumber, tcSubString, ViewState, out vCount);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetEquateInstrumentID()
        {
            return new bllClientScripAdditionalMargin(Session2).getbllEquateInstrumentCode();
        }
        [OperationContract]
        [FaultContract(typeof(string))]

        public string getclScAddiMarginSave(string lcFileUploadName,string cUserState)
        {
            return new bllClientScripAdditionalMargin(Session2).clScAdditionalMarginSave(lcFileUploadName, cUserState);
        }

        /// <summary>
        /// Returns the bool from getClientCheck for the given term code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public bool getclientTermCode(string tcTermcode)
        {
            return new bllClientScripAdditionalMargin(Session2).getClientCheck(tcTermcode);
        }

        #endregion

        #region Equate Spani Scheduler

        [OperationContract]
        [FaultContract(typeof(string))]
        public string InsertEquateSpanfiledetails(string credential,string[] fileName, string ExchangeCode)
        {
            // Built with the parameterless constructor, so no user session is attached, unlike the
            // other scheduler operations. Its last three arguments are passed as null.
            BLLIequateScheduler iEquateScheduler = new BLLIequateScheduler();
            return iEquateScheduler.InsertEquateSpanfiledetails(fileName, ExchangeCode, null, null,null);
        }

        /// <summary>
        /// Unlike the other operations here, this one declares no FaultContract. The ref parameters
        /// let the scheduler update p_Error, toGridVal and finishJobParam, and WCF returns their
        /// final values with the zip. Arguments are matched by position, including the similar
        /// tnPoaSeperateFile and tnPoaseperatefile. Adding or reordering one needs the same change
        /// in both signatures.
        /// </summary>
        [OperationContract]
        public clsZipFile IequateScheduler(string tcDataString, string tcUserid, string tcUserpass, string branchID, string tcDataCriteria, string tcFirmFilter, DateTime tdPOAdate, string tcStockfile, string tcPOAFile, string tcFilePath, string tcFirmnumber, string tcFinancialYear, string tcExportdatafor, int tnPoaSeperateFile,
                                       int tnTodelben, int tnPoaseperatefile, int tnIgnoresales, int tnVarmargin, double tnCreditforsalehaircut, string tcVersioncontrol, int tnBranchsort, int tnEntirestock, string tcStockOutputFilename, 
                                       string tcPoaOutputFilename, int tnExternalpoa, int tnDeducttodayqty, int tnStocklogic, int tnCfshaircut, string tcAppType, int tnModified, DateTime tdStartdate, DateTime tdEnddate,
                                       FTPositionExportParam vParam, int tnNriclearstocks, ref string p_Error, ref clsZipFile toGridVal, ref IequateFinishJobLog finishJobParam, int tnIgnorePoabenefitflag, int tnIgnoreprovider, int tnPersonalhaircut,
                                       int tnIncludemarginstock, int tnCostaverageprice, int tnIgnoreSebimtfmarginstock, int tnStockbifurcation, int tnGlobalaverageprice,
                                       int tnPoabankseperatefile, double tnPoabankhaircut, int tnClearstocksfornonpoa, int tnAboveage, int tnVaratcfhaircut, int tnPledgeinvocation,
                                       string tcExchangeoperation,DateTime tdTransactiondate, int tnIgnoreofferforbuy,DateTime tdTransactionMindate,int tnPledgenosell, int tnIncludenonpoa,
                                       int tnIgnorecusastocks ,double tnSarsforsalehaircut, DateTime tdEndTransactiondate, int tnIncludenonpoafreestocks, int tnIgnoreSebimtf,
                                       int tnOnlybencusaccount, int tnFastmethod)
        {
            return new BLLIequateScheduler(Session2).IequateScheduler(tcDataString, tcUserid, tcUserpass, branchID, tcDataCriteria, tcFirmFilter, tdPOAdate, tcStockfile, tcPOAFile, tcFilePath, tcFirmnumber, tcFinancialYear, tcExportdatafor,

                                                                       tnPoaSeperateFile, tnTodelben, tnPoaseperatefile, tnIgnoresales, tnVarmargin, tnCreditforsalehaircut, tcVersioncontrol, tnBranchsort, tnEntirestock, tcStockOutputFilename,

                                                                       tcPoaOutputFilename, tnExternalpoa, tnDeducttodayqty, tnStocklogic, tnCfshaircut, tcAppType, tnModified, tdStartdate, tdEnddate, vParam, tnNriclearstocks, ref p_Error, ref toGridVal, ref finishJobParam,
                                                                       tnIgnorePoabenefitflag, tnIgnoreprovider, tnPersonalhaircut, tnIncludemarginstock, tnCostaverageprice, tnIgnoreSebimtfmarginstock,
                                                                       tnStockbifurcation, tnGlobalaverageprice, tnPoabankseperatefile, tnPoabankhaircut, tnClearstocksfornonpoa, tnAboveage, tnVaratcfhaircut, tnPledgeinvocation,
                                                                       tcExchangeoperation,tdTransactiondate, tnIgnoreofferforbuy, tdTransactionMindate,tnPledgenosell, tnIncludenonpoa,tnIgnorecusastocks,tnSarsforsalehaircut,
                                                                       tdEndTransactiondate, tnIncludenonpoafreestocks, tnIgnoreSebimtf, tnOnlybencusaccount, tnFastmethod);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getScheduledJobLog()
        {
            // Each scheduler query below creates its own BLLIequateScheduler with the request's
            // user and returns its zip directly.
            BLLIequateScheduler iEquateScheduler = new BLLIequateScheduler(Session2);
            return iEquateScheduler.getScheduledJobLog();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile InsertJobDetails(string fileName, bool isDelete, int naspuniqueid)
        {
            // The file name, delete flag and unique id pass through unchanged. Whether this
            // inserts or deletes is decided by isDelete inside the scheduler.
            BLLIequateScheduler iEquateScheduler = new BLLIequateScheduler(Session2);
            return iEquateScheduler.InsertJobDetails(fileName, isDelete, naspuniqueid);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetFinishJobDetails(int jobFor)
        {
            // jobFor selects which finished jobs come back, and it is forwarded as given.
            BLLIequateScheduler iEquateScheduler = new BLLIequateScheduler(Session2);
            return iEquateScheduler.GetFinishJobDetails(jobFor);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getOnlineOfflineData()
        {
            BLLIequateScheduler iEquateScheduler = new BLLIequateScheduler(Session2);
            return iEquateScheduler.getOnlineOfflineData();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getjobs(int jobFor)
        {
            // Uses the same jobFor selector as GetFinishJobDetails, but reads the scheduler's job
            // list instead.
            BLLIequateScheduler iEquateScheduler = new BLLIequateScheduler(Session2);
            return iEquateScheduler.getjobs(jobFor);
        }

        #endregion
    }
}
