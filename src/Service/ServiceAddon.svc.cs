/*
 * Implements a per-call WCF service that lets clients manage domicile-country lookups and delivery
 * rules and run mailing jobs, mostly by handing each request to a business-layer object built with
 * the current user. The constructor loads that user and sets the static branchPrefix, which
 * Initconnection later passes to the connection library together with isDemoMode. Almost every
 * operation catches any exception and rethrows only its message as a FaultException, so the client
 * receives a fault rather than a broken channel. getClientCOntractDetail does the most work: it
 * walks settlements, then clients, then contract rows, builds an attachment list and a recipient
 * list for each client, and sends one email per client.
 */
namespace FenraTo.Web.Service
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.Text;
    using App.Packaging;
    using BLL;
    using Model;
    using BLL.Mailing;

    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SilverlightFaultBehavior]
    [ServiceContract(Namespace = "")]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public partial class ServiceAddon
    {
        /// <summary>
        /// Set by the constructor for each instance; with PerCall instancing every request gets a
        /// freshly loaded user, which is then passed to the business-layer constructors.
        /// </summary>
        modUser currentUser = null;

        public ServiceAddon()
        {
            // The user must be loaded before the prefix is chosen, because the choice reads its
            // OleClass flag.
            currentUser = AppUser.GetUserObj();
            // branchPrefix is static, so the value set here is shared by every instance and
            // request in the app domain. It is set from the branch when the user has OleClass set.
            // Otherwise it is reset to "".
            if (currentUser.OleClass)
                branchPrefix = StringTable.ReadString(18360) + currentUser.BranchID;
            else
                branchPrefix = "";
        }
        
        /// <summary>
        /// Passed into LDClassLib.Initconnection as the branch prefix.
        /// </summary>
        static string branchPrefix="";
        /// <summary>
        /// Passed to the connection library as its demo flag; nothing in this class body assigns
        /// it.
        /// </summary>
        static bool isDemoMode = false;
        /// <summary>
        /// One placeholder: string.Format(FlLogGen, @"D:\logs\") gives
        /// D:\logs\GenerateReportLog.txt.
        /// </summary>
        const string FlLogGen = "{0}GenerateReportLog.txt";
        /// <summary>
        /// Two placeholders that are joined directly: a folder "D:\out\" and the key "F01" give
        /// D:\out\F01Statement.zip.
        /// </summary>
        const string ZipDownloadPath = "{0}{1}Statement.zip";
       

        /// <summary>
        /// Returns false only when the message is not blank and its first two characters equal
        /// string-table entry 5950; null, empty, whitespace and every other prefix count as an
        /// error. A one-character message makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public static bool HasError(string vErrDetails)
        {
            if (!string.IsNullOrWhiteSpace(vErrDetails) && vErrDetails.Substring(0, 2) == StringTable.ReadString(5950))
                return false;
            else
                return true;
        }
        /// <summary>
        /// Opens the library connection with a blank IP, blank gateway build, build 0, today's
        /// date, no connection type and a zero timeout, and adds the shared branchPrefix and
        /// isDemoMode. It returns whatever the library returns. HasError treats an empty message as
        /// an error, so the call succeeds only when the library leaves gcErrormessage starting with
        /// the expected two-character prefix.
        /// </summary>
        public static string Initconnection(string DataString, string UserName, string Password, string FirmNumber, string FinancialYear, bllLDClassLibrary LDClassLib)
        {
            try
            {
                string vIPAdd = "";
                string vMACAdd = string.Empty;
                string vBuildnogateway = "";
                short vBuildno = 0;
                string vconnectionvia = "";
                DateTime vgDate = DateTime.Today;
                int vConctTimeOut = 0;

                vMACAdd = LDClassLib.Initconnection(DataString, UserName, Password, FirmNumber, FinancialYear, vIPAdd, vBuildnogateway, vBuildno, vgDate, branchPrefix, isDemoMode, vconnectionvia, vConctTimeOut);

                if (HasError(LDClassLib.gcErrormessage))
                    throw new FaultException(LDClassLib.gcErrormessage);

                return vMACAdd;
            }
            catch (Exception ex)
            {
                // This also catches the fault thrown just above and wraps it again with the same
                // message, so callers see one FaultException type that carries no inner exception
                // or stack trace.
                throw new FaultException(ex.Message);
            }
        }

        //Domicile Rules Implemented Starts
        [OperationContract]
        public clsZipFile GetCountry(string datastring, string uid, string pass)
        {
            clsZipFile objdata = null;
            // Each operation below follows the same pattern: build a business object with
            // currentUser, hand it the call, return its result unchanged, and turn any exception
            // into a FaultException that keeps only the message.
            try
            {
                DomicileCountrylookupbl objCounty = new BLL.DomicileCountrylookupbl(currentUser);
                objdata = objCounty.GetCountry(datastring, uid, pass);
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }
            return objdata;
        }

        [OperationContract]
        public string InsertUpdateDomicileCountry(DomicileCountryLookup mDomicileCountryLookup, string FirmNumber, string FinYear)
        {
            string result = string.Empty;
            try
            {
                DomicileCountrylookupbl objDomicileCou = new DomicileCountrylookupbl(currentUser);

                // The lookup is forwarded to InsertDomicileCountryLookup, and its result string
                // goes back to the client as it is.
                result = objDomicileCou.InsertDomicileCountryLookup(mDomicileCountryLookup, FirmNumber, FinYear);
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }

            return result;
        }

        [OperationContract]
        public clsZipFile GetDomicileCountry(string datastring, string uid, string pass, string Firmnumber)
        {
            clsZipFile objdata = null;
            try
            {
                DomicileCountrylookupbl objCounty = new BLL.DomicileCountrylookupbl(currentUser);
                objdata = objCounty.GetDomicileCountry(datastring, uid, pass, Firmnumber);
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }
            return objdata;
        }

        [OperationContract]
        public string InsertRulesToDeliver(DeliveryContract mDeliveryContract, string FirmNumber)
        {
            string result = string.Empty;
            try
            {
                RulesToDeliverbl objTakeOverOfferbl = new RulesToDeliverbl(currentUser);

                // The firm number is the only scope passed with the contract; the business layer
                // decides what the returned string contains.
                result = objTakeOverOfferbl.InsertRulesToDeliver(mDeliveryContract, FirmNumber);
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }

            return result;
        }

        [OperationContract]
        public clsZipFile GetRules(string datastring, string uid, string pass, string Firmnumber)
        {
            clsZipFile objdata = null;
            try
            {
                RulesToDeliverbl objrulestoDelver = new BLL.RulesToDeliverbl(currentUser);
                objdata = objrulestoDelver.GetRules(datastring, uid, pass, Firmnumber);
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }
            return objdata;
        }
        #region Mailing

        [OperationContract]
        public byte[] Getjobs(string UserName, string Password, string DataString)
        {
            try
            {
                MailSending objsending = new MailSending(currentUser);

                // The raw byte array from the business layer is returned without being unpacked
                // here.
                return objsending.Getjobs(UserName, Password, DataString);

            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }

        }

        [OperationContract]
        public byte[] GetMailLog(string UserName, string Password, string DataString, EmailLog emailLog, string FinYear)
        {
            try
            {
                MailSending objsending = new MailSending(currentUser);
                // The operation forwards the log entry and financial year to insertMailLog and
                // returns that call's byte array.
                return objsending.insertMailLog(UserName, Password, DataString, emailLog, FinYear);
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }
        }

        [OperationContract]
        public byte[] GetFirmDetails(string UserName, string Password, string DataString)
        {
            try
            {
                MailSending objsending = new MailSending(currentUser);

                return objsending.GetFirmDetails(UserName, Password, DataString);

            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }
        }

        [OperationContract]
        public string InsertJobMaster(string UserName, string Password, string DataString, MailClientParameter MailClientParameter)
        {
            try
            {
                MailSending objsending = new MailSending(currentUser);

                // The credentials and data string in the signature are not passed on; the business
                // call receives only currentUser and the job parameters.
                return objsending.InsertJobMaster(currentUser, MailClientParameter);

            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }
        }

        [OperationContract]
        public void getClientCOntractDetail(string datastring, string uid, string pass, string FirmNumber, System.DateTime currDate, MailClientParameter item,JobType jobType)
        {
            // Unlike the other operations, this MailSending is created with the parameterless
            // constructor, so currentUser is not given to it.
            MailSending objBll = new MailSending();
            DataSet dstemp = new DataSet();
            try
            {
                List<SettementDetails> objstolst = new List<SettementDetails>();
                // The settlement query receives the year as a plain number such as "2013", while
                // the client and contract queries below receive the spaced form from
                // FormatFinancialYear.
                objstolst = objBll.getSettelmentMaster(uid, pass, datastring, FirmNumber, Convert.ToString(item.FinancialYear), currDate);
                foreach (SettementDetails st in objstolst)
                {
                    #region
                    // Clients are fetched for each settlement, using that settlement's own firm,
                    // vallan, exchange and group rather than the FirmNumber argument.
                    DataTable dtSecurityDetail = objBll.getClientDetails(uid, pass, datastring, st.FirmNumber, FormatFinancialYear(item.FinancialYear), currDate, st.Vallan, st.ExchangeCode, st.GroupCode);

                    if (dtSecurityDetail != null && dtSecurityDetail.Rows.Count > 0)
                    {
                        DataTable dt = objBll.getDetail(uid, pass, datastring, st.FirmNumber);

                        foreach (DataRow item1 in dtSecurityDetail.Rows)
                        {
                            // dstemp is replaced for each client row, and only its first table is
                            // read, keyed by that row's SETTLEMENTNO.
                            dstemp = objBll.getCLientContractDetail(uid, pass, datastring, st.FirmNumber, FormatFinancialYear(item.FinancialYear), item1["SETTLEMENTNO"].ToString(), st.ExchangeCode, st.GroupCode, st.Vallan, currDate);
                            DataTable dtClientContract = dstemp.Tables[0];
                            // A client with no contract rows gets no email and no log entry.
                            if (dtClientContract.Rows.Count > 0)
                            {

                                UTF8Encoding UTF8Encoding = new UTF8Encoding();

                                // Field<Decimal> requires every ContractId to be a non-null
                                // decimal; a DBNull value or another type throws and ends the
                                // whole job through the catch below.
                                var distinctContractId = (from res in dtClientContract.AsEnumerable() select new Contract { ContractId = Convert.ToInt64(res.Field<Decimal>("ContractId")) }).ToList();

                                // A separate log entry is built for each client and handed to
                                // SendEmail; it always records Status true and the ADD action.
                                EmailLog emaillog = new EmailLog()
                                {
                                    UserName = uid, 
                                    Password = pass,
                                    Datastring = datastring,
                                    BookTypeCode = st.GroupCode,

                                    ClientCode =bllBase.String( item1["Clientcode"],true),
                                    EmailDate = System.DateTime.Now,
                                    ExchangeCode =bllBase.String( item1["ExchangeCode"],true),
                                    FirmNumber = st.FirmNumber,
                                    JobName = item.JobName,
                                    SettlementNo = st.Vallan,
                                    JobType = jobType.ToString(),
                                    Status = true,
                                    UserAction = "ADD"
                                };
                                ArrayList arrdoc = new ArrayList();
                                string[] docString;

                                #region Only Contract
                                // For contract-note jobs the row flags choose the attachments.
                                // ContractNote 1 with ContractNotePath "PDF" and client code C001
                                // yields getDownloadPath() + Contract\C001.pdf. Any existing file
                                // at that path is deleted before the path is added, and the list
                                // holds paths, not file contents.
                                if (jobType==JobType.ContractNote)
                                {
                                    if (bllBase.Int32( item1["ContractNote"])==1) // 1 for sending contract note 
                                    {
                                        if (bllBase.String( item1["ContractNotePath"],true).Trim() == "PDF")
                                        {
                                            string path = string.Format(getDownloadPath() + @"Contract\{0}.pdf", item1["Clientcode"]);
                                            if (System.IO.File.Exists(path))
                                                System.IO.File.Delete(path);
                                            int a = arrdoc.Add(path);
                                        }
                                        else if (bllBase.String( item1["ContractNotePath"],true).Trim() == "HTML")
                                        {
                                            string path = string.Format(getDownloadPath() + @"Contract\{0}.htm", item1["Clientcode"]);
                                            if (System.IO.File.Exists(path))
                                                System.IO.File.Delete(path);
                                            int a = arrdoc.Add(path);
                                        }
                                    }
                                    #region Only Margin
                                    // The margin path is added without an existence check or a
                                    // delete, unlike the contract-note paths.
                                    if (bllBase.Int32( item1["MarginNote"])==1) // 1 for sending Margin note 
                                    {
                                        string path = String.Format(getDownloadPath() + @"Margin\{0}.pdf", item1["Clientcode"]);
                                       
                                        int a = arrdoc.Add(path);
                                    }
                                    #endregion
                                    #region Only BillMemo
                                    if (bllBase.Int32( item1["BillMemo"])==1) // 1 for sending BillMemo note
                                    {
                                    }
                                    #endregion
                                    #region Only Bill
                                    if (bllBase.Int32( item1["Billing"])==1) // 1 for sending Bill
                                    {
                                    }
                                    #endregion
                                }
                                #endregion
                                #region Reports
                                // For report jobs, three sources may each supply a path, and each
                                // path is added only when it is not empty; a client can therefore
                                // receive zero to three attachments.
                                if (jobType == JobType.Report)
                                {
                                    string reportPath = ComposeDownloadPath(uid, pass, datastring, st.ExchangeCode, st.GroupCode, st.Vallan, st.FirmNumber, bllBase.String(item1["Clientcode"], true));
                                    if (!string.IsNullOrEmpty(reportPath))
                                        arrdoc.Add(reportPath);

                                    reportPath = getUkNseReport(st.FirmNumber, st.ExchangeCode, st.GroupCode, st.Vallan, bllBase.String(item1["Clientcode"], true));
                                    if (!string.IsNullOrEmpty(reportPath))
                                        arrdoc.Add(reportPath);

                                    reportPath = GetEtlSchemaPath(uid, pass, datastring, st.FirmNumber, st.ExchangeCode, st.GroupCode, st.Vallan);
                                    if (!string.IsNullOrEmpty(reportPath))
                                        arrdoc.Add(reportPath);
                                }
                                #endregion

                                // Converting to string[] works because only strings are added to
                                // arrdoc; an entry of another type would throw
                                // InvalidCastException.
                                docString = (string[])arrdoc.ToArray(typeof(string));


                                MailFactory objmf = new MailFactory();
                                ArrayList arrEmail = new ArrayList();

                                // Addresses are split on ';' with empty parts kept, so "a@x;b@y;"
                                // adds three entries, the last one empty. The primary field is not
                                // checked for blanks, so a blank field adds one empty entry.
                                if (bllBase.Int32( item1["IsContractEmail"])==1)
                                {
                                    BLL.bllBase.String( item1["EMAILADDRESS"],true).Split(';').ToList().ForEach(x =>
                                    arrEmail.Add(x));
                                }
                                // The secondary field is split only when it holds text other than
                                // whitespace.
                                if (bllBase.Int32( item1["IsOtherContractEmail"])==1)
                                {
                                    if (!string.IsNullOrWhiteSpace(bllBase.String( item1["EMAILADDRESS2"],true)))
                                        BLL.bllBase.String(item1["EMAILADDRESS2"],true).Split(';').ToList().ForEach(x => arrEmail.Add(x));
                                }
                                // Four fixed addresses and string-table entry 15435 are added
                                // after the client's own addresses, so they go with every client
                                // email.
                                arrEmail.Add("ops.one@client.example");
                                int email = arrEmail.Add("ops.two@client.example");
                                arrEmail.Add("support@vendor.example");
                                arrEmail.Add("ops.three@client.example");
                                arrEmail.Add(StringTable.ReadString(15435));
                                string[] _emilList = (string[])arrEmail.ToArray(typeof(string));

                                // One send per client with contracts, using the sender, subject
                                // and body from item and the year as a plain number string.
                                objmf.SendEmail(_emilList, item.SenderAddress, item.MailSubject, item.MailBody, docString, emaillog, item.FinancialYear.ToString());
                            }
                        }//End foreach
                    }//End if
                    #endregion
                }//End Big For loop
            }
            catch (Exception ex)
            {
                // Any failure stops all remaining settlements and clients; emails already sent
                // stay sent, and the fault carries only the message.
                throw new FaultException(ex.Message);
            }
            finally{
                // The forced collection runs after every call to this operation, whether it
                // succeeds or faults.
                System.GC.Collect();
            }
        }


        [OperationContract]
        public List<ManualReport> getManualReportCLientData(string uid, string pass, string datastring, string FirmNumber, string FinancialYear, DateTime Date)
        {
            // These two operations have no try/catch, so business-layer exceptions are not turned
            // into FaultException here, and the FirmNumber argument is not passed on.
            ReportGenerationBLL objBLL = new ReportGenerationBLL();
            return  objBLL.getManualReportClientDetail(uid, pass, datastring, FinancialYear, Date);
            
        }
        [OperationContract]
        public List<string > getManualReport(string uid, string pass, string datastring, string FirmNumber, string FinancialYear, DateTime Date,string Type)
        {
            ReportGenerationBLL objBLL = new ReportGenerationBLL();
            return objBLL.getManualReport(uid, pass, datastring, FinancialYear, Date, Type);
        }

        private string FormatFinancialYear(int FinYear) //Finyear value will bee like 2013-2014
        {
            string storefinyear;
            // Used by getClientCOntractDetail for the client and contract queries; 2020 becomes
            // "2020-2021".
            storefinyear = FinYear.ToString() + "-" + (FinYear + 1).ToString();
            return storefinyear;
        }

        #endregion
    }
}
