/*
 * Runs a job through JobService.chkJob, using credentials decoded from the Key query value and job
 * details from the other query values, each URL-decoded first. Label1 shows either a success
 * message or, after any exception, the stack trace. The error message is also appended to
 * ExecuteAutoMail.txt in the application base folder.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Model;
using BLL;
using System.IO.Compression;
using FenraTo.Web.Services;

namespace FenraTo.Web.AutoJob
{
    public partial class ExecuteAutoMail : System.Web.UI.Page
    {
        string exchange;
        string jobName;
        string jobdate;
        string connection;
        string item;
        int jobFor;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The decoded key must have at least three '|'-separated fields; they become
                // chkJob's first three arguments.
                string[] ssKey = Protector.DeCodeData(HttpUtility.UrlDecode(Request.QueryString["Key"])).Split('|');
                exchange = HttpUtility.UrlDecode(Request.QueryString["exchange"]);
                jobName = HttpUtility.UrlDecode(Request.QueryString["jobName"]);
                jobdate = HttpUtility.UrlDecode(Request.QueryString["jobdate"]);
                connection = HttpUtility.UrlDecode(Request.QueryString["connection"]);
                item = HttpUtility.UrlDecode(Request.QueryString["item"]);
                jobFor = int.Parse(HttpUtility.UrlDecode(Request.QueryString["jobFor"]));

                JobService jService = new JobService();
                // chkJob takes jobdate as an int, so a non-numeric jobdate throws FormatException
                // into the catch.
                jService.chkJob(ssKey[0], ssKey[1], ssKey[2], jobName, connection, item, int.Parse(jobdate));
                Label1.Text = ("Job completed successfully");
            }
            catch (Exception ex)
            {
                // Messages are appended with no line break between them.
                System.IO.File.AppendAllText(string.Format("{0}.txt", string.Format("{0}ExecuteAutoMail", AppDomain.CurrentDomain.BaseDirectory)), "page_Load:" + ex.Message);
                Label1.Text = ex.StackTrace.ToString();
            }
        }
        private void SetParam()
        {
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
        }
    }
}
