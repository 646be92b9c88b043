/*
 * Runs a position reconciliation job when the page loads and reports how it went. Job settings
 * come from a pipe-separated "p1" query value, and user details come from a decoded "header"
 * value. The work is handed to a service call, and a "Success" or "Failure" log record is filled
 * in either way. That record is then e-mailed, has the e-mail outcome appended, and is saved
 * through the scheduler layer. Progress lines go to a per-run log file. Every outcome goes through
 * the same three steps in order: build the e-mail body, send it, then insert the job record.
 */
namespace FenraTo.Web
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using BLL;

    /// <summary>
    /// Runs the position reconciliation job.
    /// </summary>
    public class ExecutePASMjob : System.Web.UI.Page
    {
        /// <summary>
        /// The page form
        /// </summary>
        protected HtmlForm form1;

        /// <summary>
        /// The new user model
        /// </summary>
        private Model.modUser newUsermodel = null;

        /// <summary>
        /// The log file name1
        /// </summary>
        private string logFileName1 = string.Empty;

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            string strImportStausMessage = string.Empty;
            String strInsertJObstatus = string.Empty;
            string emailBody = string.Empty;

            // The log record is created before the try block so the catch path can still fill it
            // in. The job name and file name here are defaults, and the job name is replaced by
            // the fourth "p1" part once that value is parsed.
            Model.IequateFinishJobLog logIequate = new Model.IequateFinishJobLog();
            logIequate.StartDate = System.DateTime.Now;
            logIequate.StartTime = System.DateTime.Now.ToString("hh:mm:ss tt");
            logIequate.JobName = "Position Reconciliation";
            logIequate.Exchange = "EQUITY DERIVATIVES";
            logIequate.FileName = "ONLINEOFFLINEPOS.txt";
            string ExportMsg = string.Empty;
            try
            {
                string dateRange = Request.QueryString["p1"];
                string UserId = Request.QueryString["userid"];

                // The log name includes the date and the 12-hour time down to the minute with
                // AM/PM, so all runs within the same minute append to one file.
                this.logFileName1 = "ExecutingPositionReconciliationJob" + System.DateTime.Now.ToString("ddMMyyyyhhmmtt") + ".log";
                if (Request.QueryString["header"] == null)
                {
                    throw (new Exception("Credential header not passed"));
                }

                string UserCode = Request.QueryString["header"].ToString();

                WriteErrorLog("Start");
                WriteErrorLog(logIequate.StartDate.ToString());
                WriteErrorLog("Job Name :");

                // The job proceeds only when "p1" contains at least one pipe. Otherwise it goes
                // straight to the failure path with "Invalid credentials  passed".
                if (dateRange != "" && dateRange.IndexOf("|") >= 0)
                {
                    string[] parentArr = dateRange.Split(new string[] { "|" }, StringSplitOptions.None);

                    // The sixth part is optional and sets jobFor. The fourth part (job name) is
                    // always read below, so a "p1" with fewer than four parts throws and ends in
                    // the catch block.
                    if (parentArr.Length >= 6)
                        logIequate.jobFor = Convert.ToInt32(parentArr[5]);

                    string Datastring = BLL.Protector.DeCodeData(UserCode);
                    // The decoded header must split into at least six pipe-separated parts,
                    // because indexes 2 to 5 fill the user model. The whole decoded string is also
                    // passed to the service unchanged.
                    string[] strdatastring = Datastring.Split('|');
                    string password = BLL.bllBase.WebConfigVal(null, "DefaultUserPassword");
                    if (string.IsNullOrWhiteSpace(password))
                        throw (new Exception("Default user password not configured"));

                    newUsermodel = new Model.modUser();
                    newUsermodel.UserName = "IEQUATEONLINE";
                    newUsermodel.Password = password;
                    newUsermodel.DataString = strdatastring[2];
                    newUsermodel.BranchID = strdatastring[3];
                    newUsermodel.FirmNumber = strdatastring[4];
                    newUsermodel.FinancialYear = strdatastring[5];

                    WriteErrorLog(newUsermodel.UserName);
                    logIequate.JobName = parentArr[3];

                    // The seventh "p1" part, when present, is the e-mail recipient, despite the
                    // variable name.
                    if (parentArr.Length > 6)
                        ExportMsg = parentArr[6];

                    string SettlementType = string.Empty;
                    // "Non Custodial Settlement" is tested before "Custodial Settlement" because
                    // the first contains the second. In the other order, every non-custodial job
                    // would match as custodial. A job name matching none of these leaves
                    // SettlementType empty.
                    if (logIequate.JobName.Contains("PAN Based Settlement"))
                    {
                        SettlementType = "PAN Based Settlement";
                    }
                    else if (logIequate.JobName.Contains("Running Account Settlement"))
                    {
                        SettlementType = "Running Account Settlement";
                    }
                    else if (logIequate.JobName.Contains("Non Custodial Settlement"))
                    {
                        SettlementType = "Non Custodial Settlement";
                    }
                    else if (logIequate.JobName.Contains("Custodial Settlement"))
                    {
                        SettlementType = "Custodial Settlement";
                    }
                    strImportStausMessage = UploadPositionReconciliationFile(Datastring, SettlementType);

                    WriteErrorLog(strImportStausMessage);

                    logIequate.Status = "Success";
                    logIequate.JobRemarks = strImportStausMessage;

                    emailBody = GetEmailBody(logIequate);

                    // SendErrorEmail never throws; it returns a status text, which is appended
                    // directly to the remarks with no separator.
                    String EmailSatus = SendErrorEmail(ExportMsg, emailBody);

                    logIequate.JobRemarks = logIequate.JobRemarks + EmailSatus;

                    // The job record is inserted only after the e-mail attempt, so the stored
                    // remarks include the e-mail outcome.
                    strInsertJObstatus = InsertrecordTableFinishedIequateJob(logIequate);

                    WriteErrorLog(strInsertJObstatus);
                    Response.Write(strInsertJObstatus);

                }
                else
                {
                    WriteErrorLog(strImportStausMessage);
                    throw (new Exception("Invalid credentials  passed"));
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including one raised from a non-empty
                // service file name, ends here. The job is then recorded as "Failure", and the
                // exception message becomes both the remarks and the page response.
                logIequate.Status = "Failure";
                logIequate.JobRemarks = ex.Message;
                emailBody = GetEmailBody(logIequate);

                String EmailSatus = SendErrorEmail(ExportMsg, emailBody);

                logIequate.JobRemarks = logIequate.JobRemarks + EmailSatus;

                strInsertJObstatus = InsertrecordTableFinishedIequateJob(logIequate);
                Response.Write(ex.Message);
                WriteErrorLog(strInsertJObstatus);
            }
        }

        /// <summary>
        /// Uploads the position reconciliation file.
        /// </summary>
        /// <param name="sUsercode">The decoded user data string.</param>
        /// <param name="vstrSettlementType">The settlement type.</param>
        /// <returns>A string.</returns>
        private string UploadPositionReconciliationFile(string sUsercode, string vstrSettlementType)
        {
            // The service returns a status and may set fileName through the ref parameter. A
            // non-empty fileName is treated as an error message and thrown, which sends Page_Load
            // to its failure path.
            string fileName = string.Empty;
            Service1 obj = new Service1();
            string status = obj.LD_AutoPASMfile(sUsercode, ref fileName, vstrSettlementType);
            if (!string.IsNullOrEmpty(fileName))
                throw (new Exception(fileName));
        
            // For example, status "Done" with type "Custodial Settlement" returns "Done
            // Custodial Settlement", with three spaces between them.
            return status + "   " + vstrSettlementType;
           
        }

        /// <summary>
        /// Inserts the record table finished iequate job.
        /// </summary>
        /// <param name="iequateJobLog">The iequate job log.</param>
        /// <returns>A string.</returns>
        private string InsertrecordTableFinishedIequateJob(Model.IequateFinishJobLog iequateJobLog)
        {
            // Uses the user model built in Page_Load. If the run failed before that model was
            // built, this receives null.
            BLL.BLLIequateScheduler objIequate = new BLL.BLLIequateScheduler(newUsermodel);

            return objIequate.InsertFinishedJobDetails(iequateJobLog);
        }

        /// <summary>
        /// Builds the e-mail body for the job log.
        /// </summary>
        /// <param name="iequateJobLog">The iequate job log.</param>
        /// <returns>A string.</returns>
        private string GetEmailBody(Model.IequateFinishJobLog iequateJobLog)
        {
            // Produces four lines: job name, start date formatted with a month abbreviation and
            // 12-hour time, status, and remarks.
            return "JobName : " + iequateJobLog.JobName + Environment.NewLine +
                   "Start Date  : " + iequateJobLog.StartDate.ToString("dd/MMM/yyyy hh:mm:ss tt") + Environment.NewLine +
                   "Status : " + iequateJobLog.Status + Environment.NewLine +
                   "Job Remarks : " + iequateJobLog.JobRemarks;
        }

        /// <summary>
        /// Sends the error email.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <param name="jobremarks">The e-mail body.</param>
        /// <returns>A string.</returns>
        private string SendErrorEmail(String email, string jobremarks)
        {
            try
            {

                // A missing recipient is thrown so that it passes through the same catch as a send
                // failure. For example, it returns "Email Id not found. Error Encountered during
                // mail fetch".
                if (string.IsNullOrEmpty(email) == true)
                {
                    throw (new Exception("Email Id not found"));
                }
                else
                {
                    BLL.SendEmail objemail = new BLL.SendEmail(newUsermodel);
                    // The empty first argument and false last argument are passed as they stand;
                    // the subject is fixed text for every outcome.
                    objemail.SendSingleEmail("", email, "Online Offfline an Pos File Error Details", jobremarks, false);

                    return "Email status: success";
                }
            }
            catch (Exception ex)
            {
                return ex.Message + ". Error Encountered during mail fetch";
            }
        }

        /// <summary>
        /// Writes the error log.
        /// </summary>
        /// <param name="strValue">The string value.</param>
        private void WriteErrorLog(string strValue)
        {
            // Each call opens the file in append mode, writes one line and closes it, so earlier
            // lines are kept and a partial run still leaves its log behind.
            string filepath = BLL.bllBase.getDownloadPath("", false) + this.logFileName1;

            StreamWriter w = new StreamWriter(filepath, true);

            using (w)
            {
                w.WriteLine(strValue);
            }
        }
    }
}
