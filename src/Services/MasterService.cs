/*
 * Exposes a set of service operations that are each a one-line pass-through: the operation builds
 * a fresh business-layer object from currentUser, calls the method of the same or a similar name
 * on it, and returns that result unchanged. Read operations return a clsZipFile and write
 * operations return a string. Any out or ref argument is filled by the business call and goes back
 * to the caller with the reply. No operation keeps state between calls, because each one makes a
 * new business object, so only what currentUser carries reaches the business layer. Where the
 * business class is bllClientInformation, the object is wrapped in using so it is disposed once
 * the result has been taken.
 */
using System;
using System.Collections.Generic;
using System.Web.Security;
using System.Web.Script.Serialization;
using System.Web;
using System.Data.OleDb;
using System.Xml.XPath;
using System.Xml.Schema;
using System.ServiceModel;
using FenraTo.Web;
using BLL;
using FenraTo.Web.Services;
using Model;
using Model.Paramaters;


namespace FenraTo.Web.Services
{
    public partial class MasterService
    {
        #region State Wise Stamp

        /// <summary>
        /// FaultContract(typeof(string)) lets this operation report a failure to the client as a
        /// fault whose detail is a string, so callers handle FaultException&lt;string&gt; rather
        /// than a normal return value. The order of the two attributes has no effect.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getcommodityDet(string tcExch, string tcState, string tcSearchCode)
        {
            // The BLLStateWiseStamp instance lives only for this call and is not wrapped in using,
            // unlike the bllClientInformation calls further down.
            return new BLLStateWiseStamp(currentUser).getcommodityDet(tcExch, tcState, tcSearchCode);
        }

        /// <summary>
        /// The whole list goes to the business layer in one call. This layer makes no null or empty
        /// check, so the returned string is whatever InsertUpdateComDet produces for that input.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string InsertUpdateComDet(List<StateWiseStampSC> lstDetails)
        {
            return new BLLStateWiseStamp(currentUser).InsertUpdateComDet(lstDetails);
        }
        #endregion State Wise Stamp
        #region bllBussModuleAccess
        /// <summary>
        /// The two trailing flags arrive as strings and are forwarded untouched, so which values
        /// count as on or off is decided by bllBusinessIntel, not here.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getUnMarkPledgeStock(string tcPledgeCode, string tcScripCode, string tcincludemarginacc, string tcclearbalance)
        {
            return new bllBusinessIntel(currentUser).getUnMarkPledgeStock(tcPledgeCode, tcScripCode, tcincludemarginacc, tcclearbalance);
        }



        /// <summary>
        /// modUnMkPledgeStk is the row type for this save, for submodifyPledge and for
        /// SaveModifyPledgeeCode, so a change to that model affects all three operations at once.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveUnMarkPledgeStock(List<modUnMkPledgeStk> lstUnMkPledgeStk)
        {
            return new bllBusinessIntel(currentUser).SaveUnMarkPledgeStock(lstUnMkPledgeStk);
        }
        /// <summary>
        /// Unlike the other two operations that take modUnMkPledgeStk lists, this one returns a
        /// clsZipFile, so the caller gets data back rather than only a status string.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile submodifyPledge(List<modUnMkPledgeStk> lstsubmodifypledge)
        {
            return new bllBusinessIntel(currentUser).submodifyPledge(lstsubmodifypledge);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveModifyPledgeeCode(List<modUnMkPledgeStk> lstUnMkPledgeStk)
        {
            return new bllBusinessIntel(currentUser).SaveModifyPledgeeCode(lstUnMkPledgeStk);
        }
        #endregion
        #region bllCommCheque

        /// <summary>
        /// This operation sits under the bllCommCheque region but delegates to BLLStateWiseStamp.
        /// The dates travel as strings, so their format is checked by that class, if at all, not
        /// here.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getDisplayJvInvoicenumber(string tcState, string tcFromDate, string tcToDate)
        {
            return new BLLStateWiseStamp(currentUser).getDisplayJvInvoicenumber(tcState, tcFromDate, tcToDate);
        }

        /// <summary>
        /// Takes the same state and date range as getDisplayJvInvoicenumber, but returns only the
        /// string from the generating call instead of a clsZipFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string getGenerateJvInvoicenumber(string tcState, string tcFromDate, string tcToDate)
        {
            return new BLLStateWiseStamp(currentUser).getGenerateJvInvoicenumber(tcState, tcFromDate, tcToDate);
        }
        #endregion
        #region bllStateWiseStamp

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getStateWiseStamp(string ExchCode, string Clientcode)
        {
            return new BLLStateWiseStamp(currentUser).getStateWiseStamp(ExchCode, Clientcode);
        }


        /// <summary>
        /// lClientDet is a single string, not a list, so any client details it carries must already
        /// be packed into that string by the caller.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetStateWiseStamp(List<StateWiseStampSC> lstState, string ExchCode, string lClientDet)
        {
            return new BLLStateWiseStamp(currentUser).SetStateWiseStamp(lstState, ExchCode, lClientDet);
        }


        #endregion

        #region bllBranchGrpMaster
        /// <summary>
        /// RoleButton and lcResult are out parameters. C# requires them to be assigned before
        /// return, and here the BLLBranchGrpMaster call assigns them, so they reach the client next
        /// to the clsZipFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBranchGrpMaster(string OptionName, out string[] RoleButton, out string lcResult)
        {
            return new BLLBranchGrpMaster(currentUser).getBranchGrpMaster(OptionName, out RoleButton, out lcResult);
        }
        /// <summary>
        /// tcAction is passed straight through. This method does not branch on it, so an unknown
        /// action is left for BLLBranchGrpMaster to deal with.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string InsertBrGroup(string tcCtclBrCode, string tcAdminGrpCode, string OptionName, string tcAction)
        {
            return new BLLBranchGrpMaster(currentUser).InsertBrGroup(tcCtclBrCode, tcAdminGrpCode, OptionName, tcAction);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public string DelBranchGrp(string tcCtclBrCode, string OptionName)
        {
            return new BLLBranchGrpMaster(currentUser).DelBranchGrp(tcCtclBrCode, OptionName);
        }
        #endregion bllBranchGrpMaster

        #region CTCL IP

        /// <summary>
        /// The read and save operations for CTCL IP both take the option name first, and each
        /// forwards it unchanged to its own BLLCTCLIPMaster instance.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getCTCLIPMaster(string tcOptionName)
        {
            return new BLLCTCLIPMaster(currentUser).getCTCLIPMaster(tcOptionName);

        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveCTCLIPMast(string tcOptionName, string tcAction, string tcIpAddr, string tcBranchCode)
        {
            return new BLLCTCLIPMaster(currentUser).SaveCTCLIPMast(tcOptionName, tcAction, tcIpAddr, tcBranchCode);
        }

        #endregion

        /// <summary>
        /// UserAction is forwarded as the last argument and Noptionprovider as an Int32. Neither is
        /// range-checked at this layer.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string InsertUpdateAppPerson(Int32 Noptionprovider, String Cregionhead, String Crmchead,
                String Cceohead, String Cstockhead, string UserAction)
        {
            return new bllCategoryMaster(currentUser).InsertUpdateAppPerson(Noptionprovider, Cregionhead, Crmchead, Cceohead, Cstockhead, UserAction);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public string InsertUpdateChqRetMaster(string returncode, string statusI, string statusII,
            string statusIII, string Finalstatus, Int32 DefaultStatus, string UserAction)
        {
            return new bllCategoryMaster(currentUser).InsertUpdateChqRetMaster(returncode, statusI, statusII, statusIII, Finalstatus, DefaultStatus, UserAction);
        }










        /// <summary>
        /// RoleButton is filled by bllInstrumentMaster and returned as an out parameter together
        /// with the clsZipFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getChequeBounceBoxMaster(out string[] RoleButton)
        {
            return new bllInstrumentMaster(currentUser).getChequeBounceBoxMaster(out RoleButton);
        }

        /// <summary>
        /// nboxfull and ntotalentriesallowed are forwarded as given, so zero or negative counts are
        /// not rejected here.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string InsertUpdateChqBox(string cboxseries, Int32 nboxfull, Int32 ntotalentriesallowed, string UserAction)
        {
            return new bllInstrumentMaster(currentUser).InsertUpdateChqBox(cboxseries, nboxfull, ntotalentriesallowed, UserAction);
        }
        #region Sub Product Master
        /// <summary>
        /// RecordNum is nullable and is passed as is with AllRecords. The out parameter count comes
        /// back from GetSubProductMaster next to RoleButton.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSubProductMaster(Int32? RecordNum, bool AllRecords, string tcOptionType, out Int32 count, out string[] RoleButton)
        {
            return new bllPOAIDMaster(currentUser).GetSubProductMaster(RecordNum, AllRecords, tcOptionType, out count, out RoleButton);
        }
        /// <summary>
        /// Despite the Get prefix, this operation returns the string from
        /// bllPOAIDMaster.GetSubProductDetails, which receives the SubProductMasterSC together with
        /// UserAction.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string GetSubProductDetails(SubProductMasterSC vSubProductParam, string UserAction)
        {
            return new bllPOAIDMaster(currentUser).GetSubProductDetails(vSubProductParam, UserAction);
        }

        #endregion
        #region courdiermaster
        /// <summary>
        /// The exposed name differs from the business method it calls, getCouriermaster, so a
        /// search for one name will not find the other.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getCouriermasterdaytoday(string tcOrdercriteria, string tcMainstring)
        {
            return new bllCompBookTyp(currentUser).getCouriermaster(tcOrdercriteria, tcMainstring);
        }

        /// <summary>
        /// tdCourierdate is a DateTime rather than a string like the JV invoice dates, so it
        /// arrives already deserialized and needs no parsing here.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getCourierGridDetails(string tcCourierCode, DateTime tdCourierdate)
        {
            return new bllCompBookTyp(currentUser).getCourierGridDetails(tcCourierCode, tdCourierdate);
        }

        /// <summary>
        /// The whole dispatch is carried in one string, CourierFile, and the returned string is the
        /// result of InsertUpCorierDispatch.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string InsertUpCorierDispatch(string CourierFile)
        {
            return new bllCompBookTyp(currentUser).InsertUpCorierDispatch(CourierFile);

        }
        #endregion
        #region spanicon

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSpanPickUpDetails()
        {
            return new bllSpanPickupMaster(currentUser).getSpanPickUpDetails();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ChargeCodeSearch(string tcmainstring)
        {
            return new bllSpanPickupMaster(currentUser).ChargeCodeSearch(tcmainstring);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SpanPickupExcelSc(int? vRecordnumber, bool AllRecords, out int Count)
        {
            return new bllSpanPickupMaster(currentUser).SpanPickupExcel(null, true, out Count);
        }

        /// <summary>
        /// oldChargCode is sent next to the list, so the business layer can work with the charge
        /// code the rows had before the caller's edit.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ModifySpanData(List<SpanPickup> _lstSpanData, string UserOperation, string oldChargCode)
        {
            return new bllSpanPickupMaster(currentUser).ModifySpanData(_lstSpanData, UserOperation, oldChargCode);
        }

        /// <summary>
        /// vRecordnumber and AllRecords are both forwarded to SpanPickupData, and Count comes back
        /// from it as an out parameter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile SpanPickup(int? vRecordnumber, bool AllRecords, out int Count)
        {
            return new bllSpanPickupMaster(currentUser).SpanPickupData(vRecordnumber, AllRecords, out Count);
        }

        #endregion

        #region Exchanges_Details
        /// <summary>
        /// Although it sits in the exchange details region, this operation reads through
        /// bllSpanPickupMaster.getSpanPickup, keyed by a charge code.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSExchangeDetails(string tcChargeCode, out string[] RoleButton)
        {
            return new bllSpanPickupMaster(currentUser).getSpanPickup(tcChargeCode, out RoleButton);
        }
        #endregion

        #region bllDpMaster
        /// <summary>
        /// GetBrokerMaster calls bllDpMaster.GetBrokerDetails, while getBrokerDetails below calls
        /// bllDpMaster.getBrokerDetails. The two names differ only in case but map to different
        /// business methods with different parameters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetBrokerMaster(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            return new bllDpMaster(currentUser).GetBrokerDetails(vRecordnumber, AllRecords, tcOptionType, out vCount, out RoleButton);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBrokerAccCriteria(string searchCriteria)
        {
            return new bllDpMaster(currentUser).GetBrokerAccCriteria(searchCriteria);
        }

        /// <summary>
        /// The output file name, copy count, company name and action are all forwarded unchanged. A
        /// zero or negative tnNoOfCopies is not checked here.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBrokerDetails(string tcMainString, string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            return new bllDpMaster(currentUser).getBrokerDetails(tcMainString, tcOutputFileName, tnNoOfCopies, tcCompnayName, tcAction);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string UpdateBrokerMaster(DpMasterParam vDpMaster, string useraction)
        {
            return new bllDpMaster(currentUser).UpdateBrokerMaster(vDpMaster, useraction);
        }
        #endregion

        #region bllScripSpecificValuation

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getScripvaluation(ScripSpecificValuationParam param)
        {
            return new bllScripSpecificValuation(currentUser).getScripvaluation(param);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public string Saveclientscripval(List<ScripValuationGrid> listScrip)
        {
            return new bllScripSpecificValuation(currentUser).Saveclientscripval(listScrip);
        }

        /// <summary>
        /// Only a file name crosses the service boundary, not file content, so the file must
        /// already be reachable by the business layer under that name.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string ImportScripFile(string fileName)
        {
            return new bllScripSpecificValuation(currentUser).ImportScripFile(fileName);
        }
        #endregion

        #region Broker variation
        /// <summary>
        /// The whole modBrokerageVariation object is the query, and bllBrokerageVariation reads
        /// whichever of its fields it needs.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientBrokDetails(modBrokerageVariation param)
        {
            return new bllBrokerageVariation(currentUser).getClientBrokDetails(param);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getpoductCode(string tcOptionType, out string[] RoleButton)
        {
            return new bllBrokerageVariation(currentUser).getproductCode(tcOptionType, out RoleButton);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBrokCode()
        {
            return new bllBrokerageVariation(currentUser).getBrokCode();
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getExtraChargesCode()
        {
            return new bllBrokerageVariation(currentUser).getExtraChargesCode();

        }

        /// <summary>
        /// Like SaveExtraVariatn and ImportScripFile, this operation takes a file name, not the
        /// data itself.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveBrokVariatn(string fileName)
        {
            return new bllBrokerageVariation(currentUser).SaveBrokVariatn(fileName);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveExtraVariatn(string fileName)
        {
            return new bllBrokerageVariation(currentUser).SaveExtraVariatn(fileName);
        }

        #endregion

        #region bllSpanShortfallMasterDetails
        /// <summary>
        /// lnRecNo is a double, so a record number sent by the caller is not limited to whole
        /// values by the service signature.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDetail(string tcChargeCode, double lnRecNo, string tcCalledFor, out string[] RoleButton)
        {
            return new bllSpanShortfallMasterDetails(currentUser).GetDetail(tcChargeCode, lnRecNo, tcCalledFor, out RoleButton);
        }


        /// <summary>
        /// The ShortFallMasterSC instance and tcUseraction are passed as given, so this layer does
        /// no validation before SetSpanshortper.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetSpanshortper(ShortFallMasterSC _List, string tcUseraction)
        {
            return new bllSpanShortfallMasterDetails(currentUser).SetSpanshortper(_List, tcUseraction);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Chargecodedet(string tcChargeCode)
        {
            return new bllSpanShortfallMasterDetails(currentUser).Chargecodedet(tcChargeCode);
        }
        #endregion

        #region bllbllTerminal
        /// <summary>
        /// The out parameter RoleButton sits between input parameters. A serialized call still
        /// returns it in the reply, and C# callers must pass it with the out keyword in that
        /// position.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getTerm(string tcterminalcode, double lnRecNo, string tcCalledfor, out string[] RoleButton, string tcoptname)
        {
            return new bllTerminal(currentUser).getTerm(tcterminalcode, lnRecNo, tcCalledfor, out RoleButton, tcoptname);
        }

        /// <summary>
        /// setTerm receives four objects plus the action string. A null object is forwarded to
        /// bllTerminal.setTerm without any check.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string setTerm(TerminalEntity o, string tcUseraction, string tcoptname, generalsplitmodify splitmodify, LoginMessageMaster _LoginMessageMaster)
        {
            return new bllTerminal(currentUser).setTerm(o, tcUseraction, tcoptname, splitmodify, _LoginMessageMaster);
        }

        #endregion
        #region bllClientInformation

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getUserdefinedModirec(string tcClientcode)
        {
            // Returning from inside using still disposes the bllClientInformation instance, but
            // only after getUserdefinedModirec has produced the value that is returned.
            using (bllClientInformation _BLLClientInformation = new bllClientInformation(currentUser))
            {
                return _BLLClientInformation.getUserdefinedModirec(tcClientcode);
            }

        }

        /// <summary>
        /// The blank line between the attribute and the method has no effect, and both attributes
        /// still apply to UpdateCluserdefined.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]

        public string UpdateCluserdefined(string tcClientcode, UserdefinedDetailsSC mUserDefine)
        {
            using (bllClientInformation _BLLClientInformation = new bllClientInformation(currentUser))
            {
                return _BLLClientInformation.UpdateCluserdefined(tcClientcode, mUserDefine);
            }
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getMFscripexchange(modmutualfundSM vmutualfsm)
        {
            return new bllmutualfundSM(currentUser).getMFscripexchange(vmutualfsm);

        }

       

        #endregion
         /// <summary>
         /// CurrCRUDState is forwarded as the last argument, and RoleButton comes back from
         /// bllTerminal.insertfilefetch.
         /// </summary>
         [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile insertfilefetch(double lnRecNo, string tcCalledfor, out string[] RoleButton, string CurrCRUDState)
        {
            return new bllTerminal(currentUser).insertfilefetch(lnRecNo, tcCalledfor, out RoleButton, CurrCRUDState);
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public string insertfiledirect(filedirectory filedirec, string UserAction)
        {
            return new bllTerminal(currentUser).insertfiledirect(filedirec, UserAction);
        }

        /// <summary>
        /// Combo is forwarded with the paging pair, and Count is filled by
        /// bllPoacategory.getContentBranchFamily.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getContentBranchFamily(int? vRecordnumber, bool AllRecords, bool Combo, out int Count)
        {
            return new bllPoacategory(currentUser).getContentBranchFamily(vRecordnumber, AllRecords, Combo,out Count);
        }
        #region Cat and Sub Cat
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getrmscatlookup(rmscatlookup rmscat, out string[] RoleButton)
        {
            return new bllTerminal(currentUser).getrmscatlookup(rmscat,out RoleButton);
        }

        /// <summary>
        /// Both the single rmscatlookup and the listselected list go to bllTerminal in one call, so
        /// one action can cover several selected rows.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string setrmscatlookup(rmscatlookup rmscat, string tcUseraction, List<rmscatlookup> listselected)
        {
            return new bllTerminal(currentUser).setrmscatlookup(rmscat, tcUseraction, listselected);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getrmschildcat()
        {
            return new bllTerminal(currentUser).getrmschildcat();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string setrmschildcat(rmschildcat rmschild, string tcUseraction)
        {
            return new bllTerminal(currentUser).setrmschildcat(rmschild, tcUseraction);
        }
        #endregion
        #region bllREkyc
        /// <summary>
        /// tcEntireDate travels next to dtStart and dtEnd. Both dates are always sent, because
        /// DateTime cannot be null, whatever the flag holds.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getEkycMainDetails(bool tcEntireDate, DateTime dtStart, DateTime dtEnd, string FirmNumber, string tcReqType, string tcClientCode, string crequeststatus, string cesignedstatus)
        {
            return new BllREkyc(currentUser).getEkycMainDetails(tcEntireDate, dtStart, dtEnd, FirmNumber, tcReqType, tcClientCode, crequeststatus, cesignedstatus);
        }
        /// <summary>
        /// Takes the same three arguments as getEkycpdfDocDetails, but calls getEkycDocDetails
        /// instead, so the two operations return different results for the same document key.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getEkycDocDetails(string Clientcode, int EkycDocNo, string DocType)
        {
            return new BllREkyc(currentUser).getEkycDocDetails(Clientcode, EkycDocNo, DocType);
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getEkycpdfDocDetails(string Clientcode, int EkycDocNo, string DocType)
        {
            return new BllREkyc(currentUser).getEkycpdfDocDetails(Clientcode, EkycDocNo, DocType);
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMobileEmailDetails(REkycSC _EkycSC)
        {
            return new BllREkyc(currentUser).getMobileEmailDetails(_EkycSC);
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getEkycAddressDetails(REkycSC _EkycSC, string optiontype)
        {
            return new BllREkyc(currentUser).getEkycAddressDetails(_EkycSC, optiontype);
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getEkycBankandDematDetails(REkycSC _EkycSC)
        {
            return new BllREkyc(currentUser).getEkycBankandDematDetails(_EkycSC);
        }
        /// <summary>
        /// Approval status, the REkycSC and the rejection reason go to the business layer together.
        /// Nothing here checks whether a reason is present.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string SaveREkycDetails(string icapproverejectStatus,REkycSC _EkycSC, string icreqrejectionreason)
        {
            return new BllREkyc(currentUser).SaveREkycDetails(icapproverejectStatus, _EkycSC, icreqrejectionreason);
        }
        #endregion
        #region ekychelperfile

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetEkychelperfile(REkycSC _EkycSC)
        {
            return new bllEkycHelperfile(currentUser).GetEkychelperfile();
        }

        /// <summary>
        /// The Ekychelperfiledetails object is passed through, and the returned string comes from
        /// saveEkychelperfiledetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string saveEkychelperfiledetails(Ekychelperfiledetails param)
        {
            return new bllEkycHelperfile(currentUser).saveEkychelperfiledetails(param);
        }

        #endregion

        #region  CheckProAndBroker
        /// <summary>
        /// bllClientInformation is disposed when the using block ends, after CheckVolBrokCode
        /// returns its string for the value given in vDuplicateValue and the check named by
        /// vCheckFor.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string CheckVolBrokCode(string vDuplicateValue, string vCheckFor)
        {
            using (bllClientInformation _BLLClientInformation = new bllClientInformation(currentUser))
            {
                return _BLLClientInformation.CheckVolBrokCode(vDuplicateValue, vCheckFor);
            }
        }
        #endregion

        /// <summary>
        /// The CLDetMasterSC list and the transaction date are sent together, so every row in one
        /// call shares tdtransactiondate.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPoatoNonPoa(List<CLDetMasterSC> listpoatononpoa, DateTime tdtransactiondate)
        {
            return new bllTerminal(currentUser).getPoatoNonPoa(listpoatononpoa, tdtransactiondate);


        }

        #region REACT CLIENTMODIFICATION
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBulkBankandDpDetails(List<CLDetMasterSC> _list)
        {
            // The list is handed over whole in one call, and the instance is disposed once
            // getBulkBankandDpDetails has returned.
            using (bllClientInformation _BLLClientInformation = new bllClientInformation(currentUser))
            {
                return _BLLClientInformation.getBulkBankandDpDetails(_list);
            }
        }
        #endregion

        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetClientSpecTempMast(ClientSpecificTemplateMasterSC lstClientSpecTempMastFinal, string UserAction, string tcOptionType, string lcFile)
        {
            // lcFile is forwarded as a plain string next to the template object, and the result
            // string is that of bllNormalBrokerage.GetClientSpecTempMast.
            return new bllNormalBrokerage(currentUser).GetClientSpecTempMast(lstClientSpecTempMastFinal, UserAction, tcOptionType, lcFile);
        }

        #region  Client Guardian Details

        /// <summary>
        /// Clientcode is a ref parameter, so the caller's value goes in and whatever
        /// GetClientGuardianDetails leaves in it comes back. tcClientName is out only.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClientGuardianDetails(Int32 RecordNo, ref string Clientcode, out string tcClientName)
        {
            using (bllClientInformation _BLLClientInformation = new bllClientInformation(currentUser))
            {
                // The ref and out arguments are passed on directly, so anything the business call
                // writes to them is what the caller sees.
                return _BLLClientInformation.GetClientGuardianDetails(RecordNo, ref Clientcode, out tcClientName);
            }
        }
        #endregion
    }
}
