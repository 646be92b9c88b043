/*
 * Downloads every message from the bounce POP3 mailbox into a list in memory, then turns them into
 * bounce records matched against the mail log. ReadEmail has to run before FillBounceEmailData,
 * which reads only that list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using MailKit.Net.Pop3;
using MailKit.Security;
using MimeKit;
using Model;

namespace BLL.Mailing
{
    /// <summary>Reads the bounce mailbox over POP3 (settings BounceMailHost, BounceMailPort).</summary>
    public class MailReading : bllBase
    {
        /// <summary>
        /// Filled by ReadEmail and never cleared, so reading twice adds the messages again.
        /// </summary>
        readonly List<MimeMessage> mails = new List<MimeMessage>();

        public MailReading(modUser modUser) : base(modUser)
        {
        }

        public void ReadEmail(string MailUserName, string MailPassword, ref string Message)
        {
            try
            {
                using (var client = new Pop3Client())
                {
                    // Any failure in connecting, logging in or downloading is put into Message,
                    // and messages already read stay in the list.
                    client.Connect(WebConfigVal(User, "BounceMailHost"), int.Parse(WebConfigVal(User, "BounceMailPort")), SecureSocketOptions.None);
                    client.Authenticate(MailUserName, MailPassword);
                    for (int i = 0; i < client.Count; i++)
                        mails.Add(client.GetMessage(i));
                    client.Disconnect(true);
                }
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
        }

        /// <summary>Each failed recipient (X-Failed-Recipients or Final-Recipient) of the bounces read, with the firm's last mail logged to it.</summary>
        public List<BounceEmailData> FillBounceEmailData()
        {
            var bounces = new List<BounceEmailData>();
            // The regex takes the address after X-Failed-Recipients, or after the semicolon of a
            // Final-Recipient line, lowercased and counted once per message.
            foreach (MimeMessage mail in mails)
                foreach (string address in Regex.Matches(mail.ToString(), @"(?:X-Failed-Recipients:|Final-Recipient:[^;\n]*;)\s*([^\s,;<>]+@[^\s,;<>]+)")
                    .Cast<Match>().Select(m => m.Groups[1].Value.ToLower()).Distinct())
                {
                    // The newest log row that lists the address is used; with none, an empty
                    // record still carries the address and date.
                    BounceEmailData bounce = GetList<BounceEmailData>(@"select logid, clientcode, subject from emaillog where firmnumber = :firm
 and :mail = any(string_to_array(lower(toaddress), ',')) order by logid desc limit 1", Param(":firm", User.FirmNumber), Param(":mail", address)).FirstOrDefault() ?? new BounceEmailData();
                    bounce.EmailID = address;
                    bounce.MailDate = mail.Date.DateTime;
                    bounces.Add(bounce);
                }
            return bounces;
        }
    }
}
