/*
 * Handles a query-string request that runs a code change for a user decoded from the code value.
 * It passes the first three '~'-separated parts of Count to bllCodeChange.CodeChange. Each step,
 * the result or the error is appended to CodeChange.txt in the download folder, and nothing is
 * written to the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BLL;
using Model;
using System.IO;

namespace FenraTo.Web.AutoJob
{
    public partial class CodeChange : System.Web.UI.Page
    {
        modUser objUser = null;
        String LogFilename = string.Empty;
        /// <summary>
        /// Resolved when the page object is created and reused by every WriteLog call.
        /// </summary>
        String downloadPath = bllBase.getDownloadPath("", false);

        protected void Page_Load(object sender, EventArgs e)
        {
            LogFilename = "CodeChange.txt";

            WriteLog("Start---->");

            try
            {
                string returnStatus = string.Empty;

                if (Request.QueryString["code"] == null)
                    throw new Exception("User not exists");

                string authCookie = Request.QueryString["code"].ToString();

                string decryptedUserDetails = Protector.DeCodeData(authCookie);
                string[] cookieUserDetails = decryptedUserDetails.Split('|');
                // Three '~'-separated parts are required; a shorter Count throws and is only
                // logged.
                string[] requestQueries = Request.QueryString["Count"].ToString().Split(new string[] { "~" }, StringSplitOptions.None);

                objUser = new modUser();
                objUser.UserName = cookieUserDetails[0];
                objUser.Password = cookieUserDetails[1];
                objUser.DataString = cookieUserDetails[2];
                // Index 3 of the decoded value is skipped, so BranchID is not set here.
                objUser.FirmNumber = cookieUserDetails[4];
                objUser.FinancialYear = cookieUserDetails[5];


                WriteLog("Cookie : " + objUser.UserName);

                returnStatus = new BLL.bllCodeChange(objUser).CodeChange(requestQueries[0], requestQueries[1], requestQueries[2]);

                WriteLog(returnStatus);
                WriteLog("End---->");
            }
            catch (Exception Ex)
            {
                // The message and stack trace share one log line, joined by a literal <br>.
                WriteLog(Ex.Message + "<br>" + Ex.StackTrace);
            }

            WriteLog("Start---->");
        }

        private void WriteLog(string FileContents)
        {
            string FullPath = downloadPath + LogFilename;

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
    }
}
