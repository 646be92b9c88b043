namespace FenraTo.Web
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    /// <summary>
    /// Runs the ledger interface job.
    /// </summary>
    public class ExecutePSGLJob : System.Web.UI.Page
    {
        /// <summary>
        /// The page form
        /// </summary>
        protected HtmlForm form1;

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string dateRange = Request.QueryString["p1"];
                string UserId = Request.QueryString["userid"];

                // A null p1 throws at IndexOf. The exception message is then written as the
                // response.
                if (dateRange != "" && dateRange.IndexOf("|") >= 0)
                {
                    // p1 is read by position: [0] database server, [1] database name, [2] user
                    // code, [3] password, [5] branch, [6] firm id, [7] year. Field 4 is not read.
                    // Fewer than eight fields throws, and the exception message becomes the
                    // response.
                    string[] p1 = dateRange.Split(new string[] { "|" }, StringSplitOptions.None);

                    Response.Write(getImportStatusMessage(p1[2], p1[3], p1[0], p1[1], UserId, p1[5], p1[6], p1[7]));
                }
                else
                {
                    Response.Write("Invalid credentials  passed");
                }
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
            }
        }

        /// <summary>
        /// Gets the import status message.
        /// </summary>
        /// <param name="UserCode">The user code.</param>
        /// <param name="Userpassword">The userpassword.</param>
        /// <param name="sDataBaseServer">The s data base server.</param>
        /// <param name="sDataBaseName">The s data base name.</param>
        /// <param name="userID">The user ID.</param>
        /// <param name="Branch">The branch.</param>
        /// <param name="firmID">The firm ID.</param>
        /// <param name="year">The year.</param>
        /// <returns>A string.</returns>
        private string getImportStatusMessage(string UserCode, string Userpassword, string sDataBaseServer, string sDataBaseName, string userID, string Branch, string firmID, string year)
        {
            string Username = UserCode;
            string strConString = "";
            // The field order is Branch|firm|year|user|password|server|userID. For example,
            // "B1|F1|Y1|U|P|S|7".
            strConString = strConString + Branch + "|" + firmID + "|" + year + "|" + Username + "|" + Userpassword + "|" + sDataBaseServer + "|" + userID;
            Service1 obj = new Service1();
            string status = "";
            // The status comes back only through the ref argument and stays "" if the service
            // never sets it.
            obj.LD_AutoPSGLInterface(strConString, sDataBaseName, userID, ref status);
            return status;
        }
    }
}
