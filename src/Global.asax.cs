/*
 * Screens every incoming request before it is handled. If the AllowCurrentHost setting exists, a
 * host not in its semicolon-separated list gets a 403. A request carrying a specific header key
 * also gets a 403, and any exception gets a 401. The finally block ends the response whenever one
 * of these cases set the flag.
 */
namespace FenraTo.Web
{
    using System;
    using System.Configuration;
    using System.Linq;
    using System.Web;

    /// <summary>
    /// Summary description for Global
    /// </summary>
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// Applications the begin request.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            bool statusCode = false;
            try
            {
                string[] strHosts = null;
                if (ConfigurationManager.AppSettings.Get("AllowCurrentHost") != null)
                    strHosts = ConfigurationManager.AppSettings.Get("AllowCurrentHost").Split(new char[] { ';' });
                // The match is exact and the host is lowercased, so entries must be written in
                // lowercase with no surrounding spaces.
                if (strHosts != null)
                    if (!strHosts.Contains(Request.Url.Host.ToLower()))
                    {
                        statusCode = true;
                        Response.StatusCode = 403;
                        Response.Write("Invalid Request");
                    }
                // This check still runs after a failed host check. Its return still passes through
                // the finally block.
                if (Request.Headers.AllKeys.Contains("Xdsfsdfdsacx343xvxxvx"))
                {
                    statusCode = true;
                    Context.Response.StatusCode = (int) 403;
                    Context.Response.StatusDescription = "Invalid Request";
                    return;
                }
            }
            catch (Exception ex)
            {
                statusCode = true;
                Context.Response.StatusCode = (int)401;
                Context.Response.StatusDescription = ex.Message;
            }

            finally
            {
                // Ending the response here stops the rest of the request pipeline for any rejected
                // request.
                if (statusCode == true)
                    Context.Response.End();
            }
        }
    }
}
