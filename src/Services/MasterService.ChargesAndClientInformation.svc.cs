/*
 * Exposes WCF service operations for account groups, global charges and client master data, each a
 * thin pass-through from the service boundary to one business-layer class. Every operation builds
 * a new business object from this.currentUser, makes one call on it, and hands back that call's
 * result, mostly a clsZipFile and in a few cases a string or int. No state is shared between
 * operations except currentUser, so they can be called in any order. Wrappers around
 * bllClientInformation save the result in a local, dispose the business object, then return the
 * result. The other wrappers return the business call's result directly.
 */
using System;
using System.ServiceModel;
using Model;
using BLL;
using System.Web.Configuration;
using Oracle.ManagedDataAccess.Client;
using System.Web.Script.Serialization;

namespace FenraTo.Web.Services
 {
    // Start of User modified Code
    // Note: If you change the class name "MasterService" here, you must also update the reference to "MasterService" in Web.config.
    public partial class MasterService
    {
        #region "Account Group"

        /// <summary>
        /// Getting Account Group Default Values
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAccountGroupCombo()
        {
            // A new bllAccountGroup is built for each request from the current user, so the combo
            // data cannot come from an object left over from an earlier call. The method takes no
            // input and returns GetGroupComboDetails unchanged.
            bllAccountGroup _BLLFileObject;
            _BLLFileObject = new bllAccountGroup(this.currentUser);
            return _BLLFileObject.GetGroupComboDetails();
        }

        /// <summary>
        /// ActGroupCode reaches CheckGroupCodeDetails exactly as the client sent it. Nothing here
        /// checks it for null, empty text or case, so CheckGroupCodeDetails alone decides how such
        /// codes are handled. FaultContract(typeof(string)) on this and every other operation tells
        /// clients a fault with a string detail may come back. Nothing in these wrappers raises one
        /// itself.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile CheckGroupCode(string ActGroupCode)
        {
            bllAccountGroup _BLLFileObject;
            _BLLFileObject = new bllAccountGroup(this.currentUser);
            return _BLLFileObject.CheckGroupCodeDetails(ActGroupCode);
        }
        #endregion

        #region "Global Charges"

        /// <summary>
        /// RecordNum, AllRecords, lcClientCode and tcOptionType pass through in the same order.
        /// count and RoleButton are out parameters that WCF sends back to the client together with
        /// the clsZipFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getGlobalChargesDetails(int? RecordNum, bool AllRecords, string lcClientCode,string tcOptionType, out int count, out string[] RoleButton)
        {
            bllGlobalCharges _BLLFileObject;
            _BLLFileObject = new bllGlobalCharges(this.currentUser);
            // Passing count and RoleButton straight on as out arguments is what assigns them, and
            // the compiler requires that before the method can return. If the call throws, neither
            // is returned and the exception goes back to WCF.
            return _BLLFileObject.GetGlobalChargesDetails(RecordNum, AllRecords, lcClientCode, tcOptionType, out count, out RoleButton);
        }

        /// <summary>
        /// Takes a getglobalcharges model together with a UserAction string and returns the string
        /// that GetGlobalChargesUpdate produces. This wrapper gives no meaning to any UserAction
        /// value; the business method interprets it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getGlobalChargesUpdate(getglobalcharges vGlobalParm, string UserAction)
        {
            bllGlobalCharges _BLLFileObject;
            _BLLFileObject = new bllGlobalCharges(this.currentUser);
            return _BLLFileObject.GetGlobalChargesUpdate(vGlobalParm, UserAction);
        }

        /// <summary>
        /// The operation name clients see comes from this method's name, while the business method
        /// it calls is getChargesUpdateGrid. Renaming this method changes the service contract, but
        /// renaming the business method does not.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getChargesUpdateDetails(string lcClientCode)
        {
            bllGlobalCharges _BLLFileObject;
            _BLLFileObject = new bllGlobalCharges(this.currentUser);
            return _BLLFileObject.getChargesUpdateGrid(lcClientCode);
        }

        /// <summary>
        /// Takes no parameters and returns the charges master grid built by a fresh
        /// bllGlobalCharges for the current user.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getChargesMasterGrid()
        {
            bllGlobalCharges _BLLFileObject;
            _BLLFileObject = new bllGlobalCharges(this.currentUser);
            return _BLLFileObject.getChargesMasterGrid();
        }

        #endregion

        #region "Client Information"
        /// <summary>
        /// tcClientCode is a ref parameter: the client's value goes in, getClientMasterInfo may
        /// replace it, and WCF returns the final value. Count and CurrPos are out values returned
        /// the same way. tcCallingfrom is third in this signature but last in the business call, so
        /// check both orders when changing either one.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile ClientMasterInfo(int? CurrentRecord, ref string tcClientCode, string tcCallingfrom, out int Count, out int CurrPos)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            // The result is kept in _mResult so the business object can be disposed before the
            // method returns. Dispose runs only if getClientMasterInfo returns normally; an
            // exception skips it and goes straight back to WCF.
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getClientMasterInfo(CurrentRecord, ref tcClientCode, out Count, out CurrPos, tcCallingfrom);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Returns a plain int instead of a clsZipFile. RoleButton is an out array filled by
        /// getClientMaxCount and sent back with the count.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public int getClientMaxCount(out string[] RoleButton)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            int _mResult;
            _mResult = _BLLFileObject.getClientMaxCount(out RoleButton);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Returns a string and also four out strings: Termcode, Clientcode, Branchcode and
        /// CIvrcode. All four are assigned by the business call, in the same order they are
        /// declared here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getIndClientDet(string tcClientcode, out string Termcode, out string Clientcode, out string Branchcode, out string CIvrcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            string _mResult;
            _mResult = _BLLFileObject.getIndClientDet(tcClientcode, out Termcode, out Clientcode, out Branchcode,out CIvrcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// The empty-string default for SingleClData applies when C# code calls this method
        /// directly. Over the service contract, the value comes from the request message. Both
        /// arguments go to getClientSearchMaster unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSearchClient(string lcfilter, string SingleClData = "")
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getClientSearchMaster(lcfilter, SingleClData);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Has the same parameters and default as getSearchClient but calls getSearchClientDtls, so
        /// the two operations share their input shape and differ only in which business method
        /// builds the result.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSearchClientDtls(string lcfilter, string SingleClData = "")
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getSearchClientDtls(lcfilter, SingleClData);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// lcfilter and lcOption go to getClientSearchbyClientCode in the order received. This
        /// wrapper does not interpret either value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientSearchbyClientCode(string lcfilter, string lcOption)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getClientSearchbyClientCode(lcfilter, lcOption);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// The single filter string goes unchanged to getISINCodebyScripCode, and the clsZipFile it
        /// returns goes back to the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getISINCodebyScripCode(string lcfilter)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getISINCodebyScripCode(lcfilter);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// maincode and directcode keep their order in the call to getDirectClCodedet. Swapping
        /// them in either signature would swap their meaning without any compile error, because
        /// both are strings.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDirectClCodedet(string maincode, string directcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getDirectClCodedet(maincode, directcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }
        /// <summary>
        /// Uses bllMasterCreation instead of bllClientInformation. Like every wrapper from here
        /// through getSearchMasterDetail, it returns the business call's result directly, with no
        /// Dispose step.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile clientMaster(string tcClientCode)
        {
            bllMasterCreation _BLLFileObject;
            _BLLFileObject = new bllMasterCreation(this.currentUser);
            return _BLLFileObject.getClientMaster(tcClientCode);
        }

        /// <summary>
        /// CurrentRecord may be null, and it goes to getClientCount together with AllRecords
        /// exactly as received. Count is an out value assigned by that call and returned to the
        /// client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientCount(int? CurrentRecord, bool AllRecords, out int Count)
        {
            bllMasterCreation _BLLFileObject;
            _BLLFileObject = new bllMasterCreation(this.currentUser);
            return _BLLFileObject.getClientCount(CurrentRecord, AllRecords, out Count);
        }

        /// <summary>
        /// The first, second and third holder operations have the same shape, but each one uses its
        /// own business class: bllfirstholder, bllSecondHolder and bllThirdHolder. Each takes only
        /// the client code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getFirstHolder(string tcClientCode)
        {
            bllfirstholder _BLLFileObject;
            _BLLFileObject = new bllfirstholder(this.currentUser);
            return _BLLFileObject.getfirstholder(tcClientCode);
        }


        /// <summary>
        /// Builds a bllSecondHolder for the current user and returns getsecondholder for the given
        /// client code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSecondHolder(string tcClientCode)
        {
            bllSecondHolder _BLLFileObject;
            _BLLFileObject = new bllSecondHolder(this.currentUser);
            return _BLLFileObject.getsecondholder(tcClientCode);
        }

        /// <summary>
        /// Builds a bllThirdHolder for the current user and returns getThirdholder for the given
        /// client code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getThirdHolder(string tcClientCode)
        {
            bllThirdHolder _BLLFileObject;
            _BLLFileObject = new bllThirdHolder(this.currentUser);
            return _BLLFileObject.getThirdholder(tcClientCode);
        }

        /// <summary>
        /// This operation and getAddnlGridLookup both use bllAdditionalInform, each with its own
        /// new instance. This one takes a client code; the grid lookup takes none.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAdditionalInform(string tcClientCode)
        {
            bllAdditionalInform _BLLFileObject;
            _BLLFileObject = new bllAdditionalInform(this.currentUser);
            return _BLLFileObject.getAdditionalInformation(tcClientCode);
        }

        /// <summary>
        /// Takes no input and returns the lookup data from a new bllKRADetails created for the
        /// current user.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getKRALookup()
        {
            bllKRADetails _BLLFileObject;
            _BLLFileObject = new bllKRADetails(this.currentUser);
            return _BLLFileObject.getKRALookup();
        }

        /// <summary>
        /// The operation name differs from the business method it calls, getKRAAdditionalGrid.
        /// Clients depend on the operation name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getAddnlGridLookup()
        {
            bllAdditionalInform _BLLFileObject;
            _BLLFileObject = new bllAdditionalInform(this.currentUser);
            return _BLLFileObject.getKRAAdditionalGrid();
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getldBackOfficeI(string tcClientCode, string tcClientName)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getBackOfficeI(tcClientCode, tcClientName);
        }

        /// <summary>
        /// Builds a new bllBackOffice and returns getBackOfficeII for the client code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getldBackOfficeII(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getBackOfficeII(tcClientCode);
        }

        /// <summary>
        /// Builds a new bllBackOffice and returns getBackOfficeIII for the client code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getldBackOfficeIII(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getBackOfficeIII(tcClientCode);
        }

        /// <summary>
        /// This and the following client-code lookups each create a separate bllBackOffice per
        /// request. Two calls for the same client therefore share no business-object state.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBrokerage(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getBrokerage(tcClientCode);
        }

        /// <summary>
        /// Passes the client code to getUserDefineDetailII. getUserDefine below uses the same class
        /// with a different method.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getUserDefineDetailII(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getUserDefineDetailII(tcClientCode);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getUserDefine(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getUserDefine(tcClientCode);
        }

        /// <summary>
        /// Returns the result of getSmsInfo for the given client code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSmsInfo(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getSmsInfo(tcClientCode);
        }

        /// <summary>
        /// Returns the result of getClientStatus for the given client code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientStatus(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getClientStatus(tcClientCode);
        }

        /// <summary>
        /// Returns the result of getBasicDataIV for the given client code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBasicDataIV(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getBasicDataIV(tcClientCode);
        }

        /// <summary>
        /// Calls bllBackOffice.getJointHolder. getJointHolderDetails further down is a different
        /// operation, built on bllClientInformation with a record number and a ref client code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getJointHolder(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getJointHolder(tcClientCode);
        }

        /// <summary>
        /// The operation is exposed as getUccMastDetails but calls getUccDetails. Renaming this
        /// method changes the contract clients use.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getUccMastDetails(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getUccDetails(tcClientCode);
        }

        /// <summary>
        /// getGenOptI through getGenOptVI map one-to-one onto getGenOptionI through getGenOptionVI.
        /// Each takes only the client code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getGenOptI(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getGenOptionI(tcClientCode);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getGenOptII(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getGenOptionII(tcClientCode);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getGenOptIII(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getGenOptionIII(tcClientCode);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getGenOptIV(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getGenOptionIV(tcClientCode);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getGenOptV(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getGenOptionV(tcClientCode);
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getGenOptVI(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getGenOptionVI(tcClientCode);
        }

        /// <summary>
        /// Exposed as getReferenceDetails, but it calls getReferenceMaster.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getReferenceDetails(string tcClientCode)
        {
            bllBackOffice _BLLFileObject;
            _BLLFileObject = new bllBackOffice(this.currentUser);
            return _BLLFileObject.getReferenceMaster(tcClientCode);
        }

        /// <summary>
        /// Uses bllSearchData, and its method name getSeachDetail is kept exactly as spelled, since
        /// the call must match the declared name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSearchMasterDetail(string lcfilter)
        {
            bllSearchData _BLLFileObject;
            _BLLFileObject = new bllSearchData(this.currentUser);
            return _BLLFileObject.getSeachDetail(lcfilter);
        }

        /// <summary>
        /// Saves client master data and returns a string result. FileName, UserAction and
        /// IsInstitutionMaster go through unchanged; Boolean here is the same type as bool. The
        /// business object is disposed after the call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ClientMasterUpdate(string FileName, string UserAction, Boolean IsInstitutionMaster)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            string _mResult;
            _mResult = _BLLFileObject.ClientMasterUpdate(FileName, UserAction, IsInstitutionMaster);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// RecordNo here is a non-nullable int, unlike CurrentRecord in ClientMasterInfo, so every
        /// request must carry a number. Clientcode is ref, so any change the business call makes
        /// goes back to the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getKRADetailsI(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getKRADetailsI(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Takes only RecordNo, with no client code. Exposed as getBrokCodeMaster, it calls
        /// getBrokerageDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBrokCodeMaster(int RecordNo)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getBrokerageDetails(RecordNo);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Same record-number and ref client-code pattern as getKRADetailsI, calling
        /// getKRADetailsII.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getKRADetailsII(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getKRADetailsII(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Returns getBankandDpDetails for the record. Clientcode is passed by ref in both
        /// directions.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBankandDpDetails(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getBankandDpDetails(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Follows the RecordNo plus ref Clientcode pattern and calls
        /// getInstitutionParameterDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getInstitutionParameterDetails(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getInstitutionParameterDetails(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Besides the ref Clientcode, tcClientName is an out value that getMinor assigns and WCF
        /// returns to the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMinor(int RecordNo, ref string Clientcode, out string tcClientName)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getMinor(RecordNo, ref Clientcode, out tcClientName);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBrokerageIDetails(int RecordNo, ref string Clientcode, string tcUserState = "")
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getBrokerageIDetails(RecordNo, ref Clientcode, tcUserState);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Same shape as getBrokerageIDetails, calling getBrokerageIIDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBrokerageIIDetails(int RecordNo, ref string Clientcode, string tcUserState = "")
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getBrokerageIIDetails(RecordNo, ref Clientcode, tcUserState);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Same shape as getBrokerageIDetails, calling getBrokerageIIIDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBrokerageIIIDetails(int RecordNo, ref string Clientcode, string tcUserState = "")
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getBrokerageIIIDetails(RecordNo, ref Clientcode, tcUserState);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Follows the RecordNo plus ref Clientcode pattern and calls getSmsUserDefineDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSmsUserDefineDetails(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getSmsUserDefineDetails(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// getOtherDetails needs a record and a client code. getOtherDetailsMaster further down
        /// takes no input.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getOtherDetails(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getOtherDetails(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Follows the RecordNo plus ref Clientcode pattern and calls getBillingDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBillingDetails(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getBillingDetails(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Follows the RecordNo plus ref Clientcode pattern and calls getRemissierDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getRemissierDetails(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getRemissierDetails(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Follows the RecordNo plus ref Clientcode pattern and calls getExtraDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getExtraDetails(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getExtraDetails(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Follows the RecordNo plus ref Clientcode pattern and calls getSegmentProductDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSegmentProductDetails(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getSegmentProductDetails(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Only _ChkCondition comes from the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getMasterDetails(int _ChkCondition)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            // The second argument to getMasterDetails is fixed here, so this operation cannot
            // supply any other value for it.
            _mResult = _BLLFileObject.getMasterDetails(_ChkCondition, "");
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Exposed as getBenMasterDetails; the business method is getBenMasterDetail, without the
        /// trailing s.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getBenMasterDetails(string cdpcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getBenMasterDetail(cdpcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Exposed as getSubBrokerDetails; the branch code goes to getRemisser1Code.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSubBrokerDetails(string cBranchcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getRemisser1Code(cBranchcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// cBranchcode and OptionName go to getGroupingMaster in the same order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getGroupMasterDetail(string cBranchcode,string OptionName)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getGroupingMaster(cBranchcode, OptionName);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Follows the RecordNo plus ref Clientcode pattern and calls getGroupingDetails.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getGroupingDetails(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getGroupingDetails(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Takes no input and returns getOtherDetailsMaster from a disposed-after-use
        /// bllClientInformation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getOtherDetailsMaster()
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getOtherDetailsMaster();
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Reads and saves payment gateway settings through bllClientCommItemModification. This get
        /// operation and saveAtomPaymentGateway each create their own instance, so no state carries
        /// over between reading and saving.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetAtomPaymentGatewayDetails()
        {
            bllClientCommItemModification _BLLFileObject;
            _BLLFileObject = new bllClientCommItemModification(this.currentUser);
            return _BLLFileObject.GetAtomPaymentGatewayDetails();
        }

        /// <summary>
        /// Takes a ModAtomPaymentGateway from the request and returns the string that
        /// saveAtomPaymentGateway produces.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string saveAtomPaymentGateway(ModAtomPaymentGateway param)
        {
            bllClientCommItemModification _BLLFileObject;
            _BLLFileObject = new bllClientCommItemModification(this.currentUser);
            return _BLLFileObject.saveAtomPaymentGateway(param);
        }


        /// <summary>
        /// Exposed as getFirmBehaviour, but it calls the business method GetFirmBehviour as
        /// spelled.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getFirmBehaviour()
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.GetFirmBehviour();
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Takes no input and returns getLabelidentifier from a bllClientInformation that is
        /// disposed after the call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getLabelidentifier()
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getLabelidentifier();
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Follows the RecordNo plus ref Clientcode pattern and calls getEditRec.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getEditRec(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getEditRec(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// listDpDetails arrives deserialized from the request and goes with the client code to
        /// getDematDetails. The operation name DematMasterCheck does not match that method's name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile DematMasterCheck(string lcClientcode, DPDetailsSC listDpDetails)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getDematDetails(lcClientcode, listDpDetails);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// getDuplicateClient and getDuplicateTerminal take the same two arguments in the same
        /// order but call different business methods, getDuplicateDetails and getDuplicateTerminal.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDuplicateClient(string ClientCode, string TerminalCode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getDuplicateDetails(ClientCode, TerminalCode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Passes the PAN card number unchanged to getDuplicatePan. This wrapper does not check its
        /// format or whether it is empty.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDuplicatePanCard(string PanCardNo)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getDuplicatePan(PanCardNo);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Same arguments as getDuplicateClient, calling getDuplicateTerminal.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDuplicateTerminal(string ClientCode, string TerminalCode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getDuplicateTerminal(ClientCode, TerminalCode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Calls getJointHolderDetail on bllClientInformation with a record number and a ref client
        /// code. This is separate from the bllBackOffice getJointHolder operation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getJointHolderDetails(int RecordNo, ref string Clientcode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getJointHolderDetail(RecordNo, ref Clientcode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        /// <summary>
        /// Takes only a terminal code and returns getClientCodeTerm, then disposes the business
        /// object as the other bllClientInformation wrappers do.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClientCodeTermcode(string TerminalCode)
        {
            bllClientInformation _BLLFileObject;
            _BLLFileObject = new bllClientInformation(this.currentUser);
            clsZipFile _mResult;
            _mResult = _BLLFileObject.getClientCodeTerm(TerminalCode);
            _BLLFileObject.Dispose();
            _BLLFileObject = null;
            return _mResult;
        }

        #endregion
    // End of User modified Code
    }
 }
