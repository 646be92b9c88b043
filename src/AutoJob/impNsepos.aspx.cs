/*
 * Imports an NSE position file for a scheduled job. LDParam supplies the exchange, the job name
 * and an optional number, and the key is decoded into a connection key. The scheduler BLL then
 * supplies the last traded date and the job's FTP settings. For NSE, a gzip file named after the
 * trade date is downloaded from each comma-separated FTP location and decompressed by GunZip, and
 * both paths go to inserNSEpo. Progress goes to a per-job log, and the outcome is saved through
 * InsertFinishedJobDetails and echoed in the response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BLL;
using BLL.Mailing;
using Model;
using System.IO.Compression;

namespace FenraTo.Web.AutoJob
{
    public partial class impNsepos : System.Web.UI.Page
    {
        /// <summary>
        /// Read by LogFunction; replaced by a job-specific name once LDParam is parsed.
        /// </summary>
        private string logFileName = string.Empty;
        /// <summary>
        /// Finished-job records fetched for the job name, the LDParam number and today's date.
        /// </summary>
        List<IequateFinishJobLog> m_FinishJobList = null;
        /// <summary>
        /// Single job record for the request. Its fields are filled in as Page_Load runs, and it is
        /// written by InsertFinishedJobDetails on both the success and the error paths.
        /// </summary>
        private IequateFinishJobLog objIequateFinishJob = new IequateFinishJobLog();
        /// <summary>
        /// Decoded key passed to every BLLIequateScheduler on this page; it stays empty until
        /// Page_Load decodes it.
        /// </summary>
        private string cKey = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            logFileName = "ExchLogScheduler.txt";
            string filePath = string.Empty;
            string filename = string.Empty;
            string downloadPath = bllBase.getDownloadPath("");
            string exchFolder = string.Empty;
            string porder = string.Empty;
            string reportStatus = string.Empty;
            try
            {
                // LDParam is split before the key check, so a missing LDParam throws into the
                // catch rather than getting the authentication message.
                string[] ldParams = Request.QueryString["LDParam"].ToString().Split('~');
                if (Request.QueryString["key"] == null)
                {
                    Response.Write("Invalid authentication");
                    return;
                }
                string sKey = Request.QueryString["key"].ToString();
                string exchange = ldParams[0];
                string jobName = ldParams[1];
                int LastDate = 0;
                // The third part is optional: 'NSE~JOB1' leaves LastDate at 0, while 'NSE~JOB1~3'
                // sets it to 3; the value is stored as jobFor.
                if (ldParams.Length > 2)
                    LastDate = Convert.ToInt32(ldParams[2]);

                objIequateFinishJob.JobName = jobName;
                objIequateFinishJob.jobFor = LastDate;
                objIequateFinishJob.Exchange = exchange;

                logFileName = "ExchLogScheduler" + Path.GetFileName(jobName) + ".txt";
                LogFunction("#######");
                LogFunction(objIequateFinishJob.StartDate.ToString());
                LogFunction("Start at");
                LogFunction("Exchange Is -" + exchange);

                cKey = Protector.DeCodeData(sKey); //Decoding The Key from client
                // This trade date string names the file to download.
                string tradeDate = new BLLIequateScheduler(cKey).LastTradedDate(DateTime.Now, 1, null);
                string reportDate = tradeDate;
                ModelIequateScheduler objFtpDetails = new BLLIequateScheduler(cKey).GetFTPDetails(jobName);
                if (objFtpDetails == null)
                    throw new Exception("FTP Details not found for the job name " + jobName);

                // In a custom format, '/' becomes the culture's date separator, so the Replace
                // turns a '-' separator back into '/'.
                m_FinishJobList = new BLLIequateScheduler(cKey).GetFinishJobDetails(LastDate, jobName, DateTime.Now.ToString("dd/MMM/yyyy").Replace('-', '/'));

                string pwd = objFtpDetails.FTPLocation;


                string FTPUserName = objFtpDetails.FTPUserName;
                string FTPPassword = objFtpDetails.FTPPassword;
                // FTPLocation holds one or more comma-separated FTP locations.
                string[] s = pwd.Split(',');

                string filePathConvert = string.Empty;
                string filePathConvertGZ = string.Empty;
                if (exchange == "NSE")
                {
                    exchFolder = "NSEPOS";
                    int j = 0;
                    // Every location is asked for the same file name, and each pass overwrites
                    // filePathConvertGZ and filePathConvert, so the import receives the last
                    // location's files.
                    foreach (string file in s)
                    {
                        j = j + 1;
                        // With trade date T the file requested is nsccl.T.p.gz; GunZip strips the
                        // .gz to give nsccl.T.p.
                        filename = string.Format("nsccl.{0}.p.gz", reportDate);
                        filePathConvertGZ = FileDownloader.DownloadFTPFile(file.ToString(), filename, FTPUserName, FTPPassword, null, exchange);
                        filePathConvert = GunZip(filePathConvertGZ); //.CSV File
                    }
                }

                // For NSE this becomes '\nsccl.T.p.gz'; for other exchanges filename is still
                // empty and the value is a lone backslash.
                objIequateFinishJob.FileName = filePath + "\\" + filename;
                if (String.IsNullOrEmpty(objIequateFinishJob.FileName))
                    reportStatus = "No Records Found";

                LogFunction("Execution for exchange " + exchFolder + " - " + objIequateFinishJob.FileName);
                string[] arrayIn = null;
                // Index 0 holds the decompressed file and index 1 the downloaded .gz; for other
                // exchanges arrayIn stays null.
                if (exchFolder == "NSEPOS")
                {
                    arrayIn = new string[2];
                    arrayIn[0] = filePathConvert; //.CSV File
                    arrayIn[1] = filePathConvertGZ; //.csv.gz File
                }

                LogFunction("Inserting into database");
                // Only NSE reaches the import; for any other exchange reportStatus is not
                // 'CompletedSuccessfuly', so the job is recorded as Failure.
                if (exchange == "NSE")
                    reportStatus = inserNSEpo(arrayIn, exchange);


                LogFunction("Completed Successfully");
                // Only the exact string 'CompletedSuccessfuly' from the import counts as success;
                // any other result is stored as the remarks with status Failure.
                if (reportStatus == "CompletedSuccessfuly") objIequateFinishJob.Status = "Success";
                else objIequateFinishJob.Status = "Failure";
                objIequateFinishJob.JobRemarks = reportStatus;
                LogFunction("Execution Completed");
                reportStatus = InsertFinishedJobDetails(objIequateFinishJob);
                LogFunction("Insert Job " + reportStatus);
                Response.Write(reportStatus);

            }
            catch (Exception ex)
            {
                // exchFolder holds upper-case 'NSEPOS', so this case-sensitive test passes for NSE
                // as well as for other exchanges.
                if (exchFolder != "nsepos")
                {
                    if (System.IO.File.Exists(downloadPath + filePath)) //If there is any error then the file status remain open
                    {
                        System.IO.File.Delete(downloadPath + filePath);
                    }
                    // Removes a partly written download named by filename from the download
                    // folder.
                    if (System.IO.File.Exists(downloadPath + filename))
                    {
                        System.IO.File.Delete(downloadPath + filename);
                    }
                }
                LogFunction("Error Message " + ex.Message);
                objIequateFinishJob.Status = "Failure";
                objIequateFinishJob.JobRemarks = ex.Message;
                // Both branches record the job as Failure. Messages with either fragment get the
                // remarks 'No Records Found' instead of the error text, and only the first branch
                // logs the returned status.
                if (!(ex.Message.Contains("No rows seleted")) && !(ex.Message.Contains("invalid i")))
                {
                    reportStatus = InsertFinishedJobDetails(objIequateFinishJob);
                    LogFunction(reportStatus);
                }
                else
                {
                    objIequateFinishJob.JobRemarks = "No Records Found";
                    reportStatus = InsertFinishedJobDetails(objIequateFinishJob);
                }
                // The message is HTML-encoded before it is written to the page.
                Response.Write(HttpUtility.HtmlEncode(ex.Message));
            }
        }

        /// <summary>
        /// Appends one line to logFileName in the download folder, opening and closing the file on
        /// each call.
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
        /// Writes the job record through the scheduler built with cKey and returns its status
        /// string.
        /// </summary>
        public string InsertFinishedJobDetails(IequateFinishJobLog param)
        {
            return new BLLIequateScheduler(cKey).InsertFinishedJobDetails(param);
        }


        /// <summary>
        /// Decompresses a .gz file beside itself, naming the output by removing the last extension,
        /// so 'C:\d\nsccl.T.p.gz' becomes 'C:\d\nsccl.T.p'. It copies in 2048-byte chunks until
        /// Read returns 0, and the last zero-length Write has no effect. File.Create overwrites any
        /// existing output, and the new path is returned.
        /// </summary>
        public string GunZip(string savedFile)
        {
            FileInfo fileToDecompress = new FileInfo(savedFile);

            using (FileStream originalFileStream = fileToDecompress.OpenRead())
            {
                string currentFileName = fileToDecompress.FullName;
                string newFileName = currentFileName.Remove(currentFileName.Length - fileToDecompress.Extension.Length);
                using (FileStream decompressedFileStream = File.Create(newFileName))
                {
                    using (GZipStream decompressionStream = new GZipStream(originalFileStream, CompressionMode.Decompress))
                    {
                        byte[] buffer = new byte[2048];
                        int len = 0;
                        do
                        {
                            len = decompressionStream.Read(buffer, 0, buffer.Length);
                            decompressedFileStream.Write(buffer, 0, len);
                        }
                        while (len != 0);
                        decompressedFileStream.Close();
                        return newFileName;
                    }
                }
            }
        }

       
        /// <summary>
        /// Passes both file paths and the exchange to inserNSEpo93 and returns its status string,
        /// which Page_Load compares with 'CompletedSuccessfuly'.
        /// </summary>
        private string inserNSEpo(string[] filePathConvert, string exchange)
        {
            return new BLLIequateScheduler(cKey).inserNSEpo93(filePathConvert, exchange);
        }
    }
}
