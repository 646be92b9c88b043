/*
 * Sends one email described by RptParam. The value is split on '~' into a recipient list and three
 * further fields, which become the second to fourth arguments of MailFactory.SendEmail. A value
 * without '~' gets 'Invalid Report Format', and any exception's message is written to the
 * response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BLL;
using BLL.Mailing;

namespace FenraTo.Web.AutoJob
{
    public partial class JobSendEmail : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string sreportQueryString = Request.QueryString["RptParam"];

                // IndexOf > 0 also rejects a value that starts with '~'. A missing RptParam is
                // null and fails on IndexOf, landing in the catch.
                if (sreportQueryString != "" && sreportQueryString.IndexOf("~") > 0)
                {
                    string[] sReqDetails = sreportQueryString.Split(new string[] { "~" }, System.StringSplitOptions.None);

                    MailFactory mf = new MailFactory();

                    string[] to = null;

                    // Both branches split on '|', so a single address yields a one-element array.
                    if (sReqDetails[0] != "" && sReqDetails[0].IndexOf("|") > 0)
                    {
                        to = sReqDetails[0].Split(new string[] { "|" }, System.StringSplitOptions.None);
                    }
                    else
                    {
                        to = sReqDetails[0].Split(new string[] { "|" }, System.StringSplitOptions.None);
                    }

                    // At least four '~' parts are needed; fewer throw IndexOutOfRangeException.
                    mf.SendEmail(to, sReqDetails[1], sReqDetails[2], sReqDetails[3], null, null, "JobSchedulerReport",
                        null, null, false, "", null, "", null);
                }
                else
                {
                    Response.Write("Invalid Report Format");
                }
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
            }
        }
    }
}
