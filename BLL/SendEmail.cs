using System.Net.Mail;
using Model;

namespace BLL
{
    public class SendEmail : bllBase
    {
        public SendEmail(modUser user) : base(user)
        {
        }

        /// <summary>Mails the text to the comma-separated addresses through the SMTP settings; an empty sender is the FromEmail setting.</summary>
        public void SendSingleEmail(string from, string to, string subject, string body, bool isHtml)
        {
            using (var smtp = new SmtpClient(WebConfigVal(User, "SMTPserver"), int.Parse(WebConfigVal(User, "SMTPport"))))
            using (var mail = new MailMessage { From = new MailAddress(string.IsNullOrWhiteSpace(from) ? WebConfigVal(User, "FromEmail") : from), Subject = subject, Body = body, IsBodyHtml = isHtml })
            {
                mail.To.Add(to);
                smtp.Send(mail);
            }
        }
    }
}
