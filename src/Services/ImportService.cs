/*
 * Exposes import, export and file-conversion operations as a WCF service, with each operation a
 * thin pass-through to a business-layer class, mostly bllImportHairCut but also
 * bllImportPhysicalClient, BLLPaymentImport and a few others. The constructor loads the calling
 * user into Session2, and every operation builds a new business object with that user, so the user
 * context flows from the request into the business layer. Results come back as strings, clsZipFile
 * payloads or lists of them, and several operations return further results through out parameters.
 * ImportJVApi builds its own user from its arguments and writes the posted voucher data to a file
 * before importing it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Model;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Activation;
using BLL;
using Oracle.ManagedDataAccess.Client;

namespace FenraTo.Web.Services
{
    /// <summary>
    /// PerCall makes WCF build a new ImportService for every call, so the constructor and its user
    /// lookup run once per request and Session2 is never shared between calls. The empty namespace
    /// leaves the contract's XML namespace blank, and types for serialization are resolved through
    /// KnownTypesProvider.GetKnownTypes. Allowed lets the service run whether or not the host turns
    /// on ASP.NET compatibility.
    /// </summary>
    [ServiceContract(Namespace = "")]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SilverlightFaultBehavior]
    [ServiceKnownType("GetKnownTypes", typeof(System.Web.ApplicationServices.KnownTypesProvider))]
    public class ImportService
    {
        /// <summary>
        /// Holds the user context given to each business object. The inline modUser is replaced in
        /// the constructor, and ImportJVApi replaces it again for its own call.
        /// </summary>
        Model.modUser Session2 = new Model.modUser();
        public ImportService()
        {
            // This runs before any operation on this instance, so each operation sees the user of
            // the request that created it.
            Session2 = AppUser.GetUserObj();
        }

        /// <summary>
        /// The import result comes back as the return string and the produced file comes back in
        /// loClsZip. WCF sends out values in the reply together with the return value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ImportHairCut(string tcFilename, string tcExchange, DateTime tdTransactionDate, int tnImpTZScrip, string lcmainfilename, int tnApprovedScrip, int tnmutualver, int inapplytopledgescrips, out clsZipFile loClsZip, int tnISINimport, string tcupdatehaircut, int tnUpdateELM)
        {
           return new bllImportHairCut(Session2).GetImportHairCut(tcFilename, tcExchange, tdTransactionDate, tnImpTZScrip, lcmainfilename, tnApprovedScrip, tnmutualver, inapplytopledgescrips, out loClsZip, tnISINimport, tcupdatehaircut, tnUpdateELM);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchangeMaster()
        {
            return new bllImportHairCut(Session2).getExchangeMaster();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Ftodinvar(string tcFilename, string tcOperation, double tnAddpercentage, int tnAddVarToCurrent)
        {
            return new bllImportHairCut(Session2).Ftodinvar(tcFilename, tcOperation, tnAddpercentage, tnAddVarToCurrent);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile PaymentImport(string mResult, string tcOptionName, string PayDetFileName, out int nBatchNo, string icmainfilename, string tcPayxmlFile, bool tlReversepayment,bool tbFileterd)
        {
            // BLLPaymentImport.PaymentImport takes nBatchNo second and PayDetFileName third, which
            // is the reverse of this contract's order. When either signature is edited, keep the
            // arguments matched by name, not by position.
            return new BLLPaymentImport(Session2).PaymentImport(mResult, tcOptionName, out nBatchNo, PayDetFileName, icmainfilename, tcPayxmlFile, tlReversepayment, tbFileterd);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string ImportBankMICR(string tcFilename)
        {
            // Delegates to the bllImportBankMICR method named GetImportHairCut, passing only the
            // file name.
            return new bllImportBankMICR(Session2).GetImportHairCut(tcFilename);
        }

        [ OperationContract]
        [FaultContract(typeof(string))]
        public string ImportPhysicalClient(string tcFilename, string tcfirmname)
        {
            return new bllImportPhysicalClient(Session2).GetImportPhysicalClient(tcFilename, tcfirmname);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ODINWebMapping(string tcfirmnumber, string tcContactfile, string tcBlankemailaddress, string tcBlankmobilenumber, DateTime tdDateofbirth, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate)
        {
            return new bllImportPhysicalClient(Session2).getOdinwebcontactlist(tcfirmnumber, tcContactfile, tcBlankemailaddress, tcBlankmobilenumber,tdDateofbirth, tnEntiredate, tdStartdate, tdEnddate);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getOdin2faexport(string tcFirmnumber, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnVendornumber,int tnLoginLevel)
        {
            return new bllImportPhysicalClient(Session2).getOdin2faexport(tcFirmnumber, tnEntiredate, tdStartdate, tdEnddate, tnVendornumber, tnLoginLevel);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ODINfirmlist()
        {
            return new bllImportPhysicalClient(Session2).getFirmforODIN();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile PaymentReqImport(string tcFilename, int tnIgnorepay, string lcmainfilename)
        {
            return new bllPaymentReqImport(Session2).getPaymentRequestImport(tcFilename, tnIgnorepay, lcmainfilename);

        }

        /// <summary>
        /// Returns a list, so one call can hand back several files to the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public List<clsZipFile> Bankmapping(string tcFilename, string tcFirmnumber, string tcOdinResponsefile, int tnIncludedormant, string tcFormOption, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnIgnoreprovider, int tnProductwisefile, int tnTimeselection, string tcClientcode, int tnEntireClient,int tnIgnoreSuffix)
        {
            return new bllImportPhysicalClient(Session2).Bankmapping(tcFilename, tcFirmnumber, tcOdinResponsefile, tnIncludedormant, tcFormOption, tdStartdate, tdEnddate, tnOnlymodified, tnIgnoreprovider, tnProductwisefile, tnTimeselection, tcClientcode, tnEntireClient, tnIgnoreSuffix);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile UpdateClientMaster(string tcFileName, string tcBulkUpdateOption, string tcOptionType, int lndirectpayout)
        {
            return new bllClientUpdationMaster(Session2).UpdateClientMaster(tcFileName, tcBulkUpdateOption, tcOptionType, lndirectpayout);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string getImportSpiceReversal(string tcFilename, string tcOptionType, string tcExchange, string tcOperation, string tcSegmentPer, long tnSpanShot, DateTime tdTransDt, out clsZipFile loClsZip)
        {
            // Calls the business method spelled getImpotSpiceReversal. Both its string result and
            // the out zip reach the caller.
            return new bllImportHairCut(Session2).getImpotSpiceReversal(tcFilename, tcOptionType, tcExchange, tcOperation, tcSegmentPer, tnSpanShot, tdTransDt, out loClsZip);
        }
      
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDpDetails()
        {
            return new bllImportHairCut(Session2).getDpDetails();
        }

        /// <summary>
        /// Two outputs travel back besides the string: the file detail zip and the list of output
        /// file names.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getPOARegistration(string tcExchange, string tcDpId, string tcPOAId, string tcSpicePOAFile, out clsZipFile vFileDetail, string tcOptionType, string tcDDPIclient,out List<string> lcOutfile)
        {
            return new bllImportHairCut(Session2).getPOARegistration(tcExchange, tcDpId, tcPOAId, tcSpicePOAFile, out vFileDetail, tcOptionType, tcDDPIclient, out lcOutfile);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getRCBCLMaster()
        {
            return new bllImportHairCut(Session2).getRCBCLMaster();
        }

        /// <summary>
        /// The converted file is the return value, and a second clsZipFile comes back through
        /// vFileDetail.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getRCBDLConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, string tcFiletoimport, out clsZipFile vFileDetail, DateTime tdPayoutdate, int tnCommonFormat)
        {
           return new bllImportHairCut(Session2).getRCBDLConversion(tcFilename,tcExchangecode,tcBooktypecode,tnSettlement,tdTransactiondate,tcBooktype,tcDepository, tcExchangeOperation, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype, tcFiletoimport, out vFileDetail, tdPayoutdate, tnCommonFormat);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getNSEPrnFile(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype,  string tcExchangeOperation, string tcFiletype, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, string tcCdslFiletoimport, string tcNsdlFiletoImport, out clsZipFile vFileDetail, DateTime tdPayoutdate)
        {
            return new bllImportHairCut(Session2).getNSEPrnFile(tcFilename, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcBooktype,  tcExchangeOperation, tcFiletype, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype, tcCdslFiletoimport, tcNsdlFiletoImport, out vFileDetail, tdPayoutdate);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getARBDLConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, string tcFiletoimport, DateTime tdPayoutDate, out clsZipFile vFileDetail)
        {
           return new bllImportHairCut(Session2).getARBDLConversion( tcFilename, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcBooktype, tcDepository, tcExchangeOperation, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype, tcFiletoimport, tdPayoutDate, out vFileDetail);
        }

        /// <summary>
        /// Besides the returned zip, this operation also returns the import file name in
        /// tcFileimport and a file detail zip in vFileDetail.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getNSESqOffConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, out string tcFileimport,out clsZipFile vFileDetail,int tnIgnoreStt,int tnCommonfileformat)
        {
           return new bllImportHairCut(Session2).getNSESqOffConversion(tcFilename, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcBooktype, tcExchangeOperation, tnCreditcloseout, out tcFileimport, out vFileDetail, tnIgnoreStt, tnCommonfileformat);
        }
        
        [OperationContract]
        [FaultContract(typeof(string))]
        public string CheckTradeRole(string strRoleName)
        {
            return new bllImportHairCut(Session2).CheckTradeRole(strRoleName);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSeriesBankDetails()
        {
            return new bllImportHairCut(Session2).getSeriesBankDetails();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExtBankFileInterface(string tcFilename, string tcSeries, string tcBankcode, string tcExchange, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, int tnAngleselection, int tnIgnoreThirdpartychq, string tcFiletype, string tcBanktype, int tnProductcode, string tcFiletoimport, out clsZipFile vFileDetail, string tcMainFilename, int tnAccountnumberpluscode, int tnPurpose)
        {
           return new bllImportHairCut(Session2).getExtBankFileInterface(tcFilename,tcSeries,tcBankcode,tcExchange,tcNarration1,tcNarration2,tcNarration3, tcNarration4, tnAngleselection, tnIgnoreThirdpartychq, tcFiletype, tcBanktype, tnProductcode, tcFiletoimport, out vFileDetail, tcMainFilename, tnAccountnumberpluscode, tnPurpose);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBenInformation(DateTime tdBenStkDate, int tnAngleSelection, string tcFiletoimport, int tnBenexchange, string tcFirmfilter, string vOptionType, string tcExchange, out clsZipFile vFileDetail)
        {
           return new bllImportHairCut(Session2).getBenInformation(tdBenStkDate, tnAngleSelection, tcFiletoimport, tnBenexchange, tcFirmfilter,vOptionType, tcExchange, out vFileDetail);

        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getFirmMaster()
        {
            return new bllImportHairCut(Session2).getFirmMaster();
        }

        /// <summary>
        /// Produces a list of zips, so one call can return several files.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public List<clsZipFile> getArbitrageClients(int tnAngleSelection, DateTime tdCloseoutdate, string tcFohavingfilter, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnOnlyAbitrageclients)
        {
            return new bllImportHairCut(Session2).getArbitrageClients(tnAngleSelection, tdCloseoutdate, tcFohavingfilter, tcExchangecode, tcBooktypecode, tnSettlement,tnOnlyAbitrageclients);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public List<clsZipFile> getClearingMembers(int tnSimplymergefile, DateTime tdCloseoutdate, string tcExchangecode, string tcBooktypecode, int tnSettlement,string tcPs03file, string tcPs04file)
        {
           return new bllImportHairCut(Session2).getClearingMembers(tnSimplymergefile, tdCloseoutdate, tcExchangecode, tcBooktypecode, tnSettlement,tcPs03file, tcPs04file);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getFOBanScripExport(string tcMarketfile, string tcBannedfile, string tcOperation, DateTime tdTransactiondate, out clsZipFile vFileDetail)
        {
           return new bllImportHairCut(Session2).getFOBanScripExport(tcMarketfile, tcBannedfile, tcOperation, tdTransactiondate, out vFileDetail);
        }

        /// <summary>
        /// The banned and unbanned scrip strings and the file detail all come back as out values,
        /// together with the returned zip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Omnenowderivativesbanned(string tcMarketfile, string tcBannedfile, string tcOperation, out string tcBannedscrips, DateTime tdTransactiondate, out string tcUnbannedscrips, bool tlOmnesysfile, string tcExchangecode, out clsZipFile vFileDetail)
        {
           return new bllImportHairCut(Session2).Omnenowderivativesbanned(tcMarketfile, tcBannedfile, tcOperation, out tcBannedscrips, tdTransactiondate, out tcUnbannedscrips, tlOmnesysfile, tcExchangecode, out vFileDetail);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getImportEKYC(getEKYCImport vgetEKYCImport, string tcModified, string tcCalledFrom)
        {
            return new bllImportHairCut(Session2).getImportEKYC(vgetEKYCImport, tcModified, tcCalledFrom);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public void getBobImportEKYC(string icxmlfilename, string icreponsefilename, string tcModified)
        {
            // The eKYC request is filled in here instead of coming from the caller. Its XML
            // directory is fixed to a server-side path, and the request is tagged with the call
            // source.
            getEKYCImport vgetEKYCImport = new getEKYCImport();
            vgetEKYCImport.icxmldirectory = "D:\\ekyc\\bobekycadata";
            vgetEKYCImport.icxmlfilename = icxmlfilename;
            vgetEKYCImport.icreponsefilename = icreponsefilename;
            vgetEKYCImport.icmodified = tcModified;
            // The same source tag is stored on the request and also passed as a separate argument,
            // and tcModified is handled the same way. Both copies reach getImportEKYC_BOB.
            string tcCalledFrom = "BOB";
            vgetEKYCImport.iccalledfromld = tcCalledFrom;
            clsZipFile loClsZip1 = new bllImportHairCut(Session2).getImportEKYC_BOB(vgetEKYCImport, tcModified, tcCalledFrom);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string ImportJVApi(string Firmnumber, string Financialyear, string Datastring, string tcVoucherData, string tcVoucherType)
        {
            // The log file name is bllBase.getFileName() plus a fixed suffix. The full path is the
            // download path followed by that name.
            string tcapilogFileName = bllBase.getFileName() + "_Apicalldata.txt";
            // Each pipe in the voucher data becomes a line break, so a payload such as x|y|z is
            // written as three lines. AppendAllText creates the file if it is missing and
            // otherwise adds to the end. A null tcVoucherData throws here, before any import runs.
            System.IO.File.AppendAllText(bllBase.getDownloadPath("", false) + tcapilogFileName, tcVoucherData.Replace("|", Environment.NewLine));
            // Replaces the request's user with one built from the caller's firm, financial year
            // and data string under a fixed login. Because instancing is per call, this change
            // affects only this invocation.
            Session2 = new Model.modUser();
            Session2.UserName = "Appcall";
            Session2.Password = "Appcall";
            Session2.DataString = Datastring;
            Session2.FirmNumber = Firmnumber;
            Session2.FinancialYear = Financialyear;
            Session2.OleClass = false;
            // Chooses the business method name. "A" gives getImportVoucherEntry, "P" gives
            // getImportPaymentVoucherentry, and any other value, including null, falls back to
            // getImportVoucherEntry.
            string tcApiclassApp = tcVoucherType == "A" ? "getImportVoucherEntry" : tcVoucherType == "P" ? "getImportPaymentVoucherentry" : "getImportVoucherEntry";
            // Only the log file name and the method name are passed, so the voucher rows are not
            // handed over directly. Their only other copy is the file written above.
            return new BLLPaymentImport(Session2).PaymentImportApi(tcapilogFileName, tcApiclassApp);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public List<string> GetRolesDetails(string AddRole, string EditRole, string DeleteRole)
        {
            // Uses bllLDClassLibrary rather than the import classes, and returns the role details
            // as a list of strings.
            return new bllLDClassLibrary(Session2).GetRolesDetails(AddRole, EditRole, DeleteRole);
        }

    }
}
