/*
 * Exposes service operations that each hand the request straight to a business-layer object and
 * return that object's answer unchanged. Every method builds a new business object from
 * currentUser, forwards its arguments, and returns the result as the reply. Most results are a
 * clsZipFile or a list of them. Update-style calls return a string. Some operations also hand back
 * data through ref or out parameters. The only state the methods share is currentUser, so the
 * operations can be called in any order, and each request gets its own business object.
 */
using BLL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.Web;
using System.Web.Configuration;
using System.Web.SessionState;

namespace FenraTo.Web.Services
{
    public partial class MasterService
    {
        /// <summary>
        /// Clientcode is passed by ref, so the business layer may replace it. The caller, including
        /// a remote client through the service reply, receives whatever value it leaves there.
        /// RecordNo and TabOption pass through unchanged, and only the business layer interprets
        /// them.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile getFatcaDetails(int RecordNo, ref string Clientcode, string TabOption)
        {
            // The using block disposes objCIF after getFatcaDetails returns or throws. The
            // returned clsZipFile therefore must not depend on the business object staying open.
            using (bllClientInformation objCIF = new bllClientInformation(currentUser))
            {
                // The ref argument is handed straight through with no local copy, so any change
                // made inside lands directly in the caller's variable.
                return objCIF.getFatcaDetails(RecordNo, ref Clientcode, TabOption);
            }
        }

        /// <summary>
        /// The public operation name differs from the business method only in the case of its first
        /// letter. Clients bind to the service name, so that is the one that must stay stable.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile GetScanImage(string Clientcode)
        {
            // Follows the same disposal pattern as getFatcaDetails: one bllClientInformation per
            // call, released when the block exits.
            using (bllClientInformation objCIF = new bllClientInformation(currentUser))
            {
                return objCIF.getScanImage(Clientcode);
            }
        }

        /// <summary>
        /// Unlike getFatcaDetails, Clientcode is taken by value here, so a change made by the
        /// business layer is not reported back to the caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile getCentralKycDetails(int RecordNo, string Clientcode)
        {
            using (bllClientInformation objCIF = new bllClientInformation(currentUser))
            {
                return objCIF.getCentralKycDetails(RecordNo, Clientcode);
            }
        }

        /// <summary>
        /// From this operation on, the business object is created without a using block, and
        /// nothing disposes it explicitly after the result is returned. Both arguments are
        /// forwarded as received: this layer does no validation, so null or empty strings reach
        /// GetScanUploadMasters as is.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile getScanUploadMasterDetails(Int32 tnAngleSelection, String tcMainString)
        {
            bllScanUploadDetails objclsScanUpload = new bllScanUploadDetails(currentUser);
            return objclsScanUpload.GetScanUploadMasters(tnAngleSelection, tcMainString);
        }

        /// <summary>
        /// The operation name UdateScanUpload differs from the business call getScanUpload it
        /// forwards to. Renaming the service method changes the operation clients call, while
        /// renaming the business method does not.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public String UdateScanUpload(getClientListCrietria objGetClientListCrietria, string UserAction)
        {
            bllScanUploadDetails objclsScanUpload = new bllScanUploadDetails(currentUser);
            return objclsScanUpload.getScanUpload(objGetClientListCrietria, UserAction);
        }

        /// <summary>
        /// Clientcode and DocumentID are forwarded untouched and in the same order. Both are
        /// strings, so swapping them would compile without complaint.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile GetScanUploadImage(string Clientcode, string DocumentID)
        {
            bllScanUploadDetails objclsScanUpload = new bllScanUploadDetails(currentUser);
            return objclsScanUpload.getScanImageUpload(Clientcode, DocumentID);
        }

        /// <summary>
        /// Shares the getClientListCrietria criteria model with UdateScanUpload, so a change to
        /// that model affects both operations at once.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile GetScanImageDetails(getClientListCrietria objGetClientListCrietria)
        {
            bllScanUploadDetails objclsScanUpload = new bllScanUploadDetails(currentUser);
            return objclsScanUpload.GetScanImageDetails(objGetClientListCrietria);
        }

        /// <summary>
        /// The service name lacks the trailing s of the business method getSubBrokMasterDetails. No
        /// arguments are taken; the business object built from currentUser decides what is
        /// returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSubBrokMasterDetail()
        {
            bllSubBrokVariation objclsubBrok = new bllSubBrokVariation(currentUser);
            return objclsubBrok.getSubBrokMasterDetails();
        }

        /// <summary>
        /// The three strings are forwarded in declaration order. Because they share a type, a
        /// reordering here would not be caught by the compiler.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile getSubBrokFillMaster(String Cbranchcode, string lcFilter, string Criteria)
        {
            bllSubBrokVariation objclsubBrok = new bllSubBrokVariation(currentUser);
            return objclsubBrok.getSubBrokFillMaster(Cbranchcode, lcFilter, Criteria);
        }

        /// <summary>
        /// Despite its Get prefix, this forwards to GetSubBrokVarUpdate and returns a string rather
        /// than a clsZipFile, the same shape as the other update-style operations in this class.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public String GetSubBrokVariation(SubBrokerageDetailSC vUccParam, string UserAction)
        {
            bllSubBrokVariation objclsubBrok = new bllSubBrokVariation(currentUser);
            return objclsubBrok.GetSubBrokVarUpdate(vUccParam, UserAction);
        }

        /// <summary>
        /// A single selection string is passed through to BLLGlobalSettings. The packaged result
        /// comes back without any processing at this layer.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile GetGlobalSelectionDetails(string selectionCriteria)
        {
            BLLGlobalSettings objclsGlobalSettingBLL = new BLLGlobalSettings(currentUser);
            return objclsGlobalSettingBLL.GetGlobalSelectionDetails(selectionCriteria);
        }


        /// <summary>
        /// Returns a list of clsZipFile rather than one, so a single call can carry several
        /// packaged results. The filters come in pairs, an int tnEntire value followed by a string
        /// filter, for zone, region, branch, family, dealer, team, introducer, relationship and
        /// subfamily. tnignoreswprovider is a short, unlike the other numeric parameters.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public List<clsZipFile> GetMarginDetails(String fileName,
                                           string tcPeriodicity, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
                                           int tnEntirebranch, string tcBranchfilter, int tnEntireFamily, string tcFamilyfilter, int tnEntiredealer
                                           , string tcDealerfilter, int tnEntireteam, string tcTeamfilter, int tnEntireintroducer, string tcIntrofilter
                                           , int tnEntireRelationship, string tcRelationfilter, int tnEntiresubfamily, string tcSubfamilyfilter
                                           , int tnSoftwareprovider, short tnignoreswprovider)
        {

            BLLGlobalSettings objclsGlobalSettingBLL = new BLLGlobalSettings(currentUser);
            // Every argument is passed positionally in declaration order. Moving or inserting a
            // parameter here without making the same change in BLLGlobalSettings.GetMarginDetails
            // would silently mismatch the same-typed string and int arguments.
            return objclsGlobalSettingBLL.GetMarginDetails(fileName, tcPeriodicity, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter
                                        , tnEntirebranch, tcBranchfilter, tnEntireFamily, tcFamilyfilter, tnEntiredealer
                                        , tcDealerfilter, tnEntireteam, tcTeamfilter, tnEntireintroducer, tcIntrofilter
                                        , tnEntireRelationship, tcRelationfilter, tnEntiresubfamily, tcSubfamilyfilter
                                        , tnSoftwareprovider, tnignoreswprovider);
        }

        /// <summary>
        /// fileName and tcOptionName are both strings and go through in the same order. The string
        /// returned is whatever the business layer produces.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public String InsertMarginDetails(String fileName, string tcOptionName)
        {
            BLLGlobalSettings objclsGlobalSettingBLL = new BLLGlobalSettings(currentUser);
            return objclsGlobalSettingBLL.InsertMarginDetails(fileName, tcOptionName);
        }

        /// <summary>
        /// The single int is forwarded as received. No range check happens here, so zero or
        /// negative values reach the business layer unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile GetPeriodicity(int ctclSoftwareProvider)
        {
            BLLGlobalSettings objclsGlobalSettingBLL = new BLLGlobalSettings(currentUser);
            return objclsGlobalSettingBLL.GetPeriodicity(ctclSoftwareProvider);
        }

        /// <summary>
        /// The service name differs from the business method QuickSave it calls. The two names can
        /// change independently without affecting each other.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public String QuickSaveMarginDetails(String fileName)
        {
            BLLGlobalSettings objclsGlobalSettingBLL = new BLLGlobalSettings(currentUser);
            return objclsGlobalSettingBLL.QuickSave(fileName);
        }

        /// <summary>
        /// RoleButton is an out parameter, which C# requires the business layer to assign before
        /// returning normally. It travels back to the client alongside the clsZipFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile getRegionalDetails(out string[] RoleButton)
        {
            bllRegionalMaster objBllRegionalMast = new bllRegionalMaster(currentUser);
            return objBllRegionalMast.getRegionalDetails(out RoleButton);
        }

        /// <summary>
        /// Has the same shape as getRegionalDetails and uses the same business type. Each call
        /// still creates its own bllRegionalMaster.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile getZonalCode(out string[] RoleButton)
        {
            bllRegionalMaster objBllRegionalMast = new bllRegionalMaster(currentUser);
            return objBllRegionalMast.getZonalCode(out RoleButton);
        }

        /// <summary>
        /// The parameter object and UserAction are forwarded as received, and the string result is
        /// returned unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public String ExProcRegionalMast(RegionalMasterParam vGetProcRegionalParam, string UserAction)
        {
            bllRegionalMaster objBllRegionalMast = new bllRegionalMaster(currentUser);
            return objBllRegionalMast.ExProcRegionalMast(vGetProcRegionalParam, UserAction);
        }

        /// <summary>
        /// The parameter name Optiion is kept as spelled. Parameter names form part of the
        /// operation's message, so renaming it can break existing clients.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile get2or3dpdetails(String Clientcode, String Optiion)
        {
            bllWMSDetails objBllWMSDetails = new bllWMSDetails(currentUser);
            return objBllWMSDetails.get2or3dpdetails(Clientcode, Optiion);
        }

        /// <summary>
        /// FileName and Optiion go to WMSUpdateData in the same order. The returned string passes
        /// straight back to the caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public String WMSUpdateData(String FileName, String Optiion)
        {
            bllWMSDetails objBllWMSDetails = new bllWMSDetails(currentUser);
            return objBllWMSDetails.WMSUpdateData(FileName, Optiion);
        }

        /// <summary>
        /// Forwards to getClientlisttable, a different name from the service operation. Seven
        /// arguments are passed positionally. The four trailing strings share a type, so swapping
        /// any of them would compile without complaint.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile getWMSClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            bllWMSDetails objBllWMSDetails = new bllWMSDetails(currentUser);
            return objBllWMSDetails.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, tcBackend);
        }

        /// <summary>
        /// Takes no input; the business object built from currentUser alone shapes the result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile getClientView()
        {
            BLLDalvezoCMView objBllDalvezoCMView = new BLLDalvezoCMView(currentUser);
            return objBllDalvezoCMView.getClientView();
        }

        /// <summary>
        /// The ModClient object is handed over as received. A null client reaches the business
        /// layer without a check here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile getClientDetailView(ModClient client)
        {
            BLLDalvezoCMView objBllDalvezoCMView = new BLLDalvezoCMView(currentUser);
            return objBllDalvezoCMView.getClientDetailView(client);
        }

        /// <summary>
        /// The argument order changes when forwarding: the service takes oFEFilter then fileName,
        /// but the business call receives fileName first. Any signature change has to keep that
        /// mapping intact.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public List<clsZipFile> getPreferenceData(FEFilterParam oFEFilter, String fileName, bool applyForAllClient)
        {
            BLLFrontEndPreference objBLLFrontEndPreference = new BLLFrontEndPreference(currentUser);
            return objBLLFrontEndPreference.getPreferenceData(fileName, oFEFilter, applyForAllClient);
        }

        /// <summary>
        /// A single file name is forwarded, and the string result is returned as is.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public String InsertPreferenceDetails(String fileName)
        {
            BLLFrontEndPreference objBLLFrontEndPreference = new BLLFrontEndPreference(currentUser);
            return objBLLFrontEndPreference.InsertPreferenceDetails(fileName);
        }

        /// <summary>
        /// Takes no arguments and returns whatever packaged data getInstrumentData builds.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getInstrumentData()
        {
            BLLFrontEndPreference objBLLFrontEndPreference = new BLLFrontEndPreference(currentUser);
            return objBLLFrontEndPreference.getInstrumentData();
        }

        /// <summary>
        /// Takes the same zone-to-subfamily filter pairs as GetMarginDetails, led by tcPeriodicity.
        /// It ends with tnSoftwareprovider and an int tnTemplateselection, and forwards all 21
        /// arguments positionally to getrelifrontendprf.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetRelifrontendpref(string tcPeriodicity, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireFamily, string tcFamilyfilter, int tnEntiredealer, string tcDealerfilter, int tnEntireteam, string tcTeamfilter, int tnEntireintroducer, string tcIntrofilter, int tnEntireRelationship, string tcRelationfilter, int tnEntiresubfamily, string tcSubfamilyfilter, int tnSoftwareprovider, int tnTemplateselection)
        {
            bllReliFrontendpref objBllReliFrntpref = new bllReliFrontendpref(currentUser);
            return objBllReliFrntpref.getrelifrontendprf(tcPeriodicity, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tnEntireFamily, tcFamilyfilter, tnEntiredealer, tcDealerfilter, tnEntireteam, tcTeamfilter, tnEntireintroducer, tcIntrofilter, tnEntireRelationship, tcRelationfilter, tnEntiresubfamily, tcSubfamilyfilter, tnSoftwareprovider, tnTemplateselection);
        }

        /// <summary>
        /// The int and string are forwarded in order to getExchRule on a new bllReliFrontendpref.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchRule(int tnctclsoftware, string lcOption)
        {
            bllReliFrontendpref objBllReliFrntpref = new bllReliFrontendpref(currentUser);
            return objBllReliFrntpref.getExchRule(tnctclsoftware, lcOption);
        }

        /// <summary>
        /// The service name Updatefrontndpref and the business name UpdateFrontendpre differ in
        /// spelling. Only the service name is visible to clients.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string Updatefrontndpref(string tcFilename)
        {
            bllReliFrontendpref objBllReliFrntpref = new bllReliFrontendpref(currentUser);
            return objBllReliFrntpref.UpdateFrontendpre(tcFilename);
        }

        /// <summary>
        /// Unlike GetRelifrontendpref, there is no leading periodicity string. After the filter
        /// pairs come tcComFirmnumber, tcPeriodicityfilter, tcVersionControl and
        /// tnTemplateselection.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ExportFrontendpref(int tnEntireZone
                                        , string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch
                                        , string tcBranchfilter, int tnEntireFamily, string tcFamilyfilter, int tnEntiredealer
                                        , string tcDealerfilter, int tnEntireteam, string tcTeamfilter, int tnEntireintroducer
                                        , string tcIntrofilter, int tnEntireRelationship, string tcRelationfilter, int tnEntiresubfamily
                                        , string tcSubfamilyfilter, int tnSoftwareprovider, string tcComFirmnumber
                                        , string tcPeriodicityfilter, string tcVersionControl, int tnTemplateselection)
        {

            bllReliFrontendpref objBllReliFrntpref = new bllReliFrontendpref(currentUser);
            // Arguments are passed positionally to GetExportedClforFrontendPref in declaration
            // order. Several adjacent strings share a type, so their order must match the business
            // signature exactly.
            return objBllReliFrntpref.GetExportedClforFrontendPref(tnEntireZone
                                    , tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch
                                    , tcBranchfilter, tnEntireFamily, tcFamilyfilter, tnEntiredealer
                                    , tcDealerfilter, tnEntireteam, tcTeamfilter, tnEntireintroducer
                                    , tcIntrofilter, tnEntireRelationship, tcRelationfilter, tnEntiresubfamily
                                    , tcSubfamilyfilter, tnSoftwareprovider, tcComFirmnumber
                                    , tcPeriodicityfilter, tcVersionControl, tnTemplateselection);
        }

        /// <summary>
        /// The scrip code is forwarded unchanged to bllCompBookTyp.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getScripexbooktype(string tcScripcode)
        {
            bllCompBookTyp objbllcmpbooktyp = new bllCompBookTyp(currentUser);
            return objbllcmpbooktyp.getScripexbooktype(tcScripcode);
        }

        /// <summary>
        /// vRecordnumber is nullable, and a null is forwarded as null. How it combines with
        /// AllRecords is decided by the business layer. Count and RoleButton are out parameters
        /// assigned there and returned to the caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getScripCodedetails(int? vRecordnumber, bool AllRecords, string tcOptionType, out int Count, out string[] RoleButton)
        {
            bllCompBookTyp objbllcmpbooktyp = new bllCompBookTyp(currentUser);
            return objbllcmpbooktyp.getScripCodedetails(vRecordnumber, AllRecords, tcOptionType, out Count, out RoleButton);
        }

        /// <summary>
        /// The search string goes through untouched. Empty or null input is not filtered at this
        /// layer.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile ScripSearch(string tcmainstring)
        {
            bllCompBookTyp objbllcmpbooktyp = new bllCompBookTyp(currentUser);
            return objbllcmpbooktyp.ScripSearch(tcmainstring);
        }

        /// <summary>
        /// The code and the XML file string are forwarded in order. The string result comes back
        /// unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string Scripexbooktypeadd(string tcScripcode, string tcScripxmlfile)
        {
            bllCompBookTyp objbllcmpbooktyp = new bllCompBookTyp(currentUser);
            return objbllcmpbooktyp.Scripexbooktypeadd(tcScripcode, tcScripxmlfile);
        }

        /// <summary>
        /// RoleButton is filled by the business layer and returned with the clsZipFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getReciptExsitingDetails(out string[] RoleButton)
        {
            bllReciptExsiting objbllreciptsexsting = new bllReciptExsiting(currentUser);
            return objbllreciptsexsting.getReciptExsitingDetails(out RoleButton);
        }

        /// <summary>
        /// tnreprocess and tnhoreprocess are ints passed as received, with UserAction last. All
        /// five arguments keep their declared order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string InsertUpdateReceipt(string tcCode, string tcDesc, int tnreprocess, int tnhoreprocess, string UserAction)
        {
            bllReciptExsiting objbllreciptsexsting = new bllReciptExsiting(currentUser);
            return objbllreciptsexsting.InsertUpdateReceipt(tcCode, tcDesc, tnreprocess, tnhoreprocess, UserAction);
        }

        /// <summary>
        /// Takes no input and returns the packaged result of getExchangesBranch.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchangesBranch()
        {
            bllBeneficiaryIDMap objbllbeneficiaryidmap = new bllBeneficiaryIDMap(currentUser);
            return objbllbeneficiaryidmap.getExchangesBranch();
        }

        /// <summary>
        /// The four strings are forwarded positionally. Since they share a type, their order must
        /// match SetBeneFiciaryIDMap exactly.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetBeneFiciaryIDMap(string ExchangeCode, string BranchCode, string DPID, string DPCODE)
        {
            bllBeneficiaryIDMap objbllbeneficiaryidmap = new bllBeneficiaryIDMap(currentUser);
            return objbllbeneficiaryidmap.SetBeneFiciaryIDMap(ExchangeCode, BranchCode, DPID, DPCODE);
        }

        /// <summary>
        /// Forwards to GetPOAIdMaster, whose name differs in case. It has the same nullable-record,
        /// AllRecords and out Count/RoleButton shape as getScripCodedetails.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getPOAIDMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            bllPOAIDMaster objbllpoaidmast = new bllPOAIDMaster(currentUser);
            return objbllpoaidmast.GetPOAIdMaster(RecordNum, AllRecords, tcOptionType, out count, out RoleButton);
        }

        /// <summary>
        /// Argument order changes when forwarding: tcAction moves ahead of tnNoOfCopies and
        /// tcCompnayName. Because the int sits between the strings, a wrong mapping would not
        /// compile, but swapping the string positions would.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPOAIDDosFile(string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            bllPOAIDMaster objbllpoaidmast = new bllPOAIDMaster(currentUser);
            return objbllpoaidmast.getPOAIdDosFile(tcOutputFileName, tcAction, tnNoOfCopies, tcCompnayName);
        }

        /// <summary>
        /// The entity, UserAction and OptionType are forwarded in order, and the business layer's
        /// string result is returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string GetPOAIDDetails(POAIDMasterEntity vPOAIdParam, string UserAction, string OptionType)
        {
            bllPOAIDMaster objbllpoaidmast = new bllPOAIDMaster(currentUser);
            return objbllpoaidmast.GetPOAIDDetails(vPOAIdParam, UserAction, OptionType);
        }


        /// <summary>
        /// Uses bllNarrationMaster, and RoleButton is assigned there as an out parameter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getChqbouncemaster(out string[] RoleButton)
        {
            bllNarrationMaster objbllnarrationmaster = new bllNarrationMaster(currentUser);
            return objbllnarrationmaster.getChqbouncemaster(out RoleButton);
        }

        /// <summary>
        /// Returns two string arrays from one RoleCheck call: the method result and RoleButton.
        /// objbool only holds the result until it is returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string[] RoleCheckforReqprocmast(out string[] RoleButton)
        {
            string[] objbool;
            bllRequestProcessMaster objbllreqproc = new bllRequestProcessMaster(currentUser);
            objbool = objbllreqproc.RoleCheck(out RoleButton);
            return objbool;
        }

        /// <summary>
        /// Takes no input; GetData on a new bllRequestProcessMaster produces the packaged result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Getdata()
        {
            bllRequestProcessMaster objbllreqproc = new bllRequestProcessMaster(currentUser);
            return objbllreqproc.GetData();
        }

        /// <summary>
        /// The process model, firm number and action string are forwarded in declared order, and
        /// the string result passes back.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string InsertRequestprocMas(ProcessMasterSC _lstobj, string tcFirmNumber, string useraction)
        {
            bllRequestProcessMaster objbllreqproc = new bllRequestProcessMaster(currentUser);
            return objbllreqproc.InsertRequestprocMas(_lstobj, tcFirmNumber, useraction);
        }

        /// <summary>
        /// Unlike most insert-style operations here, this one returns a clsZipFile rather than a
        /// string status.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile InsertCodeChange(string FileName, string optionName)
        {
            bllCodeChange objbllcodechange = new bllCodeChange(currentUser);
            return objbllcodechange.InsertCodeChange(FileName, optionName);
        }

        /// <summary>
        /// The out parameter comes before OptionName in this signature. The service name RoleCheck
        /// is separate from the other role-check operations, which use other business types.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string[] RoleCheck(out string[] RoleButton, string OptionName)
        {
            string[] objbool;
            bllCodeChange objbllcodechange = new bllCodeChange(currentUser);
            objbool = objbllcodechange.RoleCheck(out RoleButton, OptionName);
            return objbool;
        }

        /// <summary>
        /// The two dates go to GetDetailsfromtblbrchreq without checking that ldStartDate precedes
        /// ldEndDate, so that check, if any, happens in the business layer.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDetailsfromtbl(DateTime ldStartDate, DateTime ldEndDate, string OptionName)
        {
            bllCodeChange objbllcodechange = new bllCodeChange(currentUser);
            return objbllcodechange.GetDetailsfromtblbrchreq(ldStartDate, ldEndDate, OptionName);
        }

        /// <summary>
        /// The list is forwarded as received to GetDetailsfromImport. A null or empty list is not
        /// intercepted here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDetailsfromImp(string OptionName, List<ModClientCodeChange> lstClientcode)
        {
            bllCodeChange objbllcodechange = new bllCodeChange(currentUser);
            return objbllcodechange.GetDetailsfromImport(OptionName, lstClientcode);
        }

        /// <summary>
        /// The substring is passed through to getScripCode on a new bllCodeChange.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getScripCode(string tcSubString)
        {
            bllCodeChange objbllcodechange = new bllCodeChange(currentUser);
            return objbllcodechange.getScripCode(tcSubString);
        }

        /// <summary>
        /// The branch code string goes through unchanged, and the business layer's string answer is
        /// returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string CheckActiveBranch(string lcBranchCode)
        {
            bllCodeChange objbllcodechange = new bllCodeChange(currentUser);
            return objbllcodechange.CheckActiveBranch(lcBranchCode);
        }

        /// <summary>
        /// Both strings are forwarded in declared order. The clsZipFile result is returned
        /// unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile SearchAccountTable(string lcSearchstring, string lcSubString)
        {
            bllCodeChange objbllcodechange = new bllCodeChange(currentUser);
            return objbllcodechange.SearchAccountTable(lcSearchstring, lcSubString);
        }

        /// <summary>
        /// Takes no arguments; FillBranchLookup alone determines the result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile FillBranchLookup()
        {
            bllCodeChange objbllcodechange = new bllCodeChange(currentUser);
            return objbllcodechange.FillBranchLookup();
        }

        /// <summary>
        /// The service name getExchange maps to GetExchange on bllPositionLimit, differing only in
        /// case.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExchange()
        {
            bllPositionLimit objbllPositionLimit = new bllPositionLimit(currentUser);
            return objbllPositionLimit.GetExchange();
        }

        /// <summary>
        /// Forwards to GetPositionLimitlst with the exchange string and the expiry date in the same
        /// order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPosLimit(string ldExchange, DateTime ldExpirydate)
        {
            bllPositionLimit objbllPositionLimit = new bllPositionLimit(currentUser);
            return objbllPositionLimit.GetPositionLimitlst(ldExchange, ldExpirydate);
        }

        /// <summary>
        /// The file name and transaction date are forwarded in order, and the string result is
        /// returned.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string UpdatePosLimit(string tcFileName, DateTime tdTrandate)
        {
            bllPositionLimit objbllPositionLimit = new bllPositionLimit(currentUser);
            return objbllPositionLimit.UpdatePosLimit(tcFileName, tdTrandate);
        }

        /// <summary>
        /// The date pair goes to GetClientListTable unchecked, so an inverted range reaches the
        /// business layer as given.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(String))]
        public clsZipFile getClientClosingList(DateTime startDate, DateTime endDate)
        {
            bllSegmentClosure objbllsegmentclusure = new bllSegmentClosure(currentUser);
            return objbllsegmentclusure.GetClientListTable(startDate, endDate);
        }

        /// <summary>
        /// Takes no arguments; getSegmentClosureDocument on a new bllSegmentClosure builds the
        /// result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSegmentClosureDocument()
        {
            bllSegmentClosure objbllsegmentclusure = new bllSegmentClosure(currentUser);
            return objbllsegmentclusure.getSegmentClosureDocument();
        }

        /// <summary>
        /// The search string is forwarded to bllHirerchymaster without change.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetStateGstAccDet(string tcMainstring)
        {
            bllHirerchymaster objbllstateaccdetails = new bllHirerchymaster(currentUser);
            return objbllstateaccdetails.GetStateGstAccDet(tcMainstring);
        }

        /// <summary>
        /// The modStateGstAcc object is passed whole. A null parameter is not checked at this
        /// layer.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveStateGstAcc(modStateGstAcc param)
        {
            bllHirerchymaster objbllstateaccdetails = new bllHirerchymaster(currentUser);
            return objbllstateaccdetails.SaveStateGstAcc(param);
        }

        /// <summary>
        /// Shares the nullable-record, AllRecords and two out parameters pattern with
        /// getPOAIDMaster, and adds tcOptionName before the out parameters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetStateAccDetails(int? RecordNum, bool AllRecords, string tcOptionType, string tcOptionName, out int count, out string[] RoleButton)
        {
            bllHirerchymaster objbllstateaccdetails = new bllHirerchymaster(currentUser);
            return objbllstateaccdetails.GetStateAccDetails(RecordNum, AllRecords, tcOptionType, tcOptionName, out count, out RoleButton);
        }

        /// <summary>
        /// Takes no input; getFirm on a new bllMastDetSynchronization supplies the result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getFirm()
        {
            bllMastDetSynchronization objbllmastdestsynch = new bllMastDetSynchronization(currentUser);
            return objbllmastdestsynch.getFirm();
        }

        /// <summary>
        /// This is the one operation in this class that returns a model object, modMastDetSynch,
        /// instead of a clsZipFile, list or string. The six int flags are forwarded positionally
        /// after tcCompFilter.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public modMastDetSynch GetSynchDetails(string tcCompFilter, int tcncliadddet, int tcncliuccdet, int tcncliemaildet, int tcncliuserdeffield
                                                , int tcnclicontropt, int tcncliremissierdet)
        {
            bllMastDetSynchronization objbllmastdestsynch = new bllMastDetSynchronization(currentUser);
            return objbllmastdestsynch.GetSynchDetails(tcCompFilter, tcncliadddet, tcncliuccdet, tcncliemaildet, tcncliuserdeffield, tcnclicontropt, tcncliremissierdet);
        }

        /// <summary>
        /// The list string is forwarded to GetTurnBrokClilist unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetTurnBrokClilist(string tcMainList)
        {
            bllTurnOverBrokStartDt objbllturnbrokstartdt = new bllTurnOverBrokStartDt(currentUser);
            return objbllturnbrokstartdt.GetTurnBrokClilist(tcMainList);
        }

        /// <summary>
        /// The client code, start date and action string go through in declared order, and the
        /// string status is returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string InsertData(string tcClientcode, DateTime dtStartDate, string UserAction)
        {
            bllTurnOverBrokStartDt objbllturnbrokstartdt = new bllTurnOverBrokStartDt(currentUser);
            return objbllturnbrokstartdt.InsertData(tcClientcode, dtStartDate, UserAction);
        }

        /// <summary>
        /// Only the client code is passed, and the business layer's string result comes back as is.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string DeleteData(string tcClientcode)
        {
            bllTurnOverBrokStartDt objbllturnbrokstartdt = new bllTurnOverBrokStartDt(currentUser);
            return objbllturnbrokstartdt.DeleteData(tcClientcode);
        }

        /// <summary>
        /// The option type string is forwarded unchanged to GetJournalDetail.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetJournalDetail(string tcOptionType)
        {
            bllTurnOverBrokStartDt objbllturnbrokstartdt = new bllTurnOverBrokStartDt(currentUser);
            return objbllturnbrokstartdt.GetJournalDetail(tcOptionType);
        }

        /// <summary>
        /// The client code is passed through, and the string the business layer returns is handed
        /// straight back.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string CheckClientMaster(string tcClientcode)
        {
            bllTurnOverBrokStartDt objbllturnbrokstartdt = new bllTurnOverBrokStartDt(currentUser);
            return objbllturnbrokstartdt.CheckClientMaster(tcClientcode);
        }

        /// <summary>
        /// Follows the same pattern as RoleCheckforReqprocmast but uses bllTurnOverBrokStartDt. One
        /// call yields both arrays.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string[] RoleCheckforTurnBrokStDt(out string[] RoleButton)
        {
            string[] objbool;
            bllTurnOverBrokStartDt objbllturnbrokstartdt = new bllTurnOverBrokStartDt(currentUser);
            objbool = objbllturnbrokstartdt.RoleCheck(out RoleButton);
            return objbool;
        }

        /// <summary>
        /// The filter string goes to BrokTypeClientlist unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile BrokTypeClientlist(string tcFilter)
        {
            bllBrokTypeChange objbllbroktypechange = new bllBrokTypeChange(currentUser);
            return objbllbroktypechange.BrokTypeClientlist(tcFilter);
        }

        /// <summary>
        /// DirFileType is forwarded as received to GetExchangeList.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetExchangeList(string DirFileType)
        {
            bllBrokTypeChange objbllbroktypechange = new bllBrokTypeChange(currentUser);
            return objbllbroktypechange.GetExchangeList(DirFileType);
        }

        /// <summary>
        /// OptName passes through to GetBrokTypeData with no processing here.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetBrokTypeData(string OptName)
        {
            bllBrokTypeChange objbllbroktypechange = new bllBrokTypeChange(currentUser);
            return objbllbroktypechange.GetBrokTypeData(OptName);
        }

        /// <summary>
        /// Forwards to GetBrokCode, a different name from the service operation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetBrokeTypeBrokCode()
        {
            bllBrokTypeChange objbllbroktypechange = new bllBrokTypeChange(currentUser);
            return objbllbroktypechange.GetBrokCode();
        }

        /// <summary>
        /// Returns a clsZipFile rather than a string. The three strings are forwarded in declared
        /// order.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile InsertBrokTypeData(string tcfilename, string flag, string OptionName)
        {
            bllBrokTypeChange objbllbroktypechange = new bllBrokTypeChange(currentUser);
            return objbllbroktypechange.InsertBrokTypeData(tcfilename, flag, OptionName);
        }

        /// <summary>
        /// The client code is passed through, and the business layer's string answer comes back
        /// unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ClientCodeExist(string tcClientCode)
        {
            bllBrokTypeChange objbllbroktypechange = new bllBrokTypeChange(currentUser);
            return objbllbroktypechange.ClientCodeExist(tcClientCode);
        }


        /// <summary>
        /// The file name string is forwarded as received to GetClientNamelist.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClientNamelist(string tcFilename)
        {
            bllBrokTypeChange objbllbroktypechange = new bllBrokTypeChange(currentUser);
            return objbllbroktypechange.GetClientNamelist(tcFilename);
        }

        /// <summary>
        /// Takes no arguments; getStatelookup on a new BLLStateWiseStamp supplies the packaged
        /// result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getStatelookup()
        {
            BLLStateWiseStamp objbllstatelookup = new BLLStateWiseStamp(currentUser);
            return objbllstatelookup.getStatelookup();
        }

    }
}
