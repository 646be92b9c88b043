/*
 * Exposes brokerage, family, sub-group, courier and analyst master-data operations as WCF service
 * calls on the partial MasterService class. Every method is a one-line pass-through: it creates a
 * new business-layer object from the BLL namespace, gives it the class's currentUser, and forwards
 * its own arguments in order. It then returns whatever that object returns, either a clsZipFile or
 * a string. The object is dropped after each call, so the only state the methods share is
 * currentUser. Out and ref parameters carry counts, role-button arrays, errors and output types
 * back to the client in the reply message.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Activation;
using Model;
using System.Data.SqlClient;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Service;
using System.ServiceModel;
namespace FenraTo.Web.Services
{
    public partial class MasterService
    {
        /// <summary>
        /// OperationContract publishes the method on the service contract.
        /// FaultContract(typeof(string)) lets a fault with a string detail reach the client as a
        /// declared fault. Every operation below carries both attributes, in one order or the
        /// other, and the order makes no difference. The ref p_Error value the client sends is
        /// handed to the business layer, and whatever it holds afterwards is sent back in the
        /// reply.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetTerminalBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            // A new bllTerminalBrokerage is built on every request with currentUser, so no
            // instance data carries over from one call to the next. All four terminal brokerage
            // operations follow this same pattern.
            return new BLL.bllTerminalBrokerage(currentUser).GetTerminalBrokerageBrowse(tcMainstring, tcSubstring, tcOptionType, ref p_Error);

        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetTerminalBrokerageUpdate(TerminalBrokerageParam vTerminalBrokerageParam, string UserAction)
        {
            // UserAction is passed through unchanged. The business layer alone decides which
            // actions it accepts and what the returned string contains, so client code that reads
            // that string must match it.
            return new BLL.bllTerminalBrokerage(currentUser).GetTerminalBrokerageUpdate(vTerminalBrokerageParam, UserAction);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDosTerminalBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, out string p_OutputType)
        {
            // An out parameter starts out unassigned, and C# only allows a variable to be passed
            // by ref once it is definitely assigned. This assignment is therefore what lets the
            // ref call below compile. If the business layer never writes to p_OutputType, the
            // client gets this initial value back.
            p_OutputType = "";
            // This call bridges the contract's out parameter to the business method's ref
            // parameter. The business layer can read the initial value and overwrite it, and the
            // value left afterwards is what WCF returns to the client.
            return new BLL.bllTerminalBrokerage(currentUser).GetDosTerminalBrokerage(tcMainstring, tcfilename, tncopies, tnFileType, tcStartCode, tcEndCode, ref p_OutputType);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBSETranBasicDtls(out string[] RoleButton)
        {
            // The BSE transaction operations are served by bllOptionWriterBrokerage, the same
            // class that handles option-writer brokerage, not by a class of their own. The
            // RoleButton array is assigned by that class and returned to the client as it is.
            return new BLL.bllOptionWriterBrokerage(currentUser).getBSETranBasicDtls(out RoleButton);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBSETranBasicDtlsBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            // This has the same shape as the other Browse operations: three strings plus a ref
            // error. Any text the business layer puts into p_Error travels back to the client next
            // to the returned clsZipFile.
            return new BLL.bllOptionWriterBrokerage(currentUser).getBSETranBasicDtlsBrowse(tcMainstring, tcSubstring, tcOptionType, ref p_Error);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBSETranBasicDtlsView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, out string[] RoleButton)
        {
            // vRecordnumber is a nullable int, and a null is forwarded unchanged. How a missing
            // record number combines with AllRecords and SearchRecord is decided in the business
            // layer. vCount and RoleButton must both be assigned there before the call returns.
            return new BLL.bllOptionWriterBrokerage(currentUser).getBSETranBasicDtlsView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, out RoleButton);
        }

        /// <summary>
        /// The whole list of getBSETransDtls arrives in one request and is handed over in a single
        /// call. tcOptionType and tcExchange therefore apply to every item in the list, and a null
        /// or empty list is passed on without any check here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getBSETranBasicDtlsCrud(List<getBSETransDtls> _BSETrnDtls, string tcOptionType, string tcExchange)
        {
            return new BLL.bllOptionWriterBrokerage(currentUser).getBSETranBasicDtlsCrud(_BSETrnDtls, tcOptionType, tcExchange);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetOptionWriterBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, out string[] RoleButton)
        {
            // This takes exactly the same arguments as getBSETranBasicDtlsView and uses the same
            // business class, but calls a different method on it. Keep the two separate when
            // changing either one.
            return new BLL.bllOptionWriterBrokerage(currentUser).GetOptionWriterBrokerageView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, out RoleButton);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetOptionWriterBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            return new BLL.bllOptionWriterBrokerage(currentUser).GetOptionWriterBrokerageBrowse(tcMainstring, tcSubstring, tcOptionType, ref p_Error);

        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetOptionWriterBrokerageUpdate(OptionWriterBrokerageParam vOptionWriterBrokerageParam, string UserAction)
        {
            return new BLL.bllOptionWriterBrokerage(currentUser).GetOptionWriterBrokerageUpdate(vOptionWriterBrokerageParam, UserAction);
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDosOptionWriterBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, out string p_OutputType)
        {
            p_OutputType = "";
            // This follows the same out-to-ref pattern as the terminal brokerage output call. The
            // empty starting value comes from the assignment just above.
            return new BLL.bllOptionWriterBrokerage(currentUser).GetDosOptionWriterBrokerage(tcMainstring, tcfilename, tncopies, tnFileType, tcStartCode, tcEndCode, ref p_OutputType);
        }



        #region CarryForwardBrokerage Method
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCarryForwardBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {
            // Unlike the option-writer view, this one takes tcOptionType between lcOownCode and
            // RoleButton. Arguments are passed by position, so the order here must match the
            // bllCarryForwardBrokerage signature exactly.
            return new BLL.bllCarryForwardBrokerage(currentUser).GetCarryForwardBrokerageView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, tcOptionType, out RoleButton);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCarryForwardBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            return new BLL.bllCarryForwardBrokerage(currentUser).GetCarryForwardBrokerageBrowse(tcMainstring, tcSubstring, tcOptionType, ref p_Error);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetCarryForwardBrokerageUpdate(CarryForwardBrokerageParam vCarryForwardBrokerageParam, string UserAction)
        {
            // The result string is whatever the business layer returns for the given UserAction.
            // No check or change happens at this layer.
            return new BLL.bllCarryForwardBrokerage(currentUser).GetCarryForwardBrokerageUpdate(vCarryForwardBrokerageParam, UserAction);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDosCarryForwardBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, out string p_OutputType)
        {
            p_OutputType = "";
            // The out-to-ref pattern again. p_OutputType was set to an empty string just above so
            // that it is definitely assigned before being passed by ref.
            return new BLL.bllCarryForwardBrokerage(currentUser).GetDosCarryForwardBrokerage(tcMainstring, tcfilename, tncopies, tnFileType, tcStartCode, tcEndCode, ref p_OutputType);
        }
        #endregion

        #region TurnOverBrokerage Method
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetTurnoverBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string lcDevice, string tcOptionType, out string[] RoleButton)
        {
            // This view adds lcDevice as well as tcOptionType. All eight values are forwarded in
            // the order they are declared, with the two out parameters filled by
            // bllTurnOverBrokerage.
            return new BLL.bllTurnOverBrokerage(currentUser).GetTurnoverBrokerageView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, lcDevice, tcOptionType, out RoleButton);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetTurnOverBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string tcOptionSelected, ref string p_Error)
        {
            // This is the only Browse operation in the turnover group that takes tcOptionSelected.
            // It sits between tcOptionType and the ref error, and the business signature must
            // follow the same order.
            return new BLL.bllTurnOverBrokerage(currentUser).GetTurnOverBrokerageBrowse(tcMainstring, tcSubstring, tcOptionType, tcOptionSelected, ref p_Error);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetTurnOverBrokerageUpdate(TurnOverBrokerageMasterParam vTurnOverBrokerageMasterParam, string UserAction, string tcOptionType)
        {
            // Turnover updates, unlike the terminal, option-writer and carry-forward updates, also
            // pass tcOptionType. A client that omits it sends null, and null is forwarded as is.
            return new BLL.bllTurnOverBrokerage(currentUser).GetTurnOverBrokerageUpdate(vTurnOverBrokerageMasterParam, UserAction, tcOptionType);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDosTurnOverBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, out string p_OutputType)
        {
            p_OutputType = "";
            // Here tcOptionType is inserted before the ref output type. The business method
            // therefore takes eight arguments, not the seven used by the terminal and
            // carry-forward output calls.
            return new BLL.bllTurnOverBrokerage(currentUser).GetDosTurnOverBrokerage(tcMainstring, tcfilename, tncopies, tnFileType, tcStartCode, tcEndCode, tcOptionType, ref p_OutputType);
        }
        #endregion


        #region ClientScripBrokerage Method
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetClientScripBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcScripCode, string lcDevice, string tcOptionType, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            // The contract name is GetClientScripBrokerageView, but the business method called is
            // GetClientScripView. vMaxBrok is a double out value assigned by the business layer,
            // and it returns alongside vCount and RoleButton.
            return new BLL.bllClientScripBrokerage(currentUser).GetClientScripView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcScripCode, lcDevice, tcOptionType, out vCount, out vMaxBrok, out RoleButton);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetClientScripBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string lcDeviceNM, ref string p_Error)
        {
            // lcDeviceNM is forwarded after tcOptionType. It is the one extra input compared with
            // the plain Browse operations.
            return new BLL.bllClientScripBrokerage(currentUser).GetClientScripBrokerageBrowse(tcMainstring, tcSubstring, tcOptionType, lcDeviceNM, ref p_Error);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile SearchClientScripBrokerage(string lcSearchstring, string lcSubString)
        {
            // This search takes two strings and has no ref error parameter, so a failure here can
            // only reach the client as a fault or inside the returned clsZipFile.
            return new BLL.bllClientScripBrokerage(currentUser).SearchClientScripBrokerage(lcSearchstring, lcSubString);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetClientScripBrokerageUpdate(ClientScripBrokerageParam vClientScripBrokerageParam, string UserAction, string tcOptionType)
        {

            // This passes the client-scrip parameter object, UserAction and tcOptionType straight
            // through. The string result comes entirely from bllClientScripBrokerage.
            return new BLL.bllClientScripBrokerage(currentUser).GetClientScripBrokerageUpdate(vClientScripBrokerageParam, UserAction, tcOptionType);

        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDosClientScripBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, out string p_OutputType)
        {
            p_OutputType = "";
            // The empty starting value from the line above satisfies the ref requirement.
            // tcOptionType is forwarded before p_OutputType, in the same position as in the
            // contract.
            return new BLL.bllClientScripBrokerage(currentUser).GetDosClientScripBrokerage(tcMainstring, tcfilename, tncopies, tnFileType, tcStartCode, tcEndCode, tcOptionType, ref p_OutputType);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getClientScripCompany(string lcSearchstring, string lcSubString)
        {
            // This goes to the same business class as SearchClientScripBrokerage and takes the
            // same two search strings, but calls getClientScripCompany on it.
            return new BLL.bllClientScripBrokerage(currentUser).getClientScripCompany(lcSearchstring, lcSubString);
        }




        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetClientScripnName(string tcSearchType, string tcSearchCode)
        {
            // tcSearchType and tcSearchCode are forwarded unchanged. Which search types are
            // accepted is decided by bllClientScripBrokerage.
            return new BLL.bllClientScripBrokerage(currentUser).GetClientScripnName(tcSearchType, tcSearchCode);
        }



        #endregion



        #region ConsolidatedScripBrokerage Method
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetInstrumentBrokAllView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            // This returns four separate role-button arrays plus vCount and vMaxBrok. All six out
            // values must be assigned by bllConsolidatedScripBrokerage, and each one is sent back
            // to the client.
            return new BLL.bllConsolidatedScripBrokerage(currentUser).GetInstrumentBrokAllView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, lcOptionType, lcCalledFor, out vCount, out vMaxBrok, out RoleButton, out RoleButton2, out RoleButton3, out RoleButton4);
        }


        /// <summary>
        /// This takes twelve ConsolidatedScripBrkParam values declared as 1 to 6 followed by 11 to
        /// 66, and forwards them in that same order. Because they match by position, swapping two
        /// of them here would silently send the wrong data to the business method.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetInstrumentBrokAllUpdate(ConsolidatedScripBrkParam vConsScripParam1
                                                , ConsolidatedScripBrkParam vConsScripParam2
                                                , ConsolidatedScripBrkParam vConsScripParam3
                                                , ConsolidatedScripBrkParam vConsScripParam4
                                                , ConsolidatedScripBrkParam vConsScripParam5
                                                , ConsolidatedScripBrkParam vConsScripParam6
                                                , ConsolidatedScripBrkParam vConsScripParam11
                                                , ConsolidatedScripBrkParam vConsScripParam22
                                                , ConsolidatedScripBrkParam vConsScripParam33
                                                , ConsolidatedScripBrkParam vConsScripParam44
                                                , ConsolidatedScripBrkParam vConsScripParam55
                                                , ConsolidatedScripBrkParam vConsScripParam66, string UserAction, string tcOptionType)
        {

            return new BLL.bllConsolidatedScripBrokerage(currentUser).GetInstrumentBrokAllUpdate(vConsScripParam1, vConsScripParam2, vConsScripParam3, vConsScripParam4, vConsScripParam5, vConsScripParam6
                                                                                                                    , vConsScripParam11, vConsScripParam22, vConsScripParam33, vConsScripParam44, vConsScripParam55, vConsScripParam66, UserAction, tcOptionType);

        }

        /// <summary>
        /// tnAngelSelection is an int passed through before the search strings. tcCalledFor is
        /// forwarded as the last input before the ref error.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetInstrumentBrokAllBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            return new BLL.bllConsolidatedScripBrokerage(currentUser).GetInstrumentBrokAllBrowse(tnAngelSelection, tcMainstring, tcSubstring, tcOptionType, tcCalledFor, ref p_Error);
        }


        //Consolidated Started 

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetConsolidatedBrokAllView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor
                                                                    , out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            // This has the same parameter list and out values as GetInstrumentBrokAllView, but
            // calls GetConsolidatedBrokAllView on the same business class.
            return new BLL.bllConsolidatedScripBrokerage(currentUser).GetConsolidatedBrokAllView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, lcOptionType, lcCalledFor
                                                                                                                    , out vCount, out vMaxBrok, out RoleButton, out RoleButton2, out RoleButton3, out RoleButton4);
        }

        /// <summary>
        /// Unlike GetInstrumentBrokAllUpdate, the twelve parameters here are declared in an
        /// interleaved order: 1, 11, 2, 22, up to 6, 66. The call forwards them in that interleaved
        /// order, so the business method must expect the same sequence. Keep it if either signature
        /// changes.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetConsolidatedBrokAllUpdate(ConsolidatedScripBrkParam vConsScripParam1
                                                , ConsolidatedScripBrkParam vConsScripParam11
                                                , ConsolidatedScripBrkParam vConsScripParam2
                                                , ConsolidatedScripBrkParam vConsScripParam22
                                                , ConsolidatedScripBrkParam vConsScripParam3
                                                , ConsolidatedScripBrkParam vConsScripParam33
                                                , ConsolidatedScripBrkParam vConsScripParam4
                                                , ConsolidatedScripBrkParam vConsScripParam44
                                                , ConsolidatedScripBrkParam vConsScripParam5
                                                , ConsolidatedScripBrkParam vConsScripParam55
                                                , ConsolidatedScripBrkParam vConsScripParam6
                                                , ConsolidatedScripBrkParam vConsScripParam66, string UserAction, string tcOptionType)
        {
            // Each argument is placed in the same slot it was declared in. UserAction and
            // tcOptionType come last, as in the instrument update.
            return new BLL.bllConsolidatedScripBrokerage(currentUser).GetConsolidatedBrokAllUpdate(vConsScripParam1, vConsScripParam11, vConsScripParam2, vConsScripParam22, vConsScripParam3, vConsScripParam33
                                                                                                                    , vConsScripParam4, vConsScripParam44, vConsScripParam5, vConsScripParam55, vConsScripParam6, vConsScripParam66, UserAction, tcOptionType);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetConsolidatedBrokAllBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            // This matches GetInstrumentBrokAllBrowse argument for argument, but calls
            // GetConsolidatedBrokAllBrowse.
            return new BLL.bllConsolidatedScripBrokerage(currentUser).GetConsolidatedBrokAllBrowse(tnAngelSelection, tcMainstring, tcSubstring, tcOptionType, tcCalledFor, ref p_Error);
        }


        //Consolidated ended 
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetConsolidatedScripView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string tcOptionType, string lcDeviceNM, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            // Here tcOptionType comes before lcDeviceNM, and the three out values come last. This
            // is a different order from the client-scrip view, so the two signatures cannot be
            // swapped for each other.
            return new BLL.bllConsolidatedScripBrokerage(currentUser).GetConsolidatedScripView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, tcOptionType, lcDeviceNM, out vCount, out vMaxBrok, out RoleButton);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetConsolidatedScripBrkBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string lcDeviceNM, ref string p_Error)
        {
            return new BLL.bllConsolidatedScripBrokerage(currentUser).GetConsolidatedScripBrkBrowse(tcMainstring, tcSubstring, tcOptionType, lcDeviceNM, ref p_Error);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetConsolidatedScripBrokerageUpdate(ConsolidatedScripBrkParam vConsolidatedScripBrkParam, string UserAction, string tcOptionType)
        {
            // A single ConsolidatedScripBrkParam is sent here, compared with twelve in the BrokAll
            // update operations. It goes to GetConsolidatedScripBrokerageUpdate on the same
            // business class.
            return new BLL.bllConsolidatedScripBrokerage(currentUser).GetConsolidatedScripBrokerageUpdate(vConsolidatedScripBrkParam, UserAction, tcOptionType);
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetDosConsolidatedScripBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, out string p_OutputType)
        {
            p_OutputType = "";
            // This uses the same out-to-ref bridge as the other output calls, with tcOptionType
            // forwarded just before the output type.
            return new BLL.bllConsolidatedScripBrokerage(currentUser).GetDosConsolidatedScripBrokerage(tcMainstring, tcfilename, tncopies, tnFileType, tcStartCode, tcEndCode, tcOptionType, ref p_OutputType);
        }
        #endregion

        #region BrokerageSharing Method
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetBrokerageSharingView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {
            // The brokerage-sharing view takes tcOptionType but no device argument. vCount is
            // declared before SearchRecord, matching the business method's order.
            return new BLL.bllBrokerageSharing(currentUser).GetBrokerageSharingView(vRecordnumber, AllRecords, out vCount, SearchRecord, lcOownCode, tcOptionType, out RoleButton);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetBrokerageSharingBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            return new BLL.bllBrokerageSharing(currentUser).GetBrokerageSharingBrowse(tcMainstring, tcSubstring, tcOptionType, ref p_Error);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public string GetBrokerageSharingUpdate(BrokerageSharingMasterParam vBrokerageSharingMasterParam, string UserAction)
        {
            // Unlike the turnover and scrip updates, this update passes only the parameter object
            // and UserAction, with no tcOptionType.
            return new BLL.bllBrokerageSharing(currentUser).GetBrokerageSharingUpdate(vBrokerageSharingMasterParam, UserAction);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetDosBrokerageSharing(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, out string p_OutputType)
        {
            p_OutputType = "";
            // The empty starting value assigned above makes the ref call legal. The business layer
            // may overwrite it before the reply is built.
            return new BLL.bllBrokerageSharing(currentUser).GetDosBrokerageSharing(tcMainstring, tcfilename, tncopies, tnFileType, tcStartCode, tcEndCode, ref p_OutputType);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getNRIFileExpClient(bool llUCCCategory, string tcFilterString)
        {
            // llUCCCategory is a bool and tcFilterString a string, both forwarded unchanged to
            // bllBrokerageSharing, which serves this operation even though it has no sharing
            // parameters.
            return new BLL.bllBrokerageSharing(currentUser).getNRIFileExpClient(llUCCCategory, tcFilterString);
        }
        #endregion

        #region Family Masterm
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetFamilyDetails(int? vRecordnumber, bool AllRecords, string vFamilyCode, bool IsLoadCountry, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            // vFamilyCode and IsLoadCountry are forwarded together with the paging flags. vCount
            // and RoleButton are declared as out values at the end, in the same order as the
            // business call.
            return new BLL.bllFamilyMaster(currentUser).GetFamilyDetails(vRecordnumber, AllRecords, vFamilyCode, IsLoadCountry, tcOptionType, out vCount, out RoleButton);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetBlankFamilySegmentActivation(string tcOptionName)
        {
            // tcOptionName is the only input. The returned clsZipFile comes straight from
            // bllFamilyMaster.
            return new BLL.bllFamilyMaster(currentUser).GetBlankFamilySegmentActivation(tcOptionName);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetFamilySegmentActivation(string vFamilyCode)
        {
            // The business method takes a second argument, and this operation always passes the
            // fixed value 1, so the client cannot choose it.
            return new BLL.bllFamilyMaster(currentUser).GetFamilySegmentActivation(vFamilyCode, 1);
        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetFamilyOtherDetails()
        {
            // This takes no input at all. Each call still builds its own bllFamilyMaster with
            // currentUser, so the result can depend on the calling user.
            return new BLL.bllFamilyMaster(currentUser).GetFamilyOtherDetails();


        }
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getfamily(string tcMainString, int tnAngleSelection, string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            // All six inputs are forwarded in declared order, including tnAngleSelection, the
            // output file name, the number of copies and tcAction.
            return new BLL.bllFamilyMaster(currentUser).getfamily(tcMainString, tnAngleSelection, tcOutputFileName, tnNoOfCopies, tcCompnayName, tcAction);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetFamilyDetails(FullFamilyMaster vFamilyParam, string UserAction, out string gMessage)
        {
            // gMessage is passed directly as an out argument. That compiles without a prior
            // assignment because the business method also declares it out, so whatever it assigns
            // is returned to the client with the result string.
            return new BLL.bllFamilyMaster(currentUser).SetFamilyDetails(vFamilyParam, UserAction, out gMessage);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getfamilyMasterSearch(string tcMainstring)
        {
            // This forwards the single search string. There is no ref error here, so errors
            // surface only as faults or in the returned clsZipFile.
            return new BLL.bllFamilyMaster(currentUser).getfamilyMasterSearch(tcMainstring);
        }

        #endregion



        #region Courier Master
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetCourierMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, out int vCount, string tcOptionType, out string[] RoleButton)
        {
            // The contract declares out vCount before tcOptionType, but the business method takes
            // tcOptionType first. Arguments are reordered at this point, so changes to either
            // signature must keep this mapping.
            return new BLL.bllCourierMaster(currentUser).GetCourierMaster(vRecordnumber, AllRecords, vCourierCode, tcOptionType, out vCount, out RoleButton);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetCourierMaster(getCourierMaster vCourierParam, string UserAction, out string gMessage)
        {
            // This has the same shape as SetFamilyDetails: a parameter object, UserAction, and an
            // out message filled by the business layer.
            return new BLL.bllCourierMaster(currentUser).SetCourierMaster(vCourierParam, UserAction, out gMessage);
        }

        #endregion



        #region SubGroup Master
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetSubfamily(int tnAngleselection, string tcMainString, string cOutputFileName, int NoOfCopies, string tcCompnayName, string cAction)
        {
            // The arguments arrive with the selection number first, unlike getfamily, and are
            // forwarded in that same order to bllSubGroupMaster.
            return new BLL.bllSubGroupMaster(currentUser).GetSubfamily(tnAngleselection, tcMainString, cOutputFileName, NoOfCopies, tcCompnayName, cAction);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetSubGroupMaster(int? vRecordnumber, bool AllRecords, string vSubGroupCode, bool IsLoadCountry, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            // This mirrors GetFamilyDetails in its parameters and out values, but goes to
            // bllSubGroupMaster.
            return new BLL.bllSubGroupMaster(currentUser).GetSubGroupMaster(vRecordnumber, AllRecords, vSubGroupCode, IsLoadCountry, tcOptionType, out vCount, out RoleButton);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetSubGroupMaster(FullFamilyMaster vSubGroupParam, string UserAction, out string gMessage)
        {
            // Sub-group updates reuse the FullFamilyMaster type as their parameter object. Any
            // change to that type therefore affects both the family and sub-group update
            // operations.
            return new BLL.bllSubGroupMaster(currentUser).SetSubGroupMaster(vSubGroupParam, UserAction, out gMessage);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getSubGroupMasterSearch(string tcMainstring)
        {
            // This mirrors getfamilyMasterSearch, forwarding one search string to the sub-group
            // business class.
            return new BLL.bllSubGroupMaster(currentUser).getSubGroupMasterSearch(tcMainstring);
        }
        #endregion

        //Analyst Master
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetAnalystMaster(int? vRecordnumber, bool AllRecords, string vAnalystCode, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            // tcOptionType comes before the out values here, and the business call uses the same
            // order. Analyst operations go through bllAnalystMaster, built per call with
            // currentUser.
            return new BLL.bllAnalystMaster(currentUser).GetAnalystMaster(vRecordnumber, AllRecords, vAnalystCode, tcOptionType, out vCount, out RoleButton);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public string SetAnalystMaster(getAnalystMaster vAnalystParam, string UserAction, out string gMessage)
        {
            // The out gMessage is passed straight through, like the other Set operations in this
            // file.
            return new BLL.bllAnalystMaster(currentUser).SetAnalystMaster(vAnalystParam, UserAction, out gMessage);
        }

        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetScripAnalystMaster(int? vRecordnumber, bool AllRecords, string vAnalystCode, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            // This takes the same argument list as GetAnalystMaster on the same business class,
            // but calls GetScripAnalystMaster, so the two can return different data for identical
            // inputs.
            return new BLL.bllAnalystMaster(currentUser).GetScripAnalystMaster(vRecordnumber, AllRecords, vAnalystCode, tcOptionType, out vCount, out RoleButton);
        }
    }
}
