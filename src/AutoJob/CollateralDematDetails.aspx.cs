/*
 * Runs one scheduled job per request, chosen by the fourth '~'-separated field of the "vals" query
 * value, against a connection string decoded from the "Q" query value. One branch turns collateral
 * rows into an HTML table and emails it. The other three branches download a file, gunzipping it
 * in one case, and pass it to InsertSpreadInst. Each branch fills an IequateFinishJobLog, stores
 * it through InserTJobFinishDetails and writes a result to the response. The strConnectionString
 * and objModUser fields carry state from Page_Load into the helpers, so objModUser must be built
 * before SendEmail or a download uses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using Model;
using BLL;
using System.IO.Compression;
using App.Packaging;


namespace FenraTo.Web.AutoJob
{
    public class CollateralDematDetails : System.Web.UI.Page
    {
        /// <summary>
        /// Built from the '|'-separated fields of the decoded connection string, either inline in
        /// the email branch or by InitUserAndCheckHoliday. It stays null until then, and SendEmail
        /// and the FTP downloads receive it.
        /// </summary>
        modUser objModUser = null;
        /// <summary>
        /// Decoded from the "Q" query value. It is both passed to each BLLIequateScheduler and
        /// split on '|' into at least six user fields.
        /// </summary>
        string strConnectionString = string.Empty;
        /// <summary>
        /// Filled only by the attempt-numbered download branch, with today's finish-log rows for
        /// this job.
        /// </summary>
        List<IequateFinishJobLog> objList = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            IequateFinishJobLog objLog = new IequateFinishJobLog();
            string path = string.Empty;
            try
            {
                // Field 0 is the job name, 1 is the numeric jobFor, 2 is the mail recipient list
                // and 3 is the job type. A missing "vals" or fewer than four fields throws here or
                // below. The outer catch then logs a failure before JobName has been set.
                string[] arrParams = Request.QueryString["vals"].ToString().Split('~');

                #region DecryptQueryString

                // This check runs after "vals" is split, so a request missing both values fails on
                // "vals" first.
                if (Request.QueryString["Q"] == null)
                    throw new Exception("Invalid Query");
                string type = arrParams[3];
                string que = Request.QueryString["Q"].ToString();
                strConnectionString = BLL.Protector.DeCodeData(que);
                string jname = arrParams[0];
                string strFileName = string.Empty;


                #endregion

                strConnectionString = BLL.Protector.DeCodeData(que);
                // FTP location and credentials are looked up by job name for every type. Only the
                // download branches use them.
                ModelIequateScheduler objIeqScheduler = (new BLL.BLLIequateScheduler(strConnectionString)).GetFTPDetails(jname);
                string ftpAddress = objIeqScheduler.FTPLocation;
                string ftpUser = objIeqScheduler.FTPUserName;
                string ftpPass = objIeqScheduler.FTPPassword;

                objLog.StartDate = System.DateTime.Now;
                // Four fractional-second digits, so a start time looks like "14:03:27.1234".
                objLog.StartTime = System.DateTime.Now.ToString("HH:mm:ss.ffff");
                objLog.JobName = arrParams[0];
                // Convert.ToInt16 throws on non-numeric or out-of-range text, and the outer catch
                // reports it.
                objLog.jobFor = Convert.ToInt16(arrParams[1]);

                // The comparison is ordinal and case-sensitive, so only an exact type string
                // selects the email report.
                if (type.Equals("DTCDEMAPStRpt"))
                {
                    int iSuccessCount = 0;
                    int iFailureCount = 0;

                    // Fewer than six '|' fields raises IndexOutOfRangeException, which the outer
                    // catch logs as a failure.
                    string[] arrGates = strConnectionString.Split('|');
                    // "~" fills Exchange and FileName because this job involves neither an
                    // exchange nor a file.
                    objLog.Exchange = "~";
                    objLog.FileName = "~";
                    objModUser = new modUser();
                    objModUser.UserName = arrGates[0];
                    objModUser.Password = arrGates[1];
                    objModUser.DataString = arrGates[2];
                    objModUser.BranchID = arrGates[3];
                    objModUser.FirmNumber = arrGates[4];
                    objModUser.FinancialYear = arrGates[5];

                    path = arrParams[2];
                    List<CollateralDetailSC> arrdata = (new BLL.bllCashEquivalents(objModUser)).getCollatEmail();
                    if (arrdata.Count > 0)
                    {
                        // With no recipients, the failure is logged and no mail is attempted.
                        if (!string.IsNullOrWhiteSpace(path))
                        {
                            // Any failure while building or sending, such as a null COOWNCODE on
                            // Trim or an unparsable date, is logged as Failed and returns early,
                            // so the success log below is not also written.
                            try
                            {
                                string strMail = string.Empty;
                                strMail += "<table width='100%' border='0' cellpadding='0' cellspacing='0' style='font-family:Verdana, Geneva, sans-serif;font-size:12px;'>";
                                strMail += "<tr>";
                                strMail += "<td align='left' valign='top'>This is an auto generated email for Cash equivalent</td> ";
                                strMail += "</tr>";
                                strMail += "<tr>";
                                strMail += "<th Width='5%' style='background-color:#3f7c94; color:#FFF; border-left:#FFF solid 1px;padding:8px;' valign='top' align='center'>Cash Equivalent value date</th> ";
                                strMail += "<th Width='6%'  style='background-color:#3f7c94; color:#FFF; border-left:#FFF solid 1px;padding:8px;' valign='top' align='center'>Client Account Number</th> ";
                                strMail += "<th Width='9%' style='background-color:#368ba1;color:#FFF;padding:8px; border-left:#FFF solid 1px;' valign='top' align='center'>CM BP ID</th> ";
                                strMail += "<th Width='5%'  style='background-color:#3f7c94; color:#FFF; border-left:#FFF solid 1px;padding:8px;' valign='top' align='center'>ISIN Code</th> ";
                                strMail += "<th Width='10%'  style='background-color:#3f7c94; color:#FFF; border-left:#FFF solid 1px;padding:8px;' valign='top' align='center'>ISIN Description</th> ";
                                strMail += "<th Width='9%'  style='background-color:#3f7c94; color:#FFF; border-left:#FFF solid 1px;padding:8px;' valign='top' align='center'>Valid Cash Equivalent</th> ";
                                strMail += "<th Width='8%'  style='background-color:#3f7c94; color:#FFF; border-left:#FFF solid 1px;padding:8px;' valign='top' align='center'>Cash Equivalent Haircut</th> ";
                                strMail += "<th Width='6%'  style='background-color:#3f7c94; color:#FFF; border-left:#FFF solid 1px;padding:8px;' valign='top' align='center'>Due Date</th> ";
                                strMail += "<th Width='8%'  style='background-color:#3f7c94; color:#FFF; border-left:#FFF solid 1px;padding:8px;' valign='top' align='center'>Net Value after Haircut (Rs)</th> ";
                                strMail += "<th Width='7%'  style='background-color:#3f7c94; color:#FFF; border-left:#FFF solid 1px;padding:8px;' valign='top' align='center'>Remarks</th> ";
                                strMail += "</tr> ";

                                // The counter alternates shading. Rows 1, 3, 5 are plain and rows
                                // 2, 4, 6 get the light background, with identical cells in both.
                                int count = 0;
                                foreach (CollateralDetailSC row in arrdata)
                                {
                                    count++;
                                    if (count % 2 == 0)
                                    {
                                        strMail += "<tr bgcolor='#eaf5f9'>";
                                        // The cells must stay in the same order as the ten header
                                        // cells above, because each cell lands under the header at
                                        // its position.
                                        strMail += "<td align='center' valign='top' style='padding:8px;'>" + System.Convert.ToDateTime(row.DCOLRECDATE).ToString("dd-MMM-yyyy") + "</td>";
                                        strMail += "<td align='center' valign='top' style='padding:8px;'>" + row.COOWNCODE.Trim() + "</td>";
                                        strMail += "<td align='left' valign='top' style='padding:8px;'>" + row.FIBSACCT + "</td>";
                                        strMail += "<td align='left' valign='top' style='padding:8px;'>" + row.CSCRIPCODE + "</td> ";
                                        strMail += "<td align='left' valign='top' style='padding:8px;'>" + row.CSCRIPNAME + "</td>";
                                        strMail += "<td align='right' valign='top' style='padding:8px;'>" + row.NQUANTITY.ToString() + "</td>";
                                        strMail += "<td align='right' valign='top' style='padding:8px;'>" + row.NHAIRCUT.ToString("0.00") + "</td>";
                                        strMail += "<td align='center' valign='top' style='padding:8px;'>" + System.Convert.ToDateTime(row.DEXPIRYDATE).ToString("dd-MMM-yyyy") + "</td>";
                                        // Math.Abs drops the sign, so an estimated value of
                                        // -1234.5 shows as "1234.50".
                                        strMail += "<td align='right' valign='top' style='padding:8px;'>" + Math.Abs(row.NESTVALUE).ToString("0.00") + "</td>";
                                        strMail += "<td align='left' valign='top' style='padding:8px;'>" + row.CCOLLATERALREMARKS + "</td>";
                                        strMail += "</tr>";
                                    }
                                    else
                                    {
                                        strMail += "<tr>";
                                        strMail += "<td align='center' valign='top' style='padding:8px;'>" + System.Convert.ToDateTime(row.DCOLRECDATE).ToString("dd-MMM-yyyy") + "</td>";
                                        strMail += "<td align='center' valign='top' style='padding:8px;'>" + row.COOWNCODE.Trim() + "</td>";
                                        strMail += "<td align='left' valign='top' style='padding:8px;'>" + row.FIBSACCT + "</td>";
                                        strMail += "<td align='left' valign='top' style='padding:8px;'>" + row.CSCRIPCODE + "</td> ";
                                        strMail += "<td align='left' valign='top' style='padding:8px;'>" + row.CSCRIPNAME + "</td>";
                                        strMail += "<td align='right' valign='top' style='padding:8px;'>" + row.NQUANTITY.ToString() + "</td>";
                                        strMail += "<td align='right' valign='top' style='padding:8px;'>" + row.NHAIRCUT.ToString("0.00") + "</td>";
                                        strMail += "<td align='center' valign='top' style='padding:8px;'>" + System.Convert.ToDateTime(row.DEXPIRYDATE).ToString("dd-MMM-yyyy") + "</td>";
                                        strMail += "<td align='right' valign='top' style='padding:8px;'>" + Math.Abs(row.NESTVALUE).ToString("0.00") + "</td>";
                                        strMail += "<td align='left' valign='top' style='padding:8px;'>" + row.CCOLLATERALREMARKS + "</td>";
                                        strMail += "</tr>";
                                    }
                                    // This counts table rows added, not emails. It is the
                                    // SuccessItem figure reported below.
                                    iSuccessCount++;
                                }

                                strMail += "</table>";
                                strMail += "<br />";
                                strMail += "Regards";
                                strMail += "<br />";
                                strMail += "Strata support team.";
                                // Semicolon-separated recipients become comma-separated, so "a;b"
                                // is sent as "a,b".
                                SendEmail(path.Replace(";", ","), strMail);
                            }
                            catch (Exception ex)
                            {
                                objLog.Status = "Failed";
                                objLog.JobRemarks = ex.Message;
                                InserTJobFinishDetails(objLog);
                                Response.Write(ex.Message);
                                iFailureCount++;
                                return;
                            }
                            objLog.Status = "Success";
                            // With three rows the remarks read "Mail sent
                            // Successfully~SuccessItem:3~Failed:0~".
                            objLog.JobRemarks = "Mail sent Successfully" + "~SuccessItem:" + Convert.ToString(iSuccessCount) + "~Failed:" + Convert.ToString(iFailureCount) + "~";
                            string output = InserTJobFinishDetails(objLog);
                            // The "S~" prefix is added only in the response text, not in the
                            // stored remarks.
                            Response.Write("S~"+"Mail sent Successfully" + "~SuccessItem:" + Convert.ToString(iSuccessCount) + "~Failed:" + Convert.ToString(iFailureCount) + "~");

                        }
                        else
                        {
                            objLog.Status = "Failed";
                            objLog.JobRemarks = "Mail Id not configured";
                            InserTJobFinishDetails(objLog);
                            Response.Write("Mail Id not configured");
                        }
                    }
                    else
                    {
                        // With no rows, a notice mail is still sent. The recipient list is not
                        // checked here, so an empty one makes SendEmail throw and the outer catch
                        // logs the failure.
                        string strMail = string.Empty;
                        strMail += "<table width='100%' border='0' cellpadding='0' cellspacing='0' style='font-family:Verdana, Geneva, sans-serif;font-size:12px;'>";
                        strMail += "<tr>";
                        strMail += "<td align='left' valign='top'>This is an auto generated email for Cash equivalent</td> ";
                        strMail += "</tr>";
                        strMail += "<tr>";
                        strMail += "<td align='left' valign='top'>No collateral data to upload</td> ";
                        strMail += "</tr>";
                        strMail += "</table>";
                        strMail += "<br />";
                        strMail += "Regards";
                        strMail += "<br />";
                        strMail += "Strata support team.";
                        SendEmail(path.Replace(";", ","), strMail);
                        objLog.Status = "Success";
                        objLog.JobRemarks = "No collateral data to upload";
                        InserTJobFinishDetails(objLog);
                        Response.Write("No collateral data to upload");
                    }




                }
                else if (type.Equals(StringTable.ReadString(47830)) || type.Equals(StringTable.ReadString(47875)))
                {
                    // This must run before the download because it builds objModUser, which
                    // DownloadFTPFile receives.
                    InitUserAndCheckHoliday();
                    string strDownloadName = type.Equals(StringTable.ReadString(47830)) ? StringTable.ReadString(47957) : StringTable.ReadString(47920);
                    string strDownloadedFile = string.Empty;
                    objLog.FileName = strDownloadName;
                    objLog.Exchange = type.Equals(StringTable.ReadString(47830)) ? StringTable.ReadString(21776) : StringTable.ReadString(21794);
                    strDownloadedFile = BLL.FileDownloader.DownloadFTPFile(ftpAddress, strDownloadName, ftpUser, ftpPass, objModUser, type);
                    // The archive is decompressed to a path made by swapping one substring of the
                    // downloaded path, and that new path is what gets inserted.
                    strDownloadedFile = GunZip(strDownloadedFile, strDownloadedFile.Replace(StringTable.ReadString(8675), StringTable.ReadString(3681)));
                    strFileName = (new BLL.BLLIequateScheduler(strConnectionString)).InsertSpreadInst(strDownloadedFile, objLog.Exchange);
                    // Success requires the insert's return text to equal one fixed table string.
                    // Any other text counts as a failure and is kept as the remarks.
                    if (strFileName == StringTable.ReadString(47988))
                        objLog.Status = "Success";
                    else
                        objLog.Status = "Failed";
                    objLog.JobRemarks = strFileName;
                    string output = InserTJobFinishDetails(objLog);
                    Response.Write(strFileName);
                }
                else if (type.Equals(StringTable.ReadString(48039)))
                {
                    InitUserAndCheckHoliday();
                    // The file name is a format string filled with today's date in a table-defined
                    // pattern, so each day targets a different file.
                    string strDownloadName = string.Format(StringTable.ReadString(48076), System.DateTime.Now.ToString(StringTable.ReadString(27338)));
                    string strDownloadedFile = string.Empty;
                    objLog.FileName = strDownloadName;
                    objLog.Exchange = StringTable.ReadString(48133);
                    // A plain web download, made without the FTP credentials or objModUser.
                    strDownloadedFile = BLL.FileDownloader.DownloadWebFile(ftpAddress, strDownloadName);
                    strFileName = (new BLL.BLLIequateScheduler(strConnectionString)).InsertSpreadInst(strDownloadedFile, objLog.Exchange);
                    if (strFileName == StringTable.ReadString(47988))
                        objLog.Status = "Success";
                    else
                        objLog.Status = "Failed";
                    objLog.JobRemarks = strFileName;
                    string output = InserTJobFinishDetails(objLog);
                    Response.Write(strFileName);
                }
                else if (type.Equals(StringTable.ReadString(48140)))
                {
                    InitUserAndCheckHoliday();
                    // Today's finish logs for this jobFor and job name, with the date's '-'
                    // separators replaced by '/' for the lookup.
                    objList = (new BLL.BLLIequateScheduler(strConnectionString)).GetFinishJobDetails(objLog.jobFor, jname, System.DateTime.Now.ToString(StringTable.ReadString(2472)).Replace('-', '/'));
                    // The attempt number is today's successful runs plus one. Two earlier
                    // successes give 3, which goes into the file name.
                    int iAttempt = objList.Where(x => x.Status == "Success").ToList().Count + 1;
                    string strDownloadName = string.Format(StringTable.ReadString(48179), System.DateTime.Now.ToString(StringTable.ReadString(4149)), iAttempt);
                    string strDownloadedFile = string.Empty;
                    objLog.FileName = strDownloadName;
                    objLog.Exchange = StringTable.ReadString(48218);
                    // An empty type is passed here, unlike the gunzip branch, which passes its own
                    // type.
                    strDownloadedFile = BLL.FileDownloader.DownloadFTPFile(ftpAddress, strDownloadName, ftpUser, ftpPass, objModUser, "");
                    strFileName = (new BLL.BLLIequateScheduler(strConnectionString)).InsertSpreadInst(strDownloadedFile, objLog.Exchange);
                    if (strFileName == StringTable.ReadString(47988))
                        objLog.Status = "Success";
                    else
                        objLog.Status = "Failed";
                    objLog.JobRemarks = strFileName;
                    string output = InserTJobFinishDetails(objLog);
                    Response.Write(strFileName);
                }

            }
            catch (Exception ex)
            {
                objLog.Status = "Failed";
                objLog.JobRemarks = ex.Message;
                // The log insert uses the same connection string, so it is skipped for these login
                // and database-unavailable errors. The message is still written back.
                if (!(ex.Message.Contains("A connection was successfully established with the server, but then an error occurred during the login process") || ex.Message.Contains("ORA-01034")))
                {
                    string output = InserTJobFinishDetails(objLog);
                }


                Response.Write(ex.Message);
            }


        }

        /// <summary>
        /// Builds objModUser from the connection string fields, then calls checkForHoliday with
        /// today's date. On Saturday or Sunday the check runs only when that day's configuration
        /// value equals a fixed table string; otherwise the method returns early. Weekdays are
        /// always checked.
        /// </summary>
        private void InitUserAndCheckHoliday()
        {
            DateTime today = DateTime.Today;
            string[] arrGates = strConnectionString.Split('|');
            objModUser = new modUser();
            objModUser.UserName = arrGates[0];
            objModUser.Password = arrGates[1];
            objModUser.DataString = arrGates[2];
            objModUser.BranchID = arrGates[3];
            objModUser.FirmNumber = arrGates[4];
            objModUser.FinancialYear = arrGates[5];

            if (today.DayOfWeek == DayOfWeek.Saturday && BLL.bllBase.WebConfigVal(objModUser, StringTable.ReadString(5505)) != StringTable.ReadString(5526))
                return;
            if (today.DayOfWeek == DayOfWeek.Sunday && BLL.bllBase.WebConfigVal(objModUser, StringTable.ReadString(5529)) != StringTable.ReadString(5526))
                return;

            (new BLL.BLLIequateScheduler(strConnectionString)).checkForHoliday(today.ToString("dd-MMM-yyyy"));
        }
     
        /// <summary>
        /// Reads the gzip file in 2048-byte chunks and writes each chunk to a newly created
        /// destination until Read returns 0. The last pass writes zero bytes. File.Create
        /// overwrites an existing destination. Returns the destination path for the caller to
        /// process.
        /// </summary>
        public string GunZip(string savedFile, string destinationFile)
        {
            FileInfo filetoDecompress = new FileInfo(savedFile);

            using (FileStream filetobedecompress = filetoDecompress.OpenRead())
            {
                using (FileStream destinationFile1 = File.Create(destinationFile))
                {
                    using (GZipStream compressStream = new GZipStream(filetobedecompress, CompressionMode.Decompress))
                    {
                        byte[] buffer = new byte[2048];
                        int read = 0;
                        do
                        {
                            read = compressStream.Read(buffer, 0, buffer.Length);
                            destinationFile1.Write(buffer, 0, read);
                        }
                        while (read != 0);

                        destinationFile1.Close();

                        return destinationFile;
                    }
                }
            }
        }

        #region Commom code

        /// <summary>
        /// Every log write goes through a fresh BLLIequateScheduler on the current connection
        /// string. It returns that layer's result text, which callers mostly ignore.
        /// </summary>
        private string InserTJobFinishDetails(IequateFinishJobLog objLog)
        {
            return (new BLL.BLLIequateScheduler(strConnectionString)).InsertFinishedJobDetails(objLog);
        }

        /// <summary>
        /// Throws "Mail Id not configured" for a null or empty list, so the caller's catch records
        /// the failure. Otherwise sends one message to the whole list with an empty first argument,
        /// a fixed subject and the given body.
        /// </summary>
        private void SendEmail(string toemailid, string msg)
        {

            if (string.IsNullOrEmpty(toemailid))
                throw new Exception("Mail Id not configured");
            else
#pragma warning disable CS0612 // Type or member is obsolete
                (new BLL.SendEmail(objModUser)).SendSingleEmail("", toemailid, "Cash Equivalent Report from  " + "NSDL", msg, true);
#pragma warning restore CS0612 // Type or member is obsolete
        }
        #endregion
    }
}
