/*
 * Exposes web service operations that take the caller's login and company details as plain
 * parameters, pack them into a modUser through BuildModUser, and pass the work to the
 * business-layer classes bllPaymentRequest and bllBritevanApi. The payment request operations
 * exchange XmlDocument values through the XML serializer, and the fetch logs its input and output.
 * The statement and contract operations return JSON text built from jsonoutput, with Status
 * "Success" or "Error". Most of them turn exceptions into error JSON, but getGlobalCashfostatement
 * logs and rethrows. The email operation reads SMTP settings from web configuration, attaches the
 * files that the business layer produced and sends them to one recipient.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.Web;
using System.Web.Hosting;
using System.Web.Script.Serialization;
using Model;
using BLL;
using System.Xml;
using System.Diagnostics;
using System.IO;

using System.ServiceModel.Activation;
using System.Transactions;
using System.ServiceProcess;
using System.Configuration;
using System.Net;
using System.Net.Mail;
using System.Net.Configuration;
using System.Web.Configuration;
using System.Xml.Serialization;
using System.ServiceModel.Web;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Parameters;


namespace FenraTo.Web.Services
{
    [ServiceContract(Namespace = ""), AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed), SilverlightFaultBehavior]
    public class BritevanApiService
    {
        public BritevanApiService()
        {

        }

        /// <summary>
        /// Builds a new user context on each call, so the service instance holds no login state
        /// between operations; OleClass is always set to false here.
        /// </summary>
        public modUser BuildModUser(string p_UserName, string p_Password, string p_DataString, string p_FirmNumber, string p_FinancialYear)
        {
            modUser myAppUser = new modUser();
            myAppUser.UserName = p_UserName;
            myAppUser.Password = p_Password;
            myAppUser.DataString = p_DataString;
            myAppUser.FirmNumber = p_FirmNumber;
            myAppUser.FinancialYear = p_FinancialYear;
            myAppUser.OleClass = false;
            return myAppUser;

        }

        [OperationContract]
        [FaultContract(typeof(string))]
        [XmlSerializerFormat]
        public XmlDocument PaymentRequest_Britevan(string tcClientCode, int tnIntraday, string p_UserName, string p_Password, string p_DataString, string p_FirmNumber, string p_FinancialYear, int IncludeMarginAc)
        {
            modUser vAppUser = BuildModUser(p_UserName, p_Password, p_DataString, p_FirmNumber, p_FinancialYear);

            // One file name is used to tag both the input and the output log entries of this call,
            // so the two entries share the prefix clientcode--filename.
            String lcFileName = bllBase.getFileName();
            bllBase.WriteLog(tcClientCode + "--" + lcFileName, "PaymentRequest_Britevan-Input => " + DateTime.Now.ToString(), "", true, true);

            XmlDocument lcXmlDoc = new bllPaymentRequest(vAppUser).LD_Britevan_PayReq_API(tcClientCode, tnIntraday, IncludeMarginAc);

            // The document is rendered to text only for the output log entry; the caller receives
            // the same XmlDocument unchanged.
            StringWriter sw = new System.IO.StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            lcXmlDoc.WriteTo(xw);

            bllBase.WriteLog(tcClientCode + "--" + lcFileName, "PaymentRequest_Britevan-Output => " + sw.ToString() + "--" + DateTime.Now.ToString(), "", true, true);

            return lcXmlDoc;

        }

        [OperationContract]
        [FaultContract(typeof(string))]
        [XmlSerializerFormat]
        public String PaymentRequest_Save_Britevan(XmlDocument _XmlDocument, int tnProductCode, String tcEntryDoneAt, String tcOptionCalled, string p_UserName, string p_Password, string p_DataString, string p_FirmNumber, string p_FinancialYear)
        {
            modUser vAppUser = BuildModUser(p_UserName, p_Password, p_DataString, p_FirmNumber, p_FinancialYear);
            // Passes the posted document and the product, entry-point and option values straight
            // to the business layer and returns its string result as is.
            return new bllPaymentRequest(vAppUser).LD_Britevan_PayReq_Save(_XmlDocument, tnProductCode, tcEntryDoneAt, tcOptionCalled);

        }

        /// <summary>
        /// Uses the serializer's default MaxJsonLength, which is enough for short messages.
        /// </summary>
        String errjson(String errmsg)
        {
            var errout = new jsonoutput() { Status = "Error", result = errmsg };
            return new JavaScriptSerializer().Serialize(errout);
        }
        /// <summary>
        /// Treats its argument as a file path and returns that file's whole text as the result;
        /// MaxJsonLength is raised because the default limit would throw on large file contents. A
        /// path that does not exist gives the error JSON "Failed, retry" instead of an exception.
        /// </summary>
        String successjson(String fpdfpath)
        {
            if (System.IO.File.Exists(fpdfpath))
            {
                JavaScriptSerializer jsSer = new JavaScriptSerializer();
                jsSer.MaxJsonLength = int.MaxValue - 1;
                var errout = new jsonoutput() { Status = "Success", result = System.IO.File.ReadAllText(fpdfpath) };
                return jsSer.Serialize(errout);
            }
            else
                return errjson("Failed, retry");
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string getFinancialstatementPDF(String tcClientcode, DateTime tdStartdate, DateTime tdEnddate, string p_UserName, string p_Password, string p_DataString, string p_FirmNumber, string p_FinancialYear)
        {
            try
            {
                // Any exception raised while building the user context is returned as error JSON.
                modUser vAppUser = BuildModUser(p_UserName, p_Password, p_DataString, p_FirmNumber, p_FinancialYear);

                return "";
            }
            catch (Exception error)
            {
                return errjson(error.Message);
            }
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getFinancialstatement(String tcClientcode, DateTime tdStartdate, DateTime tdEnddate, string p_UserName, string p_Password, string p_DataString, string p_FirmNumber, string p_FinancialYear)
        {
            try
            {
                modUser vAppUser = BuildModUser(p_UserName, p_Password, p_DataString, p_FirmNumber, p_FinancialYear);
                // Fixed arguments for the business call: account set code 0, empty view mode,
                // trade limit allocation allowed set to 1, and an empty report source.
                Int32 TranAccsetcd = 0;
                string ViewMode = "";
                int TradeLimitAllocationAllowed = 1;
                String TradeRepFrom = "";
                // The business layer returns a file path, and successjson reads that file into the
                // reply.
                String fpdf = new bllBritevanApi(vAppUser).getFinancialstatement(tcClientcode, tdStartdate, tdEnddate, TranAccsetcd, ViewMode, TradeLimitAllocationAllowed, TradeRepFrom);
                return successjson(fpdf);
            }
            catch (Exception error)
            {
                // Unlike the other operations, the error text here also carries the stack trace.
                return errjson(error.Message + "--" + error.StackTrace);
                
            }
        }

        [OperationContract]
        [FaultContract(typeof(string))]
        public string getContractDetails(String tcClientcode, DateTime tdStartdate, DateTime tdEnddate, string p_UserName, string p_Password, string p_DataString, string p_FirmNumber, string p_FinancialYear)
        {
            try
            {
                modUser vAppUser = BuildModUser(p_UserName, p_Password, p_DataString, p_FirmNumber, p_FinancialYear);
                // The business result is placed directly in result and serialized with the default
                // length limit; if it grows too large, the serializer throws and the catch returns
                // error JSON.
                var out1 = new jsonoutput() { Status = "Success", result = new bllBritevanApi(vAppUser).getContractDetails(tcClientcode, tdStartdate, tdEnddate) };
                return new JavaScriptSerializer().Serialize(out1);
            }
            catch (Exception error)
            {
                return errjson(error.Message);
            }
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getGlobalCashfostatement(String tcClientcode, DateTime tdStartdate, DateTime tdEnddate, string p_UserName, string p_Password, string p_DataString, string p_FirmNumber, string p_FinancialYear)
        {
            try
            {
                modUser vAppUser = BuildModUser(p_UserName, p_Password, p_DataString, p_FirmNumber, p_FinancialYear);
                

                String fpdf = successjson(new bllBritevanApi(vAppUser).getGlobalCashfostatement(tcClientcode, tdStartdate, tdEnddate));

                string lcFileName = bllBase.getFileName();
                // The JSON reply is also appended to a .txt file in the download folder;
                // AppendAllText creates the file if it is missing.
                System.IO.File.AppendAllText(bllBase.getDownloadPath("", false) + @"\" + lcFileName + ".txt", fpdf);
               
                return fpdf;
            }
            catch (Exception error)
            {
                // Logs the error and rethrows it, so the caller receives a service fault instead
                // of error JSON.
                bllBase.WriteLog("Error getting print billsummary code", error.Message + "--" + error.StackTrace, "", true, true);
                throw error;
            }
        }
        [OperationContract]
        [FaultContract(typeof(string))]
        public string getDigContractSendEmail(String tcClientcode, DateTime tdTrandate, String FromEmailId, String Subject, String BodyMessage, string p_UserName, string p_Password, string p_DataString, string p_FirmNumber, string p_FinancialYear)
        {
            try
            {
                modUser vAppUser = BuildModUser(p_UserName, p_Password, p_DataString, p_FirmNumber, p_FinancialYear);

                DataTable toEmailid = new System.Data.DataTable();

                // Returns the paths of the files to attach and fills toEmailid by reference; only
                // row 0, column 0 is used as the recipient, so an empty table throws, and that
                // comes back as error JSON.
                List<String> files = new bllBritevanApi(vAppUser).BritevanDigtalContract(tcClientcode, tdTrandate, ref toEmailid);

              
                SmtpClient smtpClient = new SmtpClient();
                Configuration configurationFile = WebConfigurationManager.OpenWebConfiguration(HostingEnvironment.ApplicationVirtualPath);
                // Relies on the first section group under system.net being the mail settings and
                // its first section being smtp; any other layout makes this cast fail.
                SmtpSection section = (SmtpSection)configurationFile.GetSectionGroup("system.net").SectionGroups[0].Sections[0];


                MailMessage message = new MailMessage();
                message.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
                message.From = new MailAddress(FromEmailId, FromEmailId);
                message.To.Add(new MailAddress(toEmailid.Rows[0][0].ToString()));
                message.Priority = MailPriority.High;
                message.Subject = Subject;
                message.Body = BodyMessage;
                message.IsBodyHtml = false;
                smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtpClient.Host = section.Network.Host;
                smtpClient.Port = section.Network.Port;
                bool SSLEnable = false;
                // Port 465 is treated as SSL from the moment of connection: the TLS protocols are
                // enabled process-wide on ServicePointManager, and sending goes through
                // Wrapper.SendSslOnConnect instead of smtpClient.
                if (section.Network.Port == 465)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    SSLEnable = true;
                }
                smtpClient.EnableSsl = SSLEnable;

                foreach (var item in files)
                {
                    // Each path becomes a file attachment; the files are opened from disk, and
                    // message.Dispose releases them after the send.
                    Attachment attach = new Attachment(item);
                    message.Attachments.Add(attach);
                }

                if (SSLEnable) Wrapper.SendSslOnConnect(message, section.Network); else smtpClient.Send(message);
                message.Dispose();

                var successout = new jsonoutput() { Status = "Success", result =  "Sucessfully send the mail to "  + tcClientcode  };
                return new JavaScriptSerializer().Serialize(successout);
            }
            catch (Exception error)
            {
                return errjson(error.Message);
            }
        }

    }

    /// <summary>
    /// The shape of every JSON reply: Status is "Success" or "Error", and result holds the payload
    /// or the error text.
    /// </summary>
    public class jsonoutput
    {
        public string Status { get; set; }
        public string result { get; set; }
    }
}
