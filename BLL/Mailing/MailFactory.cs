/*
 * Sends mails over SMTP, taking the server and port from WebConfigVal, and records each attempt in
 * emaillog. The two short SendEmail overloads fill in defaults and call the full one. Resendmail
 * reads logged mails back and sends them again through that same overload, so sending and logging
 * happen in one place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using Model;

namespace BLL.Mailing
{
    /// <summary>Sends the mail jobs' mails through the SMTP settings and writes their mail log.</summary>
    public class MailFactory : bllBase
    {
        public MailFactory() : base(null)
        {
        }

        public MailFactory(modUser modUser) : base(modUser)
        {
        }

        public void SendEmail(string[] To, string Sender, string Subject, string Body, string[] Attachments, EmailLog emailLog, string FinYear)
        {
            SendEmail(To, Sender, Subject, Body, Attachments, emailLog, FinYear, null, null, false, "", null, "", null);
        }

        /// <summary>With cc and bcc; a body text given is added below the body.</summary>
        public void SendEmail(string[] To, string Sender, string Subject, string Body, string[] Attachments, EmailLog emailLog, string FinYear, string[] Cc, string[] Bcc, bool IsHtml = false, string BodyText = "")
        {
            SendEmail(To, Sender, Subject, string.IsNullOrEmpty(BodyText) ? Body : Body + Environment.NewLine + BodyText, Attachments, emailLog, FinYear, Cc, Bcc, IsHtml, "", null, "", null);
        }

        /// <summary>Blank addresses and attachments with no file are left out. The log takes a row per entry of emailLogs when
        /// given, else a row per contract number (with the format) when given, else emailLog's row.</summary>
        public void SendEmail(string[] To, string Sender, string Subject, string Body, string[] Attachments, EmailLog emailLog, string FinYear, string[] Cc, string[] Bcc, bool IsFii, string FileName, List<string> ContractNos, string FormatNo, List<EmailLog> emailLogs)
        {
            // Trims each address, drops nulls and blanks, and joins the rest with commas; e.g. {"
            // a ", "", null, "b"} gives "a,b".
            Func<string[], string> addresses = list => string.Join(",", (list ?? new string[0]).Select(a => (a ?? "").Trim()).Where(a => a != ""));
            string to = addresses(To), cc = addresses(Cc), bcc = addresses(Bcc);
            // Attachment paths that do not exist are dropped without notice; only the rest are
            // attached and logged.
            string[] files = (Attachments ?? new string[0]).Where(File.Exists).ToArray();
            bool sent = false;
            // With no recipient at all, nothing is sent and sent stays false, but log rows are
            // still written with status N.
            if (to != "" || cc != "" || bcc != "")
                using (var mail = new MailMessage { From = new MailAddress(Sender), Subject = Subject ?? "", Body = Body ?? "", IsBodyHtml = IsFii })
                using (var smtp = new SmtpClient(WebConfigVal(User, "SMTPserver"), int.Parse(WebConfigVal(User, "SMTPport"))))
                {
                    // Each list goes in as one comma-separated string, which
                    // MailAddressCollection.Add splits into separate addresses.
                    foreach (var pair in new[] { Tuple.Create(mail.To, to), Tuple.Create(mail.CC, cc), Tuple.Create(mail.Bcc, bcc) })
                        if (pair.Item2 != "")
                            pair.Item1.Add(pair.Item2);
                    foreach (string file in files)
                        mail.Attachments.Add(new Attachment(file));
                    // Only SmtpException is caught and passed to WriteErrorLog; any other
                    // exception leaves the method before a log row is written.
                    try
                    {
                        smtp.Send(mail);
                        sent = true;
                    }
                    catch (SmtpException error)
                    {
                        WriteErrorLog(error, to, "MailFactory", "SendEmail");
                    }
                    finally
                    {
                        // Disposing the attachments closes their file streams, so the files are
                        // released whether or not sending failed.
                        mail.Attachments.Dispose();
                    }
                }
            // E.g. with emailLogs null and two contract numbers, two rows are logged that differ
            // in ContractNo.
            var logs = emailLogs ?? ContractNos?.Select(no => new EmailLog(emailLog) { ContractNo = no, FormatNo = FormatNo }).ToList() ?? new List<EmailLog> { emailLog };
            // Null entries, a null emailLog included, are skipped.
            foreach (EmailLog log in logs.Where(l => l != null))
            {
                if (User == null)
                    UseLogin(log.UserName, log.Password, log.Datastring);
                // Status is Y only when the mail went out and the entry's own Status is true; a
                // minimum TradeDate is stored as null, and :job fills both reportcode and jobname.
                ExecuteNonQuery(@"insert into emaillog (firmnumber, username, reportcode, toaddress, ccaddress, bccaddress, subject, attachmentpath, sendstatus, jobname, jobtype,
 clientcode, familycode, exchangecode, booktypecode, settlementno, contractno, segment, formatno, recipient, tradedate, useraction, financialyear, sender, body)
 values (:firm, :usr, :job, :to, :cc, :bcc, :subject, :files, :status, :job, :type, :client, :family, :exchange, :book, :settlement, :contract, :segment, :format, :recipient, :trade,
 :action, :year, :sender, :body)",
                    Param(":firm", log.FirmNumber ?? User?.FirmNumber ?? ""), Param(":usr", log.UserName ?? User?.UserName), Param(":job", log.JobName), Param(":to", to), Param(":cc", cc),
                    Param(":bcc", bcc), Param(":subject", Subject), Param(":files", string.Join(";", files)), Param(":status", sent && log.Status ? "Y" : "N"), Param(":type", log.JobType),
                    Param(":client", log.ClientCode), Param(":family", log.FamilyCode), Param(":exchange", log.ExchangeCode), Param(":book", log.BookTypeCode), Param(":settlement", log.SettlementNo),
                    Param(":contract", log.ContractNo), Param(":segment", log.Segment), Param(":format", log.FormatNo), Param(":recipient", log.Recipient),
                    Param(":trade", log.TradeDate == DateTime.MinValue ? (object)null : log.TradeDate.Date), Param(":action", log.UserAction), Param(":year", FinYear), Param(":sender", Sender), Param(":body", Body));
            }
        }

        /// <summary>Sends the logged mails of the transaction ids (emaillog logid) again, logged with the user action Resend.</summary>
        public void Resendmail(string UserName, string Password, List<string> lstTransection, ref string Message)
        {
            UseLogin(UserName, Password, null);
            const string sql = "select * from emaillog where logid::text = any(string_to_array(:ids, ',')) order by logid";
            string ids = string.Join(",", lstTransection ?? new List<string>());
            // The same ordered query is read twice, as typed logs and as raw rows, and the two are
            // paired by index; ordering by logid keeps them aligned.
            List<EmailLog> logs = GetList<EmailLog>(sql, Param(":ids", ids));
            System.Data.DataTable rows = GetDataTable(sql, Param(":ids", ids));
            for (int i = 0; i < logs.Count; i++)
            {
                System.Data.DataRow row = rows.Rows[i];
                // Clearing UserName lets the new log row take User's name.
                logs[i].UserName = null;
                logs[i].UserAction = "Resend";
                logs[i].Status = true;
                // Stored lists are split on the separators the insert joined them with: commas for
                // addresses and semicolons for attachments.
                SendEmail(String(row["toaddress"], true).Split(','), String(row["sender"], true), String(row["subject"], false), String(row["body"], false),
                    String(row["attachmentpath"], true).Split(';'), logs[i], String(row["financialyear"], true), String(row["ccaddress"], true).Split(','),
                    String(row["bccaddress"], true).Split(','), false, "", null, "", null);
            }
            // Counts the log rows found, not the mails that went out.
            Message = logs.Count + " of " + (lstTransection?.Count ?? 0) + " mails resent";
        }
    }
}
