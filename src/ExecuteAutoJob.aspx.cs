/*
 * Runs back-office batch jobs on request and writes each job's text result straight into the HTTP
 * response. Page_Load builds a Model.modUser from configuration, or in one branch from a decoded
 * query token. It then dispatches on the date-range values, on pagename, or on fields of the
 * pipe-separated "param" value to a helper or a business-layer call. The helpers share the page's
 * objUser and set or rely on its FirmNumber and FinancialYear. WriteIntoFile appends progress
 * lines to a log file in the download folder named by p_txtFileName; SenfEmail switches that name,
 * so its later log lines and the emailed attachment are the same file. Exceptions raised while
 * handling the request are caught in Page_Load and returned as message and stack trace.
 */
using App.Packaging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.Configuration;
using System.Net;
using System.Net.Mail;
using System.Net.Configuration;

namespace FenraTo.Web
{
    /// <summary>
    /// ASP.NET creates a new page instance per request, so objUser, p_txtFileName and downloadPath
    /// start from their initial values on each call.
    /// </summary>
    public class ExecuteAutoJob : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        /// <summary>
        /// User context handed to every business-layer object. It is null until Page_Load creates
        /// it, so every helper below depends on Page_Load having run first.
        /// </summary>
        Model.modUser objUser = null;
        /// <summary>
        /// Log file name relative to downloadPath. While empty, WriteIntoFile picks a default name;
        /// SenfEmail replaces it so that its log lines and the emailed attachment share one file.
        /// </summary>
        string p_txtFileName = string.Empty;
        /// <summary>
        /// Computed once when the page is constructed; WriteIntoFile prefixes every log file name
        /// with it.
        /// </summary>
        string downloadPath = BLL.bllBase.getDownloadPath("", false);

        /// <summary>
        /// Branch order decides the job: a complete date range wins over any pagename, then the
        /// named pages are checked, then the generic pipe-separated form, else a plain "no data"
        /// message.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                #region Test
                string runFileResult = string.Empty;
                // The argument is only the text of a log line; it is appended to the file at
                // downloadPath plus p_txtFileName, not written to the path that the text spells
                // out.
                WriteIntoFile(AppDomain.CurrentDomain.BaseDirectory + "ExecuteJobsLog/Log.txt");
                WriteIntoFile(AppDomain.CurrentDomain.BaseDirectory + StringTable.ReadString(1557) + Request?.ToString() + StringTable.ReadString(1610));
                string result = Request.QueryString["param"];
                string pagename = Request.QueryString["pagename"];
                string ipDtls = Request.QueryString["ipDtls"];
                // Default credentials come from configuration; the token branch below replaces
                // this object entirely.
                objUser = new Model.modUser();
                objUser.UserName = BLL.bllBase.WebConfigVal(null, "UserName");
                objUser.Password = BLL.bllBase.WebConfigVal(null, "Password");
                objUser.DataString = BLL.bllBase.WebConfigVal(null, "DataString");
                WriteIntoFile(AppDomain.CurrentDomain.BaseDirectory + StringTable.ReadString(1749) + pagename + StringTable.ReadString(1610));
                string FromDate = Request.QueryString["FromDate"];
                string ToDate = Request.QueryString["ToDate"];

                // Both FromDate and ToDate must be non-blank for this branch; if either is missing
                // the request falls through to the pagename checks even when one date was given.
                if (!string.IsNullOrWhiteSpace(FromDate) && !string.IsNullOrWhiteSpace(ToDate))
                {
                    // Formatting to day, month and year and parsing back drops the time of day, so
                    // a value with an afternoon time becomes midnight of that same day before it
                    // reaches the cumulative report.
                    FromDate = Convert.ToDateTime(FromDate).Date.ToString("dd MMM yyyy");
                    ToDate = Convert.ToDateTime(ToDate).Date.ToString("dd MMM yyyy");
                    objUser.FirmNumber = BLL.bllBase.WebConfigVal(null, "FirmNumber");
                    objUser.FinancialYear = BLL.bllBase.getCurFinYear();
                    Response.Write(new BLL.bllCashSegmentCumulative(objUser).SYDALIA_getCashSegmentCumulative(Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate)));
                }
                else if (pagename == "OdinProductSave")
                {
                    objUser.FinancialYear = BLL.bllBase.getCurFinYear();
                    objUser.FirmNumber = BLL.bllBase.WebConfigVal(null, "FirmNumber");
                    // Only the first pipe-separated field is read. Without a "param" value the
                    // Split call throws, and the catch block writes the exception to the response.
                    string[] paramVal1 = result.Split(new string[] { "|" }, StringSplitOptions.None);
                    Response.Write(AutoOdinProductSave(paramVal1[0]));
                }
                else if (pagename == "SubscriberAndUserImportNew")
                {
                    WriteIntoFile(AppDomain.CurrentDomain.BaseDirectory + StringTable.ReadString(1957));
                    objUser.FinancialYear = BLL.bllBase.getCurFinYear();
                    objUser.FirmNumber = BLL.bllBase.WebConfigVal(null, "FirmNumber");
                    // As with the product save, only the first field is passed, and the helper
                    // ignores it in favour of objUser.
                    string[] paramVal1 = result.Split(new string[] { "|" }, StringSplitOptions.None);
                    Response.Write(SubscriberAndUserImportNew(paramVal1[0]));
                }
                else if (pagename == "UploadClientEmailHistory")
                {
                    WriteIntoFile(AppDomain.CurrentDomain.BaseDirectory + StringTable.ReadString(2069));
                    objUser.FinancialYear = BLL.bllBase.getCurFinYear();
                    objUser.FirmNumber = BLL.bllBase.WebConfigVal(null, "FirmNumber");
                    // Field 0 becomes the firm number and field 1 the financial year, so "param"
                    // must hold at least two pipe-separated fields.
                    string[] paramVal1 = result.Split(new string[] { "|" }, StringSplitOptions.None);
                    Response.Write(AbmlProductupdation(paramVal1[0], paramVal1[1]));
                }
                else if (pagename == StringTable.ReadString(2148))
                {
                    // Needs at least six fields: 0, 1 and 2 are param, financial year and firm, 4
                    // and 5 are the from and to dates, and field 3 is skipped.
                    string[] paramVal1 = result.Split(new string[] { "|" }, StringSplitOptions.None);
                    Response.Write(AutoPSGLInterface(paramVal1[0], paramVal1[1], paramVal1[2], paramVal1[4], paramVal1[5], ipDtls));
                }
                else if (pagename == StringTable.ReadString(2171))
                {
                    runFileResult = StringTable.ReadString(2216);
                    string importType = StringTable.ReadString(2247);
                    int importCount = 0;
                    // The credential token comes from a query value; DeCodeData must yield at
                    // least six '|'-separated values in the order user name, password, data
                    // string, branch, firm and financial year.
                    string userToken = Request.QueryString[StringTable.ReadString(2274)].ToString();
                    string userDetails = BLL.Protector.DeCodeData(userToken);
                    string[] userValues = userDetails.Split(new char[] { '|' });
                    // A fresh user object replaces the configuration-based one, so this job runs
                    // entirely under the decoded identity.
                    objUser = new Model.modUser();
                    objUser.UserName = userValues[0];
                    objUser.Password = userValues[1];
                    objUser.DataString = userValues[2];
                    objUser.BranchID = userValues[3];
                    objUser.FirmNumber = userValues[4];
                    objUser.FinancialYear = userValues[5];
                    // importCount is filled by the import but not reported; the response is a
                    // fixed message once PaymentImport returns without throwing.
                    new BLL.BLLPaymentImport(objUser).PaymentImport(runFileResult, importType, out importCount, "", "", "", false, false);
                    Response.Write(StringTable.ReadString(2281));
                }
                else if (result != "" && result.IndexOf("|") > 0)
                {
                    string[] paramVal1 = result.Split(new string[] { "|" }, StringSplitOptions.None);
                    // Field 7 selects the job. Both targets read field 1 as financial year and
                    // field 2 as firm number. The email path needs at least ten fields, because it
                    // also reads 8 (mobile) and 9 (lien parameters); the grid path needs eight.
                    if (paramVal1[7] == StringTable.ReadString(2288) || paramVal1[7] == StringTable.ReadString(2321) || paramVal1[7].Contains(StringTable.ReadString(2360)))
                    {
                        Response.Write(SenfEmail(paramVal1[0], paramVal1[2], paramVal1[1], paramVal1[7], paramVal1[3], paramVal1[4], paramVal1[5], paramVal1[6], paramVal1[8], paramVal1[9]));
                    }
                    else
                    {
                        Response.Write(FunctionGrid(paramVal1[0], paramVal1[7], paramVal1[1], paramVal1[2], paramVal1[3], paramVal1[4], paramVal1[5], paramVal1[6]));
                    }
                }
                else
                    Response.Write("No Data Found or Invalid Input");

                #endregion
            }
            catch (Exception ex)
            {
                // Errors reach the caller as response text rather than an HTTP error status, so a
                // scheduler calling this page must inspect the body to detect failure.
                Response.Write(ex.Message + ":" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the full argument set for Service1.LD_AutoScheduler with defaults, lets the
        /// matching Pagename branch override a few of them, then makes one scheduler call whose
        /// text result comes back through the ref parameter. One branch instead calls
        /// Omnesys_Stockfile and returns early.
        /// </summary>
        private string FunctionGrid(string param, string Pagename, string financialYear, string firmNumber, string fromdate, string todate, string secondFromDate, string secondToDate)
        {
            string jobText = StringTable.ReadString(2459);
            string datestr = BLL.bllBase.WebConfigVal(null, "DataString");
            string uid = BLL.bllBase.WebConfigVal(null, "UserName");
            string pwd = BLL.bllBase.WebConfigVal(null, "Password");
            // The defaults below are passed unchanged unless a Pagename branch overrides them. The
            // scheduler takes them positionally, so their order in the final call must match its
            // signature exactly.
            int P_UPDATE_TTPOST_BRBRK_SPL = 0;
            objUser.FirmNumber = firmNumber;
            objUser.FinancialYear = financialYear;
            // fromdate and todate must match "dd/MMM/yyyy hh:mm:ss tt" exactly under en-US:
            // two-digit day, English three-letter month, four-digit year and 12-hour time with AM
            // or PM. Any other shape throws FormatException, which Page_Load reports.
            DateTime fromDateValue = System.DateTime.ParseExact(fromdate, "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
            DateTime toDateValue = System.DateTime.ParseExact(todate, "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
            // Formatting Now and parsing it back yields the current time truncated to whole
            // seconds; the same round trip is used for RunDate and the FDPL dates.
            DateTime StartTime = System.DateTime.ParseExact(System.DateTime.Now.ToString("dd/MMM/yyyy hh:mm:ss tt"), "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
            // EndTime starts equal to the requested end date; two branches below replace it.
            DateTime EndTime = System.DateTime.ParseExact(todate, "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
            string runModeText = StringTable.ReadString(2504);
            string p_cCompPath = "";
            string p_cExchangeId = "";
            string p_cSegmentID = StringTable.ReadString(2509);
            string p_cAccessCode = "";
            string p_cExchangeName = "";
            int currbranch = 1;
            string p_cComp = "";
            string p_cStatus = "";
            string acreg = StringTable.ReadString(2524);
            string acno = "";
            string branchnsegment = "";
            string p_cGLCode = "";
            string p_cObligAno = "";
            string p_cNoteSno = "";
            bool doEncrypt = true;
            int maxTTime = 1;
            int _runMode = 0;
            int p_nLogMenuId = 0;
            int QryExecId = 9999999;
            int p_nBSE_FL_EQ_PGL_EntFl = 1;
            int p_nBSE_FL_CUR_PGL_Fl = 1;
            int p_nNSE_CM_BRBRK_SPLDtFl = 1;
            int p_nFlAscendxFtpUpDown = 1;
            int p_nFlGenNCOMM_PGL_EntFl = 0;
            int p_nFlGenMCDXCurr_MAPPGL_EntFl = 0;
            int p_nFlGenNCOMMUNIV_PGL_EntFl = 0;
            int eqty = 1;
            int _optyp = 3;
            int p_nFlGenRec = 8;
            int p_nFlGenRecTrd = 16;
            int nflgenfno = 31;
            int nflgencurr = 46;
            int nflgencomcur = 61;
            string drive1 = StringTable.ReadString(2533);
            string drive2 = StringTable.ReadString(2533);
            string drive3 = StringTable.ReadString(2544);
            DateTime lpd_Nse_Cm_Brok_Dt = DateTime.Today;
            string FirmId1 = "";
            bool NseFileDownloadChk = false;
            string p_cCompDownloadPath = "";
            string ServiceFileName = "";
            string NSE_CTCM_P_CCompPath = "";
            string NSE_CTFO_P_CCompPath = "";
            string BSE_FileExt_P_CCompPath = StringTable.ReadString(2587);
            bool BSE_Rec_FileDwnld = false;
            bool BSE_FileExt_FileDwnld = true;
            string BSE_BPID_P_CCompPath = "";
            string NSE_CTCM_Clnt_Exposure_MarginFilePath = "";
            string NSE_CTFO_Clnt_Exposure_MarginFilePath = "";
            string NSE_CTCD_P_CCompPath = "";
            string BSE_Rec_P_CCompPath = "";
            int p_nCTCL_RI_Upl_Fl = 1;
            int p_nFlTrnDbfXls = 1;
            DateTime RunDate = System.DateTime.ParseExact(System.DateTime.Now.ToString("dd/MMM/yyyy hh:mm:ss tt"), "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
            bool p_nAutoFlagChange = false;
            bool p_nAutoPaymentSchdl = false;
            int p_from_interval = 100;
            string _Emailid = "";
            bool p_nNSE_CM_IE_SLIP_Fl = false;
            string processing_server = "";
            int p_nBSE_SpApp_Fl = 1;
            int p_nNSE_SpApp_Fl = 1;
            int p_nMF_REPO_CM_Fl = 1;
            int p_nMF_REPO_FO_Fl = 1;
            string p_cAccountCode = "";
            int p_nTTTBMargin = 1;
            int p_nMCXSXTTTBMargin = 1;
            int p_nCtclValDuFl = 1;
            int p_nNSE_CM_BPUPLDtFl = 1;
            int p_nNSE_CM_CPFCorrTrnFl = 1;
            int p_nNSE_CM_CPFCorrDETFl = 1;
            string MtfPSGLAccNo = "";
            string NSE_CTCM_FDPL_Boid = "";
            string NSE_CTCM_FDPL_Type = "";
            double private_securities = 0d;
            double public_securities = 0d;
            int NSE_CTCM_FDPL_SubBrId = 0;
            DateTime NSE_CTCM_FDPL_FromDt = System.DateTime.ParseExact(System.DateTime.Now.ToString("dd/MMM/yyyy hh:mm:ss tt"), "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
            DateTime NSE_CTCM_FDPL_ToDt = System.DateTime.ParseExact(System.DateTime.Now.ToString("dd/MMM/yyyy hh:mm:ss tt"), "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
            bool p_nNSE_CM_BRBRK_SPL_CONV_Fl = false;
            int NseRepoDayCount = 0;
            int NseRepoIntDeadStk = 0;
            double NseRepoInt = 0d;
            int MF_Stamp_DutyFl = 0;
            string p_cAccountNo = "";
            string chqbook_file = "";
            int AutoPsgl_Days = 0;
            int defaultlimit = 0;
            int p_nCF_PSGL_Fl = 0;
            int p_nStockFile_Fl = 0;
            string result = "";
            int p_nCashSegment_Fl = 0;
            int ProcessFileType = 0;

            // Only the first matching name applies. An unmatched name keeps every default and
            // still runs the scheduler with ProcessFileType 0.
            if (Pagename == StringTable.ReadString(2628))
            {
                ProcessFileType = 17;
            }
            else if (Pagename == StringTable.ReadString(2729))
            {
                ProcessFileType = 1;
            }
            else if (Pagename == StringTable.ReadString(2776))
            {
                ProcessFileType = 7;
            }
            else if (Pagename == StringTable.ReadString(2867))
            {
                ProcessFileType = 100;
                p_cExchangeName = StringTable.ReadString(2896);
                NSE_CTCM_FDPL_Boid = StringTable.ReadString(2905);
                NSE_CTCM_FDPL_Type = StringTable.ReadString(2918);
                p_nFlGenMCDXCurr_MAPPGL_EntFl = 0;
                MtfPSGLAccNo = StringTable.ReadString(2923);
                p_cAccountCode = StringTable.ReadString(2926);
            }
            else if (Pagename == StringTable.ReadString(2941))
            {
                ProcessFileType = 0;
                ServiceFileName = StringTable.ReadString(2984);
            }
            else if (Pagename == StringTable.ReadString(3015))
            {
                ProcessFileType = 0;
                ServiceFileName = StringTable.ReadString(3066);
            }
            else if (Pagename == StringTable.ReadString(3105))
            {
                // This job uses the seventh and eighth fields, secondFromDate and secondToDate, in
                // place of the main range, so those fields must also be in the exact date format.
                fromDateValue = System.DateTime.ParseExact(secondFromDate, "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
                toDateValue = System.DateTime.ParseExact(secondToDate, "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
                ProcessFileType = 0;
            }
            else if (Pagename == StringTable.ReadString(3208))
            {
                ProcessFileType = 0;
            }
            else if (Pagename == StringTable.ReadString(3305))
            {
                ProcessFileType = 1;
                // For this job the end time is the current moment, truncated to seconds, instead
                // of the requested end date.
                EndTime = System.DateTime.ParseExact(System.DateTime.Now.ToString("dd/MMM/yyyy hh:mm:ss tt"), "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
            }
            else if (Pagename == StringTable.ReadString(3400))
            {
                ProcessFileType = 32;
            }
            else if (Pagename == StringTable.ReadString(3469))
            {
                // Only jobText, p_nNSE_CM_BPUPLDtFl and p_nCF_PSGL_Fl change here; the other
                // assignments set the values they already held.
                ProcessFileType = 0;
                p_nNSE_CM_BPUPLDtFl = 0;
                jobText = StringTable.ReadString(3524);
                private_securities = 0d;
                public_securities = 0d;
                NSE_CTCM_FDPL_SubBrId = 0;
                p_nNSE_CM_BRBRK_SPL_CONV_Fl = false;
                NseRepoDayCount = 0;
                NseRepoIntDeadStk = 0;
                NseRepoInt = 0d;
                MF_Stamp_DutyFl = 0;
                chqbook_file = "";
                AutoPsgl_Days = 0;
                p_nCF_PSGL_Fl = 1;
                defaultlimit = 0;
                // Today formatted and parsed back gives midnight of the current day, so EndTime is
                // the start of today.
                EndTime = System.DateTime.ParseExact(System.DateTime.Today.ToString("dd/MMM/yyyy hh:mm:ss tt"), "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
            }
            else if (Pagename == StringTable.ReadString(3541))
            {
                ProcessFileType = 12;
                p_cExchangeName = StringTable.ReadString(3594);
                p_nNSE_CM_BRBRK_SPLDtFl = 0;
                p_cNoteSno = StringTable.ReadString(3603);
                // Both dates become the current moment, so the request's date fields are parsed,
                // and must still be valid, but do not affect this job.
                toDateValue = System.DateTime.ParseExact(System.DateTime.Now.ToString("dd/MMM/yyyy hh:mm:ss tt"), "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
                fromDateValue = System.DateTime.ParseExact(System.DateTime.Now.ToString("dd/MMM/yyyy hh:mm:ss tt"), "dd/MMM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US"));
            }
            else if (Pagename == StringTable.ReadString(3610))
            {
                // Stock-file job: every file name is a table prefix, today's date in the table's
                // format, and the shared suffix from entry 3681. The result of Omnesys_Stockfile
                // is returned directly and the scheduler call below is skipped.
                DateTime stockDate = DateTime.Today;
                string dateText = stockDate.ToString(StringTable.ReadString(3657));
                string fileName1 = string.Concat(StringTable.ReadString(3670), dateText, StringTable.ReadString(3681));
                string fileName2 = string.Concat(StringTable.ReadString(3690), dateText, StringTable.ReadString(3681));
                int recordType = 0;
                string accountCode = StringTable.ReadString(2926);
                int option1 = 0;
                int option2 = 0;
                int option3 = 1;
                int option4 = 0;
                string fileName3 = string.Concat(StringTable.ReadString(3697), dateText, StringTable.ReadString(3681));
                string fileName4 = string.Concat(StringTable.ReadString(3706), dateText, StringTable.ReadString(3681));
                string fileName5 = string.Concat(StringTable.ReadString(3723), dateText, StringTable.ReadString(3681));
                string fileName6 = string.Concat(StringTable.ReadString(3738), dateText, StringTable.ReadString(3681));
                string fileName7 = string.Concat(StringTable.ReadString(3755), dateText, StringTable.ReadString(3681));
                string fileName8 = string.Concat(StringTable.ReadString(3768), dateText, StringTable.ReadString(3681));
                int option5 = 1;
                string fileName9 = string.Concat(StringTable.ReadString(3777), dateText, StringTable.ReadString(3681));
                string fileName10 = string.Concat(StringTable.ReadString(3802), dateText, StringTable.ReadString(3681));
                int option6 = 1;
                int option7 = 0;
                string fileName11 = string.Concat(StringTable.ReadString(3827), dateText, StringTable.ReadString(3681));
                bool includeAll = true;
                int option8 = 0;
                int option9 = 0;
                int option10 = 1;
                string fileName12 = string.Concat(StringTable.ReadString(3856), dateText, StringTable.ReadString(3681));
                int option11 = 0;
                int option12 = 0;
                int option13 = 0;
                int option14 = 0;
                string fileName13 = string.Concat(StringTable.ReadString(3869), dateText, StringTable.ReadString(3681));
                // Fresh tables passed by ref; whatever the call fills into them is not read
                // afterwards.
                DataTable table1 = new DataTable();
                DataTable table2 = new DataTable();
                DataTable table3 = new DataTable();
                DataTable table4 = new DataTable();
                int option15 = 0;
                int option16 = 0;
                result = new BLL.bllLDClassLibrary(objUser).Omnesys_Stockfile(firmNumber, stockDate, fileName1, fileName2, param, recordType, accountCode, ref table1, ref table2, option1, option2, ref table3, option3, option4, fileName3, fileName4, fileName5, fileName6, fileName7, fileName8, option5, ref table4, fileName9, fileName10, option6, option7, fileName11, includeAll, p_nStockFile_Fl, option8, option9, option10, fileName12, option11, fileName13, p_nCashSegment_Fl, option12, option15, option13, option14, option16);
                return result;
            }

            Service1 service = new Service1();
            // EndTime is passed twice at two positions, and result is filled through the final ref
            // argument.
            service.LD_AutoScheduler(p_nNSE_CM_BRBRK_SPLDtFl, p_cExchangeName, currbranch, runModeText, eqty, QryExecId, fromDateValue, toDateValue, firmNumber, p_nFlGenMCDXCurr_MAPPGL_EntFl, ProcessFileType, p_nLogMenuId, jobText, p_cStatus, p_cGLCode, p_nFlAscendxFtpUpDown, p_cComp, p_cNoteSno, doEncrypt, p_cExchangeId, p_nFlGenNCOMM_PGL_EntFl, datestr, EndTime, p_cSegmentID, _optyp, p_nFlGenRec, p_nFlGenRecTrd, nflgenfno, nflgencurr, nflgencomcur, _runMode, p_cAccessCode, p_nBSE_FL_EQ_PGL_EntFl, p_nBSE_FL_CUR_PGL_Fl, p_cCompPath, branchnsegment, StartTime, p_nFlGenNCOMMUNIV_PGL_EntFl, maxTTime, drive1, drive2, drive3, lpd_Nse_Cm_Brok_Dt, FirmId1, NseFileDownloadChk, p_cCompDownloadPath, ServiceFileName, NSE_CTCM_P_CCompPath, NSE_CTFO_P_CCompPath, BSE_FileExt_P_CCompPath, BSE_Rec_FileDwnld, BSE_FileExt_FileDwnld, BSE_BPID_P_CCompPath, NSE_CTCM_Clnt_Exposure_MarginFilePath, NSE_CTFO_Clnt_Exposure_MarginFilePath, NSE_CTCD_P_CCompPath, BSE_Rec_P_CCompPath, uid, pwd, financialYear, Pagename, acreg, param, P_UPDATE_TTPOST_BRBRK_SPL, p_cObligAno, acno, p_nCTCL_RI_Upl_Fl, p_nFlTrnDbfXls, RunDate, p_nAutoFlagChange, p_nAutoPaymentSchdl, p_from_interval, _Emailid, p_nNSE_CM_IE_SLIP_Fl, processing_server, p_nBSE_SpApp_Fl, p_nNSE_SpApp_Fl, p_nMF_REPO_CM_Fl, p_nMF_REPO_FO_Fl, p_cAccountCode, p_nTTTBMargin, p_nMCXSXTTTBMargin, p_nCtclValDuFl, p_nNSE_CM_BPUPLDtFl, p_nNSE_CM_CPFCorrTrnFl, p_nNSE_CM_CPFCorrDETFl, MtfPSGLAccNo, NSE_CTCM_FDPL_Boid, NSE_CTCM_FDPL_Type, private_securities, public_securities, NSE_CTCM_FDPL_SubBrId, NSE_CTCM_FDPL_FromDt, NSE_CTCM_FDPL_ToDt, p_nNSE_CM_BRBRK_SPL_CONV_Fl, NseRepoDayCount, NseRepoIntDeadStk, NseRepoInt, MF_Stamp_DutyFl, p_cAccountNo, chqbook_file, AutoPsgl_Days, p_nCF_PSGL_Fl, EndTime, p_nStockFile_Fl, defaultlimit, ref result);
            return result;
        }

        /// <summary>
        /// Packs configuration credentials and the request values into one delimited parameter for
        /// Service1.LD_AutoPSGLInterface and returns the text it sets through ref.
        /// </summary>
        private string AutoPSGLInterface(string param, string financialYear, string firmNumber, string fromdate, string todate, string ipDtls)
        {
            string parameter = "";
            string login = BLL.bllBase.WebConfigVal(null, "UserName");
            string pwd = BLL.bllBase.WebConfigVal(null, "Password");
            string datestr = BLL.bllBase.WebConfigVal(null, "DataString");
            string option = StringTable.ReadString(3890);
            // The three file names share the date format from entry 3902 and differ only by
            // prefix, so each run targets today's files.
            string firstFile = StringTable.ReadString(3893) + DateTime.Today.ToString(StringTable.ReadString(3902));
            string secondFile = StringTable.ReadString(3931) + DateTime.Today.ToString(StringTable.ReadString(3902));
            string thirdFile = StringTable.ReadString(3940) + DateTime.Today.ToString(StringTable.ReadString(3902));
            // Ten fields joined with '|' in a fixed order: user, password, data string, firm,
            // option, three file names, from date and to date. Nothing is escaped, so a value that
            // contains '|' changes the field count.
            parameter = parameter + login + "|" + pwd + "|" + datestr + "|" + firmNumber + "|" + option + "|" + firstFile + "|" + secondFile + "|" + thirdFile + "|" + fromdate + "|" + todate;
            Service1 service = new Service1();
            string result = "";
            service.LD_AutoPSGLInterface(parameter, financialYear, ipDtls, ref result);
            return result;
        }

        /// <summary>
        /// Three stages run in order. First the client-update files or the lien job are processed;
        /// then the log file is emailed when sender and recipient are given; then an SMS carrying
        /// the file status is sent when a mobile number is given. The return value is the email
        /// result, replaced by the SMS result whenever an SMS is sent.
        /// </summary>
        private string SenfEmail(string param, string firmNumber, string financialYear, string pageName, string emailFrom, string emailTo, string emailBcc, string emailCc, string mobileNo, string lienParams)
        {
            objUser.FirmNumber = firmNumber;
            objUser.FinancialYear = financialYear;
            // Switches the log file, so the lines below and the emailed attachment use this name
            // instead of the default.
            p_txtFileName = StringTable.ReadString(3949);
            WriteIntoFile(StringTable.ReadString(3982));
            string result = string.Empty;
            string filePath = string.Empty;
            string fileStatus = string.Empty;
            WriteIntoFile(StringTable.ReadString(4075));
            Model.clsZipFile zipFile = new Model.clsZipFile();
            // Client-file processing needs a non-empty param and one of three page names; any
            // other page that contains the lien marker takes the lien branch instead.
            bool isClientFile = !string.IsNullOrEmpty(param) && (pageName == StringTable.ReadString(2288) || pageName == StringTable.ReadString(2321) || pageName == StringTable.ReadString(2247));
            if (isClientFile)
            {
                if (pageName == StringTable.ReadString(2288))
                {
                    // param is the base path; the suffix chosen by page name and today's date are
                    // appended before the placeholder replacement below.
                    param = param + StringTable.ReadString(4098) + DateTime.Today.ToString(StringTable.ReadString(4149)) + StringTable.ReadString(4166);
                }
                else
                {
                    param = param + StringTable.ReadString(4175) + DateTime.Today.ToString(StringTable.ReadString(4149)) + StringTable.ReadString(4166);
                }
                // Three variants of the path are built by replacing one placeholder with three
                // different values; each is checked and processed on its own, so one missing file
                // does not stop the others.
                for (int i = 0; i < 3; i++)
                {
                    if (i == 0) filePath = param.Replace(StringTable.ReadString(4226), StringTable.ReadString(4235));
                    if (i == 1) filePath = param.Replace(StringTable.ReadString(4226), StringTable.ReadString(4244));
                    if (i == 2) filePath = param.Replace(StringTable.ReadString(4226), StringTable.ReadString(4253));
                    // A candidate is used only if it exists and its full path starts with the
                    // download folder's full path, compared case-insensitively; otherwise it is
                    // logged and recorded in fileStatus with the other marker.
                    if (!File.Exists(filePath) || !Path.GetFullPath(filePath).StartsWith(Path.GetFullPath(BLL.bllBase.getDownloadPath("", false)), StringComparison.OrdinalIgnoreCase))
                    {
                        WriteIntoFile(filePath + StringTable.ReadString(4262));
                        fileStatus = fileStatus + filePath + StringTable.ReadString(4305);
                    }
                    else
                    {
                        fileStatus = fileStatus + filePath + StringTable.ReadString(4350);
                        if (pageName == StringTable.ReadString(2288))
                        {
                            // The page name selects the second argument to UpdateClientMaster; the
                            // third and fourth arguments are the same for both pages.
                            zipFile = new BLL.bllClientUpdationMaster(objUser).UpdateClientMaster(filePath, StringTable.ReadString(4409), StringTable.ReadString(4442), 0);
                        }
                        else
                        {
                            zipFile = new BLL.bllClientUpdationMaster(objUser).UpdateClientMaster(filePath, StringTable.ReadString(4461), StringTable.ReadString(4442), 0);
                        }
                    }
                }
            }
            else if (pageName.Contains(StringTable.ReadString(2360)))
            {
                // lienParams must split into at least thirteen fields. Fields 1, 2 and 4 are not
                // read, because the dates come from today, and fields 11 and 12 must be integers
                // or Convert throws.
                string[] paramVal2 = lienParams.Split(new string[] { StringTable.ReadString(1177) }, StringSplitOptions.None);
                string exchange = paramVal2[0];
                // The round trip through the format gives midnight of today; payDate, processDate,
                // endDate and nextDate all start at that value.
                DateTime payDate = DateTime.ParseExact(DateTime.Today.ToString("dd/MMM/yyyy hh:mm:ss tt"), "dd/MMM/yyyy hh:mm:ss tt", new CultureInfo("en-US"));
                DateTime processDate = DateTime.ParseExact(DateTime.Today.ToString("dd/MMM/yyyy hh:mm:ss tt"), "dd/MMM/yyyy hh:mm:ss tt", new CultureInfo("en-US"));
                string p_cBPId = paramVal2[3];
                DateTime endDate = DateTime.ParseExact(DateTime.Today.ToString("dd/MMM/yyyy hh:mm:ss tt"), "dd/MMM/yyyy hh:mm:ss tt", new CultureInfo("en-US"));
                string p_cBranchcode = paramVal2[5];
                string p_ccustType = paramVal2[6];
                string p_Account = paramVal2[7];
                string p_AccountNo = paramVal2[8];
                string p_v_cSegment_Id = paramVal2[9];
                string m_cBranchId = paramVal2[10];
                int lienOption = Convert.ToInt32(paramVal2[11]);
                int payoutOption = Convert.ToInt32(paramVal2[12]);
                DateTime nextDate = DateTime.ParseExact(DateTime.Today.ToString("dd/MMM/yyyy hh:mm:ss tt"), "dd/MMM/yyyy hh:mm:ss tt", new CultureInfo("en-US"));
                // For this variant the pay date moves to the second next traded date and nextDate
                // to the first, both counted from today; NextTradedDate must return the exact date
                // format or ParseExact throws.
                if (pageName.Contains(StringTable.ReadString(4498)))
                {
                    string tradedDate = new BLL.bllLDClassLibrary(objUser).NextTradedDate(processDate, 2);
                    payDate = DateTime.ParseExact(tradedDate, "dd/MMM/yyyy hh:mm:ss tt", new CultureInfo("en-US"));
                    tradedDate = new BLL.bllLDClassLibrary(objUser).NextTradedDate(processDate, 1);
                    nextDate = DateTime.ParseExact(tradedDate, "dd/MMM/yyyy hh:mm:ss tt", new CultureInfo("en-US"));
                }
                // param reaches Hrrtlien unchanged as the last argument; the call's own result is
                // not kept.
                new BLL.bllLienPayinPayout(objUser).Hrrtlien(exchange, payDate, processDate, p_cBPId, endDate, p_cBranchcode, p_ccustType, p_Account, p_AccountNo, p_v_cSegment_Id, m_cBranchId, lienOption, nextDate, payoutOption, 0, param);
            }
            WriteIntoFile(StringTable.ReadString(4507));
            // Both sender and recipient must be non-blank; the attachment is the current log file
            // in the download folder, so it includes every line written during this request.
            if (!string.IsNullOrWhiteSpace(emailFrom) && !string.IsNullOrWhiteSpace(emailTo))
            {
                result = getSendPassEmail(emailFrom, emailTo, emailCc, emailBcc, BLL.bllBase.getDownloadPath("", false) + p_txtFileName);
            }
            if (!string.IsNullOrWhiteSpace(mobileNo))
            {
                List<Model.SMSSEND> smsList = new List<Model.SMSSEND>();
                // The SMS text is the accumulated fileStatus, which stays empty when no client
                // files were checked.
                smsList.Add(new Model.SMSSEND() { CMESSAGE = fileStatus, CMOBILE = mobileNo, CCLIENTCODE = StringTable.ReadString(4526), CCLIENTNAME = pageName, NSelect = true });
                // result is overwritten by the out value from the SMS call, so when both email and
                // SMS are sent only the SMS outcome is returned.
                new BLL.bllSMS(objUser).bllSMSSENDZIP(10, "", out smsList, out result, smsList);
            }
            return result;
        }

        /// <summary>
        /// Uses the firm and financial year already set on objUser by Page_Load rather than the
        /// argument.
        /// </summary>
        private string AutoOdinProductSave(string FirmNumber)
        {
            string returnval = new BLL.bllService1(objUser).OdinProductSave();
            return returnval;
        }

        /// <summary>
        /// Runs CTCLFinEntries under objUser and logs its return text before and after the call.
        /// </summary>
        private string SubscriberAndUserImportNew(string FirmNumber)
        {
            WriteIntoFile(AppDomain.CurrentDomain.BaseDirectory + StringTable.ReadString(4533));
            string returnval = new BLL.bllService1(objUser).CTCLFinEntries();
            WriteIntoFile(AppDomain.CurrentDomain.BaseDirectory + StringTable.ReadString(4614) + returnval + StringTable.ReadString(1610));
            return returnval;
        }

        /// <summary>
        /// Unlike the two helpers above, this passes firm and year to the business layer
        /// explicitly, taken from the first two param fields.
        /// </summary>
        private string AbmlProductupdation(string FirmNumber, string FinancialYear)
        {
            string returnval = new BLL.bllService1(objUser).AbmlProductupdation(FirmNumber, FinancialYear);
            WriteIntoFile(AppDomain.CurrentDomain.BaseDirectory + StringTable.ReadString(4673) + returnval + StringTable.ReadString(1610));
            return returnval;
        }

        /// <summary>
        /// Appends one line per call and creates the file if it does not exist. The writer is
        /// opened and closed on every call, so no file handle is held between lines.
        /// </summary>
        private void WriteIntoFile(string text)
        {
            if (string.IsNullOrWhiteSpace(p_txtFileName))
            {
                p_txtFileName = StringTable.ReadString(4738);
            }
            string path = downloadPath + p_txtFileName;
            using (StreamWriter writer = new StreamWriter(path, true))
            {
                writer.WriteLine(text);
            }
        }

        /// <summary>
        /// Sends the given attachment by SMTP using the application's configured host and port. It
        /// returns the default text from entry 4787 unless the send completes without throwing, in
        /// which case it returns the entry 5209 text.
        /// </summary>
        public string getSendPassEmail(string tcEmailFrom, string tcEmailTo, string tcEmailCc, string tcEmailBcc, string tcAttachment)
        {
            string result = StringTable.ReadString(4787);
            string subject = string.Empty;
            string body = string.Empty;
            bool isSent = false;
            string bodyText = string.Empty;
            if (bodyText.Contains(StringTable.ReadString(4806)))
            {
                subject = StringTable.ReadString(4845);
            }
            else
            {
                subject = StringTable.ReadString(4926);
            }
            bodyText = StringTable.ReadString(5009);
            bodyText += StringTable.ReadString(5048);
            body = bodyText;
            if (!string.IsNullOrWhiteSpace(tcEmailTo))
            {
                SmtpClient smtpClient = new SmtpClient();
                // SMTP settings come from the application's web.config: the section group named by
                // entry 5188, its first nested group and that group's first section, cast to
                // SmtpSection.
                System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
                SmtpSection smtpSection = (SmtpSection)config.GetSectionGroup(StringTable.ReadString(5188)).SectionGroups[0].Sections[0];
                MailMessage message = new MailMessage();
                message.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
                message.From = new MailAddress(tcEmailFrom.Trim());
                message.To.Add(new MailAddress(tcEmailTo.Trim()));
                // Cc and Bcc each accept a single address; a list separated by commas or
                // semicolons makes the MailAddress constructor throw.
                if (!string.IsNullOrWhiteSpace(tcEmailCc)) message.CC.Add(new MailAddress(tcEmailCc.Trim()));
                if (!string.IsNullOrWhiteSpace(tcEmailBcc)) message.Bcc.Add(new MailAddress(tcEmailBcc.Trim()));
                message.Priority = MailPriority.High;
                message.Subject = subject;
                message.Body = body;
                message.IsBodyHtml = false;
                smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtpClient.Host = smtpSection.Network.Host;
                smtpClient.Port = smtpSection.Network.Port;
                bool enableSsl = false;
                // Port 465 means implicit TLS. The ServicePointManager setting is process-wide, so
                // it also affects other outgoing connections in the application domain.
                if (smtpSection.Network.Port == 465)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    enableSsl = true;
                }
                smtpClient.EnableSsl = enableSsl;
                // The Attachment opens the file at construction, so a missing log file throws
                // here; the using block releases the file after sending.
                using (Attachment attachment = new Attachment(tcAttachment))
                {
                    message.Attachments.Add(attachment);
                    // Implicit-TLS sends go through Wrapper.SendSslOnConnect with the configured
                    // network settings; other ports use SmtpClient with EnableSsl left false.
                    if (enableSsl) Wrapper.SendSslOnConnect(message, smtpSection.Network); else smtpClient.Send(message);
                }
                // Reached only when the send returned normally, so the success text is never set
                // after a failed delivery.
                isSent = true;
                if (isSent) result = StringTable.ReadString(5209);
            }
            return result;
        }
    }
}
