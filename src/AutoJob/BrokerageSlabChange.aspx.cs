/*
 * Handles a query-string request that changes brokerage settings for a user decoded from the code
 * value. It passes the three '~'-separated parts of Count, in order, to
 * bllBrokTypeChange.BrokTypeChange. Each step, the result or the error message is appended to
 * BrokerageSlabChange.txt in the download folder. Nothing is written to the response.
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
    public partial class BrokerageSlabChange : System.Web.UI.Page
    {
        private modUser objUser = null;
        String LogFilename = string.Empty;
        /// <summary>
        /// Resolved when the page object is created, before Page_Load, and reused by every WriteLog
        /// call.
        /// </summary>
        String downloadPath = bllBase.getDownloadPath("", false);

        protected void Page_Load(object sender, EventArgs e)
        {
            LogFilename = "BrokerageSlabChange.txt";

            WriteLog("Start---->");

            try
            {
                string returnStatus = string.Empty;

                if (Request.QueryString["code"] == null)
                {
                    throw new Exception("User not exists");
                }

                string authCookie = Request.QueryString["code"].ToString();

                string decryptedUserDetails = Protector.DeCodeData(authCookie);
                string[] usersplit = decryptedUserDetails.Split('|');
                // Count must have at least three '~'-separated parts; fewer throws
                // IndexOutOfRangeException, which is only logged.
                string[] requestQueries = Request.QueryString["Count"].ToString().Split(new string[] { "~" }, StringSplitOptions.None);
                objUser = new modUser();
                objUser.UserName = usersplit[0];
                objUser.Password = usersplit[1];
                objUser.DataString = usersplit[2];
                // Index 3 of the decoded value is skipped, so BranchID stays unset on this user.
                objUser.FirmNumber = usersplit[4];
                objUser.FinancialYear = usersplit[5];


                WriteLog("Cookie : " + objUser.UserName);

                returnStatus = new BLL.bllBrokTypeChange(objUser).BrokTypeChange(requestQueries[0], requestQueries[1], requestQueries[2]);

                WriteLog(returnStatus);
                WriteLog("End---->");
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
            }

            // Written after the try/catch, so this marker appears on both the success and the
            // failure path.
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
