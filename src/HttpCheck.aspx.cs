/*
 * Test page that reads a local zip file and posts it to a remote HTTP endpoint. On first load it
 * suggests a timestamped zip path under the app's output folder in the ZipFile box. Submit_Click
 * unzips a fixed .gz file through bllBeneficiaryHolding, reads the zip named in ZipFile and sets
 * process-wide ServicePointManager options. If a WebException carries a server reply, that reply
 * is saved beside the zip and the error is logged. doPost sends the zip bytes to ApiUrl and writes
 * the reply into the page.
 */
using BLL;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace FenraTo.Web
{
    public partial class HttpCheck : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The path is filled only on the first load so that a value edited by the user
            // survives postbacks. "hh" is a 12-hour field, so 14:05:09 and 02:05:09 both give
            // 020509 as the last six digits.
            if (!IsPostBack)
                ZipFile.Text = AppDomain.CurrentDomain.BaseDirectory + Path.DirectorySeparatorChar + "output" + Path.DirectorySeparatorChar + "CMMbxfs3_" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".zip";

        }

        protected void Submit_Click(object sender, EventArgs e)
        {
            Model.modUser objUser = null;
            BLL.bllBeneficiaryHolding oBllBeneficiaryHolding = new BLL.bllBeneficiaryHolding(objUser);

            string s = oBllBeneficiaryHolding.GunUnZip(File.ReadAllBytes(AppDomain.CurrentDomain.BaseDirectory + Path.DirectorySeparatorChar + "11111111_8888888888_MB_PISG600_GNLX_20270120_751415.xml.gz"),"");

            byte[] bzipfile = null;

            try
            {
                byte[] filez = System.IO.File.ReadAllBytes(ZipFile.Text);
                WebProxy proxy = null;
                // ServicePointManager settings apply to every later request in the AppDomain, not
                // only this one.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);
                ServicePointManager.Expect100Continue = true;
                // The flags are ORed, so any of the three TLS versions may be negotiated.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                var devHttpHandler = new System.Net.Http.HttpClientHandler();
                string url = "http://gateway.example/CloudGeniusWebGIFSAPI/rpt/dept_data.downloadreqlist";
            }
            catch (System.Net.WebException ex)
            {
                // Response is set only when the server answered, for example with an error status;
                // failures such as timeouts leave it null.
                if (ex.Response != null)
                {
                    StreamReader str = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8);
                    using (var ms = new MemoryStream())
                    {
                        // Bytes are copied from BaseStream, so the UTF-8 reader decodes nothing
                        // and the body is saved unchanged.
                        str.BaseStream.CopyTo(ms);
                        bzipfile = ms.ToArray();
                    }
                }

                if (bzipfile != null)
                    File.WriteAllBytes(ZipFile.Text.Replace(".zip", "_0.zip"), bzipfile);

                BLL.bllBase.WriteLog("System", "Error:" + ex.Message + " trace StackTrace:" + ex.StackTrace + DateTime.Now.ToString(), "", true, true);
            }
            catch (Exception ex)
            {
                // Other failures, such as a ZipFile path that does not exist, are written into the
                // page output.
                Response.Write(ex.Message + " trace StackTrace:" + ex.StackTrace);
            }


        }

        /// <summary>
        /// Returns an empty string whatever the arguments.
        /// </summary>
        static string UploadFilesToRemoteUrl(string url, string filePath, string contentType)
        {
            return "";
        }

        private void httpClientRequest()
        {
            try
            {
                byte[] filez = System.IO.File.ReadAllBytes(ZipFile.Text);
                System.Net.Http.HttpClient devClient = new System.Net.Http.HttpClient();
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message + " trace StackTrace:" + ex.StackTrace);
            }
        }

        private void doPost()
        {
            // Create is outside the try, so an invalid ApiUrl throws to the caller.
            System.Net.WebRequest webRequest = System.Net.WebRequest.Create(ApiUrl.Text);
            try
            {
                webRequest.Method = "POST";
                byte[] filez = System.IO.File.ReadAllBytes(ZipFile.Text);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);
                webRequest.ContentType = "application/text";
                // ContentLength must equal the bytes written to the request stream.
                webRequest.ContentLength = filez.Length;
                // Timeout is in milliseconds, so 100000 is 100 seconds.
                webRequest.Timeout = 100000;
                Stream requestStream = webRequest.GetRequestStream();
                requestStream.Write(filez, 0, filez.Length);
                requestStream.Close();
                System.Net.WebResponse response = webRequest.GetResponse();
                Console.WriteLine(((HttpWebResponse)response).StatusDescription);

                using (Stream resStream = response.GetResponseStream())
                {
                    StreamReader reader = new StreamReader(resStream);
                    string responseFromServer = reader.ReadToEnd();
                    Response.Write(responseFromServer);
                }
                response.Close();
            }
            catch (Exception)
            {
            }
        }

        public bool AcceptAllCertifications(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Returns true only when there are no policy errors, so a certificate with a name or
            // chain error fails the handshake.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
