using System;
using System.Collections.Generic;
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
            using (var mail = new MailMessage { From = new MailAddress(WebConfigVal(User, "FromEmail")), Subject = _EmailParam.Subject ?? "", Body = _EmailParam.Message ?? "" })
            using (var smtp = new SmtpClient(WebConfigVal(User, "SMTPserver"), int.Parse(WebConfigVal(User, "SMTPport"))))
            {
                foreach (var list in new[] { Tuple.Create(_EmailParam.ToAddress, mail.To), Tuple.Create(_EmailParam.CcAddress, mail.CC), Tuple.Create(_EmailParam.BccAddress, mail.Bcc) })
                    foreach (string address in (list.Item1 ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                        list.Item2.Add(address.Trim());
                if (!string.IsNullOrWhiteSpace(_EmailParam.AttachmentPath))
                    mail.Attachments.Add(new Attachment(getDownloadPath(SafeFileName(_EmailParam.AttachmentPath, ""), false)));
                smtp.Send(mail);
            }
            _EmailParam.SendStatus = "Y";
            InsertEmailLogDtls(_EmailParam);
            return "Mail sent to " + _EmailParam.ToAddress;
        }
    }
}
