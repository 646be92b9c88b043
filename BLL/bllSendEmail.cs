/*
 * Keeps report mail bodies and picks clients to mail. Reports reads mailbody rows by one column,
 * and SaveMailBody upserts them. The two client queries share the Clients filter. Serverfileupload
 * copies a file into the download folder and can mail it over SMTP.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using Model;

namespace BLL
{
    public class bllSendEmail : bllBase
    {
        public bllSendEmail(modUser user) : base(user)
        {
        }

        /// <summary>Clients of the comma-separated branch, family and client filters (blank: all).</summary>
        const string Clients = "select clientcode, clientname, branchcode, familycode, email from clientmaster where firmnumber = :firm and (:br = '' or branchcode = any(string_to_array(:br, ','))) " +
            "and (:fam = '' or familycode = any(string_to_array(:fam, ','))) and (:cli = '' or clientcode = any(string_to_array(:cli, ','))) ";

        /// <summary>
        /// The column name is spliced into the SQL while the value is bound. An empty or null value
        /// returns every body of the firm, since ':v in ('', column)' is then true.
        /// </summary>
        clsZipFile Reports(string column, string value) => ToZipFile(GetDataTable("select reportcode, reportname, subject, calledfrom, body from mailbody where firmnumber = :firm " +
            "and :v in ('', " + column + ") order by 1", Param(":firm", User.FirmNumber), Param(":v", value ?? "")));

        public clsZipFile getreportdetails(string CalledFrom) => Reports("calledfrom", CalledFrom);

        public clsZipFile getReportwiseBody(string RptCode) => Reports("reportcode", RptCode);

        public string SaveMailBody(List<ReportDetailsEmailSend> listreports)
        {
            // Each item is its own upsert keyed on firm and report code, so an existing code gets
            // its body, name, subject and caller overwritten. A null body or caller is stored as
            // ''.
            foreach (ReportDetailsEmailSend r in listreports)
                ExecuteNonQuery("insert into mailbody (firmnumber, reportcode, body, reportname, subject, calledfrom) values (:firm, :code, :body, :name, :subj, :called) on conflict (firmnumber, reportcode) do update set body = :body, reportname = :name, " +
                    "subject = :subj, calledfrom = :called", Param(":firm", User.FirmNumber), Param(":code", r.ReportCode), Param(":body", r.Body ?? ""), Param(":name", r.ReportName),
                    Param(":subj", r.Subject), Param(":called", r.CalledFrom ?? ""));
            // This counts list items, not rows changed.
            return listreports.Count + " mail body(ies) saved";
        }

        /// <summary>The clients with an e-mail address that the filters select; with a report code in Calledfrom, only those who get that report by mail.</summary>
        public clsZipFile getClientdetails(string Calledfrom, string lcBranchfilter, string lcFamilyfilter, string lcClientfilter)
        {
            // Empty filters select all. When Calledfrom is set, it keeps only clients that
            // emailfaxautomate marks byemail for that report. Clients with a null or empty email
            // are always dropped.
            return ToZipFile(GetDataTable(Clients + "and coalesce(email, '') <> '' and (:rep = '' or clientcode in (select clientcode from emailfaxautomate " +
                "where firmnumber = :firm and reportcode = :rep and byemail)) order by 1", Param(":firm", User.FirmNumber), Param(":br", lcBranchfilter ?? ""),
                Param(":fam", lcFamilyfilter ?? ""), Param(":cli", lcClientfilter ?? ""), Param(":rep", Calledfrom ?? "")));
        }

        /// <summary>The clients of listClients that the filters select, as the client master holds them.</summary>
        public clsZipFile getClientFiltereddetails(string lcBranchfilter, string lcFamilyfilter, string lcClientfilter, List<SendEmailClientDetails> listClients)
        {
            // listClients is reduced to its codes joined by commas. A null or empty list binds '',
            // whose array matches no client, so nothing is returned.
            return ToZipFile(GetDataTable(Clients + "and clientcode = any(string_to_array(:list, ',')) order by 1", Param(":firm", User.FirmNumber),
                Param(":br", lcBranchfilter ?? ""), Param(":fam", lcFamilyfilter ?? ""), Param(":cli", lcClientfilter ?? ""),
                Param(":list", string.Join(",", (listClients ?? new List<SendEmailClientDetails>()).Select(c => c.ClientCode)))));
        }

        /// <summary>Copies the uploaded tcSourcefile to tcFilename in the download folder and, when param names a recipient, mails it through the SMTP settings.</summary>
        public string Serverfileupload(string tcSourcefile, string tcFilename, modSendEmail param)
        {
            string target = getDownloadPath(SafeFileName(tcFilename, Path.GetFileName(tcSourcefile)));
            // File.Copy overwrites any file already at target.
            File.Copy(getDownloadPath(SafeFileName(tcSourcefile, ""), false), target, true);
            // With no recipient, the method stops after the copy without mailing.
            if (string.IsNullOrWhiteSpace(param?.ToAddress))
                return Path.GetFileName(target) + " saved";
            // Sender, server and port come from WebConfigVal, and a non-numeric port throws in
            // int.Parse. Disposing the message also disposes the attachment and releases its file.
            using (var mail = new MailMessage(WebConfigVal(User, "FromEmail"), param.ToAddress, param.Subject ?? "", param.Body ?? ""))
            using (var smtp = new SmtpClient(WebConfigVal(User, "SMTPserver"), int.Parse(WebConfigVal(User, "SMTPport"))))
            {
                mail.Attachments.Add(new Attachment(target));
                smtp.Send(mail);
            }
            return Path.GetFileName(target) + " saved and mailed to " + param.ToAddress;
        }
    }
}
