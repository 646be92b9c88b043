/*
 * Runs a scheduled margin-upload job from one request. It parses the tilde-separated RptParam and
 * decodes the key into user credentials. It then reads a file's bytes from the database, writes
 * them to the download folder, and passes that file to the margin-upload export and then to the
 * import procedure. Each step is appended to a per-job log file. The outcome is recorded through
 * InsertFinishedJobDetails and echoed in the response. InsertFinishedJobDetails builds its
 * scheduler object from m_user, so it depends on the user decoded earlier in Page_Load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Model;
using BLL;

namespace FenraTo.Web.AutoJob
{
    public partial class EquateMarginUpload : System.Web.UI.Page
    {
        /// <summary>
        /// Read by LogFunction on every call; Page_Load replaces it with a job-specific name before
        /// the first log line is written.
        /// </summary>
        private string logFileName = string.Empty;
        /// <summary>
        /// User rebuilt from the decoded key in Page_Load and handed to every BLL object the page
        /// creates, including the one in InsertFinishedJobDetails.
        /// </summary>
        private modUser m_user = null;
        private string ipAddress = string.Empty;
        private string platForm = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            logFileName = "LogScheduler.txt";

            // Job record filled in as the page runs and written once at the end, on success or on
            // most failures.
            IequateFinishJobLog param = new IequateFinishJobLog();
            param.StartDate = DateTime.Now;
            // The hh specifier is a 12-hour clock with no AM/PM marker, so 13:05:00 is stored as
            // 01:05:00.
            param.StartTime = DateTime.Now.ToString("hh:mm:ss");
            param.JobName = "";
            param.Exchange = "JobSchedulerReport";
            param.FileName = "";

            string reportStatus = string.Empty;
            string downloadPath = bllBase.getDownloadPath("");

            string exchange = string.Empty;
            string fileName = string.Empty;
            string jobName = string.Empty;
            string reportDate = string.Empty;
            string JobFor = string.Empty;
            string porder = string.Empty;

            try
            {
                // A missing RptParam is null, so ToString throws here and the catch reports the
                // error.
                string[] rptParams = Request.QueryString["RptParam"].ToString().Split('~');
                if (Request.QueryString["key"] == null) throw new Exception("Invalid authentication");

                string sKey = Request.QueryString["key"].ToString();
                string jobDate = DateTime.Now.ToString("dd-MMM-yyyy");

                // Two layouts are accepted. With four or more '~' parts, part 0 holds key data, 1
                // the job name, 2 the order and 3 the job-for number. Otherwise part 0 is the job
                // name and part 1 the job-for number. For example 'A|B~JOB1~P1~2' gives jobName
                // JOB1, porder P1 and jobFor 2.
                if (rptParams.Count() > 3)
                {
                    jobName = rptParams[1];
                    porder = rptParams[2];
                    param.jobFor = Convert.ToInt32(rptParams[3]);
                }
                else
                {
                    jobName = rptParams[0];
                    porder = "NA";
                    param.jobFor = Convert.ToInt32(rptParams[1]);
                }

                param.JobName = jobName;

                // Path.GetFileName keeps only the last path segment, so a job name of 'x\JOB1'
                // logs to LogSchedulerJOB1.txt.
                logFileName = "LogScheduler" + Path.GetFileName(jobName) + ".txt";
                LogFunction("#######");
                LogFunction(param.StartDate.ToString());
                LogFunction("Start at");

                // The decoded key needs at least six '|'-separated fields in this order; fewer
                // raise IndexOutOfRangeException, which the catch records as a failure.
                string userDetails = Protector.DeCodeData(sKey);
                string[] split = userDetails.Split('|');
                m_user = new modUser(); //Set The user data
                m_user.UserName = split[0];
                m_user.Password = split[1];
                m_user.DataString = split[2];
                m_user.BranchID = split[3];
                m_user.FirmNumber = split[4];
                m_user.FinancialYear = split[5];
                

                // Only the text before the first '|' of part 0 reaches the database function; in
                // the short layout part 0 is also the job name.
                string[] keyData = rptParams[0].Split('|');

                // Single quotes are doubled so the value stays inside the SQL string literal. The
                // first column of the first row is cast to the file bytes, and an empty result
                // throws on Rows[0].
                DataTable dt = new bllLDClassLibrary(m_user).LD_DataTable("select fn_equate_margin_file('" + keyData[0].Replace("'", "''") + "')  from dual");
                byte[] download_File_Data = (byte[])dt.Rows[0][0];

                // The bytes are saved under a new name from getFileName; the export receives that
                // bare name, not the full path.
                string filename = bllBase.getFileName();
                File.WriteAllBytes(bllBase.getDownloadPath("") + filename, download_File_Data);

                List<List<string>> fileNames = new List<List<string>>();
                clsZipFile objZip = new BLLFTOdinMarginUpload(m_user).getOdinMarginUploadExport(filename
                                    , "2025-04-01", out fileNames);

                // The import is given the zip name returned by the export, so it can run only
                // after the export has finished.
                new BLLFTOdinMarginUpload(m_user).Sp_EquateMarginImport(objZip.ZipName);

                reportStatus = "JobCompleteSucessfuly";

                param.Status = "Success";
                param.JobRemarks = reportStatus;

                LogFunction("Execution Completed");

                // reportStatus is overwritten with the insert's result, and that string is what
                // the response shows.
                reportStatus = InsertFinishedJobDetails(param);
                LogFunction("Insert Job " + reportStatus);
                Response.Write(reportStatus);
            }
            catch (Exception ex)
            {
                LogFunction("Error Message " + ex.Message);
                param.Status = "Failure";
                param.JobRemarks = ex.Message;
                // Errors whose message contains either fragment are logged and echoed but not
                // recorded as a finished job.
                if (!(ex.Message.Contains("No rows seleted")) && !(ex.Message.Contains("invalid i")))
                {
                    reportStatus = InsertFinishedJobDetails(param);
                    LogFunction(reportStatus);
                }
                Response.Write(ex.Message);
            }

        }

        /// <summary>
        /// Opens the log in append mode for each message and closes it straight away, so the file
        /// is created on first use and not held open between writes.
        /// </summary>
        private void LogFunction(string sLogMessage)
        {
            string logPath = bllBase.getDownloadPath("") + logFileName;
            using (System.IO.StreamWriter file = new System.IO.StreamWriter(logPath, true)) //Open the .LOG file
            {
                file.WriteLine(sLogMessage);
            }
        }

        /// <summary>
        /// Hands the job record to the scheduler BLL built with the current m_user and returns its
        /// status string.
        /// </summary>
        public string InsertFinishedJobDetails(IequateFinishJobLog param)
        {
            return new BLLIequateScheduler(m_user).InsertFinishedJobDetails(param);
        }
    }
}
