/*
 * Exposes WCF operations that each build a business-layer object for currentUser and pass the
 * caller's arguments to its matching method unchanged. Most operations return a clsZipFile, and
 * out parameters carry extra results, which WCF sends back in the same reply as the return value.
 * The payment release and auto reconciliation operations call the business object inside
 * try/finally, so AppUser.DisposeService receives that object and this service whether the call
 * returns or throws. No business object is kept beyond one operation, so the only state these
 * methods share is currentUser. A private helper appends a block of machine and process details to
 * a text log under the application base directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Xml;
using System.IO;
using Model;
using System.Text.RegularExpressions;
using Model.TransactionModel;
using BLL;

namespace FenraTo.Web.Service
{
    public partial class DayToDayService
    {
        #region "Institutional Contract"

        #region "Cumu order"

        /// <summary>
        /// Forwards all eighteen arguments, in the same order, to
        /// bllInstitutionalsumm.getCumuClienttraddet and returns its clsZipFile as is. Nothing is
        /// checked here, so null codes, zero flags or empty time strings reach the business layer
        /// exactly as the client sent them. The start and end times are plain strings, so their
        /// format is set only by the callee.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetClientCumulativeorddet(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcClientCode, string tcScripCode, int tnBlockdeal, int tnInstmark, string tcBuySell, double tnStrikeprice, string tcOptiontype, bool tbCashSegment, string tcMenuOptiontype, int tnProductcode, string tcTerminal, string tcCtclTerminalid, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            // A fresh business object is built for each request from currentUser and is used only
            // for this one call.
            BLL.bllInstitutionalsumm objinst = new BLL.bllInstitutionalsumm(currentUser);
            // Arguments are matched by position, and many neighbours share a type (int, string),
            // so a reorder in either signature would still compile while silently swapping values;
            // keep both lists aligned when adding a parameter.
            return objinst.getCumuClienttraddet( tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tnBlockdeal, tnInstmark, tcBuySell, tnStrikeprice, tcOptiontype, tbCashSegment, tcMenuOptiontype, tnProductcode,tcTerminal,tcCtclTerminalid,tcStarttime,tcEndtime, tnClearingmethod);
        }
        #endregion

        #region "Print Contract"
        /// <summary>
        /// Returns the printed contract output as a clsZipFile and also reports lcXmlFile through
        /// an out parameter. The out value is assigned by ExContractPrint itself, which satisfies
        /// the C# rule that every out parameter be set before this method returns.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetExContractprint(List<Institutionalsumm> _ListContract, DateTime tdTrandate, int tnInstrateupdate, string tcOutput, int tnIgnoresubbroker,
                                             int tnIgnoreeconfirm, int tnIgnoreFamily, string tcScripfilter, int tnPrintbouncedcontract, string tcClientfilter,
                                             int tnOnlyfailures, int tnSortorder, int tnNewFormat, int tnUseStrikeprice, string tcOptionname, out string lcXmlFile, bool tblasttradedt,
                                             int tnNoofCopies, int tnGSTContract, string tcBuysellindicator, int tnEnableclearcorp, int tnentireproduct,
                                             int tnproductcode, bool tlTerminal, bool tlCtclTerminal, string tcStarttime, string tcEndtime, int tnClearingmethod, int tnPrintAnnx, int tnPrintsummary)
        {
            // Same per-call construction as the other institutional operations; the contract list
            // arrives already deserialized by WCF and is handed over without copying or filtering
            // here.
            BLL.bllInstitutionalsumm objinst = new BLL.bllInstitutionalsumm(currentUser);
            // The single out argument sits in the middle of the list, after tcOptionname and
            // before tblasttradedt, mirroring where it appears in this method's own signature.
            return objinst.ExContractPrint(_ListContract, tdTrandate, tnInstrateupdate, tcOutput, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tcScripfilter,
                                           tnPrintbouncedcontract, tcClientfilter, tnOnlyfailures, tnSortorder, tnNewFormat, tnUseStrikeprice, tcOptionname, out lcXmlFile,
                                           tblasttradedt, tnNoofCopies, tnGSTContract, tcBuysellindicator, tnEnableclearcorp, tnentireproduct, tnproductcode, tlTerminal, tlCtclTerminal,
                                           tcStarttime, tcEndtime, tnClearingmethod, tnPrintAnnx, tnPrintsummary);
        }

        #endregion

        #region "Settlement STP"


        /// <summary>
        /// Produces settlement STP output and returns six extra results through out parameters:
        /// three counts and three clsZipFile values, one set per export target named in the
        /// parameter list. All six are filled by GetSTClient, so a caller reads them only after a
        /// successful reply.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetSTPClientDet(string tcCashsettlementfilter, string tcExCashsettlementfilter, string tcClientfilter, DateTime tdTransactiondate, string tcFileformat,
                                     int tnBatchno, string tcExportforprovider, string tcfilepathforFT, string tcfilepathforNSDL, string tcfilepathforNSEIT, 
                                     bool tbCashsegment, List<Institutionalsumm> mlist, out int tnFTcount, out int tnNSDLcount, out int tnNSEITcount, out clsZipFile tcFTfilename, out clsZipFile tcNSDLfilename,
                                     out clsZipFile tcNSEITfilename, int tnSinglestp, int tnNewformat, int tnIgnoretradebrkup , int tnClearingmethod)
        {
            // The business method called below is GetSTClient, not a method with this operation's
            // name, so searches for the call need the shorter name.
            BLL.bllInstitutionalsumm objinst = new BLL.bllInstitutionalsumm(currentUser);
            // The three file paths and the export provider string are passed as given; any rule
            // for empty paths belongs to the callee.
            return objinst.GetSTClient(tcCashsettlementfilter, tcExCashsettlementfilter, tcClientfilter, tdTransactiondate, tcFileformat,
                    tnBatchno, tcExportforprovider, tcfilepathforFT, tcfilepathforNSDL, tcfilepathforNSEIT, tbCashsegment, mlist, 
                    out tnFTcount, out tnNSDLcount, out tnNSEITcount, out tcFTfilename,out tcNSDLfilename, out tcNSEITfilename, tnSinglestp, tnNewformat, tnIgnoretradebrkup, tnClearingmethod);
        }
        #endregion

        #region "Omgeo"

        /// <summary>
        /// Returns a clsZipFile and, through the out parameters tcBlockOmgeo and vFileDetail, a
        /// string and a second clsZipFile, all produced by getBlockOmgeoCl from the exchange, book
        /// type, settlement and date arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetBlockOmgeo(string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdtrandate, string tcExchangeOperation, out string tcBlockOmgeo, 
                                        out clsZipFile vFileDetail, int tnBlockfile, int tnMenuUniqueID , string tcCashsettlementfilter, bool tlLastTradetime , int tnClearingexchange)
        {
            // One business object serves this single call and is then left to go out of scope.
            BLL.bllInstitutionalsumm objinst = new BLL.bllInstitutionalsumm(currentUser);
            // The two out arguments come directly after tcExchangeOperation, matching their place
            // in this operation's signature.
            return objinst.getBlockOmgeoCl(tcExchangecode, tcBooktypecode, tnSettlement, tdtrandate, tcExchangeOperation, out tcBlockOmgeo, out vFileDetail, tnBlockfile, tnMenuUniqueID , tcCashsettlementfilter,tlLastTradetime,tnClearingexchange);
        }

        /// <summary>
        /// Takes both tcBookType and tcBooktypecode as separate strings and forwards both in that
        /// order, so a client must supply each one rather than one for the other.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetOmgeoBreakup(string tcExchangecode, string tcBookType, string tcBooktypecode, int tnSettlement, DateTime TdTrandate, string tcFilename , int tnClearingExchange)
        {
            // Per-call business object, as elsewhere in this region.
            BLL.bllInstitutionalsumm objinst = new BLL.bllInstitutionalsumm(currentUser);
            // The trade date parameter is spelled TdTrandate here; it is passed through as the
            // fifth argument like the other date parameters.
            return objinst.GetOmgeoBreak(tcExchangecode, tcBookType, tcBooktypecode, tnSettlement, TdTrandate, tcFilename, tnClearingExchange);
        }

        /// <summary>
        /// Accepts one composite string, tcMainstring, and leaves all splitting and interpretation
        /// of it to GetOmgeolevelrecdetails; an empty or null string goes to the callee unchanged.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetOmgeoLevelrecdet(string tcMainstring)
        {
            // A new bllInstitutionalsumm bound to currentUser, used once.
            BLL.bllInstitutionalsumm objinst = new BLL.bllInstitutionalsumm(currentUser);
            // Returns whatever clsZipFile the callee builds; no wrapping or conversion happens
            // here.
            return objinst.GetOmgeolevelrecdetails(tcMainstring);
        }

        /// <summary>
        /// Takes no arguments, so its result depends only on currentUser and on what
        /// Getdefaultdownload reads.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getdefaultdownload()
        {
            // Business object built for this request only.
            BLL.bllInstitutionalsumm objinst = new BLL.bllInstitutionalsumm(currentUser);
            // Note the casing difference: the operation is getdefaultdownload while the business
            // method is Getdefaultdownload.
            return objinst.Getdefaultdownload();
        }
        #endregion

        #region "Settlement Master"
        /// <summary>
        /// Returns a string and, through tcDefSendEmailId, a second string; both are produced by
        /// the business method of the same name, so this operation adds nothing between client and
        /// callee.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getSystemSendEmaiID(out string tcDefSendEmailId)
        {
            // Per-call construction from currentUser.
            BLL.bllInstitutionalsumm objinst = new BLL.bllInstitutionalsumm(currentUser);
            // The out parameter is passed straight through, so the value the client receives is
            // exactly what the callee assigned.
            return objinst.getSystemSendEmaiID (out tcDefSendEmailId);

        }
        #endregion

        #region "Role Check"

        /// <summary>
        ///  <para>Gets the Role Based On Instruction and Contract</para>
        /// </summary>
        /// <param name="tcInstrole"></param>
        /// <param name="tcContractrole"></param>
        /// <returns>StirngArray</returns>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string[] RoleCheck(string tcInstrole, string tcContractrole)
        {            
            // The business object for the role check is built from currentUser, so the roles
            // compared are evaluated for the calling user's context.
            BLL.bllInstitutionalsumm objins = new BLL.bllInstitutionalsumm(currentUser);
            // The two role strings are forwarded in the order instruction role then contract role.
            string[] vReturn = objins.getCheckrole(tcInstrole, tcContractrole);
            // The array is returned as produced, so a null or empty array from getCheckrole
            // reaches the client unchanged.
            return vReturn;
        }

        
        #endregion

        #region "Gst and stamp duty"
        /// <summary>
        /// Fetches GST-related values for one client code and returns them as a clsZipFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getGstvalues(string tcClientcode)
        {
            // Built for this call only.
            BLL.bllInstitutionalsumm objinst = new BLL.bllInstitutionalsumm(currentUser);
            // The client code is forwarded without trimming or validation.
            return objinst.getGstvalues(tcClientcode);
        }

        #endregion

        #region "Brokerage Wizard"

        /// <summary>
        /// <para>Execute the broker restore and marketto find any lot variation</para>
        /// </summary>
        /// <param name="tcOption">File Option</param>
        /// <param name="tcxmlfile">XmlFile Name</param>
        /// <param name="tdTrandate">Entered Trandate</param>
        /// <param name="tnOptionpremiumcheck">Flag for Optionpremium check</param>
        /// <param name="tnIgnorecustodiantrad">Flag for ignore custodiant trade</param>
        /// <param name="tnManualoverride">flag for manual over ride</param>
        /// <param name="tnOnlyInst">flag for only inst flag</param>
        /// <param name="lnTerminalfilter">Terminal or not</param>
        /// <param name="lnCtclTerminalfilter">CTCL terminal No</param>
        /// <param name="tcStartTime">Only for Terminal: For Start  Time</param>
        /// <param name="tcEndTime">Only for Terminal: For End  Time</param>
        /// <returns>Output message as string</returns>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string ExProcTurnbrokrestoremktproc(string tcOption, string tcxmlfile, DateTime tdTrandate, int tnOptionpremiumcheck, int tnIgnorecustodiantrad, int tnManualoverride, int tnOnlyInst, string tcOptionType, int lnTerminalfilter, int lnCtclTerminalfilter, string tcStartTime, string tcEndTime, int tnClearingmethod)
        {
            // Thirteen arguments go to the business method of the same name; tcOptionType and
            // tnClearingmethod are forwarded in their signature positions along with the
            // documented ones.
            BLL.bllInstitutionalsumm objinst = new BLL.bllInstitutionalsumm(currentUser);
            // The returned string is the message from the business layer and is passed to the
            // client without change.
            return objinst.ExProcTurnbrokrestoremktproc(tcOption, tcxmlfile, tdTrandate, tnOptionpremiumcheck, tnIgnorecustodiantrad, tnManualoverride, tnOnlyInst, tcOptionType, lnTerminalfilter, lnCtclTerminalfilter, tcStartTime, tcEndTime, tnClearingmethod);
        }

        /// <summary>
        /// <para>Get the  datatable for turnover based brokerage</para>
        /// </summary>
        /// <param name="tcXmlfile">Xml File to Get Data</param>
        /// <returns>Filepath as string</returns>
               [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getLotbrok(string tcXmlfile, double tnBrokerageamount)
        {
            // Per-call business object for the lot brokerage lookup.
            BLL.bllInstitutionalsumm objinst = new BLL.bllInstitutionalsumm(currentUser);
            // Forwards the XML file name and the brokerage amount and returns the callee's
            // clsZipFile result.
            return objinst.getLotbrok(tcXmlfile, tnBrokerageamount);
        }

        /// <summary>
        ///  <para>Update the turnover based brokerage to temp table</para>
        /// <para>Lotvariation Updated to Temp table</para>
        /// </summary>
        /// <param name="tcXmlfile"></param>
        /// <param name="tlTerminal"></param>
        /// <returns>string</returns>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string setLotbrok(string tcXmlfile, bool tlTerminal, int tnClearingmethod)
        {
            // Per-call business object for the lot brokerage update.
            BLL.bllInstitutionalsumm objinst = new BLL.bllInstitutionalsumm(currentUser);
            // The XML file name, terminal flag and clearing method are forwarded as given, and the
            // string result is returned unchanged.
            return objinst.setLotbrok(tcXmlfile, tlTerminal, tnClearingmethod);
        }
        #endregion

        #region Subcription Charges

        /// <summary>
        /// Returns the subscription charge data produced by bllSubScrpChg for the current user.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile FillSubscriptionCharges()
        {
            // The unqualified bllSubScrpChg resolves through the using BLL directive, the same
            // class that getlookup names in full.
            bllSubScrpChg objSubscpCrg = new bllSubScrpChg(currentUser);
            // No parameters are involved, so the result depends only on currentUser and the
            // callee.
            return objSubscpCrg.FillSubscriptionCharges();
        }
        /// <summary>
        /// Returns the lookup data for the subscription charge screen.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getlookup()
        {
           
                // The business object is built inside the method body with the namespace written
                // out; it behaves the same as the unqualified form.
                BLL.bllSubScrpChg objsubcrge = new BLL.bllSubScrpChg(currentUser);

                // The clsZipFile from getlookup is returned directly.
                return objsubcrge.getlookup();
           
        }

        /// <summary>
        /// Generates subscription charge output from seventeen inputs, including two dates, four
        /// narration lines and a charges filter, and reports the output file name through
        /// tcOutputfile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetSubScrpCharge(DateTime tdTransactiondate, int tnDatasessionid, string tcFilepath, string tcSeriescode, string tcSeriestag,
                                    string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4,
                                    string tcSpecialjv, string tcOffsetaccount, DateTime tdJournaldate, string tcSpecialbooktypecode, int tnSpecialvallan, out string tcOutputfile,
                                    string tcChargesfilter)
        {
            // Per-call business object for subscription charges.
            bllSubScrpChg objsubscp = new bllSubScrpChg(currentUser);
            // The out argument is passed fifteenth, before tcChargesfilter, matching this
            // operation's own signature.
            return objsubscp.GetSubScrpCharge(tdTransactiondate, tnDatasessionid, tcFilepath, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4,
                                        tcSpecialjv, tcOffsetaccount, tdJournaldate, tcSpecialbooktypecode, tnSpecialvallan, out tcOutputfile, tcChargesfilter);
        }
        
        #endregion

        #region Liquidtionation

        /// <summary>
        /// Returns the liquidation layout as a string rather than a clsZipFile.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public string GetLiqLayoutDetail()
        {
            // Uses balLiquidation, a different business class from the rest of this region.
            balLiquidation ob_bll = new balLiquidation(currentUser);

            // The string from GetLiqLayoutDetail is returned unchanged.
            return ob_bll.GetLiqLayoutDetail();
        }
        #endregion
        #endregion



        #region Private Methods


        /// <summary>
        /// Appends one diagnostic block to pwlogsWeb.txt in an Errorlog folder under the
        /// application base directory. Any exception raised while logging is caught inside this
        /// method, so a logging failure does not reach the operation that called it.
        /// </summary>
        private void WriteDiagnosticLog(string tcExchangecode , string tcBooktypecode , string tcExchangeoperation
                                   , string tcParameters , string tcMethodname)
        {
            //pwlogsWeb.txt
            FileStream lloFs = null;
            // Both the stream and the writer start as null so the catch block can tell which of
            // them were opened before a failure.
            StreamWriter lloStr = null;
            // Every file system step sits inside this try, including directory creation.
            try
            {

                // The folder path is built by plain concatenation, so it relies on the base
                // directory string ending with a path separator, as a web application's base
                // directory normally does.
                string root = AppDomain.CurrentDomain.BaseDirectory.ToString();

                // The directory is created only when missing; Directory.CreateDirectory would also
                // succeed on an existing folder.
                if (!System.IO.Directory.Exists(root + @"Errorlog"))
                {
                    // Try to create the directory.
                    System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(root + @"Errorlog" );
                }

                // Opening with OpenOrCreate creates the log file if it is absent without
                // truncating an existing one, so earlier entries are kept.
                FileStream append = new FileStream(root + @"Errorlog\pwlogsWeb.txt", FileMode.OpenOrCreate, FileAccess.ReadWrite);
                StreamWriter appd = new StreamWriter(append);
                // The writer and stream are closed at once; this first open only ensures the file
                // exists before the append below.
                appd.Close();
                append.Close();

                // Environment details are read before the log is reopened so that all of them
                // describe the moment of the call.
                string lomachinename = System.Environment.MachineName;
                int lonoofprocess = System.Environment.ProcessorCount;
                string loOsversion = System.Environment.OSVersion.ToString();
                long loWorkingset = System.Environment.WorkingSet;
                bool loShutdownStarted = System.Environment.HasShutdownStarted;
                string lousername = System.Environment.UserName;
 
 
                // Append mode positions the stream at the end of the file, so each call adds a
                // block after earlier ones.
                lloFs = new FileStream(root + @"Errorlog\pwlogsWeb.txt", FileMode.Append, FileAccess.Write);
                lloStr = new StreamWriter(lloFs);
                // Each block is fourteen lines between two star rules, for example Logged On:
                // followed by tcMethodname, then Logged From: followed by tcExchangeoperation.
                lloStr.WriteLine("***********************************************************");
                lloStr.WriteLine("Logged On:" + tcMethodname);
                lloStr.WriteLine("Logged From:" + tcExchangeoperation );
                lloStr.WriteLine("Exchange code:" + tcExchangecode);
                lloStr.WriteLine("Booktypecode:" + tcBooktypecode);
                lloStr.WriteLine("Machine Name:" + lomachinename);
                lloStr.WriteLine("No.of Processor:" + lonoofprocess.ToString());
                lloStr.WriteLine("Operating System Version:" + loOsversion);
                lloStr.WriteLine("Working Set" + loWorkingset.ToString());
                // The shutdown flag is written as a single letter: true gives Y and false gives N.
                lloStr.WriteLine("Shutdown Started:" + (loShutdownStarted ? "Y":"N"));
                lloStr.WriteLine("User Name" + lousername);
                // DateTime.Now is local server time, formatted with the current culture.
                lloStr.WriteLine("Date" + DateTime.Now.ToString());
                lloStr.WriteLine("Stack Trace");
                lloStr.WriteLine("***********************************************************");
                // The writer is closed before the stream so buffered text is flushed into the file
                // first.
                lloStr.Close();
                lloFs.Close();

            }
            catch (Exception ex)
            {
                //Erroline added for stack trace
                int errorline = 0;
                // The pattern looks for word characters directly after the text .cs:line in the
                // exception's stack trace.
                if (Regex.IsMatch(ex.StackTrace, @"(?<=\.cs:line)\w+"))
                {
                    // The match is parsed only when it starts after the beginning of the trace.
                    if (Regex.Match(ex.StackTrace, @"(?<=\.cs:line)\w+").Index > 0)
                    {
                        // int.TryParse leaves errorline at 0 when the matched text is not a
                        // number.
                        int.TryParse(Regex.Match(ex.StackTrace, @"(?<=\.cs:line)\w+").Value, out errorline);
                    }

                }
                // Closes whichever of the writer and stream were opened before the failure, so the
                // file handle is released even when logging fails.
                if (lloStr != null)
                {
                    lloStr.Close();
                }
                if (lloFs != null)
                {
                    // After the handles are closed the exception is dropped rather than rethrown.
                    lloFs.Close();
                }
            }

        }

        #endregion


        #region "Payment Release SP"
        /// <summary>
        /// Eliminations, Settlementfilter , EliminationsID's etc implementation method for 
        /// getting Payable Broker Computation details
        /// </summary>
        /// 
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile PaymentDeterminationDetails()
        {
            // Per-call business object for payment determination.
            bllPaymentDeterminationReport objinst = new bllPaymentDeterminationReport(currentUser);
            // Takes no arguments and returns the callee's clsZipFile unchanged.
            return objinst.PaymentDeterminationDetails();
        }


        /// <summary>
        /// Method for getting last cheque No for respective options from Default Bank Detail tab
        /// </summary>
        /// 
        [FaultContract(typeof(string))]
        [OperationContract]
        public List<DefaultBankDetails> getLastChqNo(List<DefaultBankDetails> lotrfBank)
        {
            // Per-call business object; the incoming bank list is deserialized by WCF for this
            // request.
            bllPaymentDeterminationReport objinst = new bllPaymentDeterminationReport(currentUser);
            // The returned list comes from the callee, which may be the same list object or a new
            // one; this method does not copy it.
            return objinst.getLastChqNo(lotrfBank);
        }

        /// <summary>
        /// method for getting Rtgs last cheque No 
        /// </summary>
        /// 
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getRTGSLastCheqNo()
        {
            // Per-call business object for the RTGS query.
            bllPaymentDeterminationReport objinst = new bllPaymentDeterminationReport(currentUser);
            // The RTGS cheque number is returned as a string exactly as the callee produces it.
            return objinst.getRTGSLastCheqNo();
        }


        /// <summary>
        /// Method for releasing Normal Payment Determination  for broker computation 
        /// </summary>
        /// <param name="tcBackend"></param>
        /// <param name="tnDatasessionid"></param>
        /// <param name="tcDbfalias"></param>
        /// <param name="tnHaircut"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tnlosspercentage"></param>
        /// <param name="tnProfitpercentage"></param>
        /// <param name="tnExcludevb"></param>
        /// <param name="tnAngleselection"></param>
        /// <param name="tdCashpayindate"></param>
        /// <param name="tdFopayindate"></param>
        /// <param name="tcMainstring"></param>
        /// <param name="tcSubstring"></param>
        /// <param name="tlCategoryclient"></param>
        /// <param name="tnIgnorespan"></param>
        /// <param name="tnClearbalance"></param>
        /// <param name="tnOssalesper"></param>
        /// <param name="tnClearStocks"></param>
        /// <param name="tcFirmFilter"></param>
        /// <param name="tcExchangeFilter"></param>
        /// <param name="tcDatacriteria"></param>
        /// <param name="tcFirmnumber"></param>
        /// <param name="tnBalancemargin"></param>
        /// <param name="tnProductgroup"></param>
        /// <param name="tnLoginfirm"></param>
        /// <param name="tcSeries"></param>
        /// <param name="tnClitypeusd"></param>
        /// <param name="tnProdtypeusd"></param>
        /// <param name="tnBdrcodeusd"></param>
        /// <param name="tnClicatusd"></param>
        /// <param name="tnChargeInterest"></param>
        /// <param name="tnCreditInterest"></param>
        /// <param name="tdIntstartdate"></param>
        /// <param name="tdIntenddate"></param>
        /// <param name="tnExcludefo"></param>
        /// <param name="tnSetoff"></param>
        /// <param name="tcExchangecode"></param>
        /// <param name="tnChargeabove"></param>
        /// <param name="tnIncludemargin"></param>
        /// <param name="tdCommoditydate"></param>
        /// <param name="tcComFirmnumber"></param>
        /// <param name="tnSchemeper"></param>
        /// <param name="tnDelayedpaycharges"></param>
        /// <param name="tnDpcharges"></param>
        /// <param name="tdDpstartdate"></param>
        /// <param name="tdDpenddate"></param>
        /// <param name="tnBentopoolcharge"></param>
        /// <param name="tnIntercharge"></param>
        /// <param name="tnOffmarket"></param>
        /// <param name="tdMarketdate"></param>
        /// <param name="tnInpercentage"></param>
        /// <param name="tnBothside"></param>
        /// <param name="tnPerscriponlyonce"></param>
        /// <param name="tcDematfilter"></param>
        /// <param name="tnIgnoremaxlogic"></param>
        /// <param name="tnRtgsgeneratechequeno"></param>
        /// <param name="tcRtgsseries"></param>
        /// <param name="tnExcludepoa"></param>
        /// <param name="loDefBank"></param>
        /// <param name="loTrsBank"></param>
        /// <param name="CsvFileName"></param>
        /// <param name="tnOnlyIntraday"></param>
        /// <param name="tnSpanchargecode"></param>
        /// <param name="tnFuturereceipt"></param>
        /// <param name="tnExcludeSuspendedscrip"></param>
        /// <param name="tdSpandate"></param>
        /// <param name="tnIgnorePoabenefitflag"></param>
        /// <param name="tnTransfermodeclearance"></param>
        /// <param name="tnIgnoreAdhoc"></param>
        /// <param name="tnIgnorecusaaccount"></param>
        /// <param name="tnage"></param>
        /// <param name="tnIgnoreNriclient"></param>
        /// <param name="tnIgnorePOAValuation"></param>
        /// <param name="tnDeducttodayqty"></param>
        /// <param name="tdPoadate"></param>
        /// <param name="tnIgnoreCashVarmargin"></param>
        /// <param name="tnIgnoreFundedstocks"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile Paytoreleasenormal(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate,
                                                     double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection,
                                                     DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient,
                                                     int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria,
                                                     string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd
                                                     , int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo,
                                                     int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber,
                                                     double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge,
                                                     double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce,
                                                     string tcDematfilter, int tnIgnoremaxlogic, int tnRtgsgeneratechequeno, string tcRtgsseries, int tnExcludepoa, List<Model.DefaultBankDetails> loDefBank,
                                                     List<Model.DefaultBankDetails> loTrsBank, string CsvFileName, int tnOnlyIntraday, int tnSpanchargecode, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag,
                                                     int tnTransfermodeclearance, int tnIgnoreAdhoc, int tnIgnorecusaaccount, int tnage, int tnIgnoreNriclient
                                                     , int tnIgnorePOAValuation, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreCashVarmargin, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod
                                                     , int tnIntradaymargin, int tnMembernetMargin, int tninterestnetmethod, int tnInterest5050mtf )
        {
            // The business object is created before the try so the finally block below can always
            // reach it.
            bllPaymentDeterminationReport objpayment = new bllPaymentDeterminationReport(currentUser);
            // vreturn starts as an empty clsZipFile and is replaced by the callee's result when
            // the call succeeds.
            clsZipFile vreturn = new Model.clsZipFile();
            // Ninety-odd arguments follow in the exact order of the signature; the final flags,
            // from tnExcludeSebimtfledgerbalance to tnInterest5050mtf, are not listed in the doc
            // comment above but are forwarded the same way.
            try
            {
                vreturn = objpayment.Paytoreleasenormal(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection,
                                                          tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks,
                                                          tcFirmFilter, tcExchangeFilter, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, tnLoginfirm, tcSeries, tnClitypeusd
                                                          , tnProdtypeusd, tnBdrcodeusd, tnClicatusd, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo,
                                                          tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tdCommoditydate, tcComFirmnumber,
                                                          tnSchemeper, tnDelayedpaycharges, tnDpcharges, tdDpstartdate, tdDpenddate, tnBentopoolcharge,
                                                          tnIntercharge, tnOffmarket, tdMarketdate, tnInpercentage, tnBothside, tnPerscriponlyonce,
                                                          tcDematfilter, tnIgnoremaxlogic, tnRtgsgeneratechequeno, tcRtgsseries, tnExcludepoa, loDefBank,
                                                          loTrsBank, CsvFileName, tnOnlyIntraday, tnSpanchargecode, tnFuturereceipt, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag,
                                                          tnTransfermodeclearance, tnIgnoreAdhoc, tnIgnorecusaaccount, tnage, tnIgnoreNriclient
                                                            , tnIgnorePOAValuation, tnDeducttodayqty, tdPoadate, tnIgnoreCashVarmargin, tnIgnoreFundedstocks, tnExcludeSebimtfledgerbalance
                                                            , tnFastmethod, tnIntradaymargin, tnMembernetMargin, tninterestnetmethod, tnInterest5050mtf);


            }
            catch (Exception Ex)
            {
                // The caught exception is thrown on, so the client still receives the business
                // layer's failure after the finally block has run.
                throw Ex;
            }
            finally
            {
                // Runs on both success and failure, handing the payment business object and this
                // service to AppUser.DisposeService.
                AppUser.DisposeService(objpayment, this);
            }
            // Reached only when the call succeeded; a failure leaves through the rethrow above.
            return vreturn;
        }


        /// <summary>
        /// Method for saving Normal Payment Determination broker computation details for funds release
        /// </summary>
        /// <param name="tcPayxmlfile"></param>
        /// <param name="tcExchangecode"></param>
        /// <param name="tdVoucherdate"></param>
        /// <param name="tcNarrationline1"></param>
        /// <param name="tcNarrationline2"></param>
        /// <param name="tcNarrationline3"></param>
        /// <param name="tcNarrationline4"></param>
        /// <param name="tnRtgsgeneratechequeno"></param>
        /// <param name="tnUseCommonsequence"></param>
        /// <returns></returns>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile Paytoreleasesave(string tcPayxmlfile, string tcExchangecode, DateTime tdVoucherdate, string tcNarrationline1,
                                                    string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, int tnRtgsgeneratechequeno, int tnUseCommonsequence , int tnPurpose , bool lbFiltered)
        {
            // Created before the try so the finally block can pass it on.
            bllPaymentDeterminationReport objpayment = new bllPaymentDeterminationReport(currentUser);
            // Starts as null, so a null result from the callee is returned to the client as null.
            clsZipFile vreturn = null;
            try
            {
                // tnPurpose and lbFiltered are forwarded after the narration and cheque options,
                // matching the signature.
                vreturn = objpayment.Paytoreleasesave(tcPayxmlfile, tcExchangecode, tdVoucherdate, tcNarrationline1,
                                                                tcNarrationline2, tcNarrationline3, tcNarrationline4, tnRtgsgeneratechequeno, tnUseCommonsequence, tnPurpose , lbFiltered);
            }
            catch (Exception)
            {
                // Rethrows the exception as it came, and the finally block still runs first.
                throw ;
            }
            finally
            {
                // Same cleanup call as the normal release operation, made whether or not the save
                // threw.
                AppUser.DisposeService(objpayment, this);
            }
            // Returns the saved-details result only after the finally block has completed.
            return vreturn;
        }

        /// <summary>
        /// Method for getting cheque No with  respect to options from payable determination screen
        /// </summary>
        /// <param name="listBank"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getPayDetLastChqNo(List<Model.DefaultBankDetails> listBank)
        {
            // Per-call business object for the payment screen's cheque numbers.
            bllPaymentDeterminationReport objPayDet = new bllPaymentDeterminationReport(currentUser);
            // Forwards the bank list and returns the callee's clsZipFile.
            return objPayDet.getPayDetLastChqNo(listBank);
        }
        #endregion

        #region "Settlement Master SP"
        /// <summary>
        /// Method for getting Settlement Master details
        /// </summary>
        /// <param name="RoleButton">Button roles</param>
        /// <returns>clsZipFile containing Datas</returns>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getSettelmentMasterDetails(out string[] RoleButton)
        {
            // Per-call settlement master business object.
            BLL.bllSetelmentMaster objPayout = new BLL.bllSetelmentMaster(currentUser);
            // RoleButton is filled by the callee and sent back to the client with the returned
            // data.
            return objPayout.getSettelmentMasterDetails(out RoleButton);
        }

        /// <summary>
        /// Function for executing the Payout Procedure
        /// </summary>
        /// <param name="vGetProcSettleParam">Object for settlement parameter,which contains settlementnumber,series etc</param>
        /// <param name="UserAction">UserAction to perform the difrent operations in procedure,Eg:-Control sign off</param>
        /// <returns>Return Message as string</returns>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string ExProcSettleMast(SettelmentParam vGetProcSettleParam, string UserAction)
        {
            // Per-call settlement master business object.
            BLL.bllSetelmentMaster objPayout = new BLL.bllSetelmentMaster(currentUser);
            // UserAction is passed as a plain string, so which operation runs is decided entirely
            // by ExProcSettleMast.
            return objPayout.ExProcSettleMast(vGetProcSettleParam, UserAction);
        }

        /// <summary>
        /// Function for getting the DosReport for Settlement Master
        /// </summary>
        /// <param name="tcExchange">Exchange code</param>
        /// <param name="tcBooktype">booktype code</param>
        /// <param name="tnFileType">Filetype</param>
        /// <param name="tncopies">No of copies</param>
        /// <param name="tcfilename">Filename</param>
        /// <param name="p_OutputType">Out Parmater:Desired Ouput Type</param>
        /// <returns>clsZipFile ,which contains the path of the desired output</returns>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getDosReportSettelmentMaster(string tcExchange, string tcBooktype, int tnFileType, int tncopies, string tcfilename, out string p_OutputType)
        {
            // Per-call settlement master business object for the report.
            BLL.bllSetelmentMaster objsetle = new BLL.bllSetelmentMaster(currentUser);
            // p_OutputType is assigned by the callee and returned to the client alongside the
            // clsZipFile.
            return objsetle.getDosReportSettelmentMaster(tcExchange, tcBooktype, tnFileType, tncopies, tcfilename, out p_OutputType);
        }

        /// <summary>
        /// Function for getting Calendar details From Supporting exchange file
        /// </summary>
        /// <param name="tcExchange">Exchange Code</param>
        /// <param name="tcBooktypecode">Booktypecode</param>
        /// <returns>clsZipFile ContainingCalendar details</returns>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getClearingExchdet(string tcExchange, string tcBooktypecode)
        {
            // Per-call settlement master business object for calendar data.
            BLL.bllSetelmentMaster objsetle = new BLL.bllSetelmentMaster(currentUser);
            // The exchange and book type codes are forwarded unchanged.
            return objsetle.getClearingExchdet(tcExchange, tcBooktypecode);
        }
        #endregion

        #region "Auto Reconciliation"

        /// <summary>
        /// Every auto reconciliation operation follows the same shape: build the business object,
        /// return its result from inside try, and pass the object to AppUser.DisposeService in
        /// finally.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBankCodeDetails(string bankRecoType)
        {
            // Built before the try so the finally block can reference it.
            BLL.BllAutoReconciliation loBllAuto = new BLL.BllAutoReconciliation(currentUser);
            try
            {
                // The return value is computed first, then the finally block runs, and only after
                // that does the result reach the client.
                return loBllAuto.getBankCodeDetails(bankRecoType);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                // Runs on return and on exception alike.
                AppUser.DisposeService(loBllAuto, this);
            }
        }

        /// <summary>
        /// Get Bank Reco Details
        /// </summary>
        /// <param name="autoBankParam">parameter model for AUTOBANKRECO </param>
        /// <param name="bankRecoType">EFT Type</param>
        /// <returns>XML string</returns>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile GetBankRecoDetails(AutoBankRecoParam autoBankParam, string bankRecoType)
        {
            // Per-call reconciliation object, handed to cleanup in finally.
            BLL.BllAutoReconciliation loBllAuto = new BLL.BllAutoReconciliation(currentUser);
            try
            {
                // The parameter model and EFT type string are forwarded unchanged.
                return loBllAuto.GetBankRecoDetails(autoBankParam, bankRecoType);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                AppUser.DisposeService(loBllAuto, this);
            }
        }
        /// <summary>
        /// Returns the payout date limits for one exchange as a list of DateTime values produced by
        /// the callee.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public List<DateTime> getPayoutDateLimit(string exchangeCode)
        {
            // Per-call reconciliation object.
            BLL.BllAutoReconciliation loBllAuto = new BLL.BllAutoReconciliation(currentUser);
            try
            {
                // The list is returned directly from inside the try.
                return loBllAuto.getPayoutDateLimit(exchangeCode);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                AppUser.DisposeService(loBllAuto, this);
            }
        }

        /// <summary>
        /// Inserts reconciliation records from a named file and returns the callee's string
        /// message.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string InsertReconcileRecords(string fileName, string bankCode, string bankRecoType, int tnIgnorecheck,int naspuniqueid)
        {
            // Per-call reconciliation object.
            BLL.BllAutoReconciliation loBllAuto = new BLL.BllAutoReconciliation(currentUser);
            try
            {
                // The ignore-check flag and the unique id are forwarded as the last two arguments,
                // in signature order.
                return loBllAuto.InsertReconcileRecords(fileName, bankCode, bankRecoType, tnIgnorecheck, naspuniqueid);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                AppUser.DisposeService(loBllAuto, this);
            }
        }

        /// <summary>
        /// Builds a receipt import file from a reconciliation file, a bank and two dates, returning
        /// the callee's clsZipFile.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile createReceiptImportFile(string fileName, string bankCode, string bankRecoType, DateTime shortDate , DateTime workingDate , int tnPurpose)
        {
            // Per-call reconciliation object.
            BLL.BllAutoReconciliation loBllAuto = new BLL.BllAutoReconciliation(currentUser);
            try
            {
                // shortDate and workingDate are forwarded in that order, followed by tnPurpose.
                return loBllAuto.createReceiptImportFile(fileName, bankCode, bankRecoType,shortDate,workingDate , tnPurpose);
            }
            catch (Exception Ex)
            {
                throw Ex;                
            }
            finally
            {
                AppUser.DisposeService(loBllAuto, this);
            }
        }
        /// <summary>
        /// Returns journal voucher details with no input from the caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(string))]
        public clsZipFile getJvDetails()
        {
            // Per-call reconciliation object.
            BLL.BllAutoReconciliation loBllAuto = new BLL.BllAutoReconciliation(currentUser);
            try
            {
                // Returned from inside the try; cleanup follows in finally.
                return loBllAuto.getJvDetails();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                AppUser.DisposeService(loBllAuto, this);
            }
        }

        /// <summary>
        /// Saves journal voucher details for a file using the series, date, number and exchange
        /// given by the caller.
        /// </summary>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile JvSaveDetails(string FileName, string JvSeries, DateTime JvDate, string JvNumber, string JvExchange)
        {
            // Per-call reconciliation object.
            BLL.BllAutoReconciliation loBllAuto = new BLL.BllAutoReconciliation(currentUser);
            try
            {
                // All five arguments are forwarded positionally and in signature order.
                return loBllAuto.JvSaveDetails(FileName,JvSeries,JvDate,JvNumber,JvExchange);
            }
            catch (Exception Ex)
            {

                throw Ex;                
            }
            finally
            {
                AppUser.DisposeService(loBllAuto, this);
            }
        }

        #endregion

        #region "Manual Reconciliation"

        /// <summary>
        /// Method for Fetching All Banks Information
        /// </summary>
        /// <returns>clsZipFile having the BankDetails</returns>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getBankDetails()
        {
            // The manual reconciliation object is created and used in one expression with no try
            // or finally block, unlike the auto reconciliation operations.
            return new BllManualReconciliation(currentUser).getBankDetails();
        }

        /// <summary>
        /// Method for getting Bank Manual Reconciliation details
        /// </summary>
        /// <param name="MannualBankParam">ManualBankParams</param>
        /// <param name="tcBankcode">Bankcode</param>
        /// <returns>clsZipfile with Bank Manual Reconciliation details</returns>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile GetMannualRecoDetails(MannualBankRecoParam MannualBankParam, string tcBankcode)
        {
            // Forwards the parameter model and bank code in a single expression.
            return new BllManualReconciliation(currentUser).GetMannualRecoDetails(MannualBankParam, tcBankcode);
        }

        /// <summary>
        /// Save the Bank Manual Reconciliation details
        /// </summary>
        /// <param name="tcBankrecoxmlfile">File containing Bankname,Date,Narration and Amount</param>
        /// <param name="vBankCode">Bankcode</param>
        /// <param name="vClearenceDate">Receivablebank and Receivabledate</param>
        /// <returns>clsZipfile containing savedas message</returns>
        [FaultContract(typeof(string))]
        [OperationContract]
        public string SaveMannualRecoDetails(string tcBankrecoxmlfile, string vBankCode, DateTime vClearenceDate)
        {
            // Returns the callee's save message as a string.
            return new BllManualReconciliation(currentUser).SaveMannualRecoDetails(tcBankrecoxmlfile, vBankCode, vClearenceDate);
        }

        /// <summary>
        /// Method for Getting Year Month Details
        /// </summary>
        /// <param name="tnStartYear">Selected year From com box</param>
        /// <param name="tnEndYear">Selected year From com box</param>
        /// <returns>clszipfile containing Month and Year details</returns>
        [FaultContract(typeof(string))]
        [OperationContract]
        public clsZipFile getMonthYearDetails(int tnStartYear, int tnEndYear)
        {
            // The start and end years are forwarded as given; any check on their order is left to
            // the callee.
            return new BllManualReconciliation(currentUser).getMonthYearDetails(tnStartYear, tnEndYear);
        }

        #endregion
    }





}
