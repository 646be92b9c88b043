using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Configuration;
using System.Net.Mail;
using ICSharpCode.SharpZipLib.Zip;
using MailKit.Security;
using MimeKit;

namespace FenraTo.Web
{
    /// <summary>Unpacks the zipped input of the error mail (ErrorMailService); LdUploadService holds one and calls nothing on it.
    /// SendSslOnConnect sends the mails whose server is on the implicit-TLS port 465.</summary>
    public class Wrapper
    {
        public MemoryStream[] GetViaZipInput(MemoryStream vMemoryStream)
        {
            var entries = new List<MemoryStream>();
            using (var zip = new ZipInputStream(vMemoryStream) { IsStreamOwner = false })
                while (zip.GetNextEntry() != null)
                {
                    var entry = new MemoryStream();
                    zip.CopyTo(entry);
                    entry.Position = 0;
                    entries.Add(entry);
                }
            return entries.ToArray();
        }

        /// <summary>System.Net.Mail's client only upgrades with STARTTLS, so on port 465, where TLS starts on connect, it waits until it times out.</summary>
        public static void SendSslOnConnect(MailMessage message, SmtpNetworkElement network)
        {
            using (var client = new MailKit.Net.Smtp.SmtpClient())
            {
                client.Connect(network.Host, network.Port, SecureSocketOptions.SslOnConnect);
                if (!string.IsNullOrEmpty(network.UserName))
                    client.Authenticate(network.UserName, network.Password);
                foreach (Attachment attachment in message.Attachments)
                    if (attachment.ContentDisposition.FileName == null) attachment.ContentDisposition.FileName = attachment.Name;
                client.Send(MimeMessage.CreateFromMailMessage(message));
                client.Disconnect(true);
            }
        }
    }
}
