/*
 * Service operations that pull settlement, client and report data from the mailing and report
 * business layers, write the resulting tables as spreadsheet files under the application's XLS
 * folder, and mail or log them. Each call creates a fresh business-layer object. Operations whose
 * parameters carry user name, password and data string pass them straight through; the rest read
 * them from currentUser, where FinancialYear is split on '-' and only its first part is used.
 * getDownloadPath is the shared root that every export path is built from. Errors are mostly
 * rethrown unchanged; getJobMaster wraps them in a FaultException, and GetPetra also appends the
 * message to a text log first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using BLL;
using BLL.Common;
using BLL.Mailing;
using Model;

namespace FenraTo.Web.Service
{
    public partial class ServiceAddon
    {
        /// <summary>
        /// Walks the settlement masters for the firm and date. For each settlement it fetches
        /// client rows, and for each client with contract rows it builds Contract objects and an
        /// EmailLog entry.
        /// </summary>
        [OperationContract]
        public void getReportToExport(string datastring, string uid, string pass, string FirmNumber, System.DateTime currDate, MailClientParameter item, JobType jobType)
        {
            MailSending mailBLL = new MailSending();
            List<SettementDetails> settlementMasterList = new List<SettementDetails>();
            try
            {
                // The master query takes the financial year converted straight to a string, while
                // the per-client queries below pass it through FormatFinancialYear instead.
                settlementMasterList = mailBLL.getSettelmentMaster(uid, pass, datastring, FirmNumber, Convert.ToString(item.FinancialYear), currDate);
                foreach (SettementDetails settlememtDetails in settlementMasterList)
                {
                    DataTable dt = mailBLL.getClientDetails(uid, pass, datastring, settlememtDetails.FirmNumber, FormatFinancialYear(item.FinancialYear), currDate,
                                settlememtDetails.Vallan, settlememtDetails.ExchangeCode, settlememtDetails.GroupCode);
                    // A null client table skips to the next settlement; an empty one passes this
                    // check but does nothing at the row count test.
                    if (dt == null) continue;
                    if (dt.Rows.Count > 0)
                    {
                        // The detail table is fetched once per settlement that has client rows,
                        // not once per client.
                        DataTable dtDetail = mailBLL.getDetail(uid, pass, datastring, settlememtDetails.FirmNumber);
                        foreach (DataRow dr in dt.Rows)
                        {
                            DataSet dsContract = new DataSet();
                            DataTable SendMail = new DataTable();
                            DataTable dtContract = new DataTable();
                            // Contract rows are looked up by the current client code plus the
                            // settlement's exchange, group and Vallan; only the first table of the
                            // returned set is read.
                            dsContract = mailBLL.getCLientContractDetail(uid, pass, datastring, settlememtDetails.FirmNumber, FormatFinancialYear(item.FinancialYear), dr["ClientCode"].ToString(),
                                settlememtDetails.ExchangeCode, settlememtDetails.GroupCode, settlememtDetails.Vallan, currDate);
                            dtContract = dsContract.Tables[0];
                            if (dtContract.Rows.Count > 0)
                            {
                                System.Text.UTF8Encoding enc = new System.Text.UTF8Encoding();

                                // One Contract is produced per contract row, but every field comes
                                // from the client row dr or the settlement, not from the contract
                                // row s, so only the number of contract rows affects the list.
                                // Convert.ToString turns DBNull into an empty string, so those
                                // checks normalise both cases. MobileNo is blanked only for the
                                // literal text "NULL", Emailids becomes null when empty, and
                                // MaintainWord is false on DBNull. Vallan and IsLocked are
                                // converted directly and throw on DBNull.
                                List<Contract> lstCont = dtContract.Rows.Cast<DataRow>().Select(s => new Contract
                                {
                                    SettlementNo = Convert.ToInt64(dr["Vallan"]),
                                    ClientCode = String.IsNullOrEmpty(Convert.ToString(dr["ClientCode"])) ? string.Empty : Convert.ToString(dr["ClientCode"]),
                                    EmailID = String.IsNullOrEmpty(Convert.ToString(dr["EmailID"])) ? string.Empty : Convert.ToString(dr["EmailID"]),
                                    MobileNo = Convert.ToString(dr["MobileNo"]) == "NULL" ? string.Empty : Convert.ToString(dr["MobileNo"]),
                                    ClientName = String.IsNullOrEmpty(Convert.ToString(dr["ClientName"])) ? string.Empty : Convert.ToString(dr["ClientName"]),
                                    ClientName1 = String.IsNullOrEmpty(Convert.ToString(dr["ClientName1"])) ? string.Empty : Convert.ToString(dr["ClientName1"]),
                                    ClientName2 = String.IsNullOrEmpty(Convert.ToString(dr["ClientName2"])) ? string.Empty : Convert.ToString(dr["ClientName2"]),
                                    Printable = string.IsNullOrEmpty(Convert.ToString(dr["MailPrintable"])) ? string.Empty : Convert.ToString(dr["MailPrintable"]),
                                    ClientEmail1 = string.IsNullOrEmpty(Convert.ToString(dr["EmailID1"])) ? string.Empty : Convert.ToString(dr["EmailID1"]),
                                    ClientEmail2 = string.IsNullOrEmpty(Convert.ToString(dr["EmailID2"])) ? string.Empty : Convert.ToString(dr["EmailID2"]),
                                    Printable1 = string.IsNullOrEmpty(Convert.ToString(dr["MailPrintable1"])) ? string.Empty : Convert.ToString(dr["MailPrintable1"]),
                                    Printable2 = string.IsNullOrEmpty(Convert.ToString(dr["MailPrintable2"])) ? string.Empty : Convert.ToString(dr["MailPrintable2"]),
                                    ExchangeCode = Convert.ToString(dr["ExchangeCode"]),
                                    GroupCode = Convert.ToString(dr["GroupCode"]),
                                    FirmNumber = settlememtDetails.FirmNumber,
                                    IsLocked = Convert.ToBoolean(dr["IsLocked"]),
                                    FileNameFormate = settlememtDetails.FileNameFormate,
                                    IsSeparateNJSalData = settlememtDetails.IsSeparateNJSalData.ToString() == "" ? false : settlememtDetails.IsSeparateNJSalData,
                                    DetailFilePath = settlememtDetails.DetailFilePath,
                                    ReportVersion = settlememtDetails.ReportVersion,
                                    Emailids = String.IsNullOrEmpty(Convert.ToString(dr["emailids"])) ? null : Convert.ToString(dr["emailids"]),
                                    MaintainWord = dr["Maintainword"] == DBNull.Value ? false : Convert.ToBoolean(dr["maintainword"])

                                }).ToList();

                                // The log reads the client code from column Client_Code, while the
                                // contracts above read ClientCode; JobType is stored as the enum
                                // member's name and Status as true.
                                EmailLog mLEmailLog = new EmailLog()
                                {
                                    UserName = uid,
                                    Password = pass,
                                    Datastring = datastring,
                                    BookTypeCode = settlememtDetails.GroupCode,
                                    ClientCode = bllBase.String(dr["Client_Code"], true),
                                    EmailDate = DateTime.Now,
                                    ExchangeCode = bllBase.String(dr["ExchangeCode"], true),
                                    FirmNumber = settlememtDetails.FirmNumber,
                                    JobName = item.JobName,
                                    JobType = jobType.ToString(),
                                    SettlementNo = settlememtDetails.Vallan,
                                    Status = true,
                                    UserAction = "Schedule Job"
                                };
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace intact.
                throw;
            }
            finally
            {
                // Forces a full garbage collection after every call, whether it succeeded or
                // threw.
                GC.Collect();

            }

        }

        /// <summary>
        /// Appends another XLS segment to getDownloadPath, which already ends in \XLS\, so the
        /// result has the form {base}\XLS\\XLS\.
        /// </summary>
        private string ComposeDownloadPath(string uid, string pass, string datastring, string ExchCode, string Egroup, int finyr, string FromClient, string ToClient)
        {
            BLL.PetraReportbl bllPetraReports = new BLL.PetraReportbl();
            string retIds = string.Empty;
            string path = string.Format(@"{0}\XLS\", @getDownloadPath());
            return path;
        }

        /// <summary>
        /// Exports the daily report rows to a new spreadsheet and returns its full path, or an
        /// empty string when the query returns null or no rows.
        /// </summary>
        public string getDailyReportUS(string Usrename, string Password, string Datastring, string FirmNumber, string ExchCode, string Egroup, int Settlement, string ClientCode, DateTime date)
        {
            BLL.Mailing.MailSending mailBLL = new BLL.Mailing.MailSending();
            DataTable dt = new DataTable();
            string fileName = "";
            dt = mailBLL.getDailyReportUSDetail(Usrename, Password, Datastring, FirmNumber, ExchCode, Egroup, Settlement, ClientCode, date);

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // The "N" Guid format gives 32 hex digits without hyphens, so each call writes
                    // a distinct file even when calls overlap.
                    string path = string.Format(@"{0}\UKNSEReportDetails_{1}.xls", @getDownloadPath(), Guid.NewGuid().ToString("N"));
                    ExcelFactory e = new ExcelFactory();
                    e.ExportData(dt, path, "", null, null);
                    fileName = path;
                }
            }
            return fileName;
        }

        /// <summary>
        /// Same pattern as getDailyReportUS, but the query takes no credentials and the table is
        /// written by ExportDataGrid instead of ExcelFactory; the file name prefix is the same.
        /// </summary>
        public string getUkNseReport(string FirmNumber, string ExchCode, string Egroup, int Settlement, string ClientCode)
        {
            BLL.Mailing.MailSending mailBLL = new BLL.Mailing.MailSending();
            DataTable dt = new DataTable();
            string fileName = "";
            dt = mailBLL.getUsMseXLS(FirmNumber, ExchCode, Egroup, Settlement, ClientCode);

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    string path = string.Format(@"{0}\UKNSEReportDetails_{1}.xls", @getDownloadPath(), Guid.NewGuid().ToString("N"));
                    BLL.ExportDataGrid ed = new BLL.ExportDataGrid();
                    ed.ExportData(dt, path);
                    fileName = path;
                }
            }
            return fileName;
        }
        public string getDownloadPath()
        {
            // Keeps a trailing separator so callers can append a file or folder name directly.
            return string.Format(@"{0}\XLS\", AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Hands the nested XLS folder to GetETLSchema and returns whatever path that call gives
        /// back.
        /// </summary>
        private string GetEtlSchemaPath(string uid, string pass, string datastring, string FirmNumber, string ExchCode, string Egroup, int Settlement)
        {
            string path = string.Format(@"{0}\XLS\", getDownloadPath());
            path = new BLL.Mailing.MailSending().GetETLSchema(uid, pass, datastring, FirmNumber, ExchCode, Egroup, Settlement, path);
            return path;

        }

        [OperationContract]
        public byte[] getJobMasterDetails(string UserName, string Password, string DataString, string JobName, string JobType, string FirmName)
        {
            // The business object is built with currentUser, and its byte array is returned as
            // produced.
            MailSending mailBll = new MailSending(currentUser);
            return mailBll.getJobMasterDetails(UserName, Password, DataString, JobName, JobType, FirmName);

        }

        [OperationContract]
        public void sendManualMail(byte[] mByte, string Type, string DataPath, MailContent mMailContent)
        {
            // The `as` cast yields null when the payload is not a List<string>, and the foreach
            // then throws a NullReferenceException.
            System.Collections.Generic.List<string> FileList = Serialization.Server.Deserialize(mByte) as System.Collections.Generic.List<string>;
            foreach (string filename in FileList)
            {
            }
        }

        [OperationContract]
        public string deleteJob(string jobType, string JobName)
        {
            try
            {
                BLL.Mailing.MailSending mBLL = new BLL.Mailing.MailSending();
                // Passes the current user with the job type and name, and returns the business
                // layer's message.
                return mBLL.deleteJob(currentUser, jobType, JobName);

            }
            catch (Exception)
            {

                throw;
            }

        }
        [OperationContract]

        public byte[] getJobMaster()
        {
            try
            {
                // Only the part of FinancialYear before the first '-' is sent, so "A-B" becomes
                // "A".
                BLL.Mailing.MailSending mBLL = new MailSending(currentUser);
                return mBLL.getJobMaster(currentUser.UserName, currentUser.Password,
                    currentUser.DataString, currentUser.FirmNumber, currentUser.FinancialYear.Split('-')[0].ToString());
            }
            catch (Exception exe)
            {
                // Only the message crosses the service boundary, as a SOAP fault the client can
                // catch; the server stack trace is not sent.
                throw new FaultException(exe.Message);
            }

        }

        /// <summary>
        /// Builds one shared EmailLog, then for each exchange group returned for rptDate writes one
        /// spreadsheet per distinct location and mails them to that group's addresses. It returns
        /// "Success" once any group's mail is sent, and otherwise an empty string.
        /// </summary>
        [OperationContract]
        public string GetPetra(MailClientParameter item, DateTime rptDate)
        {
            string strMsg = string.Empty;
            EmailLog emailDB = new EmailLog()
            {
                UserName = currentUser.UserName,
                Password = currentUser.Password,
                Datastring = currentUser.DataString,
                BookTypeCode = string.Empty,
                ClientCode = string.Empty,
                EmailDate = DateTime.Now,
                ExchangeCode = string.Empty,

            };
            // The trade date is looked up from the day before rptDate.
            emailDB.TradeDate = new JobReportBll().getLastTrade(rptDate.AddDays(-1), currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber);
            emailDB.FirmNumber = currentUser.FirmNumber;
            emailDB.JobName = "US-UK Report";
            emailDB.SettlementNo = 0;
            // default(JobType) is the enum's zero value, so the log records that member's name.
            emailDB.JobType = default(JobType).ToString();

            emailDB.Status = true;
            emailDB.UserAction = "Schedule Job";
            try
            {
                // Appends to ManualexeLog.txt inside the XLS folder; no line break is written, so
                // entries run together.
                File.AppendAllText(string.Format(@"{0}ManualexeLog.txt", string.Format(@"{0}\XLS\", AppDomain.CurrentDomain.BaseDirectory)), "----------starting--------");
                JobReportBll bllUsUkReport = new JobReportBll();
                DataSet dsLastTrade = bllUsUkReport.UkUSReportInitialData(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, rptDate.Date);
                // A null set, a set with no tables or an empty first table skips the loop, and the
                // method returns an empty string.
                if (dsLastTrade != null)
                    if (dsLastTrade.Tables.Count > 0)
                        if (dsLastTrade.Tables[0].Rows.Count > 0)
                            foreach (DataRow dr in dsLastTrade.Tables[0].Rows)
                            {
                                try
                                {
                                    // Files is recreated for each group row, so each email carries
                                    // only that group's attachments.
                                    ArrayList Files = new ArrayList();
                                    string Exch = bllBase.String(dr["ExchangeGrpCode"], true);
                                    // settno stays empty, so the report query gets an empty
                                    // settlement value and Recipient below reads just "To: ".
                                    string settno = string.Empty;
                                    DataTable ds = bllUsUkReport.getUkUsReport(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, Exch, settno, rptDate);

                                    if (ds != null)
                                    {
                                        if (ds.Rows.Count > 0)
                                        {
                                            // One file is produced per distinct location value; a
                                            // null location is kept and matched by the filter
                                            // below.
                                            List<string> locationlst = ds.AsEnumerable().Select(r => r.Field<string>("location")).Distinct().ToList();
                                            string fileName = "";
                                            // Joins the words of the group code without spaces, so
                                            // "AB CD" becomes "ABCD" and prefixes each file name.
                                            Exch.Split(' ').ToList().ForEach(delegate (String name)
                                            {
                                                fileName = fileName + name;
                                            });
                                            foreach (string location in locationlst)
                                            {
                                                var apples = location;
                                                // Clone copies only the schema; CopyToDataTable then
                                                // fills it with the rows whose location equals the
                                                // current one.
                                                DataTable dtLocData = ds.Clone();
                                                ds.AsEnumerable().Where(r => r.Field<string>("location") == apples).CopyToDataTable(dtLocData, LoadOption.OverwriteChanges);

                                                // Since getDownloadPath ends in \XLS\, the path
                                                // takes the form
                                                // {base}\XLS\\Addon\XLS\{code}{location}_{ticks}.xls,
                                                // and the UTC tick count separates repeated runs.
                                                string FilePath = string.Format(@"{0}\Addon\XLS\{1}_{2}.xls", getDownloadPath(), fileName + location, DateTime.Now.ToUniversalTime().Ticks);
                                                BLL.Common.ExcelFactory er = new BLL.Common.ExcelFactory();
                                                DataSet DS = new DataSet();
                                                DS.Tables.Add(dtLocData);
                                                dtLocData.TableName = "FII Student Details";
                                                BLL.Helper.ExcelGenerator g = new BLL.Helper.ExcelGenerator();
                                                g.Create(FilePath, DS, false, "", null, null, true, 0, false);

                                                // Files gathers paths in location order and becomes
                                                // the attachment list.
                                                int fileindex = Files.Add(FilePath);
                                            }
                                        }
                                    }
                                    // Mail is sent only when at least one location file was
                                    // written for this group.
                                    if (Files.Count > 0)
                                    {
                                        BLL.Mailing.MailFactory mf = new BLL.Mailing.MailFactory();
                                        emailDB.Recipient = string.Format("To: {0}", settno);
                                        // EmailID is split on ';' into recipients, and the
                                        // ArrayList is converted to a string array of attachment
                                        // paths.
                                        mf.SendEmail(bllBase.String(dr["EmailID"], true).Split(';'), item.SenderAddress, item.MailSubject, item.MailBody, (string[])Files.ToArray(typeof(string)), emailDB, currentUser.FinancialYear.Split('-')[0].ToString(), null, null, false, "", null, "", null);
                                        strMsg = "Success";
                                    }
                                }
                                catch (Exception exe)
                                {
                                    // Logs, then rethrows to the outer catch, which logs again;
                                    // one failure therefore writes two entries and stops the
                                    // remaining groups.
                                    File.AppendAllText(string.Format(@"{0}ManualexeLog.txt", string.Format(@"{0}\XLS\", AppDomain.CurrentDomain.BaseDirectory)), "----------starting -Current Date -exe error-" + exe.Message + "-------------");
                                    throw;
                                }
                            }
            }
            catch (Exception exe)
            {
                File.AppendAllText(string.Format(@"{0}ManualexeLog.txt", string.Format(@"{0}\XLS\", AppDomain.CurrentDomain.BaseDirectory)), "----------starting -Current Date -exe error-" + exe.Message + "-------------");
                throw;
            }
            return strMsg;
        }

        [OperationContract]
        public void getETL(string JobType, DateTime rptDate, string ManualPath)
        {
            // Unlike GetPetra, the job type here is the caller's string rather than an enum name.
            EmailLog emailDB = new EmailLog()
            {
                UserName = currentUser.UserName,
                Password = currentUser.Password,
                Datastring = currentUser.DataString,
                BookTypeCode = string.Empty,
                ClientCode = string.Empty,
                EmailDate = DateTime.Now,
                ExchangeCode = string.Empty,
                FirmNumber = currentUser.FirmNumber,
                JobName = "US-UK Report",
                SettlementNo = 0,
                JobType = JobType,
                Status = true,
                UserAction = "Schedule Job"
            };
            try
            {
                BLL.PetraReportbl bllUsUkReport = new BLL.PetraReportbl();
                string Jobtype = JobType;
                // All report and mail work is delegated, along with the date part of rptDate, the
                // log entry, the first part of the financial year and ManualPath; nothing is
                // returned.
                bllUsUkReport.GetPetraReport(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, rptDate.Date, Jobtype, emailDB, currentUser.FinancialYear.Split('-')[0].ToString(), ManualPath);

            }
            catch (Exception)
            {

                // Exceptions reach the caller unchanged.
                throw;
            }

        }

        /// <summary>
        /// Wraps GetFiiConfirmation and returns its list out-parameter, while passing ret back to
        /// the caller. The optional parameters default to no link list, an empty link, no email, a
        /// date set, no excluded clients and no Excel data.
        /// </summary>
        List<string> GetFiiConfirmationList(string UserName,
           string Password,
           string Datastring,
           string FirmNumber,
           int FinancialYear,
           int Calender,
           ReplaceParams replaceparams,
           DateTime etlDate,
           out FiiXls ret,
           int cmbDuration,
           List<string> ETlLinklist = null,
           string ETLLink = "",
           bool Email = false,
           bool UserType = false,
           bool dateset = true,
           List<string> excludeclient = null,
           bool exceldata = false)
        {
            List<string> retstrs;
            BLL.Mailing.MailSending FF = new BLL.Mailing.MailSending();
            FF.GetFiiConfirmation(UserName, Password, Datastring, FirmNumber, FinancialYear, Calender, replaceparams, etlDate, out retstrs, out ret, cmbDuration, ETlLinklist, ETLLink, Email, UserType, dateset, excludeclient, exceldata);

            return retstrs;
        }

    }
}
