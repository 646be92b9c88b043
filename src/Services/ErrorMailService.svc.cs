/*
 * Receives a zipped error report, unpacks it with Wrapper.GetViaZipInput, writes the text to a
 * uniquely named log file under Files\CurrentErrors, and emails the first unpacked part as an
 * attachment. The second part goes into the HTML body, and an optional third part is appended to
 * the saved log. The To, CC and BCC receivers come from web configuration values read through the
 * user object that the constructor loads. Sending is started without waiting for it, so the
 * returned UploadFile only echoes the file name and does not confirm delivery.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Web;
using System.Net;
using System.Net.Mail;
using System.Net.Configuration;
using System.IO;
using BLL;
using Model;
using System.ServiceModel.Activation;
using System.Transactions;
using System.Security.Cryptography;
using System.Configuration;
using System.Web.Configuration;

namespace FenraTo.Web.Services
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [ServiceContract(Namespace = ""), AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed), SilverlightFaultBehavior]
    public class ErrorMailService
    {
        /// <summary>
        /// Loaded once per instance; with PerCall instancing, that means once per request.
        /// </summary>
        modUser Session2 = null;
        public ErrorMailService()
        {
            Session2 = AppUser.GetUserObj();
        }
        [OperationContract]
        public String Test()
        {
            return "UPMA";
        }
        [OperationContract]
        public LdUploadService.UploadFile SendErrorMail(string vFilename, byte[] vContent, out string vErrorSC)
        {
            vErrorSC = string.Empty;
            HttpContext vHttpContext = HttpContext.Current;
            MailSettingsSectionGroup mailSettings = new MailSettingsSectionGroup();
            MemoryStream vMemoryStream = new MemoryStream();

            vMemoryStream.Write(vContent, 0, vContent.Length);
            // Rewinds the stream after writing so that unzipping reads from the first byte.
            vMemoryStream.Position = 0;
            Wrapper vWrapper = new Wrapper();
            // Index 0 is expected to hold the error text, index 1 the message body and index 2 an
            // optional extra log; fewer than two parts makes the read at index 1 throw after the
            // log file has been written.
            MemoryStream[] vMemoryStreamArray = vWrapper.GetViaZipInput(vMemoryStream);
            byte[] byteArray = vMemoryStreamArray[0].ToArray();
            string ErrorString = System.Text.Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);

            Configuration configurationFile = WebConfigurationManager.OpenWebConfiguration(HttpRuntime.AppDomainAppVirtualPath);
            SmtpSection section = (SmtpSection)configurationFile.GetSectionGroup("system.net").SectionGroups[0].Sections[0];

            // A new Guid per call keeps concurrent reports from writing to the same log file.
            String lcSessionErrorFile = "ErrorLog_" + Guid.NewGuid() + ".txt";
            String lcCurErrorPath = HttpRuntime.AppDomainAppPath + @"Files\" + @"CurrentErrors";

            if (!Directory.Exists(lcCurErrorPath))
            {
                DirectoryInfo vDirectoryInfo = Directory.CreateDirectory(lcCurErrorPath);
            }

            StreamWriter sw = new StreamWriter(lcCurErrorPath + @"\" + lcSessionErrorFile);
            sw.WriteLine(ErrorString);

            // The third part is written only when it exists and is not empty.
            if (vMemoryStreamArray.Length > 2 && vMemoryStreamArray[2] != null && vMemoryStreamArray[2].Length > 0)
            {
                byteArray = vMemoryStreamArray[2].ToArray();
                ErrorString = System.Text.Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);

                sw.WriteLine(ErrorString);
            }

            sw.Close();

            byteArray = vMemoryStreamArray[1].ToArray();
            string lsMessageBody = System.Text.Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);
            String lcMailId = section.From;

            // With no From address configured, the call returns null without sending, although the
            // log file has already been saved.
            if (String.IsNullOrWhiteSpace(lcMailId))
                return null;

            string fileMessage = "<b>Error Mail From Team Alvonix Technology </b>:<br><br> Kindly Find Attached Error Log File! <br> " + lsMessageBody + @"<br><br><i>This is Automated mail, Please do not reply to this Mail!!</i><br>" + System.DateTime.Today.ToString("dd-MM-yyyy") + "<br><img src=\"http://demo.example/images/xchange_logo_RGB_large.jpg\" width='248' height='83' alt=\"AlvoNix\"><br><br>";

            MailMessage vMailMessage = new MailMessage();
            vMailMessage.From = new MailAddress(lcMailId);

            vMailMessage.Subject = "Tested from BritevanMisc Error From Web Server " + DateTime.Today.ToString("dd-MM-yyyy");

            String lcMailReceiver = bllBase.WebConfigVal(Session2, "AppMailReceiver");
            if (!String.IsNullOrWhiteSpace(lcMailReceiver))
            {
                if (lcMailReceiver.IndexOf(",") > 0)
                {
                    string[] vs = lcMailReceiver.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < vs.Length; i++)
                        vMailMessage.To.Add(new MailAddress(vs[i]));
                }
                else
                    vMailMessage.To.Add(new MailAddress(lcMailReceiver));
            }

            String lcMailReceiverCC = bllBase.WebConfigVal(Session2, "AppMailReceiverCC");
            if (!String.IsNullOrWhiteSpace(lcMailReceiverCC))
            {
                if (lcMailReceiverCC.IndexOf(",") > 0)
                {
                    string[] vs = lcMailReceiverCC.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < vs.Length; i++)
                        vMailMessage.CC.Add(new MailAddress(vs[i]));
                }
                else
                    vMailMessage.CC.Add(new MailAddress(lcMailReceiverCC));
            }

            String lcMailReceiverBCC = bllBase.WebConfigVal(Session2, "AppMailReceiverBCC");
            if (!String.IsNullOrWhiteSpace(lcMailReceiverBCC))
            {
                if (lcMailReceiverBCC.IndexOf(",") > 0)
                {
                    string[] vs = lcMailReceiverBCC.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < vs.Length; i++)
                        vMailMessage.Bcc.Add(new MailAddress(vs[i]));
                }
                else
                    vMailMessage.Bcc.Add(new MailAddress(lcMailReceiverBCC));
            }

            vMailMessage.Body = fileMessage;
            vMailMessage.IsBodyHtml = true;
            // The attachment name is the caller's file name with ".txt" added.
            vMailMessage.Attachments.Add(new System.Net.Mail.Attachment(vMemoryStreamArray[0], vFilename + ".txt"));

            SmtpClient client = new SmtpClient();
            client.Host = section.Network.Host;
            client.Port = section.Network.Port;
            bool SSLEnable = false;
            // Port 465 enables the TLS protocols process-wide and sends through
            // Wrapper.SendSslOnConnect; other ports use SmtpClient directly.
            if (section.Network.Port == 465)
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                SSLEnable = true;
            }
            client.EnableSsl = SSLEnable;

            // Neither send is awaited: the SSL path runs on a thread-pool task, and SendAsync gets
            // the log file name as its user token, so send failures do not reach the caller.
            if (SSLEnable) System.Threading.Tasks.Task.Run(() => Wrapper.SendSslOnConnect(vMailMessage, section.Network)); else client.SendAsync(vMailMessage, lcSessionErrorFile);

            // Both Name and FileStoreUrl are set to the caller's file name.
            LdUploadService.UploadFile vUploadfile = new LdUploadService.UploadFile();
            vUploadfile.Name = vFilename;
            vUploadfile.FileStoreUrl = Convert.ToString(vFilename);
            return vUploadfile;


        }
    }
}
