/*
 * Exposes back-office reference and client master data as WCF operations on the partial
 * MasterService class. Each operation adapts one business-layer class. Each call builds a fresh
 * bll object from the class's currentUser, passes its arguments on unchanged and returns what that
 * object returns, so only currentUser is shared between calls. Most operations return a clsZipFile
 * or a string, and extra results such as counts, role button lists and messages travel in out
 * parameters, which WCF sends back in the reply. Every operation declares a string fault contract.
 */
using System;
using System.Net.Http;
using System.ServiceModel;
using BLL;
using Model;

using System.ServiceModel.Activation;
using System.Data.OleDb;
using System.Data.Common;
using System.Data.SqlClient;

using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Web.UI;

using System.Security.Cryptography;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports;
using System.ServiceModel.Channels;
using System.Security.Policy;
using System.Linq.Expressions;

namespace FenraTo.Web.Services
{
    public partial class MasterService
    {

        /// <summary>
        /// Passes the nine scrip call values to bllAnalystMaster.SetScripAnalyst in the same order.
        /// Nothing is checked here, so the stop loss, target price and time window reach the bll
        /// call exactly as sent.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetScripAnalyst(string tcOptionType, string tcAnalystcode, string tcScripcode, string tcCalltype, string tcBuysell, double tnStoploss, double tnTargetprice, DateTime tdStarttime, DateTime tdEndttime)
        {

            // A new bllAnalystMaster is constructed with currentUser for every request, so nothing
            // built by one call is reused by the next.
            bllAnalystMaster objAnalystMaster = new bllAnalystMaster(currentUser);

            return objAnalystMaster.SetScripAnalyst(tcOptionType, tcAnalystcode, tcScripcode, tcCalltype, tcBuysell, tnStoploss, tnTargetprice, tdStarttime, tdEndttime);
        }

        /// <summary>
        /// Reads details for one client code and segment at the given format number. C# requires
        /// the bll method to assign tnNextFormatNo before it returns, and WCF carries that value
        /// back alongside the clsZipFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetQueryFIICheckGet_Details(string tcClientCode, string tcSegment, int tnFormatNumber, string tcUserState, out int tnNextFormatNo)
        {

            bllQueryFIIConfDetails objQueryFIIConf = new bllQueryFIIConfDetails(currentUser);

            return objQueryFIIConf.GetQueryFIICheckGet_Details(tcClientCode, tcSegment, tnFormatNumber, tcUserState, out tnNextFormatNo);
        }

        /// <summary>
        /// Both out values, vCount and RoleButton, come from the same bll call that builds the
        /// clsZipFile. They therefore describe the same request and the same filter values.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetQueryFIIConfMasterView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string lcSegment, int lnFormatNumber, string tcOptionType, out string[] RoleButton)
        {

            bllQueryFIIConfDetails objQueryFIIConf = new bllQueryFIIConfDetails(currentUser);

            return objQueryFIIConf.GetQueryFIIConfMasterView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, lcSegment, lnFormatNumber, tcOptionType, out RoleButton);
        }


        /// <summary>
        /// Forwards the parameter object, a file path, a file name and UserAction. The returned
        /// string is whatever the bll update reports and is not inspected here.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetQueryFIIConfMasterUpdate(QueryFIIConfDetailsParam vQueryFIIConfParam, string filePath, string fileName, string UserAction)
        {

            bllQueryFIIConfDetails objQueryFIIConf = new bllQueryFIIConfDetails(currentUser);
            return objQueryFIIConf.GetQueryFIIConfMasterUpdate(vQueryFIIConfParam, filePath, fileName, UserAction);

        }
        /// <summary>
        /// The search string and sub-string are forwarded as given, so empty or null values reach
        /// the bll search unchanged.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SearchQueryFIIConfMaster(string lcSearchstring, string lcSubString)
        {
            bllQueryFIIConfDetails objQueryFIIConf = new bllQueryFIIConfDetails(currentUser);
            return objQueryFIIConf.SearchQueryFIIConfMaster(lcSearchstring, lcSubString);
        }

        /// <summary>
        /// Despite the Get prefix, this takes a parameter object plus UserAction and returns a
        /// string, the same shape as the write operations in this file. What UserAction selects is
        /// decided in bllZonalMaster.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetZoneDetails(ZonalParam vZonalParam, string UserAction)
        {


            bllZonalMaster objZonal = new bllZonalMaster(currentUser);
            return objZonal.GetZoneDetails(vZonalParam, UserAction);


        }

        /// <summary>
        /// tcOptionType travels with the nullable record number and the AllRecords flag. vCount is
        /// filled by bllZonalMaster.GetZonal.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetZonal(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount)
        {
            bllZonalMaster objZonal = new bllZonalMaster(currentUser);
            return objZonal.GetZonal(vRecordnumber, AllRecords, tcOptionType, out vCount);
        }





        /// <summary>
        /// The code filter arrives in vCourierCode, a parameter name shared with several other
        /// masters here, and is forwarded unchanged to bllIntroducerMaster.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetIntroducerMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
        {

            bllIntroducerMaster groupMaster = new bllIntroducerMaster(currentUser);
            return groupMaster.GetIntroducerMaster(vRecordnumber, AllRecords, vCourierCode, tcOptionType, out vCount);
        }


        /// <summary>
        /// One bll call yields two results: the returned string and gMessage through its out
        /// parameter. Both reach the caller in the same reply.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetIntroducerMaster(FullIntroducerMaster vIntroducerParam, string UserAction, out string gMessage)
        {
            bllIntroducerMaster newcourier = new bllIntroducerMaster(currentUser);
            return newcourier.SetIntroducerMaster(vIntroducerParam, UserAction, out gMessage);
        }




        /// <summary>
        /// Same read shape as the introducer master, with the same parameter order, but served by
        /// bllTeamLeaderMaster.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetTeamLeaderMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
        {
            bllTeamLeaderMaster groupMaster = new bllTeamLeaderMaster(currentUser);
            return groupMaster.GetTeamLeaderMaster(vRecordnumber, AllRecords, vCourierCode, tcOptionType, out vCount);
        }


        /// <summary>
        /// Takes the model spelled FullTeamLederMaster. Like SetIntroducerMaster, it hands back
        /// both a return string and gMessage.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetTeamLeaderMaster(FullTeamLederMaster vTeamLeaderMasterParam, string UserAction, out string gMessage)
        {
            bllTeamLeaderMaster newcourier = new bllTeamLeaderMaster(currentUser);
            return newcourier.SetTeamLeaderMaster(vTeamLeaderMasterParam, UserAction, out gMessage);
        }

        #region ReferenceMaster
        /// <summary>
        /// Unlike the introducer and team leader reads, this one has no tcOptionType argument, but
        /// it adds a RoleButton out array after vCount.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetReferenceMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, out int vCount, out string[] RoleButton)
        {
            bllReferenceMaster igpMaster = new bllReferenceMaster(currentUser);
            return igpMaster.GetReferenceMaster(vRecordnumber, AllRecords, vCourierCode, out vCount, out RoleButton);
        }

        /// <summary>
        /// The service operation is GenerateRefStateList but the bll method is GenerateStateList. A
        /// caller search must use both names.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GenerateRefStateList()
        {
            bllReferenceMaster Ref = new bllReferenceMaster(currentUser);
            return Ref.GenerateStateList();
        }

        /// <summary>
        /// Forwards the getReferenceMaster model and UserAction. gMessage is assigned by the bll
        /// call before the string result returns.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetReferenceMaster(getReferenceMaster vReferenceMasterParam, string UserAction, out string gMessage)
        {
            bllReferenceMaster ReferenceMaster = new bllReferenceMaster(currentUser);
            return ReferenceMaster.SetReferenceMaster(vReferenceMasterParam, UserAction, out gMessage);
        }
        #endregion ReferenceMaster

        #region Ocupation Master
        /// <summary>
        /// Occupation, designation, additional proof and FATCA lists are all served by
        /// bllReferenceMaster rather than by classes of their own. None of these operations takes
        /// an argument.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetOccupation()
        {
            bllReferenceMaster occ = new bllReferenceMaster(currentUser);
            return occ.GetOccupation();
        }
        #endregion Ocupation Master

        #region Designation Master


        /// <summary>
        /// Parameterless list read through bllReferenceMaster.GetDesignation.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDesignation()
        {
            bllReferenceMaster occ = new bllReferenceMaster(currentUser);
            return occ.GetDesignation();
        }
        #endregion Designation Master

        #region Additional Proof
        /// <summary>
        /// Parameterless list read through bllReferenceMaster.GetAddProof.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetAddProof()
        {
            bllReferenceMaster addproof = new bllReferenceMaster(currentUser);
            return addproof.GetAddProof();
        }
        #endregion Additional Proof


        /// <summary>
        /// Parameterless read through bllReferenceMaster.GetFatcaMasters.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetFatcaMasters()
        {
            bllReferenceMaster objClient = new bllReferenceMaster(currentUser);
            return objClient.GetFatcaMasters();

        }


        #region Realationship Master
        /// <summary>
        /// Reads the relationship master with the same paging arguments and option type as the
        /// introducer read, through bllRelationshipMaster.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetRelationshipMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
        {
            bllRelationshipMaster groupMaster = new bllRelationshipMaster(currentUser);
            return groupMaster.GetRelationshipMaster(vRecordnumber, AllRecords, vCourierCode, tcOptionType, out vCount);
        }


        /// <summary>
        /// The model type is GetRelationshipMaster, which shares its name with the bll read method.
        /// The string result and gMessage both come from SetRelationshipMaster.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetRelationshipMaster(GetRelationshipMaster vRelationshipMasterParam, string UserAction, out string gMessage)
        {
            bllRelationshipMaster groupCode = new bllRelationshipMaster(currentUser);
            return groupCode.SetRelationshipMaster(vRelationshipMasterParam, UserAction, out gMessage);
        }
        #endregion Realationship Master


        #region Product Master Division

        /// <summary>
        /// Here the code filter is named vProductCode rather than vCourierCode. Otherwise the
        /// argument order matches the other master reads.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetFullProductMaster(int? vRecordnumber, bool AllRecords, string vProductCode, string tcOptionType, out int vCount)
        {
            bllProductMaster groupMaster = new bllProductMaster(currentUser);
            return groupMaster.GetFullProductMaster(vRecordnumber, AllRecords, vProductCode, tcOptionType, out vCount);
        }


        /// <summary>
        /// Writes a GetProductMaster model for the given UserAction and returns the bll string
        /// together with gMessage.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetProductMaster(GetProductMaster vProductParam, string UserAction, out string gMessage)
        {
            bllProductMaster groupProd = new bllProductMaster(currentUser);
            return groupProd.SetProductMaster(vProductParam, UserAction, out gMessage);
        }
        #endregion Product Master Division


        /// <summary>
        /// Calls Remissierorderpasson, a bll name without the Get prefix, and takes no arguments.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetRemissierorderpasson()
        {
            bllOrderPassonVariation rmr = new bllOrderPassonVariation(currentUser);
            return rmr.Remissierorderpasson();

        }

        // BulkOrderPassonVariation//
        [FaultContract(typeof(string))]
        [OperationContract]
        public string RemiserFileUpload(string lcFileName, string tcmainfilename)
        {
            // Maps onto RemissierOrderUpload with the file name first and the main file name
            // second. Both are strings, so swapping them would still compile but reach the bll
            // method reversed.
            bllOrderPassonVariation objclient = new bllOrderPassonVariation(currentUser);
            return objclient.RemissierOrderUpload(lcFileName, tcmainfilename);
        }

        // BulkOrderPassonVariation//
        [FaultContract(typeof(string))]
        [OperationContract]
        public string BulkRemiOrdUpload(string lcFileName, string tcmainfilename)
        {
            // Takes the same two file-name arguments as RemiserFileUpload but calls the bulk bll
            // entry point. The two operations differ only in which bll method runs.
            bllOrderPassonVariation objclient = new bllOrderPassonVariation(currentUser);
            return objclient.BulkRemiOrdUpload(lcFileName, tcmainfilename);
        }
        //Varaiation Margin//
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile OdinMarginDataView(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount)
        {

            // Reads margin data through bllOdinVarMargin. vcount is filled by the bll call.
            bllOdinVarMargin modOdinMargin = new bllOdinVarMargin(currentUser);
            return modOdinMargin.OdinMarginDataView(RecordNum, AllRecords, tcOptionType, out vcount);
        }

        //Varaiation Margin//
        [FaultContract(typeof(string))]
        [OperationContract]
        public string OdinMarginSave(modOdionVarMarginParam Modvarmarginparam, string cCalledFor)
        {
            // The bll method is odinMarginSave, spelled with a lower-case first letter. cCalledFor
            // goes in second, where other writes here pass UserAction.
            bllOdinVarMargin modOdin = new bllOdinVarMargin(currentUser);
            return modOdin.odinMarginSave(Modvarmarginparam, cCalledFor);
        }

        //CmsBank//
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCmsBank(int? vRecordnumber, bool AllRecords, string tcOptionName, out int vCount, out string[] RoleButton)
        {
            // Calls GetCMSBank. The option argument is named tcOptionName here, where most other
            // masters use tcOptionType.
            bllCmsBank cmpCMSBank = new bllCmsBank(currentUser);
            return cmpCMSBank.GetCMSBank(vRecordnumber, AllRecords, tcOptionName, out vCount, out RoleButton);
        }


        //GetExcelCmsBank//
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetExcelCmsBank(int? vRecordnumber, string tcOptionType, out string[] RoleButton)
        {
            // Has no AllRecords flag and no count, only the record number and option type. It
            // still returns RoleButton through its out array.
            bllCmsBank cmsbnk = new bllCmsBank(currentUser);
            return cmsbnk.GetCMSBankExcel(vRecordnumber, tcOptionType, out RoleButton);
        }


        //CMSBank//
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile CMSBank(int? vRecordnumber, bool AllRecords, string tcOptionName, out int Count)
        {

            // Returns a count through Count but no RoleButton, unlike GetCmsBank, although both
            // read through bllCmsBank.
            bllCmsBank modCMs = new bllCmsBank(currentUser);
            return modCMs.CMSBankData(vRecordnumber, AllRecords, tcOptionName, out Count);
        }


        //CmsBank//
        [FaultContract(typeof(string))]
        [OperationContract]
        public string ModifyDataOperation(modCMSBank mParams, string UserAction, string tcOptionName)
        {
            // The service name ModifyDataOperation reverses the bll name DataModifyOperation. The
            // model, UserAction and tcOptionName keep their order.
            bllCmsBank objCms = new bllCmsBank(currentUser);
            return objCms.DataModifyOperation(mParams, UserAction, tcOptionName);
        }

        //CmsBank//
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBankCodeDetails()
        {
            // Parameterless read of bank code details from bllCmsBank.
            bllCmsBank objCms = new bllCmsBank(currentUser);
            return objCms.getBankCodeDetails();
        }



        //GetMaster//

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getMasters(int tnClientAngleselection)
        {
            // The second argument to getMasterDetails is fixed as an empty string, so callers
            // choose only tnClientAngleselection. Unlike most operations here, this one disposes
            // its bll object before returning.
            bllClientInformation bll = new bllClientInformation(currentUser);
            clsZipFile m = bll.getMasterDetails(tnClientAngleselection, "");
            // Dispose runs only after getMasterDetails has produced m, which is why the result is
            // held in a local first. Moving this line above the call would dispose the object
            // before it is used.
            bll.Dispose();
            bll = null;
            return m;
        }



        /// <summary>
        /// Takes a FullIntroducerMaster, the same model SetIntroducerMaster uses, so a change to
        /// that model affects both operations.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetCmsBankDetails(FullIntroducerMaster vExchParam, string UserAction)
        {
            bllCmsBank objCms = new bllCmsBank(currentUser);
            return objCms.GetCmsBankDetails(vExchParam, UserAction);
        }

        //Instument Charges//

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetInstruCharge(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount)
        {
            // The bll method is spelled GetIntruCharge. The arguments keep the usual record
            // number, AllRecords, option type and count order.
            bllInstrumentCharges bins = new bllInstrumentCharges(currentUser);
            return bins.GetIntruCharge(vRecordnumber, AllRecords, tcOptionType, out vCount);
        }

        //Instument Charges//
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveInstruCharge(modInstruChargesParam modInstruCharge, string UserAction)
        {
            // The service name SaveInstruCharge maps to SaveInstrumentDetails, with the charges
            // model and UserAction passed in that order.
            bllInstrumentCharges ins = new bllInstrumentCharges(currentUser);
            return ins.SaveInstrumentDetails(modInstruCharge, UserAction);
        }

        /// <summary>
        /// The service name GetExchInstrAdd maps to LoadExchInstru, which takes no arguments.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetExchInstrAdd()
        {
            bllInstrumentCharges objClient = new bllInstrumentCharges(currentUser);
            return objClient.LoadExchInstru();

        }

        /// <summary>
        /// Returns nothing, so the caller gets no result value back. The bll object is disposed
        /// once the save call has returned.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public void ClientQuerySave(string lcFileName)
        {
            bllClientQuery objclntquery = new bllClientQuery(currentUser);
            objclntquery.ClientQuerySave(lcFileName);
            objclntquery.Dispose();
            objclntquery = null;
        }

        /// <summary>
        /// Passes countryname through and disposes the bll object after the clsZipFile is captured
        /// in m.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientQueryDetails(string countryname)
        {
            bllClientQuery objclntquery = new bllClientQuery(currentUser);
            clsZipFile m = objclntquery.getClientQueryDetails(countryname);
            objclntquery.Dispose();
            objclntquery = null;
            return m;

        }
        //ClientQueryIndividual
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientQryIndDet(string OptName)
        {
            // Forwards OptName to getClientQryIndDet, following the same capture-then-dispose
            // order as the other client query reads.
            bllClientQuery objclntquery = new bllClientQuery(currentUser);
            clsZipFile m = objclntquery.getClientQryIndDet(OptName);
            objclntquery.Dispose();
            objclntquery = null;
            return m;
        }

        /// <summary>
        /// Forwards twenty parameters in one fixed order. Each int flag sits beside the filter it
        /// relates to: nchkbranch with the branch code, nchkclientcode with the client range,
        /// tnEntireZone with the zone filter, tnEntireregion with the region filter, tnEntireDate
        /// with the two dates, and tnEntirefamily with the family range. FileList is an out array
        /// placed before the three family arguments.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getQueryDetails(byte[] listObj, int nchkbranch, string tcBranchcode, int nchkclientcode, string ctxtFromClient, string ctxtToClient, string cFirmnumber, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcImportclientlist, int tnEntireDate, DateTime lcStartDate, DateTime lcEndDate, string Option, out string[] FileList, int tnEntirefamily, string tcStartfamilycode, string tcEndFamilycode)
        {
            bllClientQuery objclntquery = new bllClientQuery(currentUser);
            // The arguments are positional and many share a type, so reordering either signature
            // would still compile while shifting values between the string or int arguments.
            clsZipFile m = objclntquery.getQueryDetails(listObj, nchkbranch, tcBranchcode, nchkclientcode, ctxtFromClient, ctxtToClient, cFirmnumber, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tcImportclientlist, tnEntireDate, lcStartDate, lcEndDate, Option, out FileList, tnEntirefamily, tcStartfamilycode, tcEndFamilycode);
            objclntquery.Dispose();
            objclntquery = null;
            return m;
        }



        /// <summary>
        /// Takes no arguments and calls getQueryDetailsTest on bllClientQuery, disposing the object
        /// after the result is held.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getQueryDetailsTest()
        {
            bllClientQuery objclntquery = new bllClientQuery(currentUser);
            clsZipFile m = objclntquery.getQueryDetailsTest();
            objclntquery.Dispose();
            objclntquery = null;
            return m;
        }


        /// <summary>
        /// The service name GetClientMastDPID maps to GetClientDPDetails on bllClientdpidmaster.
        /// vCount and RoleButton are filled by that call.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetClientMastDPID(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            bllClientdpidmaster objconsignormaster = new bllClientdpidmaster(currentUser);
            return objconsignormaster.GetClientDPDetails(vRecordnumber, AllRecords, cclientcode, out vCount, out RoleButton);
        }

        /// <summary>
        /// Reads with the same paging and client code arguments through
        /// bllClientCommItemModification.GetClientCommId.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetClientCommID(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            bllClientCommItemModification objconsignormaster = new bllClientCommItemModification(currentUser);
            return objconsignormaster.GetClientCommId(vRecordnumber, AllRecords, cclientcode, out vCount, out RoleButton);
        }

        /// <summary>
        /// Passes the grid model and UserAction. The bll string is returned unchanged.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public String GetClientCommItemUpdate(modclientcommitemModificationgrd vParam, string UserAction)
        {
            bllClientCommItemModification objconsignormaster = new bllClientCommItemModification(currentUser);
            return objconsignormaster.GetClientCommItemUpdate(vParam, UserAction);

        }


        /// <summary>
        /// The service name GetSplitDPMaster calls GetClientDMaster with the single dpid value.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetSplitDPMaster(string dpid)
        {
            bllClientdpidmaster objconsignormaster = new bllClientdpidmaster(currentUser);
            return objconsignormaster.GetClientDMaster(dpid);
        }

        /// <summary>
        /// Forwards the selection number and filter text to the DP search.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getdpSearchMaster(int tnAngleselection, string lcFilter)
        {
            bllClientdpidmaster objconsignormaster = new bllClientdpidmaster(currentUser);
            return objconsignormaster.getdpSearchMaster(tnAngleselection, lcFilter);
        }

        /// <summary>
        /// The ClientmasterSplitdpid model arrives under the name vAddressParam and is written
        /// according to UserAction.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public String GetdpidDetails(ClientmasterSplitdpid vAddressParam, string UserAction)
        {
            bllClientdpidmaster Splitdpid = new bllClientdpidmaster(currentUser);
            return Splitdpid.GetdpidDetails(vAddressParam, UserAction);


        }
        /// <summary>
        /// The service name DematDetailsCheck calls getDematDetails for one client code and returns
        /// its clsZipFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile DematDetailsCheck(string lcClientcode)
        {
            bllClientdpidmaster objconsignormaster = new bllClientdpidmaster(currentUser);
            return objconsignormaster.getDematDetails(lcClientcode);
        }

        /// <summary>
        /// The fourth argument of bllCliaddmodification.getSearchMaster is always passed as null,
        /// so callers cannot supply it through this operation.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSearchMaster(int tnAngleselection, string lcFilter, int tnOptionNo)
        {
            bllCliaddmodification bll = new bllCliaddmodification(currentUser);
            return bll.getSearchMaster(tnAngleselection, lcFilter, tnOptionNo, null);
        }

        /// <summary>
        /// Same paging, client code and out-parameter shape as the DP and UCC reads, served by
        /// bllCliaddmodification.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetClientAddress(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            bllCliaddmodification objconsignormaster = new bllCliaddmodification(currentUser);
            return objconsignormaster.GetClientAddress(vRecordnumber, AllRecords, cclientcode, out vCount, out RoleButton);
        }



        /// <summary>
        /// Parameterless state and city lookup from bllCliaddmodification.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getstatecitylookup()
        {
            bllCliaddmodification objCtysta = new bllCliaddmodification(currentUser);
            return objCtysta.getstatecitylookup();

        }

        /// <summary>
        /// Writes a CliAddModificationParam for the given UserAction and returns the bll string.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetAddressDetails(CliAddModificationParam vAddressParam, string UserAction)
        {
            bllCliaddmodification clientmaster = new bllCliaddmodification(currentUser);
            return clientmaster.GetAddressDetails(vAddressParam, UserAction);


        }


        /// <summary>
        /// Reads UCC details. vCount and RoleButton are both set by bllCliUccDetails.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetUccDetails(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            bllCliUccDetails objconsignormaster = new bllCliUccDetails(currentUser);
            return objconsignormaster.GetUccDetails(vRecordnumber, AllRecords, cclientcode, out vCount, out RoleButton);
        }

        /// <summary>
        /// UCC and nominee updates both go through bllCliUccDetails, each with its own parameter
        /// model.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public String GetUccUpdate(CliUccDetailsParam vUccParam, string UserAction)
        {
            bllCliUccDetails upd = new bllCliUccDetails(currentUser);
            return upd.GetUccUpdate(vUccParam, UserAction);


        }

        /// <summary>
        /// Calls GetNomineeUpdate with the nominee model and UserAction.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public String GetNomineeUpdate(CliNomineeDetailsParam vNomineeParam, string UserAction)
        {
            bllCliUccDetails updnom = new bllCliUccDetails(currentUser);
            return updnom.GetNomineeUpdate(vNomineeParam, UserAction);


        }

        /// <summary>
        /// Returns RoleButton but no record count. The service name maps to getClientGlobalDetails.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientGlobalOption(string OptionName, out string[] RoleButton)
        {
            bllClientGlobalOption objconsignormaster = new bllClientGlobalOption(currentUser);
            return objconsignormaster.getClientGlobalDetails(OptionName, out RoleButton);
        }

        /// <summary>
        /// The service name GetGlobalOptUpdate maps to getclientglobalupdate, written all in lower
        /// case.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public String GetGlobalOptUpdate(CliGlobalOptionParam vGlobalParam, string UserAction)
        {
            bllClientGlobalOption globalopt = new bllClientGlobalOption(currentUser);
            return globalopt.getclientglobalupdate(vGlobalParam, UserAction);


        }

        /// <summary>
        /// The two out parameters sit between TableName and the trailing brcode and familycode
        /// arguments, and the bll call keeps that same order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetClientMastBrok(int? vRecordnumber, bool AllRecords, string cclientcode, string TableName, out int vCount, out string[] RoleButton, string brcode, string familycode)
        {
            bllClientMasterBrokerage objconsignormaster = new bllClientMasterBrokerage(currentUser);
            return objconsignormaster.GetClientBrokDetails(vRecordnumber, AllRecords, cclientcode, TableName, out vCount, out RoleButton, brcode, familycode);
        }

        /// <summary>
        /// Takes a table name and reads brokerage codes through GetBrokeCodeMaster.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetBrokMaster(string Tablename)
        {
            bllClientMasterBrokerage objconsignormaster = new bllClientMasterBrokerage(currentUser);
            return objconsignormaster.GetBrokeCodeMaster(Tablename);
        }



        /// <summary>
        /// Takes a table name and reads charge codes through the same bll class as GetBrokMaster.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetChargeCodeMaster(string Tablename)
        {
            bllClientMasterBrokerage objconsignormaster = new bllClientMasterBrokerage(currentUser);
            return objconsignormaster.GetChargeCodeMaster(Tablename);
        }

        /// <summary>
        /// The CliMasterParam model arrives under the name vUccParam and is passed to GetBrokUpdate
        /// with UserAction.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public String GetBrokUpdate(CliMasterParam vUccParam, string UserAction)
        {
            bllClientMasterBrokerage clientbrokop = new bllClientMasterBrokerage(currentUser);
            return clientbrokop.GetBrokUpdate(vUccParam, UserAction);


        }




        /// <summary>
        /// Reads contract STP settings with the standard paging, client code, count and RoleButton
        /// arguments.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetContractSTPSetting(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            bllContractSTPSetting objconsignormaster = new bllContractSTPSetting(currentUser);
            return objconsignormaster.GetContractSTPDetails(vRecordnumber, AllRecords, cclientcode, out vCount, out RoleButton);
        }


        /// <summary>
        /// Unlike most writes here, takes no UserAction. Only the parameter model reaches
        /// GetContractStpDetails.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public String GetContractSTPDetails(ClientContractSTPParam vAddressParam)
        {
            bllContractSTPSetting clientmaster = new bllContractSTPSetting(currentUser);
            return clientmaster.GetContractStpDetails(vAddressParam);


        }


        /// <summary>
        /// Reads the exchange master. count and RoleButton are filled by bllExchangeMaster.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getExchangeMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            bllExchangeMaster objexchange = new bllExchangeMaster(currentUser);
            return objexchange.GetExchangeMaster(RecordNum, AllRecords, tcOptionType, out count, out RoleButton);
        }

        /// <summary>
        /// Writes the getExchangeMast model for the given UserAction through GetExchangeDetails.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public String GetExchangeMasterDetail(getExchangeMast vExchParam, string UserAction)
        {
            bllExchangeMaster objexchange = new bllExchangeMaster(currentUser);
            return objexchange.GetExchangeDetails(vExchParam, UserAction);
        }

        /// <summary>
        /// The employee target read is served by bllExchangeMaster.GetEmployeeMaster rather than by
        /// a class of its own.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getEmployeeTargetMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            bllExchangeMaster objexchange = new bllExchangeMaster(currentUser);
            return objexchange.GetEmployeeMaster(RecordNum, AllRecords, tcOptionType, out count, out RoleButton);
        }

        /// <summary>
        /// Saves the employee target model with no UserAction argument, returning the bll string.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public String SetEmpTargetMaster(EmployeeTargetMaster vExchParam)
        {
            bllExchangeMaster objexchange = new bllExchangeMaster(currentUser);
            return objexchange.SetEmpTargetMaster(vExchParam);
        }












        /// <summary>
        /// Reads exchange book types with the standard paging and out-parameter shape.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getGroupExchangeBook(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            bllExchangeBooktype objexchangebook = new bllExchangeBooktype(currentUser);
            return objexchangebook.GetExchangeBooktype(RecordNum, AllRecords, tcOptionType, out count, out RoleButton);
        }

        /// <summary>
        /// Writes the getExchangeBooktype model through GetExchangeBooktypeDetails.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public String getGroupExchangeBookDetail(getExchangeBooktype vExchParam, string UserAction)
        {
            bllExchangeBooktype objexchangebook = new bllExchangeBooktype(currentUser);
            return objexchangebook.GetExchangeBooktypeDetails(vExchParam, UserAction);
        }

        /// <summary>
        /// Parameterless read of the combo data for exchange book types.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getExchBookTypeCombo()
        {
            bllExchangeBooktype objexchangebook = new bllExchangeBooktype(currentUser);
            return objexchangebook.GetExchComboDetails();
        }


        //getAccGroup//
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getAccountGroupDetail(int? RecordNum, bool AllRecords, string OptionType, out int count, out string[] RoleButton, out clsZipFile AccountGroup)
        {
            // Returns two clsZipFile results, the return value and AccountGroup through an out
            // parameter, along with count and RoleButton. All four come from one
            // GetAccountGroupDetail call.
            bllAccountGroup objacc = new bllAccountGroup(currentUser);
            return objacc.GetAccountGroupDetail(RecordNum, AllRecords, OptionType, out count, out RoleButton, out AccountGroup);
        }

        //getAccGroup//
        [FaultContract(typeof(string))]
        [OperationContract]
        public String getAccountGroupMaster(getAccountGroup vExchParam, string UserAction)
        {
            // Takes the same getAccountGroup model and UserAction as getGroupCodeUpdate but calls
            // GetAccountGroupMaster.
            bllAccountGroup objacc = new bllAccountGroup(currentUser);
            return objacc.GetAccountGroupMaster(vExchParam, UserAction);
        }


        //getAccGroup//
        [FaultContract(typeof(string))]
        [OperationContract]
        public String getGroupCodeUpdate(getAccountGroup vActGrpParam, string UserAction)
        {
            // Shares its argument types with getAccountGroupMaster but calls GetActGroupUpdate, so
            // the operation chosen decides which bll path runs.
            bllAccountGroup objacc = new bllAccountGroup(currentUser);
            return objacc.GetActGroupUpdate(vActGrpParam, UserAction);



        }
    }
}
