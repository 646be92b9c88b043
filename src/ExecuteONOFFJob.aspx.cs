/*
 * Runs an online/offline position download job when the page loads, using a pipe-delimited `p1`
 * query value and an encoded `header` value, and then records how the job went. Page_Load reads
 * the parameters and builds newUsermodel. It calls ExecuteGetONOFFFile, formats the outcome with
 * GetEmailBody, mails it through SendErrorEmail and stores it through
 * InsertrecordTableFinishedIequateJob. The catch block repeats the format, mail and store steps
 * with a Failure status. newUsermodel is shared by the mail and store helpers and is still null if
 * the job fails before it is built.
 */
namespace FenraTo.Web
{
    using System;
    using System.IO;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Globalization;
    /// <summary>
    /// Runs the online/offline position download job.
    /// </summary>
    public class ExecuteONOFFJob : System.Web.UI.Page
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

            // This job record is filled in as the job runs and is saved in both the success path
            // and the failure path. StartTime uses a 12-hour format such as "02:05:09 PM".
            Model.IequateFinishJobLog logIequate = new Model.IequateFinishJobLog();
            logIequate.StartDate = System.DateTime.Now;
            logIequate.StartTime = System.DateTime.Now.ToString("hh:mm:ss tt");
            logIequate.JobName = "Online OffLine Pos download Import Automatically";
            logIequate.Exchange = "EQUITY DERIVATIVES";
            logIequate.FileName = "ONLINEOFFLINEPOS.txt";
            // Holds the mail recipient. It stays empty unless `p1` has at least 12 fields, and
            // then SendErrorEmail returns a "not found" note instead of sending.
            string ExportMsg = string.Empty;
            try
            {
                string dateRange = Request.QueryString["p1"];
                string UserId = Request.QueryString["userid"];

                // This must be set before the first WriteErrorLog call, because the log path is
                // the download path followed by this name.
                this.logFileName1 = "Executing Online OffLine Job.log";
                // A missing header jumps to the catch block, which still mails and stores a
                // Failure record.
                if (Request.QueryString["header"] == null)
                {
                    throw (new Exception("Credential header not passed"));
                }

                string UserCode = Request.QueryString["header"].ToString();

                WriteErrorLog("Start");
                WriteErrorLog(logIequate.StartDate.ToString());
                WriteErrorLog("Job Name :");

                // Field layout of p1: 0 client, 1 and 2 dates, 3 company code, 4 product, 5
                // exchange, 6 org module, 7 and 8 day offsets, 9 folder, and the optional 10 job
                // name, 11 mail address and 12 jobFor. With fewer than ten fields an index
                // exception sends control to the catch block.
                if (dateRange != "" && dateRange.IndexOf("|") >= 0)
                {
                    string[] p = dateRange.Split(new string[] { "|" }, StringSplitOptions.None);

                    // Only the first ten characters are parsed, so a dd/MM/yyyy value followed by
                    // a time still parses. ExecuteGetONOFFFile replaces both dates, so here they
                    // only make a malformed date fail the job.
                    DateTime fromdate = DateTime.ParseExact(p[1].Substring(0,10),"dd/MM/yyyy", new CultureInfo( "en-US"));
                    DateTime todate = DateTime.ParseExact(p[2].Substring(0, 10), "dd/MM/yyyy", new CultureInfo("en-US"));

                    // These offsets, not the parsed dates, decide the real download window.
                    int FromDays = Convert.ToInt32(p[7]);
                    int DaysoDiff = Convert.ToInt32(p[8]);

                    if (p.Length > 12)
                        logIequate.jobFor = Convert.ToInt32(p[12]);

                    // The decoded header must split into at least six '|' fields. Fields 2 to 5
                    // supply the connection data, branch, firm and financial year.
                    string Datastring = BLL.Protector.DeCodeData(UserCode);
                    string[] strdatastring = Datastring.Split('|');
                    // The password comes from configuration rather than from the request.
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

                    if (p.Length > 10)
                        logIequate.JobName = p[10];

                    if (p.Length > 11)
                        ExportMsg = p[11];

                    strImportStausMessage = ExecuteGetONOFFFile(p[0], fromdate, todate, p[3], p[4], newUsermodel.DataString, newUsermodel.UserName, newUsermodel.Password, p[5], p[6], FromDays, DaysoDiff, p[9]);

                    WriteErrorLog(strImportStausMessage);

                    logIequate.Status = "Success";
                    logIequate.JobRemarks = strImportStausMessage;

                    emailBody = GetEmailBody(logIequate);

                    // Mail is sent on success as well, and its status text is appended to the
                    // remarks before the record is stored.
                    String EmailSatus = SendErrorEmail(ExportMsg, emailBody);

                    logIequate.JobRemarks = logIequate.JobRemarks + EmailSatus;

                    strInsertJObstatus = InsertrecordTableFinishedIequateJob(logIequate);

                    WriteErrorLog(strInsertJObstatus);
                    Response.Write(strInsertJObstatus);
                }
                else
                {
                    // On this path strImportStausMessage is still empty, so an empty line is
                    // logged.
                    WriteErrorLog(strImportStausMessage);
                    throw (new Exception("Invalid credentials  passed"));
                }
            }
            catch (Exception ex)
            {
                // The failure path mirrors the success path, but the exception message becomes the
                // remarks and the message is written to the response.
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
        /// Writes the error log.
        /// </summary>
        /// <param name="strValue">The string value.</param>
        private void WriteErrorLog(string strValue)
        {
            // Each call opens the file in append mode and closes it again, so the lines from every
            // run build up in one file.
            string filepath = BLL.bllBase.getDownloadPath("", false) + this.logFileName1;

            StreamWriter w = new StreamWriter(filepath, true);

            using (w)
            {
                w.WriteLine(strValue);
            }
        }

        /// <summary>
        /// Executes the getbrokage file.
        /// </summary>
        /// <param name="sClient">The sclient.</param>
        /// <param name="dtFrom">The dtfrom.</param>
        /// <param name="dtTo">The dtto.</param>
        /// <param name="scompanyCode">The scompano.</param>
        /// <param name="sProduct">The sproduct.</param>
        /// <param name="sConnStr">The sconn string.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="sExchange">The sexchange.</param>
        /// <param name="sorgModule">The sorg module.</param>
        /// <param name="iFromDays">The ifrom days.</param>
        /// <param name="iDaysofDiff">The idays of diff.</param>
        /// <param name="sFolder">The sfolder.</param>
        /// <returns>A string.</returns>
        private string ExecuteGetONOFFFile(string sClient, DateTime dtFrom, DateTime dtTo, string scompanyCode, string sProduct, string sConnStr, string username, string password, string sExchange, string sorgModule, int iFromDays, int iDaysofDiff, string sFolder)
        {

            Service1 obj = new Service1();

            // The window is counted back from today. For example, iFromDays 3 and iDaysofDiff 2
            // give dtFrom = today − 3 and dtTo = today + (2 − 3) = today − 1.
            dtFrom = System.DateTime.Today.AddDays(iFromDays * -1);
            dtTo = System.DateTime.Today.AddDays(iDaysofDiff + (iFromDays * -1));

            // status1 starts as the folder name and is passed by ref, so the service can replace
            // it with its own status. That status, plus both dates, is returned.
            string status1 = sFolder;
            Model.clsZipFile FilePath = obj.LD_GetbrokerageOnlineOffline(sClient, dtFrom, dtTo, scompanyCode, sProduct, username, password, sConnStr, sExchange, sorgModule, sFolder, ref status1, ref sFolder);
            return status1 + "   " + dtFrom.ToString("dd/MM/yyyy") + "   " + dtTo.ToString("dd/MM/yyyy");
         
        }

        /// <summary>
        /// Inserts the record table finished iequate job.
        /// </summary>
        /// <param name="iequateJobLog">The iequate job log.</param>
        /// <returns>A string.</returns>
        private string InsertrecordTableFinishedIequateJob(Model.IequateFinishJobLog iequateJobLog)
        {
            // This passes newUsermodel, which is null if the job failed before the user model was
            // built.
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
            // The start date is written as dd/MMM/yyyy with 12-hour time, one field per line.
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

                // An empty address throws here and is caught just below, so mail problems never
                // reach Page_Load and come back only as text.
                if (string.IsNullOrEmpty(email) == true)
                {
                    throw (new Exception("Email Id not found"));
                }
                else
                {
                    BLL.SendEmail objemail = new BLL.SendEmail(newUsermodel);
                    objemail.SendSingleEmail("", email, "Online Offfline an Pos File Error Details", jobremarks, false);

                    return "Email status: success";
                }
            }
            catch (Exception ex)
            {
                // The returned text is appended to JobRemarks by the caller.
                return ex.Message + ". Error Encountered during mail fetch";
            }
        }
    }
}
