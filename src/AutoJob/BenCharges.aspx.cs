/*
 * Runs a scheduled beneficiary-charges job from a query-string request. It decodes the user from
 * the code value and reads the charge settings from the '|'-separated first part of Count. It then
 * passes them to bllBeneficaryCharges.bllInsertData and records the outcome through the scheduler
 * business layer. Progress is appended to a per-file log under the download path. The response
 * body is either the scheduler's return value or the exception message.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BLL;
using Model;
using System.IO;
using System.Globalization;


namespace FenraTo.Web.AutoJob
{
    public partial class BenCharges : System.Web.UI.Page
    {
        /// <summary>
        /// Read by WriteLog on every call, so entries written before it is reset from the requested
        /// file name go to the default log name set at the start of Page_Load.
        /// </summary>
        string LogFilename = string.Empty;
        /// <summary>
        /// Set from the decoded code value and reused by InsertFinishedJobDetails; it is still null
        /// when a failure happens before the user is built.
        /// </summary>
        modUser objUser = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            LogFilename = "Iequate_BeneficaryCharges.log";

            // Filled in as the request proceeds and stored on success and on most failures; the
            // default JobName here is replaced by the requested file name once Count is parsed.
            IequateFinishJobLog objFinish = new IequateFinishJobLog();
            objFinish.StartDate = DateTime.Now;
            objFinish.StartTime = DateTime.Now.ToString("hh:mm:ss tt");
            objFinish.JobName = "BROKTYPECHANGE";
            objFinish.Exchange = "ALL";
            objFinish.FileName = "BROKTYPECHANGE";

            string returnStatus = string.Empty;
            string downloadPath = bllBase.getDownloadPath("", false);
            // Passed to bllInsertData as its file-generate argument, separately from
            // tcFileGenerate, which comes from parameters[22].
            string FileGenerate = "Y";
            string functionName = string.Empty;
            clsZipFile objZipFile = null;
            string ErrorCode = string.Empty;
            string ErrorMessage = string.Empty;
            string returnThrow = string.Empty;

            try
            {
                // Count holds '~'-separated parts: [0] the '|'-separated charge parameters, [1]
                // the file name, [2] the schedule ID and an optional [3] job-for number. Count is
                // read before the code check, so a request without Count fails here with a null
                // reference, and that message is logged and written back.
                string[] requestQueries = Request.QueryString["Count"].ToString().Split('~');
                if (Request.QueryString["code"] == null)
                    throw new Exception("User not exists");

                string authCookie = Request.QueryString["code"].ToString();
                string FileName = requestQueries[1];
                string ScheduleId = requestQueries[2];

                // The job-for value is set only when a fourth '~' part is present; otherwise the
                // record keeps its default.
                if (requestQueries.Length > 3)
                {
                    objFinish.jobFor = Convert.ToInt32(requestQueries[3]);
                }

                objFinish.JobName = FileName;


                // Path.GetFileName keeps only the last path segment, so a file name of jobs\BEN01
                // logs to Iequate_BeneficaryCharges_BEN01.log in the download folder.
                LogFilename = "Iequate_BeneficaryCharges_" + Path.GetFileName(FileName) + ".log";

                WriteLog("Start calling  at  : ");
                WriteLog(objFinish.StartDate.ToString());
                WriteLog("*****Before Auth Cookie*****");




                // The decoded text is '|'-separated in a fixed order: user name, password, data
                // string, branch, firm number, financial year. Fewer than six parts throws
                // IndexOutOfRangeException, which the catch turns into an error record.
                string decryptedUserDetails = Protector.DeCodeData(authCookie);
                string[] cookieUserDetails = decryptedUserDetails.Split('|');
                objUser = new modUser();
                objUser.UserName = cookieUserDetails[0];
                objUser.Password = cookieUserDetails[1];
                objUser.DataString = cookieUserDetails[2];
                objUser.BranchID = cookieUserDetails[3];
                objUser.FirmNumber = cookieUserDetails[4];
                objUser.FinancialYear = cookieUserDetails[5];

                string[] parameters = requestQueries[0].Split('|');

                DateTime tdEnddate = DateTime.Today;
                // The start date is the first day of the current month. The code builds 01-MMM-yy
                // from today's month and two-digit year and parses it with en-GB names, so the
                // result does not depend on the server culture. The end date is today.
                DateTime tdStartdate = DateTime.ParseExact("01-" + tdEnddate.ToString("MMM") + "-" + tdEnddate.ToString("yy"), "dd-MMM-yy", new System.Globalization.CultureInfo("en-GB"));

                var tcRakshaksqlsource = bllBase.WebConfigVal(objUser, "tcRakshaksqlsource");
                var tcRakshaksqluser = bllBase.WebConfigVal(objUser, "tcRakshaksqluser");
                var tcRakshaksqlpassword = bllBase.WebConfigVal(objUser, "tcRakshaksqlpassword");

                // Indexes 2 to 25 of parameters fill the charge settings; indexes 0 and 1 are not
                // read. Both date fields use dd-MMM-yy with en-GB, and any failed parse or
                // conversion throws before bllInsertData runs. The demat filter turns each
                // #PLUSCHAR# back into '+', because a literal '+' in a query string value is read
                // as a space.
                BenCharParam objClsBenCharges = new BenCharParam
                {
                    tdStartdate = tdStartdate,
                    tdEnddate = tdEnddate,
                    tnBentopoolcharge = Convert.ToDouble(parameters[2]),
                    tnIntercharge = Convert.ToDouble(parameters[3]),
                    tnOffmarket = Convert.ToDouble(parameters[4]),
                    tdMarketdate = DateTime.ParseExact(parameters[5], "dd-MMM-yy", new CultureInfo("en-GB")),
                    tnInpercentage = Convert.ToInt32(parameters[6]),
                    tcSeriescode = parameters[7],
                    tcSeriestag = parameters[8],
                    tcExchcode = parameters[9],
                    tcNarrationline1 = parameters[10],
                    tcNarrationline2 = parameters[11],
                    tcNarrationline3 = parameters[12],
                    tcNarrationline4 = parameters[13],
                    tcSpecialjv = parameters[14],
                    tcOffsetaccount = parameters[15],
                    tdJournaldate = DateTime.ParseExact(parameters[16], "dd-MMM-yy", new CultureInfo("en-GB")),
                    tcSpecialbooktypecode = parameters[17],
                    tnSpecialvallan = Convert.ToInt32(parameters[18]),
                    tnBothside = Convert.ToInt32(parameters[19]),
                    tnPerscriponlyonce = Convert.ToInt32(parameters[20]),
                    tcDematfilter = parameters[21].Replace("#PLUSCHAR#", "+"),
                    tcFileGenerate = parameters[22],
                    tcBroksetoffacc = parameters[23],
                    tnExcludePOA = Convert.ToInt32(parameters[24]),
                    tnActiveclients = Convert.ToInt32(parameters[25]),
                    tcRakshaksqlsource = tcRakshaksqlsource,
                    tcRakshaksqluser = tcRakshaksqluser,
                    tcRakshaksqlpassword = tcRakshaksqlpassword
                };

                bllBeneficaryCharges objbllBeneficaryCharges = new bllBeneficaryCharges(objUser);

                objbllBeneficaryCharges.bllInsertData(objClsBenCharges, ScheduleId, FileGenerate
                                                , ref functionName
                                                , ref objZipFile
                                                , ref ErrorCode
                                                , ref ErrorMessage
                                                , ref returnThrow);

                // bllInsertData is reached only when every parse above succeeded, and this status
                // is set only after it returns without throwing.
                returnStatus = "SUCCESS";

                objFinish.Status = "Success";
                objFinish.JobRemarks = returnStatus;
                WriteLog("Last Status of Job");
                // returnStatus is overwritten with the scheduler's return value, so the response
                // body is that value and not SUCCESS.
                returnStatus = InsertFinishedJobDetails(objFinish);
                WriteLog("Job Status Updated in iequate_schedulertrans" + returnStatus);

                Response.Write(returnStatus);
            }
            catch (Exception Ex)
            {
                WriteLog("Error : " + Ex.Message);
                objFinish.Status = "Error";
                objFinish.JobRemarks = Ex.Message;

                // Failures whose message contains either of these two phrases are only logged and
                // returned; no finished-job record is stored for them.
                if (!(Ex.Message.Contains("Procedure To Be Executed Directly")) && !(Ex.Message.Contains("have already run Once")))
                {
                    returnStatus = InsertFinishedJobDetails(objFinish);
                    WriteLog(returnStatus);
                }
                Response.Write(Ex.Message);
            }
        }

        /// <summary>
        /// Opens the file in append mode on each call, creating it if missing, and disposes the
        /// writer so each line is flushed and the file closed before the next call.
        /// </summary>
        private void WriteLog(string FileContents)
        {
            string FullPath = bllBase.getDownloadPath("", false) + LogFilename;

            StreamWriter sw = new StreamWriter(FullPath, true);
            try
            {
                sw.WriteLine(FileContents);
            }
            finally
            {
                if (sw != null)
                    ((IDisposable)sw).Dispose();
            }
        }

        /// <summary>
        /// Builds the scheduler business object from the shared objUser field and returns its
        /// status text unchanged to the caller.
        /// </summary>
        public string InsertFinishedJobDetails(IequateFinishJobLog param)
        {
            BLLIequateScheduler objbllJobs = new BLLIequateScheduler(objUser);
            return objbllJobs.InsertFinishedJobDetails(param);
        }
    }
}
