/*
 * Serves a page request in one of two modes. If a DirectRequest query value is present, its
 * '|'-separated fields pick a business-layer service by firm number, which receives an identifier
 * and a numeric limit; the response is logged and the method returns. Otherwise a '~'-separated
 * CheckParam value and an encoded ID drive a scheduled live-data insert, with the schedule name
 * mapped to a pipe-separated parameter list. Progress is appended to a per-module text file, and a
 * finished-job record is saved as Completed on a "TRUE" result or Incomplete on any exception.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Model;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web.UI;


namespace FenraTo.Web.AutoJob
{
    public class Live : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        private modUser RetRequestDetails = null;
        private string _FileName = "Live.txt";
        private List<IequateFinishJobLog> _jobComp = null;
        /// <summary>
        /// Filled in during Page_Load and saved through InsertFinishedJobDetails on both the
        /// success path and the catch path.
        /// </summary>
        private IequateFinishJobLog JobDetail = new IequateFinishJobLog();
        private string Status = string.Empty;
        /// <summary>
        /// Holds the decoded ID, from which InsertFinishedJobDetails builds its scheduler; if an
        /// exception comes before the decode, it is still empty when the catch saves the job
        /// record.
        /// </summary>
        private string ret = string.Empty;
        /// <summary>
        /// These configuration values are read when the page object is constructed, so once per
        /// request.
        /// </summary>
        private string SMTPserver = BLL.bllBase.WebConfigVal(null, "SMTPserver");
        private string Param2 = BLL.bllBase.WebConfigVal(null, "Param2");
        private string Param3 = BLL.bllBase.WebConfigVal(null, "Param3");

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (Request.QueryString["DirectRequest"] != null)
                {
                    RetRequestDetails = new modUser();
                    // s[0] is the identifier passed on, s[1] is parsed as a double limit, s[2] is
                    // the firm number and s[3] is a flag. For example, "A1|500|IAXIT" sends "A1"
                    // and 500.0 to bllService1.
                    string[] s = Request.QueryString["DirectRequest"].Split('|');

                    RetRequestDetails.FinancialYear = BLL.bllBase.getCurFinYear();

                    RetRequestDetails.UserName = BLL.bllBase.WebConfigVal(null, "UserName");
                    RetRequestDetails.Password = BLL.bllBase.WebConfigVal(null, "Password");
                    RetRequestDetails.DataString = BLL.bllBase.WebConfigVal(null, "DataString");


                    BLL.bllBase.WriteLog("Direct Request", Request.QueryString["DirectRequest"], "Page_Load", true, true);
                    // These three firm numbers need s[3] to start with "S". Otherwise control
                    // falls to the IAXIT test and then to the plain return.
                    if ((s[2] == "INDSW" || s[2] == "IIBSD" || s[2] == "ITBSD") && s[3].StartsWith("S"))
                    {
                        RetRequestDetails.FirmNumber = s[2];
                        string Response1 = new BLL.BLLClientMasterExport(RetRequestDetails).setDirectLimit(s[0], Convert.ToDouble(s[1]));
                        BLL.bllBase.WriteLog("Direct Request", "Response from Service " + Response1, "Page_Load", true, true);
                        return;
                    }
                    else if (s[2] == "IAXIT")
                    {
                        RetRequestDetails.FirmNumber = s[2];
                        string Response1 = new BLL.bllService1(RetRequestDetails).SetDirectLimit(s[0], Convert.ToDouble(s[1]));
                        BLL.bllBase.WriteLog("AXIT Direct Request", "Response from Service " + Response1, "Page_Load", true, true);
                        return;
                    }
                    else
                    {
                        // Any other firm number is only logged, and nothing is written to the
                        // response.
                        return;
                    }
                }

                // str[0] is the schedule name, str[1] the module path and the optional str[2] an
                // integer target. For example, "EQUATE_VALUES~jobs/x~2" gives JobFor 2.
                string[] str = Request.QueryString["CheckParam"].ToString().Split('~');
                if (Request.QueryString["ID"] == null)
                {
                    Response.Write("Authentication not provided");
                    return;
                }
                string UserName = Request.QueryString["ID"].ToString();
                string ScheduleName = str[0] as string;
                string ExpeditionModule = str[1] as string;
                int JobFor = 0;
                if (str.Length > 2) JobFor = Convert.ToInt32(str[2] as string);
                JobDetail.JobName = ExpeditionModule;
                JobDetail.jobFor = JobFor;
                JobDetail.Exchange = "LIVE";
                // Only the last path segment of the module is used, so each module appends to its
                // own file under the download path.
                _FileName = Path.GetFileName(ExpeditionModule) + "  Live.txt";
                WriteToFile("Time: ");
                WriteToFile(JobDetail.StartDate.ToString());
                WriteToFile("IP Adress: ");
                WriteToFile("SCHEDULE NAME: " + ScheduleName);
                ret = BLL.Protector.DeCodeData(UserName);
                string Parameters = string.Empty;
                // A schedule name not listed here leaves Parameters empty, as UNREG_ALERT does.
                switch (ScheduleName)
                {
                    case "COMBINE_SJM":
                        Parameters = "Client|Firm";
                        break;
                    case "EQUATE_VALUES":
                        Parameters = "SECURITY|EXCHANGE";
                        break;
                    case "INAC_CLIENT":
                        Parameters = "CLIENTCATAGORY|DATAAREA|LASTTRADEDAYS|UPDATECOLUMN|VALUE|COMPANYCODE";
                        break;
                    case "MANDATE_GNDP_REFRESH":
                        Parameters = "EXCHANGE";
                        break;
                    case "MUTUAL_ACTIVATION":
                        Parameters = "FROMDATE|TODATE|EXCHANGE";
                        break;
                    case "SEBI_ACTIVATION":
                        Parameters = "CLIENTCATEGORY|DATAAREA|MSMODULE|EXCHANGE|CODE|UPDATEALLZERO|UPDATECLIENTCATEGORY|CLIENTCATEGORY";
                        break;
                    case "UNREG_ALERT":
                        Parameters = "";
                        break;
                    case "MOVE_EQ_DLY_SET_PROC":
                        // The leading pipe produces an empty first field.
                        Parameters = "|EXCHANGE|EXCHSEGMENT";
                        break;
                }
                string retUpdate = new BLL.BLLIequateScheduler(ret).InsertLiveData(Parameters, Param2, Param3, SMTPserver);

                WriteToFile("UPDATION STATUS: " + retUpdate);
                // Only the exact string "TRUE" is treated as success. Any other value is written
                // only to the log file, with no job record and no response body.
                if (retUpdate == "TRUE")
                {
                    JobDetail.Status = "Completed";
                    JobDetail.JobRemarks = retUpdate;
                    WriteToFile("JOB DETAILS INSERTING...");
                    retUpdate = InsertFinishedJobDetails(JobDetail);
                    WriteToFile("INSERTED: " + retUpdate);
                    Response.Write(retUpdate);
                }

            }
            catch (Exception ex)
            {
                WriteToFile("EXCPTION: " + ex.Message);
                // Any exception from either mode lands here, is written to the log file and is
                // saved as an Incomplete job, and its message is returned to the caller.
                JobDetail.Status = "Incomplete";
                JobDetail.JobRemarks = ex.Message;
                string retval = InsertFinishedJobDetails(JobDetail);
                WriteToFile(retval);
                Response.Write(ex.Message);
            }
        }
        public string InsertFinishedJobDetails(IequateFinishJobLog param)
        {
            // This uses the page field holding the decoded ID, not the local variable of the same
            // name.
            string ret = new BLL.BLLIequateScheduler(this.ret).InsertFinishedJobDetails(param);
            return ret;

        }
        void WriteToFile(string Message)
        {
            string path = BLL.bllBase.getDownloadPath("", false) + _FileName;
            // Opens the file in append mode, creating it if it is missing, and closes it after
            // each message.
            StreamWriter sw = new StreamWriter(path, true);
            try
            {
                sw.WriteLine(Message);
            }
            finally
            {
                if (sw != null)
                    ((IDisposable)sw).Dispose();
            }
        }
    }
}
