/*
 * Sends email and SMS for the user's firm and logs each mail. SendEmailBll builds and sends one
 * message from the SMTP settings, then writes a log row through InsertEmailLogDtls.
 * SendEmailEPIFunds calls it once per client with a positive pay-in amount and catches each
 * failure, so one bad address does not stop the rest. bllSMSSENDZIP posts each selected SMS to a
 * gateway URL from the settings and gathers failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Mail;
using Model;

namespace BLL
{
    public class bllSMS : bllBase
    {
        public bllSMS(modUser user) : base(user)
        {
        }

        public string InsertEmailLogDtls(EmailParameter _EmailParam)
        {
            ExecuteNonQuery(@"insert into emaillog (firmnumber, username, reportcode, toaddress, ccaddress, bccaddress, subject, attachmentpath, sendstatus)
values (:firm, :usr, :code, :to, :cc, :bcc, :subj, :att, :st)", Param(":firm", User.FirmNumber), Param(":usr", User.UserName), Param(":code", _EmailParam.ReportCode),
                Param(":to", _EmailParam.ToAddress), Param(":cc", _EmailParam.CcAddress), Param(":bcc", _EmailParam.BccAddress), Param(":subj", _EmailParam.Subject),
                Param(":att", _EmailParam.AttachmentPath), Param(":st", _EmailParam.SendStatus));
            return "Email log of " + _EmailParam.ReportCode + " saved";
        }

        /// <summary>Mails the message through the settings' SMTP server: To, Cc and Bcc split at ',' or ';', the attachment from the download folder; logs it.</summary>
        public string SendEmailBll(EmailParameter _EmailParam)
        {
            // Server, port and sender come from WebConfigVal; a port that is not a whole number
            // makes int.Parse throw before anything is sent.
            using (var mail = new MailMessage { From = new MailAddress(WebConfigVal(User, "FromEmail")), Subject = _EmailParam.Subject ?? "", Body = _EmailParam.Message ?? "" })
            using (var smtp = new SmtpClient(WebConfigVal(User, "SMTPserver"), int.Parse(WebConfigVal(User, "SMTPport"))))
            {
                // Pairs each address string with its recipient collection so one loop fills To, Cc
                // and Bcc; a null string adds nothing, and a list such as "one, two;three" gives
                // three trimmed addresses.
                foreach (var list in new[] { Tuple.Create(_EmailParam.ToAddress, mail.To), Tuple.Create(_EmailParam.CcAddress, mail.CC), Tuple.Create(_EmailParam.BccAddress, mail.Bcc) })
                    foreach (string address in (list.Item1 ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                        list.Item2.Add(address.Trim());
                if (!string.IsNullOrWhiteSpace(_EmailParam.AttachmentPath))
                    mail.Attachments.Add(new Attachment(getDownloadPath(SafeFileName(_EmailParam.AttachmentPath, ""), false)));
                smtp.Send(mail);
            }
            // The status is set and the log written only after Send returns, so a mail that throws
            // is not logged here.
            _EmailParam.SendStatus = "Y";
            InsertEmailLogDtls(_EmailParam);
            return "Mail sent to " + _EmailParam.ToAddress;
        }

        /// <summary>Mails each client with an email its funds to pay in early for the exchange's settlement (buys less sales), _EFileName attached when named;
        /// the clients out, each mail's outcome returned.</summary>
        public List<string> SendEmailEPIFunds(string _EFileName, string tcExch, int tnSettle, out List<EPIlstSC> Updatelist)
        {
            // Amount is the sum of quantity × rate over the settlement's trades; only clients with
            // a non-empty email and a positive total are listed.
            Updatelist = GetList<EPIlstSC>(@"select clientcode, clientname, email, sum(quantity * rate) amount from trades join clientmaster using (firmnumber, clientcode)
 where firmnumber = :firm and exchangecode = :exch and settlementno = :sett and email > '' group by 1, 2, 3 having sum(quantity * rate) > 0 order by 1",
                Param(":firm", User.FirmNumber), Param(":exch", tcExch ?? ""), Param(":sett", tnSettle));
            foreach (EPIlstSC row in Updatelist)
                try
                {
                    row.Status = SendEmailBll(new EmailParameter { ReportCode = "EPI", ToAddress = row.Email, AttachmentPath = _EFileName,
                        Subject = "Early pay-in of funds " + tcExch + " " + tnSettle, Message = row.ClientName + ": " + row.Amount.ToString("0.00") });
                }
                catch (Exception e)
                {
                    // The failure is kept in the row's status together with the client code, and
                    // the loop goes on to the next client.
                    row.Status = row.ClientCode + ": " + e.Message;
                }
            return Updatelist.Select(r => r.Status).ToList();
        }

        /// <summary>Posts each selected SMS of SendList (null: of the uploaded FileName's lines "client|name|mobile|message") to the SMSGateway setting;
        /// those sent out, failures in Errorlist.</summary>
        public string bllSMSSENDZIP(int ReportCode, string FileName, out List<SMSSEND> UpdateList, out string Errorlist, List<SMSSEND> SendList)
        {
            var errors = new List<string>();
            UpdateList = new List<SMSSEND>();
            // With SendList null, the uploaded file's lines become SMS rows, all selected; fields
            // past the fourth are ignored, and a line with fewer than four fields throws.
            using (var web = new WebClient())
                foreach (SMSSEND sms in (SendList ?? ReadUpload(FileName).Select(f => new SMSSEND { CCLIENTCODE = f[0], CCLIENTNAME = f[1], CMOBILE = f[2], CMESSAGE = f[3], NSelect = true }).ToList()).Where(s => s.NSelect))
                    try
                    {
                        // Only a WebException is caught here; any other exception leaves the loop
                        // and the method.
                        web.UploadValues(WebConfigVal(User, "SMSGateway"), new NameValueCollection { { "report", ReportCode.ToString() }, { "mobile", sms.CMOBILE }, { "message", sms.CMESSAGE } });
                        UpdateList.Add(sms);
                    }
                    catch (WebException e)
                    {
                        errors.Add(sms.CMOBILE + ": " + e.Message);
                    }
            // Failures are joined one per line; the result is empty when every post succeeded.
            Errorlist = string.Join(Environment.NewLine, errors);
            return UpdateList.Count + " SMS sent";
        }
}
}
