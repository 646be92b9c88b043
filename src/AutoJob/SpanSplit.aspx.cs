/*
 * An ASP.NET page that runs one scheduled file-import job per request. It reads a tilde-separated
 * query value (source selector, job name, optional job type) and decodes user details from a
 * second value, then stops early on configured weekend days or holidays. Based on the selector it
 * picks a location and file name, fetches the file by FTP, by HTTP or by copying from a local
 * folder, and unpacks gzip or zip content. The resulting paths go to the scheduler business layer,
 * and the outcome is stored as a finished-job row and written to the response. The fields carry
 * state from Page_Load into the helpers, so Page_Load must fill them first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using BLL;
using System.Net.Http;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib;
using System.Text.RegularExpressions;
using System.Web.Configuration;
using System.Diagnostics;
using System.IO.Compression;
using App.Packaging;

namespace FenraTo.Web.AutoJob
{
    public class SpanSplit : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        /// <summary>
        /// Filled from the decoded user details in Page_Load and passed to every FTP download.
        /// </summary>
        Model.modUser muser = null;
        /// <summary>
        /// Name of the per-job log file inside the download folder. It starts as a string-table
        /// default so that a failure before the job name is parsed still has a log target.
        /// </summary>
        string paraName = string.Empty;
        /// <summary>
        /// Today's earlier finish-job rows for this job. The count of successful rows picks the
        /// run-number suffix in file names, and the link helpers use the rows to skip file names
        /// already imported. It is null until Page_Load loads it.
        /// </summary>
        List<Model.IequateFinishJobLog> chkdatalst = null;
        /// <summary>
        /// Single job record built up during the request. FileName, Status and JobRemarks are set
        /// before it is inserted, and LocalFile also overwrites FileName.
        /// </summary>
        Model.IequateFinishJobLog param = new Model.IequateFinishJobLog();
        /// <summary>
        /// Decoded pipe-separated user string. It is also the constructor argument for every
        /// BLLIequateScheduler created here.
        /// </summary>
        string strConVal = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            paraName = StringTable.ReadString(48778);
            string filePath = string.Empty;
            // Download folder, kept so the catch block can delete a partly fetched file.
            string path = bllBase.getDownloadPath("", false);
            var downloadfilepath = string.Empty;
            var filePath1 = string.Empty;
            var stat = string.Empty;
            // Filled only by the two-file FTP branch, which passes both paths to the span insert
            // instead of saveFile.
            var str_paths = new string[2];
            try
            {
                // Split on '~' into [0] selector, [1] job name and optional [2] integer job type;
                // for example "A~jobX~3" gives "A", "jobX" and 3. A missing key throws on
                // ToString, and fewer than two parts throws at the job-name read. Both land in the
                // catch block.
                var urldata = Request.QueryString[StringTable.ReadString(48803)].ToString().Split(Convert.ToChar("~"));

                // Without user details the request ends with a message and no job row is written.
                if (Request.QueryString[StringTable.ReadString(2274)] == null)
                {
                    Response.Write(StringTable.ReadString(5308));
                    return;
                }
                string strUserDetails = Request.QueryString[StringTable.ReadString(2274)].ToString();
                string mailaddrs = urldata[0];
                DateTime in_date = DateTime.Now;
                string formatted = in_date.ToString(StringTable.ReadString(27338));
                string jobname = urldata[1];
                int jobFor = 0;
                if (urldata.Length > 2) jobFor = Convert.ToInt32(urldata[2]);

                param.JobName = jobname;
                param.jobFor = jobFor;
                // One selector value is stored as a different exchange value. The same
                // substitution is made again when span details are inserted.
                param.Exchange = mailaddrs == StringTable.ReadString(56011)
                    ? StringTable.ReadString(21776) : mailaddrs;

                // Path.GetFileName drops any folder part of the job name before it becomes part of
                // the log file name.
                paraName = StringTable.ReadString(56024) + Path.GetFileName(jobname) + StringTable.ReadString(3681);


                SFFileLogValid(StringTable.ReadString(6750));
                in_date = param.StartDate;
                SFFileLogValid(in_date.ToString());
                SFFileLogValid(StringTable.ReadString(4075));
                SFFileLogValid(StringTable.ReadString(48835) + mailaddrs);

                // The decoded string must have at least six '|' parts: user name, password, data
                // string, branch, firm and year. Fewer parts throw IndexOutOfRangeException.
                strConVal = Protector.DeCodeData(strUserDetails);

                DateTime currentDate = DateTime.Today;
                var modUserMng = strConVal.Split(Convert.ToChar("|"));
                muser = new Model.modUser();
                muser.UserName = modUserMng[0];
                muser.Password = modUserMng[1];
                muser.DataString = modUserMng[2];
                muser.BranchID = modUserMng[3];
                muser.FirmNumber = modUserMng[4];
                muser.FinancialYear = modUserMng[5];

                // && binds tighter than ||, so the job is skipped on Saturday unless the Saturday
                // setting equals the enabling value, and likewise on Sunday. The early return
                // writes nothing to the response and inserts no job row.
                if (currentDate.DayOfWeek == DayOfWeek.Saturday && bllBase.WebConfigVal(muser, StringTable.ReadString(5505)) != StringTable.ReadString(5526) || currentDate.DayOfWeek == DayOfWeek.Sunday && bllBase.WebConfigVal(muser, StringTable.ReadString(5529)) != StringTable.ReadString(5526))
                    return;

                bool isHoliday = new BLL.BLLIequateScheduler(strConVal).checkForHoliday(currentDate.ToString(StringTable.ReadString(5550)));
                if (isHoliday == true) return;

                // A job with no FTP details becomes an exception, and therefore a failed-job row.
                var jobscheduler = new BLL.BLLIequateScheduler(strConVal).GetFTPDetails(jobname);
                if (jobscheduler == null) throw new Exception(StringTable.ReadString(48854) + jobname);


                // Today's date is formatted and every '-' is replaced with '/' before the lookup.
                chkdatalst = new BLL.BLLIequateScheduler(strConVal)
                    .GetFinishJobDetails(jobFor, jobname, DateTime.Now.ToString(StringTable.ReadString(2472)).Replace('-', '/'));
                string iPath = jobscheduler.FTPLocation;
                string iUserName = jobscheduler.FTPUserName;
                string iPassword = jobscheduler.FTPPassword;

                // Under an attached debugger the location, credentials and file name are replaced
                // with fixed string-table values.
                if (Debugger.IsAttached == true)
                {
                    iPath = StringTable.ReadString(21845);
                    iUserName = StringTable.ReadString(21813);
                    iPassword = StringTable.ReadString(56059);
                    filePath = StringTable.ReadString(56078);

                }
                // The run number is the count of successful runs plus one; four earlier successes
                // give 5 and the second format, five give 6 and the first. The if below is a
                // separate statement, so its branches are still tested and overwrite filePath only
                // when the selector also matches them.
                if (mailaddrs == StringTable.ReadString(56011))
                {

                    int chkdatacount = chkdatalst.Where(x => x.Status == StringTable.ReadString(6947)).ToList().Count + 1;
                    if (chkdatacount == 6) filePath = string.Format(StringTable.ReadString(56129), formatted, chkdatacount);
                    else
                        filePath = string.Format(StringTable.ReadString(56184), formatted, chkdatacount);
                    downloadfilepath = StringTable.ReadString(48913);
                }
                if (mailaddrs == StringTable.ReadString(21776) || mailaddrs == StringTable.ReadString(55298))
                {
                    if (mailaddrs == StringTable.ReadString(55298))
                    {
                        // This branch counts without adding one: exactly five successes give a
                        // fixed name, and any other count is written into the name.
                        int chkdatacount = chkdatalst.Where(x => x.Status == StringTable.ReadString(6947)).ToList().Count;

                        // The scheduler's FTP location is replaced with a fixed location, and the
                        // HTTP download mode is chosen.
                        iPath = StringTable.ReadString(56251);
                        if (chkdatacount == 5)
                        {
                            filePath = StringTable.ReadString(56354) + DateTime.Now.ToString(StringTable.ReadString(27338)) + StringTable.ReadString(56369);
                        }
                        else
                        {
                            filePath = StringTable.ReadString(56354) + DateTime.Now.ToString(StringTable.ReadString(27338)) + StringTable.ReadString(56390) + chkdatacount + StringTable.ReadString(56395);
                        }
                        downloadfilepath = StringTable.ReadString(56404);
                    }
                    else
                    {
                        int chkdatacount = chkdatalst.Where(x => x.Status == StringTable.ReadString(6947)).ToList().Count + 1;
                        if (chkdatacount == 6) filePath = string.Format(StringTable.ReadString(56129), formatted, chkdatacount);
                        else
                            filePath = string.Format(StringTable.ReadString(56411), formatted, chkdatacount);
                        downloadfilepath = StringTable.ReadString(48913);

                    }
                }
                else if (mailaddrs == StringTable.ReadString(21794))
                {
                    // Here run number 5, not 6, picks the first format.
                    int chkdatacount = chkdatalst.Where(x => x.Status == StringTable.ReadString(6947)).ToList().Count + 1;
                    if (chkdatacount == 5) filePath = string.Format(StringTable.ReadString(56474), formatted, chkdatacount);
                    else
                        filePath = string.Format(StringTable.ReadString(56535), formatted, chkdatacount);
                    downloadfilepath = StringTable.ReadString(48913);

                }
                else if (mailaddrs == StringTable.ReadString(48133))
                {
                    // GetFileLink reads the listing at iPath, sets filePath to the first matching
                    // file not yet imported today, and returns that file's link prefix. iPath is
                    // then rebuilt as a download URL from fixed parts and the trimmed prefix.
                    var fileLink = GetFileLink(iPath, string.Format(StringTable.ReadString(56604), DateTime.Now.ToString(StringTable.ReadString(27338))), out filePath);
                    iPath = string.Format(StringTable.ReadString(44796), StringTable.ReadString(56619), fileLink.Replace(StringTable.ReadString(56668), ""));
                    downloadfilepath = StringTable.ReadString(56404);

                }
                else if (mailaddrs == StringTable.ReadString(55240))
                {
                    var datenow = DateTime.Now.ToString(StringTable.ReadString(56673));
                    var day = string.Empty;
                    // When the formatted day starts with the string-table prefix, its first
                    // character is removed.
                    if (datenow.StartsWith(StringTable.ReadString(1286))) day = datenow.Remove(0, 1);
                    else day = datenow;
                    // Listing URL: the location followed by two date parts and the day, joined by
                    // a string-table separator.
                    var xp = iPath + DateTime.Now.ToString(StringTable.ReadString(21361)) + StringTable.ReadString(19899)
                        + DateTime.Now.ToString(StringTable.ReadString(21352)) + StringTable.ReadString(19899) + day;
                    var downloadfilepath1 = StringTable.ReadString(56678);
                    filePath1 = GetReplacedFileLink(xp, string.Format(downloadfilepath1, DateTime.Now.ToString(StringTable.ReadString(27338))), out filePath);
                    iPath = string.Format(StringTable.ReadString(44796), iUserName, filePath1);

                    downloadfilepath = StringTable.ReadString(56404);
                }
                else if (mailaddrs == StringTable.ReadString(48218))
                {
                    // Two fixed-pattern files are fetched straight away. downloadfilepath stays
                    // empty, so none of the fetch branches below runs for this selector.
                    filePath = String.Format(StringTable.ReadString(56711));
                    str_paths[0] = FileDownloader.DownloadFTPFile(iPath, filePath, iUserName, iPassword, muser, mailaddrs);

                    filePath = String.Format(StringTable.ReadString(56736), DateTime.Now.ToString(StringTable.ReadString(4149)));
                    str_paths[1] = FileDownloader.DownloadFTPFile(iPath, filePath, iUserName, iPassword, muser, mailaddrs);
                }

                param.FileName = filePath;
                if (String.IsNullOrEmpty(filePath))

                    stat = StringTable.ReadString(22975);
                SFFileLogValid(StringTable.ReadString(48955)
                    + downloadfilepath + StringTable.ReadString(48988) + filePath);

                //Download FTP File
                string[] saveFile = null;
                string fileData = string.Empty;
                // Three fetch modes keyed on downloadfilepath: FTP plus gunzip gives one file, web
                // plus unzip gives every extracted file, and local mode copies two files. If none
                // matches, saveFile stays null and is passed on as null.
                if (downloadfilepath == StringTable.ReadString(48913))
                {
                    fileData = FileDownloader.DownloadFTPFile(iPath, filePath, iUserName, iPassword, muser, mailaddrs);
                    fileData = GunZip(fileData);
                    saveFile = new string[] { fileData };
                }
                else if(downloadfilepath == StringTable.ReadString(56404))
                {
                    fileData = FileDownloader.DownloadWebFile(iPath, filePath);
                    var list_fileData = UnZip(fileData);
                    saveFile = list_fileData.ToArray();
                }

                else if (downloadfilepath == StringTable.ReadString(49089))
                {
                    saveFile = LocalFile(iPath, bllBase.getDownloadPath("", false));
                }

                SFFileLogValid(StringTable.ReadString(49017));
                // Span insert. The two-file FTP selector sends str_paths, and one selector is
                // mapped to its exchange value as at the top.
                if (mailaddrs == StringTable.ReadString(48218))
                    stat = InsertEquateSpanfiledetails(str_paths, mailaddrs);
                else if (mailaddrs == StringTable.ReadString(56011))
                    stat = InsertEquateSpanfiledetails(saveFile, StringTable.ReadString(21776));
                else
                    stat = InsertEquateSpanfiledetails(saveFile, mailaddrs);

                SFFileLogValid(StringTable.ReadString(56767));
                // Only the expected success text, compared after trimming and lowercasing, counts
                // as success. Any other result becomes the exception message, so a failed-job row
                // is written with it.
                if (stat.ToString().ToLower().Trim() != StringTable.ReadString(56810))
                    throw new Exception(stat);
                param.Status = StringTable.ReadString(6947);
                param.JobRemarks = stat;
                SFFileLogValid(StringTable.ReadString(45274));
                // The job is recorded as successful with the span result as its remarks, and the
                // insert's own result is what the response receives.
                stat = InsertFinishedJobDetails(param);
                SFFileLogValid(StringTable.ReadString(45315) + stat);
                
                Response.Write(stat);
            }
            catch (Exception ex)
            {
                // Local mode copies its own named files, so only the other modes delete the file
                // named by filePath from the download folder.
                if (downloadfilepath != StringTable.ReadString(49089))
                {
                    if (File.Exists(path + filePath)) // If file found, delete it    
                    {
                        File.Delete(path + filePath);
                    }
                }
                SFFileLogValid(StringTable.ReadString(45354) + ex.Message);
                param.Status = StringTable.ReadString(5955);
                param.JobRemarks = ex.Message;
                // Messages containing either string-table text are still logged and returned but
                // produce no failed-job row.
                if (!(ex.Message.Contains(StringTable.ReadString(45405))
                    || ex.Message.Contains(StringTable.ReadString(45412))))
                {
                    stat = InsertFinishedJobDetails(param);
                    SFFileLogValid(stat);
                }
                // The message is HTML-encoded before it is written to the response.
                Response.Write(Server.HtmlEncode(ex.Message));
            }
        }

        /// <summary>
        /// Appends one line per call, opening and closing the file each time; append mode creates
        /// the file if it is missing.
        /// </summary>
        private void SFFileLogValid(string msg)
        {
            string spanLogPath = bllBase.getDownloadPath("", false) + paraName;
            using (StreamWriter writer = new StreamWriter(spanLogPath, true))
            {
                writer.WriteLine(msg);
            }
        }

        public string InsertFinishedJobDetails(Model.IequateFinishJobLog param)
        {
            return new BLL.BLLIequateScheduler(strConVal).InsertFinishedJobDetails(param);
        }

        /// <summary>
        /// In the top level of FilePath, picks the newest file for a fixed pattern and the newest
        /// for a date-based pattern, the same pattern as the second FTP file. First throws
        /// InvalidOperationException when nothing matches. Each file is copied into savePath after
        /// deleting an old copy, because File.Copy without overwrite throws if the target exists.
        /// savePath is concatenated directly, so it must end with a separator. The two paths are
        /// returned, and param.FileName gets the first file's name.
        /// </summary>
        public string[] LocalFile(string FilePath, string savePath)
        {
            try
            {
                if (Directory.Exists(FilePath))
                {
                    var TestDirectory = new DirectoryInfo(FilePath);

                    var latestFile = TestDirectory.GetFiles(StringTable.ReadString(56893), SearchOption.TopDirectoryOnly).ToList().OrderByDescending(f1 => f1.LastWriteTime).First();

                    var latestFile1 = TestDirectory.GetFiles(string.Format(StringTable.ReadString(56736), DateTime.Now.ToString(StringTable.ReadString(4149))), SearchOption.TopDirectoryOnly).ToList().OrderByDescending(f1 => f1.LastWriteTime).First();

                    var lstData = new List<string>();
                    if (File.Exists(savePath + latestFile.Name))
                        File.Delete(savePath + latestFile.Name);
                    File.Copy(latestFile.FullName, savePath + latestFile.Name);
                    param.FileName = latestFile.Name;
                    lstData.Add((savePath + latestFile.Name));

                    if (File.Exists(savePath + latestFile1.Name))
                        File.Delete(savePath + latestFile1.Name);
                    File.Copy(latestFile1.FullName, savePath + latestFile1.Name);
                    lstData.Add((savePath + latestFile1.Name));


                    return lstData.ToArray();
                }
                else
                {
                    throw new Exception(StringTable.ReadString(55768) + FilePath);
                }
            }
            catch (Exception ex)
            {
                throw ex;
           }
        }


        /// <summary>
        /// Decompresses to the same path minus its last extension, for example "a.dat.gz" to
        /// "a.dat", replacing any existing file, and returns the new path. Without an extension the
        /// output path equals the input, which is still open for reading, so File.Create fails.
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
                        int nRead;
                        // Copies in 2048-byte blocks until Read returns 0; the final zero-length
                        // write has no effect.
                        do
                        {
                            nRead = decompressionStream.Read(buffer, 0, buffer.Length);
                            decompressedFileStream.Write(buffer, 0, nRead);
                        } while (nRead != 0);
                        decompressedFileStream.Close();

                        return newFileName;

                    }

                }
            }
        }

        private string InsertEquateSpanfiledetails(string[] filepaths, string mailaddrs)
        {
            var iobj_retrun = new BLL.BLLIequateScheduler(strConVal).InsertEquateSpanfiledetails(filepaths, mailaddrs);
            return iobj_retrun;
        }

        /// <summary>
        /// Extracts each file entry of the zip into the download folder and returns the extracted
        /// paths in entry order. Directory entries are skipped.
        /// </summary>
        private List<string> UnZip(string compressedFile)
        {
            ICSharpCode.SharpZipLib.Zip.ZipFile fileToDecompress = null;
            try
            {

                FileStream fs = File.OpenRead(compressedFile);
                
                fileToDecompress = new ICSharpCode.SharpZipLib.Zip.ZipFile(fs);

                var outputDir = bllBase.getDownloadPath("", false);

                var salesMasterData = new List<string>();

                foreach (ZipEntry entry in fileToDecompress)
                {
                    if (!entry.IsFile)
                    {
                        continue;
                    }
                    string entryFileName = entry.Name;

                    byte[] buffer = new byte[4096];     // 4K is optimum
                    var zipStream = fileToDecompress.GetInputStream(entry);

                    var xtract = bllBase.PathCombine(outputDir, entryFileName);

                    // Entries whose combined path resolves outside the download folder are neither
                    // written nor returned.
                    if (!IsUnderFolder(outputDir, xtract))
                    {
                        continue;
                    }

                    salesMasterData.Add(xtract);

                    var directoryName = Path.GetDirectoryName(xtract);
                    if (directoryName.Length > 0)
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    using (FileStream streamWriter = File.Create(xtract))
                    {
                        // writes the entire contents of the compressed file
                        ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
                return salesMasterData;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fileToDecompress != null)
                {
                    // Setting IsStreamOwner makes Close also close the FileStream opened above.
                    fileToDecompress.IsStreamOwner = true;
                    fileToDecompress.Close();
                }
            }

        }

        /// <summary>
        /// Both paths are made absolute, and the base gets a trailing separator so that a sibling
        /// such as "dl2" does not match base "dl". The prefix test ignores case, and an empty base
        /// means the current directory.
        /// </summary>
        private static bool IsUnderFolder(string baseDir, string candidate)
        {
            var baseFull = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            var candidateFull = Path.GetFullPath(candidate);
            return candidateFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Downloads the listing text at xp, turns a string-table token into line breaks, and keeps
        /// the lines containing downloadfilepath1. A regex then pulls a named group from the kept
        /// text. Each match is split at its last separator into a prefix (keeping the separator)
        /// and a file name, for example "A/B/C" with "/" as separator gives prefix "A/B/" and name
        /// "C". The loop stops at the first name with no successful row today. If that name was
        /// already imported, or there was no match, both results are empty, unless a successful row
        /// has an empty FileName.
        /// </summary>
        private string GetReplacedFileLink(string xp, string downloadfilepath1, out string msgret)
        {
            msgret = "";
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(xp);
            HttpWebResponse response = (HttpWebResponse)req.GetResponse();
            StreamReader sr1 = new StreamReader(response.GetResponseStream());
            xp = sr1.ReadToEnd();

            sr1.Close();
            response.Close();
            string finalinfo = String.Empty;
            var xxml = xp.Replace(StringTable.ReadString(56998), Environment.NewLine);
            string path = bllBase.getDownloadPath("", false);

            

            // Splitting on the newline characters separately leaves empty pieces between '\r' and
            // '\n'. These are skipped unless the pattern itself is empty.
            for (long x = 0; x <= (xxml.Split(Environment.NewLine.ToCharArray()).Length - 1); x++)
            {

                if (!(xxml.Split(Environment.NewLine.ToCharArray()).GetValue(x).ToString().IndexOf(downloadfilepath1) == -1))
                {
                    finalinfo = finalinfo + (xxml.Split(Environment.NewLine.ToCharArray()).GetValue(x) ?.ToString()) + Environment.NewLine;

                }

            }
            Regex str = new Regex(StringTable.ReadString(57007));
            string dockNo = string.Empty;
            string dockNoCmplt = string.Empty;
            foreach (Match m in str.Matches(finalinfo))
            {
                dockNo = m.Groups[StringTable.ReadString(57080)].Value;

                // With no separator, LastIndexOf gives -1: the name becomes the whole value and
                // the prefix becomes empty.
                dockNoCmplt = dockNo.Substring(dockNo.LastIndexOf(StringTable.ReadString(13288)) + 1);
                dockNo = dockNo.Remove(dockNo.LastIndexOf(StringTable.ReadString(13288)) + 1);
                if (!chkdatalst.Any(x => x.FileName == dockNoCmplt && x.Status == StringTable.ReadString(6947)))
                {
                    break;
                }
            }
            if (chkdatalst.Any(x => x.FileName == dockNoCmplt && x.Status == StringTable.ReadString(6947)))
            {
                msgret = "";
                return dockNo = "";

            }
            else
            {
                msgret = dockNoCmplt;
                return dockNo;

            }

        }
        /// <summary>
        /// Same listing scan as GetReplacedFileLink, but without the token replacement and with its
        /// own regex and group name. It returns the link prefix and sets msgret to the first file
        /// name not yet imported today, or empty strings when there is none.
        /// </summary>
        private string GetFileLink(string xp, string downloadfilepath1, out string msgret)
        {
            msgret = "";
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(xp);
            HttpWebResponse response = (HttpWebResponse)req.GetResponse();
            StreamReader sr = new StreamReader(response.GetResponseStream());
            xp = sr.ReadToEnd();
            sr.Close();
            response.Close();
            string finalinfo = String.Empty;
            var xxml = xp;

            string path = bllBase.getDownloadPath("", false);

            for (long x = 0; x <= (xxml.Split(Environment.NewLine.ToCharArray()).Length - 1); x++)
            {

                if (!(xxml.Split(Environment.NewLine.ToCharArray()).GetValue(x).ToString().IndexOf(downloadfilepath1) == -1))
                {
                    finalinfo = finalinfo + (xxml.Split(Environment.NewLine.ToCharArray()).GetValue(x)?.ToString()) + Environment.NewLine;

                }

            }
            Regex str = new Regex(StringTable.ReadString(56916));
            string dockNo = string.Empty;
            string dockNoCmplt = string.Empty;
            foreach (Match m in str.Matches(finalinfo))
            {
                dockNo = m.Groups[StringTable.ReadString(56989)].Value;

                dockNoCmplt = dockNo.Substring(dockNo.LastIndexOf(StringTable.ReadString(13288)) + 1);
                dockNo = dockNo.Remove(dockNo.LastIndexOf(StringTable.ReadString(13288)) + 1);
                if (!chkdatalst.Any(x => x.FileName == dockNoCmplt && x.Status == StringTable.ReadString(6947)))
                {
                    break;
                }
            }
            if (chkdatalst.Any(x => x.FileName == dockNoCmplt && x.Status == StringTable.ReadString(6947)))
            {
                msgret = "";
                return dockNo = "";

            }
            else
            {
                msgret = dockNoCmplt;
                return dockNo;

            }

        }


    }
}
