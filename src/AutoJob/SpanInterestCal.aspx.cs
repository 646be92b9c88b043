/*
 * Runs a span interest calculation as a scheduled job driven by the query string. Page_Load splits
 * "Param" on tildes, decodes "Key" into user credentials held in ObjUser, parses the first segment
 * into calculation inputs and passes them, with per-user config values, to
 * bllSpanInterestCalculation. Progress goes to a per-job text log through JobPerformance, whose
 * file name depends on JOBFILENAME. Success or failure is recorded through
 * InsertFinishedJobDetails, which needs ObjUser, and the outcome text is written to the response.
 */
using System;
using System.IO;
using System.Linq;
using App.Packaging;

namespace FenraTo.Web.AutoJob
{
    public class SpanInterestCal : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        string JOBFILENAME = string.Empty;
        Model.modUser ObjUser = null;
        string JobTime = string.Empty;
        string Time = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Gives the log a file name before the job id is known, so failures raised before the
            // job id is parsed can still be logged.
            JOBFILENAME = Constants.SpanInterestCalculation;

            Model.IequateFinishJobLog param = new Model.IequateFinishJobLog();
            param.StartDate = System.DateTime.Now;
            // Uses a 12-hour clock with an AM/PM designator.
            param.StartTime = System.DateTime.Now.ToString("hh:mm:ss tt");

            param.JobName = Constants.SpanInterestCalculation;
            param.Exchange = Constants.BSECM;
            param.FileName = Constants.SpanInterestCalculation;

            string DownloadFilePath = BLL.bllBase.getDownloadPath();

            string TransferExchange = string.Empty;
            string ResultPath = string.Empty;

            try
            {
                // Segment 0 holds pipe-separated inputs, 1 the job id, 2 the client id, and an
                // optional 3 sets jobFor; for example "...~42~C1~2" gives job id "42" and jobFor
                // 2.
                string[] parms = Request.QueryString["Param"].ToString().Split('~');

                if (Request.QueryString["Key"] == null)
                    throw new Exception(Constants.UserCredentialsMissing);

                string Key = Request.QueryString["Key"].ToString();

                string JobID = parms[1];
                string Clintid = parms[2];

                if (parms.Count() > 3)
                    param.jobFor = Convert.ToInt32(parms[3]);

                param.JobName = JobID;
                // The job id becomes part of the log file name, so any character not allowed in a
                // file name is rejected; "42" yields "SpanInterestCalculation_42.txt".
                if (JobID.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    throw new ArgumentException("Invalid job id.");
                JOBFILENAME = "SpanInterestCalculation_" + JobID + ".txt";

                JobPerformance("Params : ");
                JobPerformance(param.StartDate.ToString());
                JobPerformance("Key : ");

                // The decoded key must split into at least six pipe-separated fields, taken in the
                // order assigned below.
                string DecKey = BLL.Protector.DeCodeData(Key);
                string[] keys = DecKey.Split('|');
                ObjUser = new Model.modUser();

                ObjUser.UserName = keys[0];
                ObjUser.Password = keys[1];
                ObjUser.DataString = keys[2];
                ObjUser.BranchID = keys[3];
                ObjUser.FirmNumber = keys[4];
                ObjUser.FinancialYear = keys[5];

                // Needs at least twelve fields: dates as day/month/four-digit year with literal
                // slashes, and field 10 as a name or number that Enum.Parse accepts for
                // SpanInterest.
                string[] Str = parms[0].Split('|');

                string BoardStatusDir = Str[0];
                DateTime FromDate = DateTime.ParseExact(Str[1], "dd'/'MM'/'yyyy", new System.Globalization.CultureInfo(bllConstants.CultureInfo_EN_GB));
                DateTime ToDate = DateTime.ParseExact(Str[2], "dd'/'MM'/'yyyy", new System.Globalization.CultureInfo(bllConstants.CultureInfo_EN_GB));
                int UserKey = Convert.ToInt32(Str[3]);
                int UserLevel = Convert.ToInt32(Str[4]);
                int RoleType = Convert.ToInt32(Str[5]);
                string Code = Str[6];
                int IsRateCode = Convert.ToInt32(Str[7]);
                double ContractAmount = Convert.ToDouble(Str[8]);
                int billingType = Convert.ToInt32(Str[9]);
                Model.SpanInterest spanInterestThrsHold = (Model.SpanInterest)Enum.Parse(typeof(Model.SpanInterest), Str[10]);
                string NLevel = Str[11];

                string SpanInterestURL = BLL.bllBase.WebConfigVal(ObjUser, bllConstants.SpanInterestURL);
                string InterestToDate = BLL.bllBase.WebConfigVal(ObjUser, bllConstants.InterestToDate);
                string LocalPath = BLL.bllBase.WebConfigVal(ObjUser, bllConstants.SpanInterestLocalPath);

                // These empty strings and the zero are passed unchanged; ResultPath and
                // ObjClsZipFile go by ref and are not read again here.
                string D = "";
                string P = "";
                string Z = "";
                string X = "";
                int interestException = 0;
                string listSettlementType = "";

                Model.clsZipFile ObjClsZipFile = new Model.clsZipFile();
                new BLL.bllSpanInterestCalculation(ObjUser).Spaninterestcalculation(BoardStatusDir, FromDate, ToDate, UserKey, UserLevel, RoleType, Code, IsRateCode, ContractAmount,
                    billingType, spanInterestThrsHold, NLevel, SpanInterestURL, InterestToDate, LocalPath, ref ResultPath,
                    D, P, Z, X, interestException, listSettlementType, ref ObjClsZipFile);

                TransferExchange = Constants.SUCCESS;
                param.Status = Constants.FINISHED;
                param.JobRemarks = TransferExchange;
                JobPerformance("Transfer Success");
                // The insert result replaces the success text, so it is what gets logged and
                // written to the response.
                TransferExchange = InsertFinishedJobDetails(param);
                JobPerformance(StringTable.ReadString(45315) + TransferExchange);
                Response.Write(TransferExchange);

            }
            catch (Exception exc)
            {
                JobPerformance(StringTable.ReadString(45354) + exc.Message);
                param.Status = Constants.ERRORSTR;
                param.JobRemarks = exc.Message;
                // A message containing either Oracle error constant skips the job-log insert, but
                // it is still logged and returned.
                if (!exc.Message.Contains(Constants.ORA_02049) && !exc.Message.Contains(Constants.ORA_00001))
                {
                    TransferExchange = InsertFinishedJobDetails(param);
                    JobPerformance(TransferExchange);
                }
                // The message is HTML-encoded before it is written to the page.
                Response.Write(Server.HtmlEncode(exc.Message));
            }
        }

        /// <summary>
        /// Appends one line per call, creating the file if absent and reopening it each time; the
        /// path is the download path and JOBFILENAME joined by plain concatenation.
        /// </summary>
        private void JobPerformance(string value)
        {
            var sLogFilePath = BLL.bllBase.getDownloadPath() + JOBFILENAME;
            using (StreamWriter writer = new StreamWriter(sLogFilePath, true))
            {
                writer.WriteLine(value);
            }
        }

        /// <summary>
        /// Builds the scheduler with the current ObjUser, so the credentials decoded in Page_Load
        /// apply to the insert.
        /// </summary>
        public string InsertFinishedJobDetails(Model.IequateFinishJobLog param)
        {
            return new BLL.BLLIequateScheduler(ObjUser).InsertFinishedJobDetails(param);
        }
    }

}
