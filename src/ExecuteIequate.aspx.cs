/*
 * Runs one scheduled job per page request. Page_Load decodes a pipe-separated user context from
 * one query string value and splits a caret-separated job definition from another into typed
 * settings and an FTPositionExportParam. It then passes them through ExecuteNow to
 * BLLIequateScheduler.IequateScheduler. Weekends (unless the SkipforSatSun setting is "N") and
 * holidays end the request early. Other outcomes, including exceptions, are stored as an
 * IequateFinishJobLog through InsertFinishedJobDetails. The objmodUser field, built in Page_Load,
 * supplies the context for every BLL call, so it must be filled before ExecuteNow or
 * InsertFinishedJobDetails run.
 */
using System;

using System.Web;

using System.IO;
using System.Text.RegularExpressions;
using Model;
using BLL;

namespace FenraTo.Web
{
    public partial class ExecuteIequate : System.Web.UI.Page
    {
        /// <summary>
        /// Set in Page_Load from the decoded user token and read by InsertFinishedJobDetails and
        /// ExecuteNow; until Page_Load assigns it, it stays null.
        /// </summary>
        modUser objmodUser = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            string sMsg = "";
            // The same log object is filled here, passed by ref through ExecuteNow to the
            // scheduler, and saved on both the success path and the catch path, so start date and
            // time are recorded even when the job fails.
            IequateFinishJobLog iRes = new IequateFinishJobLog();
            iRes.StartDate = DateTime.Now;
            iRes.StartTime = DateTime.Now.ToString("HH:mm:ss tt");
            iRes.Exchange = "";
            iRes.FileName = "";

            try
            {
                writeLog("Execute Iequate 1 ");

                string strData = Request.QueryString[Constants.QueryStr];
                // Query string decoding turns '+' into a space, so spaces are changed back to '+'
                // to restore the value as it was sent.
                strData = strData.Replace(" ", "+");

                // Checked before the ToString call below; a missing value raises an exception that
                // the catch block records as a failed job.
                if(Request.QueryString[Constants.QueryStr2] == null)
                    throw new Exception("Data is not valid");

                string sUserID = Request.QueryString[Constants.QueryStr2].ToString();
                string ibranchid = string.Empty;

                objmodUser = new modUser();

                string sDecriptedData = BLL.Protector.DeCodeData(sUserID);

                // At least six fields are read: user name, password, data string, branch, firm
                // number and financial year. Fewer fields throw IndexOutOfRangeException, which
                // the catch block handles.
                string[] split = sDecriptedData.Split('|');
                objmodUser = new modUser();
                {
                    objmodUser.UserName = split[0];
                    objmodUser.Password = split[1];
                    objmodUser.DataString = split[2];
                    objmodUser.BranchID = split[3];
                    objmodUser.FirmNumber = split[4];
                    // ibranchid holds field 4, the firm number, and is what ExecuteNow receives as
                    // its FirmNumber argument.
                    ibranchid = split[4];
                    objmodUser.FinancialYear = split[5];

                };
                writeLog("Execute Iequate 2 ");

                // An empty job string, or one with no '^', goes to the else branch and is logged
                // as Failed with the fixed remark there.
                if (strData != "" && strData.IndexOf("^") >= 0)
                {

                    // StringSplitOptions.None keeps empty fields, so every value stays at a fixed
                    // index. At least 32 fields are needed because JobName is index 31, and index
                    // 32 (jobFor) is optional.
                    string[] arg = strData.Split(new string[] { "^" }, StringSplitOptions.None);
                    iRes.JobName = arg[31];
                    if(arg.Length > 32)
                        iRes.jobFor = Convert.ToInt32(arg[32]);
                    DateTime todatetime = DateTime.Now;
                    DateTime fromdatetime = DateTime.Now;
                    DateTime transactiondate = DateTime.Now;
                    // LastTradedDate returns text in dd-MMM-yyyy form. Parsing it with the en-us
                    // culture lets month abbreviations parse whatever the server culture is.
                    DateTime tradingdate = DateTime.ParseExact(new bllLDClassLibrary(objmodUser).LastTradedDate(DateTime.Now, 1), "dd-MMM-yyyy", new System.Globalization.CultureInfo("en-us"));

                    string TenantID = arg[2];
                    string userid = arg[3];
                    string RoleID = arg[4];
                    string FirmNumber = arg[5];
                    string operation = arg[6];
                    int iclientTypeid = Convert.ToInt32(arg[7]);
                    int iLongposdays = Convert.ToInt32(arg[8]);
                    int iSipTypeid = Convert.ToInt32(arg[9]);
                    int iBackOffice = Convert.ToInt32(arg[10]);
                    int iExportMain = Convert.ToInt32(arg[11]);
                    int iExportBuy = Convert.ToInt32(arg[12]);
                    int iExportSMART = Convert.ToInt32(arg[13]);
                    int iExportCDA = Convert.ToInt32(arg[14]);
                    int iExportCounter = Convert.ToInt32(arg[15]);
                    int iExportPositionfile = Convert.ToInt32(arg[16]);
                    int Status = Convert.ToInt32(arg[17]);

                    string ideltabackbone = arg[19];
                    int istartdate = Convert.ToInt32(arg[20]);
                    DateTime fromdate = DateTime.Now;
                    DateTime todate = DateTime.Now;
                    writeLog("Execute Iequate 3 ");
                    DateTime dNow = DateTime.Today;
                    // On Saturday or Sunday the request returns at once unless SkipforSatSun is
                    // "N". No job log is inserted and nothing is written to the response.
                    if ((dNow.DayOfWeek == DayOfWeek.Saturday && BLL.bllBase.WebConfigVal(objmodUser, "SkipforSatSun") != "N") || (dNow.DayOfWeek == DayOfWeek.Sunday && BLL.bllBase.WebConfigVal(objmodUser, "SkipforSatSun") != "N"))
                        return;
                    // A holiday found for today's yyyy-MM-dd date also returns early, with no log
                    // entry.
                    bool isHoliday = new BLLIequateScheduler(objmodUser).checkForHoliday(dNow.ToString("yyyy-MM-dd"));
                    if (isHoliday)
                        return;
                    writeLog("Execute Iequate 4 ");
                    // Only when field 20 is 1 are the dates taken from fields 21 (to) and 22
                    // (from). Otherwise both stay at the current time.
                    if (istartdate == 1)
                    {

                        string TrDate = arg[21];
                        todate = DateTime.ParseExact(TrDate, "dd-MMM-yyyy", new System.Globalization.CultureInfo("en-us"));
                        string FRDate = arg[22];
                        fromdate = DateTime.ParseExact(FRDate, "dd-MMM-yyyy", new System.Globalization.CultureInfo("en-us"));
                    }
                    // Convert.ToInt16 limits these fields to -32768..32767. A larger value throws
                    // OverflowException and the job is logged as failed.
                    int Inlongposdays = Convert.ToInt16(arg[23]);
                    int InTM = Convert.ToInt16(arg[24]);
                    int InCLM = Convert.ToInt16(arg[25]);
                    int InSLm = Convert.ToInt16(arg[26]);
                    int InTotalDealerCount = Convert.ToInt16(arg[27]);
                    int Byacosttypeofclientpost = Convert.ToInt16(arg[28]);
                    int Ignoreaccountingtype = Convert.ToInt16(arg[29]);
                    // Field 30 is comma-separated and must have at least 16 items (indexes 0 to
                    // 15). Item 6 is not read; the transaction date is set to now instead.
                    string[] impExportSelection = arg[30].Split(',');
                    FTPositionExportParam ObjFTPositionExportParam = new FTPositionExportParam();
                    ObjFTPositionExportParam.tcClientcode = impExportSelection[0];
                    ObjFTPositionExportParam.tcExchangecode = impExportSelection[1];
                    ObjFTPositionExportParam.tcExportdatafor = impExportSelection[2];
                    ObjFTPositionExportParam.tcOperation = impExportSelection[3];
                    ObjFTPositionExportParam.tcOptionwriterexposure = impExportSelection[4];
                    ObjFTPositionExportParam.tcVersioncontrol = impExportSelection[5];
                    ObjFTPositionExportParam.tdTransactiondate = DateTime.Now;
                    ObjFTPositionExportParam.tnDealerexchangeselection = Convert.ToInt32(impExportSelection[7]);
                    ObjFTPositionExportParam.tnDealerfrontendcode = Convert.ToInt32(impExportSelection[8]);
                    ObjFTPositionExportParam.tnDealermaster = Convert.ToInt32(impExportSelection[9]);
                    ObjFTPositionExportParam.tnEntireclients = Convert.ToInt32(impExportSelection[10]);
                    ObjFTPositionExportParam.tnOptionselected = Convert.ToInt32(impExportSelection[11]);
                    ObjFTPositionExportParam.tnProductclassification = Convert.ToInt32(impExportSelection[12]);
                    ObjFTPositionExportParam.segmentType = impExportSelection[13];
                    ObjFTPositionExportParam.tnLowestDealer = Convert.ToInt16(impExportSelection[14]);
                    ObjFTPositionExportParam.tnIgnoreprovider = Convert.ToInt16(impExportSelection[15]);
                    int fillgivenup = 0;
                    // Items 16 and 17 are optional and use TryParse, so missing or malformed text
                    // leaves 0 instead of throwing.
                    if (impExportSelection.Length >= 17 && !string.IsNullOrWhiteSpace(impExportSelection[16]))
                        int.TryParse(impExportSelection[16], out fillgivenup);
                    double exposurelmt = 0;
                    if (impExportSelection.Length >= 18 && !string.IsNullOrWhiteSpace(impExportSelection[17]))
                    { double.TryParse(impExportSelection[17], out exposurelmt); }
                    string marketposition = "";
                    if (impExportSelection.Length >= 19)
                    { marketposition = impExportSelection[18]; }
                    // Each flag is a substring test on the whole field 30 text, so a page name
                    // anywhere in the list sets it to 1.
                    int IsJustDT = arg[30].Contains("View/DeltaBackbone.aspx") ? 1 : 0;
                    int IsJustExpFile = arg[30].Contains("ExportPositions.aspx") ? 1 : 0;
                    int istradewiseexport = arg[30].Contains("ExportTrade.aspx") ? 1 : 0;
                    int istradewise_CD = arg[30].Contains("CashDerivativeDiffex.aspx") ? 1 : 0;
                    int isnegativeposfilter = arg[30].Contains("isnegativeposfilter") ? 1 : 0;
                    int isLocationCSV = arg[30].Contains("LocationCampsiteCsv") ? 1 : 0;
                    int isUploadOnFTP = arg[30].Contains("UploadOnFtp.aspx") ? 1 : 0;
                    int isExecuteDownstreamJob = arg[30].Contains("ExecuteDownstreamJob") ? 1 : 0;
                    // User name, password, data string, branch and financial year come from the
                    // decoded user token, not from the caret fields.
                    sMsg = ExecuteNow(split[2], split[0], split[1], split[3], ibranchid, todatetime, TenantID, userid, RoleID, split[5], operation, iclientTypeid, iLongposdays, iSipTypeid, iBackOffice, iExportMain, iExportBuy, iExportSMART, iExportCDA, iExportCounter, iExportPositionfile, Status, ideltabackbone, istartdate, todate, fromdate, ObjFTPositionExportParam, InSLm, ref iRes, InTotalDealerCount, Byacosttypeofclientpost, IsJustDT, IsJustExpFile, istradewiseexport, istradewise_CD, isnegativeposfilter, fillgivenup, isLocationCSV, exposurelmt, marketposition, arg[30], fromdatetime, isUploadOnFTP, tradingdate, isExecuteDownstreamJob, transactiondate);
                    // Success is decided only by whether the returned text contains "Server.aspx".
                    // Any other text, including empty, marks the job Failed, and empty text gets
                    // the "Not Matched with the keys" remark.
                    if (sMsg.Contains("Server.aspx"))
                        iRes.Status = "Completed";
                    else
                        iRes.Status = "Failed";
                    iRes.JobRemarks = string.IsNullOrEmpty(sMsg) ? "Not Matched with the keys" : sMsg;
                }
                else
                {
                    iRes.Status = "Failed";
                    iRes.JobRemarks = "Skip for Sat/sun is enabled";
                }
                // The response carries the result of the log insert, not the text returned by
                // ExecuteNow.
                sMsg = InsertFinishedJobDetails(iRes);
                Response.Write(sMsg);

            }
            catch (Exception ex)
            {
                int lineNo = 0;
                if (Regex.IsMatch(ex.StackTrace, ":line"))
                {
                    if (Regex.Match(ex.StackTrace, ":line").Index > 0)
                    {
                        string lineText = ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6);
                        int.TryParse(Regex.Match(lineText, @"^\d+").Value, out lineNo);
                    }
                }
                iRes.Status = "Failed";
                iRes.JobRemarks = ex.Message;
                // The failure is stored, but the response shows the line number and message rather
                // than the insert result.
                string jres = InsertFinishedJobDetails(iRes);
                Response.Write("Exception from Execute Iequate Line No : " + lineNo.ToString() + " : " + ex.Message);
            }
        }

        /// <summary>
        /// Appends one line to a single fixed Log_.txt under the Logs folder of the download path,
        /// opening and closing the file on each call. An I/O error here, raised inside Page_Load's
        /// try, sends the job to the catch block.
        /// </summary>
        private void writeLog(string msg)
        {
            string file = BLL.bllBase.getDownloadPath("", false) + "\\Logs\\" + "Log_" + ".txt";
            using (StreamWriter w = new StreamWriter(file, true))
            {
                w.WriteLine(msg);
            }
        }

        /// <summary>
        /// Delegates to BLLIequateScheduler using the shared objmodUser context.
        /// </summary>
        public string InsertFinishedJobDetails(IequateFinishJobLog param)
        {
            return new BLLIequateScheduler(objmodUser).InsertFinishedJobDetails(param);
        }

        /// <summary>
        /// Derives its own export flags from Exportfor (field 30) and forwards everything to
        /// IequateScheduler. The caller's log object goes by ref so the scheduler can fill in the
        /// entry that Page_Load stores.
        /// </summary>
        private string ExecuteNow(string DataString, string UserName, string Password, string BranchID, string FirmNumber, DateTime todatetime, string TenantID, string userid, string RoleID, string FinancialYear, string operation, int iclientTypeid, int iLongposdays, int iSipTypeid, int iBackOffice, double iExportMain, int iExportBuy, int iExportSMART, int iExportCDA, int iExportCounter, int iExportPositionfile, int Status, string deltabackbone, int istartdate, DateTime todate, DateTime fromdate, FTPositionExportParam _ObjPosi, int InSLm, ref IequateFinishJobLog iRes, int InTotalDealerCount, int Byacosttypeofclientpost, int IsJustDT, int IsJustExpFile, int istradewiseexport, int istradewise_CD, int isnegativeposfilter, int fillgivenup, int isLocationCSV, double exposurelmt, string marketposition, string Exportfor, DateTime fromdatetime, int isUploadOnFTP, DateTime tradingdate, int isExecuteDownstreamJob, DateTime transactiondate)
        {

            string actualData = string.Empty;
            string versioncontrol = _ObjPosi.tcVersioncontrol;

            clsZipFile objzip = new clsZipFile();
            clsZipFile objzipExport = new clsZipFile();

            // As in Page_Load, each flag is 1 when the page name appears anywhere in Exportfor, so
            // several can be 1 at once.
            int isonlybackbone = Exportfor.Contains("View/DeltaBackbone.aspx")?1:0;
            int isonlytradewise_CD = Exportfor.Contains("CashDerivativeDiffex.aspx") ? 1 : 0;
            int isNetPos = Exportfor.Contains("ExportPositions.aspx") ? 1 : 0;
            int isSTTReport = Exportfor.Contains("Stt/Report.aspx") ? 1 : 0;
            int isNwDSTTType = Exportfor.Contains("NSE_DSTT.aspx") ? 1 : 0;
            int isBackOffice = Exportfor.Contains("BackOfficeStatement.aspx") ? 1 : 0;
            int isBSECM_F_O = Exportfor.Contains("BSECM_F&O.aspx") ? 1 : 0;
            int isBSECD = Exportfor.Contains("BSECD.aspx") ? 1 : 0;
            int isTORRELIATrade = Exportfor.Contains("TORRELIA_Trans.aspx") ? 1 : 0;
            int isCAMSOpenInterest = Exportfor.Contains("CAMS_OpenInterest.aspx") ? 1 : 0;
            int isANGELPositions = Exportfor.Contains("ANGEL_Position.aspx") ? 1 : 0;
            double plexposurelmt = 0;
            // The text handed back to Page_Load comes from the ref actualData argument, not from
            // the returned zip object.
            objzip = new BLLIequateScheduler(objmodUser).IequateScheduler(DataString, UserName, Password, BranchID, "", FirmNumber, todatetime, TenantID, userid, RoleID, FirmNumber, FinancialYear, operation, iclientTypeid, iLongposdays, iclientTypeid, iSipTypeid, iBackOffice, iExportMain, versioncontrol, iExportBuy, iExportSMART, "", "", iExportCDA, iExportCounter, iExportPositionfile, Status, deltabackbone, istartdate, todate, fromdate, _ObjPosi, InSLm, ref actualData, ref objzipExport, ref iRes, InTotalDealerCount, Byacosttypeofclientpost, isonlybackbone, IsJustDT, istradewiseexport, istradewise_CD, isonlytradewise_CD, isnegativeposfilter, isNetPos, exposurelmt, isSTTReport, fillgivenup, isNwDSTTType, isLocationCSV, marketposition, fromdatetime, isUploadOnFTP, tradingdate, isBackOffice, isExecuteDownstreamJob, isBSECM_F_O, plexposurelmt, transactiondate, isBSECD, isANGELPositions, isTORRELIATrade, isCAMSOpenInterest);
            return actualData;
        }
    }
}
