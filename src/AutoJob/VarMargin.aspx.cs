/*
 * Runs one scheduled margin-file job per request. It reads the exchange and job name from the
 * query string and decodes the requester data. It then looks up the job's file-source details and
 * imports that exchange's margin file through the business layer. Each exchange branch builds its
 * own file name and gets the file in one of three ways: a web download with archive extraction, an
 * FTP download, or a directory copy through LocalFilecurr. The outcome, either success or the
 * exception message, is stored in objJobLog as a finished-job record and written back as the
 * response text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Model;
using BLL;
using FenraTo.Web;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using BLLIequateScheduler = BLL.BLLIequateScheduler;
using FenraTo.Web;
using FenraTo.Web;
using FenraTo.Web;
using DevExpress.XtraReports.Wizard;

namespace FenraTo.Web.AutoJob
{
    public partial class VarMargin : System.Web.UI.Page
    {
        /// <summary>
        /// Built from the decoded requester data and passed to the FTP download in the NSE
        /// branches.
        /// </summary>
        modUser objModUser = null;
        /// <summary>
        /// Filled step by step during the request, so a failure partway still logs the job name,
        /// exchange and file name already set.
        /// </summary>
        IequateFinishJobLog objJobLog = new IequateFinishJobLog();
        /// <summary>
        /// Today's finished-job entries for this job; the NSE_EQ branch counts its SUCCESS rows to
        /// pick a file sequence number.
        /// </summary>
        List<IequateFinishJobLog> lstFinshJobDetails = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            string InsertStatus = string.Empty;
            // Declared outside try so the catch can still build the business object; it is still
            // empty if the failure comes before decoding.
            string decriptedData = string.Empty;
            try
            {
                // Split on '~' into exchange, job name and an optional numeric job-for; for
                // example "X~Y~2" gives exchange X, job Y, jobfor 2. A missing query value throws
                // here and goes to the catch.
                string[] strValues = Request.QueryString["query"].ToString().Split('~');
                // This is the only early return; it writes a message and logs nothing.
                if (Request.QueryString["JobRequestedBy"] == null)
                {
                    Response.Write("No JobRequestedBy found");
                    return;
                }
                string JobRequestedBy = Request.QueryString["JobRequestedBy"].ToString();
                string exchange = strValues[0];
                string JobName = strValues[1];
                int jobfor = 0;
                if (strValues.Length > 2)
                    jobfor = Convert.ToInt32(strValues[2]);
                objJobLog.JobName = JobName;
                objJobLog.jobFor = jobfor;
                decriptedData = Protector.DeCodeData(JobRequestedBy);
                ModelIequateScheduler TblModel = new BLLIequateScheduler(decriptedData).GetFTPDetails(JobName);
                if (TblModel == null)
                    throw new Exception("Invalid job details");

                // The decoded text is pipe-separated, with at least six fields in fixed order:
                // user name, password, data string, branch, firm number, financial year.
                string[] AccountDetails = decriptedData.Split('|');
                objModUser = new modUser();
                objModUser.UserName = AccountDetails[0];
                objModUser.Password = AccountDetails[1];
                objModUser.DataString = AccountDetails[2];
                objModUser.BranchID = AccountDetails[3];
                objModUser.FirmNumber = AccountDetails[4];
                objModUser.FinancialYear = AccountDetails[5];
                // Looked up for today's date, formatted dd/MM/yyyy.
                lstFinshJobDetails = new BLLIequateScheduler(decriptedData).GetFinishJobDetails(jobfor, JobName, DateTime.Today.ToString("dd/MM/yyyy"));
                objJobLog.Exchange = exchange;
                string FTPUrl = TblModel.FTPLocation;
                string FTPUserName = TblModel.FTPUserName;
                string FTPPassword = TblModel.FTPPassword;
                string DownloadedFtpLocation = string.Empty;
                // An exchange that matches no branch skips every import and still logs SUCCESS
                // with empty remarks.
                if (exchange == ExchangeType.BSE)
                {
                    DateTime currentMarginDate = new BLLIequateScheduler(decriptedData).calculatePreviousDate();
                    // The file name uses the previous date from calculatePreviousDate, and the
                    // extracted file is searched for by the same date.
                    string Filename = "MVMMGN.DBF_" + currentMarginDate.ToString("dd-MMM-yyyy");
                    objJobLog.FileName = Filename + ".gz";
                    string Savepath = objJobLog.FileName;
                    // Saved under the .gz name, then extracted; the .DBF with the same date is
                    // picked, and if none matches, null goes to the import.
                    string Filepath = FileDownloader.DownloadWebFile(FTPUrl, Savepath);
                    var extractedfiles = Compressor.ExtractZipFile(Filepath, "","");
                    DownloadedFtpLocation = extractedfiles.Where(s => s.Contains("MVMMGN.DBF_" + currentMarginDate.ToString("dd-MMM-yyyy") + ".DBF")).FirstOrDefault();
                    InsertStatus = new BLLIequateScheduler(decriptedData).InsertVarMarginBSE(DownloadedFtpLocation, exchange, DateTime.Now);
                }
                else if (exchange == ExchangeType.NSE_EQ)
                {
                    // One past today's successful runs, so the first run of the day requests file
                    // 1 and the third run requests file 3.
                    int jobSeq = lstFinshJobDetails.ToList().Where(s => s.Status == "SUCCESS").Count() + 1;
                    objJobLog.FileName = string.Format("CM_VAR_MARGIN_{0}_NEAT_{1}.CSV", DateTime.Now.ToString("dd-MMM-yyyy"), jobSeq);
                    DownloadedFtpLocation = FileDownloader.DownloadFTPFile(FTPUrl, objJobLog.FileName, FTPUserName, FTPPassword, objModUser, exchange);
                    InsertStatus = new BLLIequateScheduler(decriptedData).InsertVarMarginNSE(DownloadedFtpLocation, exchange, DateTime.Now);
                }
                else if (exchange == ExchangeType.NSE_FO)
                {
                    int jobSeq = lstFinshJobDetails.ToList().Where(s => s.Status == "SUCCESS").Count() + 1;
                    objJobLog.FileName = string.Format("FO_MVMMGN_{0}_NEAT.CSV", DateTime.Now.ToString("dd-MMM-yyyy"));
                    DownloadedFtpLocation = FileDownloader.DownloadFTPFile(FTPUrl, objJobLog.FileName, FTPUserName, FTPPassword, objModUser, exchange);
                    InsertStatus = new BLLIequateScheduler(decriptedData).InsertMVMMarginNSE(DownloadedFtpLocation, exchange, DateTime.Now, 0);
                }
                else if (exchange == ExchangeType.MCX_COMMODITY)
                {
                    string Ftploc = TblModel.FTPLocation;
                    string filename = "mvmmgn1.csv";
                    objJobLog.FileName = filename;
                    // Two files are copied and imported in turn, with the last argument 0 for the
                    // first file and 1 for the second.
                    string DownloadPath = LocalFilecurr(Ftploc, bllBase.getDownloadPath("", false), filename);
                    InsertStatus = new BLLIequateScheduler(decriptedData).InsertMVMMarginNSE(DownloadPath, exchange, DateTime.Now, 0);


                    filename = "mvmmgn1_1.CSV";
                    // The log's file name becomes a comma-joined list of both files.
                    objJobLog.FileName = objJobLog.FileName + ",mvmmgn1_1.CSV";
                    DownloadPath = LocalFilecurr(Ftploc, bllBase.getDownloadPath("", false), filename);
                    // Overwrites the first import's status, so only this result reaches the log
                    // and the response.
                    InsertStatus = new BLLIequateScheduler(decriptedData).InsertMVMMarginNSE(DownloadPath, exchange, DateTime.Now, 1);

                }
                else if (exchange == ExchangeType.NCDEX_COMMODITY)
                {
                    // Same two-file sequence as the MCX branch, with upper-case names.
                    string Ftploc = TblModel.FTPLocation;
                    string filename = "MVMMGN1.CSV";
                    objJobLog.FileName = filename;
                    string DownloadPath = LocalFilecurr(Ftploc, bllBase.getDownloadPath("", false), filename);
                    InsertStatus = new BLLIequateScheduler(decriptedData).InsertMVMMarginNSE(DownloadPath, exchange, DateTime.Now, 0);

                    filename = "MVMMGN1_1.CSV";
                    objJobLog.FileName = objJobLog.FileName + "," + filename;
                    DownloadPath = LocalFilecurr(Ftploc, bllBase.getDownloadPath("", false), filename);
                    InsertStatus = new BLLIequateScheduler(decriptedData).InsertMVMMarginNSE(DownloadPath, exchange, DateTime.Now, 1);
                }
                // Reached only when every step in the chosen branch returned without throwing.
                objJobLog.Status = "SUCCESS";
                objJobLog.JobRemarks = InsertStatus;

                // The log insert's result is appended to the import result before both are written
                // out.
                InsertStatus += new BLLIequateScheduler(decriptedData).InsertFinishedJobDetails(objJobLog);

                Response.Write(InsertStatus);
            }
            catch (Exception ex)
            {
                objJobLog.Status = "FAILED";
                objJobLog.JobRemarks = ex.Message;
                // Failures whose message mentions invalid db or invalid login details are only
                // written back, not logged.
                if (!ex.Message.Contains("Invalid db details") && !ex.Message.Contains("Invalid login details"))
                {
                    InsertStatus = new BLLIequateScheduler(decriptedData).InsertFinishedJobDetails(objJobLog);
                }
                Response.Write(ex.Message);
            }
        }

        /// <summary>
        /// Copies path+filename into savepath, replacing any earlier copy, and returns the new
        /// path. The parts are joined by plain concatenation, so both directories need a trailing
        /// separator. Only the source directory is checked; a missing source file surfaces as
        /// File.Copy's exception.
        /// </summary>
        public string LocalFilecurr(string path, string savepath, string filename)
        {
            try
            {
                if (System.IO.Directory.Exists(path) == true)
                {
                    // The two-argument File.Copy throws if the target exists, so deleting first
                    // lets reruns succeed.
                    if (System.IO.File.Exists(savepath + filename))
                        System.IO.File.Delete(savepath + filename);
                    System.IO.File.Copy(path + filename, savepath + filename);
                    return savepath + filename;
                }
                else
                    throw new Exception("Unable to find file in the provided location :" + path);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
