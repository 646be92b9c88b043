/*
 * Runs a scheduled scrip-master import job from a page request, answering with the import result
 * text or an exception message. Page_Load reads the exchange and job name from the query string
 * and decodes the user fields. It stops quietly on non-working weekends and holidays. Otherwise it
 * fetches a source file by FTP, web download or local copy, then unpacks or copies it into the
 * download folder. It then passes the resulting paths to InsertScripMasterNSE and records the
 * outcome through the shared fjl job-log object. GunZip, LocalFile and CheckDirectoryFile are
 * helpers for the fetch step, and WriteToErrorLog appends progress markers to a text log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using System.IO;
using System.IO.Compression;
using App.Packaging;
using BLL;
using Model;

namespace FenraTo.Web.AutoJob
{
    /// <summary>
    /// A page with no markup logic of its own; all of its work happens in Page_Load, which runs one
    /// import per request.
    /// </summary>
    public class ScripMaster : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        /// <summary>
        /// Built in Page_Load from the decoded DataString, then passed to the downloaders and
        /// config lookups.
        /// </summary>
        modUser ou = null;
        /// <summary>
        /// Collects the job's name, exchange, file names, status and remarks through Page_Load, and
        /// is stored in both the success and the failure path.
        /// </summary>
        IequateFinishJobLog fjl = new IequateFinishJobLog();
        List<IequateFinishJobLog> fjlogdetails = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            string s = string.Empty;
            string decode = string.Empty;
            DateTime currentDate;
            try
            {
                currentDate = DateTime.Now;
                WriteToErrorLog("Working2... at:" + currentDate.ToString() + "", "", "Start", "", "");
                currentDate = DateTime.Today;
                WriteToErrorLog(currentDate.ToString() + "", "", "Server Date And Time ", "", "");

                // OptionFor is '~'-separated as exchange~jobName[~jobFor]. A missing OptionFor
                // throws here and lands in the catch block.
                string[] OptionFor = Request.QueryString["OptionFor"].ToString().Split('~');
                if (Request.QueryString["DataString"] == null)
                {
                    // Returns before any job log is written. The leading "2|" is part of the
                    // response text.
                    Response.Write("2|We didn't get to the place we were hoping to get...");
                    return;
                }
                string ds = Request.QueryString["DataString"].ToString();
                WriteToErrorLog(currentDate.ToString() + "", "", "Server Date And Time ", "", "");
                string exchange = OptionFor[0];
                string JobName = OptionFor[1];
                string sourceFile = string.Empty;
                string dividendFile = string.Empty;
                string destinationDate = string.Empty;
                int jobFor = 0;
                // jobFor stays 0 unless a third segment is present, for example "Nse~Daily~3"
                // gives 3.
                if (OptionFor.Length > 2) {
                    jobFor = Convert.ToInt32(OptionFor[2]);
                }
                fjl.JobName = JobName;
                fjl.jobFor = jobFor;
                decode = Protector.DeCodeData(ds);
                DateTime d1 = DateTime.Today;
                // The decoded text must hold at least six '|'-separated fields in this order, or
                // the indexing below throws.
                string[] arr = decode.Split('|');
                ou = new modUser();
                ou.UserName = arr[0];
                ou.Password = arr[1];
                ou.DataString = arr[2];
                ou.BranchID = arr[3];
                ou.FirmNumber = arr[4];
                ou.FinancialYear = arr[5];
                // Weekend and holiday exits return with an empty response and store no job log, so
                // a skipped day leaves no finished-job record.
                if (d1.DayOfWeek == DayOfWeek.Saturday && bllBase.WebConfigVal(ou, "SaturdayWorking") != "Y") { return; } else if (d1.DayOfWeek == DayOfWeek.Sunday && bllBase.WebConfigVal(ou, "SundayWorking") != "Y") { return; }

                bool isHoliday = new BLL.BLLIequateScheduler(decode).checkForHoliday(d1.ToString("dd/MM/yyyy"));
                if (isHoliday) { return; }

                ModelIequateScheduler ls = new BLL.BLLIequateScheduler(decode).GetFTPDetails(JobName);
                currentDate = DateTime.Today;
                WriteToErrorLog(currentDate.ToString() + "", "", "GetFTPDetails", "", "");
                fjlogdetails = new BLL.BLLIequateScheduler(decode).GetFinishJobDetails(jobFor, JobName, currentDate.ToString("dd/MM/yyyy"));
                currentDate = DateTime.Today;
                WriteToErrorLog(currentDate.ToString() + "", "", "GetFinishJobDetails", "", "");
                fjl.Exchange = exchange;
                string FTP_Path = ls.FTPLocation;
                string ftpUser = ls.FTPUserName;
                string ftpPwd = ls.FTPPassword;
                string saveFilePath = string.Empty;
                // The local exchange variable is not changed here, so neither the "BFX" block nor
                // the "Bfx" block below runs for "Nseidx". Only the logged exchange becomes "BFX"
                // or "Nse". The folder's files are copied into the download path, and saveFilePath
                // stays empty.
                if (exchange == "BSE" || exchange == "Nseidx")
                {
                    if (exchange == "Nseidx")
                        fjl.Exchange = "BFX";
                    else
                        fjl.Exchange = "Nse";
                    CheckDirectoryFile(FTP_Path);
                }
                // These exchange checks are separate ifs, not else-ifs, so every block whose test
                // matches runs in turn and may overwrite saveFilePath and fjl.FileName.
                if (exchange == "Nse")
                {
                    // FTP_Path holds comma-separated locations and the password holds
                    // '~'-separated values. The first location uses the first password and the
                    // later locations use the second.
                    string[] fileLocations = FTP_Path.Split(',');
                    string[] Pwd = ftpPwd.Split('~');
                    int fileNo = 0;
                    string EQfName = "EQ_ISINCODE.CSV";
                    string fName = string.Empty;
                    foreach (string fileurl in fileLocations)
                    {
                        fileNo++;
                        if (fileNo == 1)
                        {
                            // The first location always fetches the fixed ISIN file, and it is
                            // gunzipped only if the returned path ends in ".gz".
                            saveFilePath = FileDownloader.DownloadFTPFile(fileurl.ToString(), EQfName, ftpUser, Pwd[0], ou, exchange);
                            if (saveFilePath.EndsWith(".gz", StringComparison.OrdinalIgnoreCase))
                                saveFilePath = GunZip(saveFilePath, saveFilePath.Replace(".gz", ".csv"));
                        }
                        else
                        {
                            int cnt = 0;
                            string lasttradeddate = string.Empty;
                            cnt = 1;
                            // The file name uses the first four characters of the last traded date
                            // string. Each later location overwrites sourceFile, so with three
                            // locations only the third download is passed on.
                            lasttradeddate = new BLL.BLLIequateScheduler(decode).LastTradedDate(DateTime.Now, cnt, null);
                            string FYear = lasttradeddate.Substring(0, 4);
                            fName = FYear + "EOD.CSV";
                            sourceFile = FileDownloader.DownloadFTPFile(fileurl.ToString(), fName, ftpUser, Pwd[1], ou, exchange);
                        }
                    }
                    // Joins both names with '~', for example "EQ_ISINCODE.CSV~" followed by the
                    // four characters and "EOD.CSV".
                    fjl.FileName = EQfName + "~" + fName;
                }
                if (exchange == "BFX")
                {
                    string URLpath = "https://nsearchives.nseindia.com/content/indices/";
                    string oraPath = "ind_close_all_";
                    string sbPath = "sectoralindices_";
                    string nifPath = "ind_nifty500list";
                    // Keeps FTP_Path up to and including its last '/', so "a/b/c.zip" gives
                    // "a/b/".
                    string DestinationPath = FTP_Path.Remove(FTP_Path.LastIndexOf('/') + 1);
                    saveFilePath = FileDownloader.DownloadWebFile(DestinationPath, URLpath);
                    List<string> items = Compressor.ExtractZipFile(saveFilePath, "", "");
                    saveFilePath = string.Empty;
                    foreach (var item in items)
                    {
                        // The order of the tests matters. A name holding both prefixes goes to
                        // sourceFile, and an entry matching no prefix is ignored. If a name
                        // matches two categories, the later entry wins.
                        if (item.Contains(oraPath) && !item.Contains(sbPath))
                            saveFilePath = item.Replace('/', '\\').Trim();
                        else if (item.Contains(sbPath))
                            sourceFile = item.Replace('/', '\\').Trim();
                        else if (item.Contains(nifPath))
                            dividendFile = item.Replace('/', '\\').Trim();
                        else if (item.Contains("CMVolt_"))
                            destinationDate = item.Replace('/', '\\').Trim();
                    }
                    // string.Format is called with no arguments, so each path is used as a format
                    // string with no values to insert.
                    saveFilePath = string.Format(saveFilePath);
                    sourceFile = string.Format(sourceFile);
                    dividendFile = string.Format(dividendFile);
                    destinationDate = string.Format(destinationDate);
                    // Strips each path to its bare file name and joins the four with '~'. A
                    // category that was never found is an empty string: LastIndexOf gives -1,
                    // Remove(0, 0) leaves "", and the result has an empty slot such as
                    // "a.csv~~c.csv~d.csv".
                    fjl.FileName = saveFilePath.Remove(0, saveFilePath.LastIndexOf('\\') + 1) + "~"
                                   + sourceFile.Remove(0, sourceFile.LastIndexOf('\\') + 1) + "~"
                                   + dividendFile.Remove(0, dividendFile.LastIndexOf('\\') + 1) + "~"
                                   + destinationDate.Remove(0, destinationDate.LastIndexOf('\\') + 1);
                }
                if (exchange == "McxAll")
                {
                    string fileName = "McxAllScripMaster.csv.gzip";
                    fjl.FileName = fileName;
                    saveFilePath = FileDownloader.DownloadFTPFile(FTP_Path, fileName, ftpUser, ftpPwd, ou, exchange);
                    // The file is unpacked without checking its extension. The output path is the
                    // saved path with every ".gz" replaced by ".csv".
                    saveFilePath = GunZip(saveFilePath, saveFilePath.Replace(".gz", ".csv"));
                }
                if (exchange == "McxStar")
                {
                    string fileName = "McxStarScripMaster.csv.gzip";
                    fjl.FileName = fileName;
                    saveFilePath = FileDownloader.DownloadFTPFile(FTP_Path, fileName, ftpUser, ftpPwd, ou, exchange);
                    saveFilePath = GunZip(saveFilePath, saveFilePath.Replace(".gz", ".csv"));
                }
                if (exchange == "MusSx")
                {
                    string fileName = "MusSxScripMaster.csv.gzip";
                    saveFilePath = FileDownloader.DownloadFTPFile(FTP_Path, fileName, ftpUser, ftpPwd, ou, exchange);
                    // The list of extracted entries is not used. The import instead reads a fixed
                    // file name from the download folder, so the archive is expected to contain
                    // that name.
                    List<string> items = Compressor.ExtractZipFile(saveFilePath, "", "");
                    fjl.FileName = "MsxAllScripMaster.csv";
                    saveFilePath = bllBase.getDownloadPath("") + fjl.FileName;
                }
                if (exchange == StringTable.ReadString(55240))
                {
                    string fileName = StringTable.ReadString(55249);
                    fjl.FileName = fileName;
                    // Copies the file from a local folder into the download folder, and the import
                    // reads that copy.
                    LocalFile(FTP_Path, fileName);
                    saveFilePath = bllBase.getDownloadPath("") + fileName;
                }
                if (exchange == StringTable.ReadString(55298))
                {
                    string filePrefix = StringTable.ReadString(55307);
                    currentDate = DateTime.Now;
                    // The file name is built from today's date in ddMMyy form, and the file is
                    // read in place under FTP_Path without being downloaded.
                    string fileName = filePrefix + currentDate.ToString("ddMMyy") + StringTable.ReadString(28513);
                    fjl.FileName = fileName;
                    saveFilePath = FTP_Path + fileName;
                }
                if (exchange == StringTable.ReadString(48133))
                {
                    string fileName = StringTable.ReadString(55326);
                    fjl.FileName = fileName;
                    LocalFile(FTP_Path, fileName);
                    saveFilePath = bllBase.getDownloadPath("") + fileName;
                }
                if (exchange == "MusCx")
                {
                    string fileName = StringTable.ReadString(55380);
                    fjl.FileName = fileName;
                    saveFilePath = FileDownloader.DownloadFTPFile(FTP_Path, fileName, ftpUser, ftpPwd, ou, exchange);
                    saveFilePath = GunZip(saveFilePath, saveFilePath.Replace(".gz", ".csv"));
                }
                // Contains is case-sensitive, so "BFX" from the query string does not enter this
                // block, while "BfxCurRz" and the four switch values do.
                if (exchange.Contains("Bfx"))
                {
                    int cnt = 1;
                    string lasttradeddate = string.Empty;
                    string fileName = string.Empty;
                    if (exchange.Equals("BfxCurRz"))
                    {
                        fjl.Exchange = "BFX";
                        // Here the last traded date is formatted as ddMMyy to build the zip name,
                        // and only the first entry of the extracted archive is imported.
                        lasttradeddate = new BLL.BLLIequateScheduler(decode).LastTradedDate(DateTime.Now, cnt, "ddMMyy");
                        fileName = "CD_FULLSCRIP_" + lasttradeddate + "_CSV.zip";
                        fjl.FileName = fileName;
                        saveFilePath = FileDownloader.DownloadWebFile(FTP_Path + "/", fileName);
                        List<string> items = Compressor.ExtractZipFile(saveFilePath, "", "");
                        saveFilePath = string.Format(items[0]);
                    }
                    else
                    {
                        // For Bfx values not listed in the switch, fileName stays empty and the
                        // download is requested with an empty file name.
                        lasttradeddate = new BLL.BLLIequateScheduler(decode).LastTradedDate(DateTime.Now, cnt, null);
                        string completefName = exchange;
                        switch (completefName)
                        {
                            case "BfxIdx":
                                {
                                    fjl.Exchange = "McxStar";
                                    fileName = "IDX_" + lasttradeddate + ".CSV";
                                    break;
                                }
                            case "BfxEqRz":
                                {
                                    fjl.Exchange = "MusCx";
                                    fileName = StringTable.ReadString(55571) + lasttradeddate + ".CSV";
                                    break;
                                }
                            case "BfxDrvRz":
                                {
                                    fjl.Exchange = "McxAll";
                                    fileName = "FO_CONTRACT_" + lasttradeddate + ".CSV";
                                    break;
                                }
                            case "BfxSlbsRz":
                                {
                                    fjl.Exchange = "MusSx";
                                    fileName = "SECLBS_" + lasttradeddate + ".CSV";
                                    break;
                                }
                        }
                        fjl.FileName = fileName;
                        saveFilePath = FileDownloader.DownloadFTPFile(FTP_Path, fileName, ftpUser, ftpPwd, ou, exchange);
                        // The securities-lending file is never gunzipped, while the others are
                        // unpacked only when the returned path ends in ".gz".
                        if (!exchange.Equals("BfxSlbsRz") && saveFilePath.EndsWith(".gz", StringComparison.OrdinalIgnoreCase)) saveFilePath = GunZip(saveFilePath, saveFilePath.Replace(".gz", ".csv"));
                    }
                }
                if (exchange.Contains(StringTable.ReadString(55648)))
                {
                    string fileName = StringTable.ReadString(55671);
                    fjl.Exchange = "Nse";
                    fjl.FileName = fileName;
                    saveFilePath = FileDownloader.DownloadFTPFile(FTP_Path, fileName, ftpUser, ftpPwd, ou, exchange);
                    saveFilePath = GunZip(saveFilePath, saveFilePath.Replace(".gz", ".csv"));
                }

                // Every branch joins here. Values not set by the branch that ran are passed as
                // empty strings.
                s = new BLL.BLLIequateScheduler(decode).InsertScripMasterNSE(saveFilePath, exchange, DateTime.Now, sourceFile, dividendFile,destinationDate);
                // The status depends only on whether the import's reply contains a fixed marker
                // string, and the reply is saved as the remarks.
                if (!s.Contains(StringTable.ReadString(47988)))
                    fjl.Status = "Failed";
                else
                    fjl.Status = "Complete";
                fjl.JobRemarks = s;
                // The response is the import reply followed by the result of storing the job log.
                s = s + new BLL.BLLIequateScheduler(decode).InsertFinishedJobDetails(fjl);

                Response.Write(s);
            }
            catch (Exception ex)
            {
                // Failures from any step, including the helper methods, end up here.
                fjl.Status = "Failed";
                fjl.JobRemarks = ex.Message;
                // "No files found" matches the message thrown by CheckDirectoryFile on an empty
                // folder. That case, and missing-file errors, are answered without storing a
                // failed job log or writing the "End" marker.
                if (!ex.Message.Contains("No such file or directory") && !ex.Message.Contains("No files found"))
                {
                    s = new BLL.BLLIequateScheduler(decode).InsertFinishedJobDetails(fjl);
                    currentDate = DateTime.Today;
                    WriteToErrorLog(currentDate.ToString() + "", "", "End", "", "");
                }
                Response.Write(ex.Message);
            }
        }
        /// <summary>
        /// Writes one block per call, holding the given title and message plus machine and process
        /// details, to ErrorLogs\ErrorLogsNSE.txt under the application base directory. Only
        /// tcMessage and tcTitle are filled by Page_Load.
        /// </summary>
        public void WriteToErrorLog(string tcMessage, string tcStkTrace, string tcTitle, string tcFirmnumber, string tcClientcode)
        {
            FileStream objfs = null;
            StreamWriter objsw = null;
            try
            {
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory.ToString();
                if (!Directory.Exists(baseDirectory + "\\ErrorLogs\\"))
                {
                    DirectoryInfo di = Directory.CreateDirectory(baseDirectory + "\\ErrorLogs\\");
                }
                // Opening with OpenOrCreate and closing at once makes sure the file exists before
                // the append below.
                FileStream fs = new FileStream(baseDirectory + "ErrorLogs\\ErrorLogsNSE.txt", FileMode.OpenOrCreate, FileAccess.ReadWrite);
                StreamWriter m_streamWriter = new StreamWriter(fs);
                m_streamWriter.Close();
                fs.Close();


                string ComputerName = System.Environment.MachineName;
                int ProcessorCount = System.Environment.ProcessorCount;
                string OSVersion = System.Environment.OSVersion.ToString();
                long WorkingSet = System.Environment.WorkingSet;
                bool HasShutDown = System.Environment.HasShutdownStarted;
                string UserName = System.Environment.UserName;

                // Append mode adds each block to the end, so earlier entries are kept.
                objfs = new FileStream(baseDirectory + "ErrorLogs\\ErrorLogsNSE.txt", FileMode.Append, FileAccess.Write);
                objsw = new StreamWriter(objfs);

                objsw.WriteLine("-----------------------------------------------------");
                objsw.WriteLine("ClientCode      :" + tcClientcode);
                objsw.WriteLine("Title           :" + tcTitle);
                objsw.WriteLine("Message         :" + tcMessage);
                objsw.WriteLine("StackTrace      :" + tcStkTrace);
                objsw.WriteLine("ComputerName    :" + ComputerName);
                objsw.WriteLine("ProcessorCount  :" + ProcessorCount.ToString());
                objsw.WriteLine("OSVersion       :" + OSVersion);
                objsw.WriteLine("WorkingSet      :" + WorkingSet.ToString());
                objsw.WriteLine("HasShutdownStart:" + (HasShutDown == true ? "True" : "False"));
                objsw.WriteLine("Username        :" + UserName);
                objsw.WriteLine("Error Date      :" + DateTime.Now.ToString());
                objsw.WriteLine("-----------------------------------------------------");
                objsw.WriteLine("");
                objsw.Close();
                objfs.Close();
            }
            catch (Exception ex)
            {
                // Any failure during logging is caught here and goes no further, so a logging
                // problem cannot stop the import. The streams are closed if they were opened.
                int LineNumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d+$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line \d+$").Index > 0)
                    {
                        LineNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }
                if (objsw != null)
                {
                    objsw.Close();
                }
                if (objfs != null)
                {
                    objfs.Close();
                }
            }
        }

        /// <summary>
        /// Decompresses a gzip file into destinationFile, replacing any file already there, and
        /// returns destinationFile so callers can assign the result straight to their path.
        /// </summary>
        public string GunZip(string savedFile, string destinationFile)
        {
            FileInfo fi = new FileInfo(savedFile);
            using (FileStream inFs = fi.OpenRead())
            {
                string curFile = fi.FullName;

                using (FileStream outFs = File.Create(destinationFile))
                {
                    using (GZipStream decomp = new GZipStream(inFs, CompressionMode.Decompress))
                    {
                        byte[] buffer = new byte[2048];
                        int nRead = 0;
                        // Reads at most 2048 bytes per pass until Read returns 0. The last pass
                        // writes zero bytes, which adds nothing.
                        do
                        {
                            nRead = decomp.Read(buffer, 0, buffer.Length);
                            outFs.Write(buffer, 0, nRead);
                        } while (nRead != 0);
                        outFs.Close();
                        return destinationFile;
                    }
                }
            }
        }
        /// <summary>
        /// FilePath must be an existing folder. The file name is appended directly to it, so
        /// FilePath needs its own trailing separator for the source path to resolve.
        /// </summary>
        public void LocalFile(string FilePath, string fileName)
        {
            try
            {
                if (Directory.Exists(FilePath))
                {
                    string destonationPath = string.Format(@"{0}{1}", bllBase.getDownloadPath(""), fileName);
                    // File.Copy without an overwrite flag fails if the target exists, so any old
                    // copy is deleted first.
                    if (File.Exists(destonationPath)) File.Delete(destonationPath);
                    File.Copy(string.Format(@"{0}{1}", FilePath, fileName), destonationPath);

                }
                else
                    throw new Exception("Not a Valid File Path: " + FilePath);
            }
            catch (Exception ex)
            {
                // Rethrows so that Page_Load's catch block records the failure in the job log and
                // the response.
                throw ex;
            }
        }
        /// <summary>
        /// Copies every file in the given folder into the download folder, replacing copies that
        /// are already there.
        /// </summary>
        public void CheckDirectoryFile(string url)
        {
            try
            {
                if (Directory.Exists(url))
                {
                    string[] files = Directory.GetFiles(url);
                    // An empty folder is treated as an error. Page_Load recognises this message
                    // and skips storing a job log for it.
                    if (files != null && files.Count() == 0) throw new Exception("No files found at " + url);
                    foreach (string file in files)
                    {
                        string destinationPath = bllBase.getDownloadPath("") + Path.GetFileName(file);
                        if (File.Exists(destinationPath)) File.Delete(destinationPath);
                        File.Copy(file, bllBase.getDownloadPath("") + Path.GetFileName(file));
                    }
                }
                else
                    throw new Exception("Not a Valid File Path: " + url);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

}
