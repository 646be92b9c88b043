/*
 * Mails each configured group its US-UK report for one date. The group rows for the firm and job
 * type are read first. For each group, its report rows are fetched, written to an .xls file and
 * mailed to the group's addresses, with a log entry. Groups whose report has no rows get no file
 * and no mail.
 */
using System;
using System.Data;
using System.IO;
using BLL.Common;
using BLL.Mailing;
using Model;

namespace BLL
{
    public class PetraReportbl : bllBase
    {
        /// <summary>
        /// No user is held, so the login and firm come in through GetPetraReport's arguments.
        /// </summary>
        public PetraReportbl() : base(null)
        {
        }

        /// <summary>For each US-UK exchange group set up for the job type, the date's report rows as an .xls (in ManualPath when given, else the
        /// download folder) mailed to the group's address, a log row each.</summary>
        public void GetPetraReport(string UserName, string Password, string DataString, string FirmNumber, DateTime rptDate, string JobType, EmailLog emailLog, string FinancialYear, string ManualPath)
        {
            UseLogin(UserName, Password, DataString);
            // A missing ManualPath folder is created before any file is written to it.
            string folder = string.IsNullOrWhiteSpace(ManualPath) ? getDownloadPath() : Directory.CreateDirectory(ManualPath).FullName;
            // Distinct removes repeated group and address pairs, but a group listed with two
            // addresses still gives two rows, so it is sent twice.
            foreach (DataRow group in GetDataTable("select distinct exchangegrpcode, emailid from ukusreportgroup where firmnumber = :firm and jobtype = :type order by 1",
                Param(":firm", FirmNumber), Param(":type", JobType)).Rows)
            {
                string code = group["exchangegrpcode"].ToString();
                DataTable rows = new JobReportBll().getUkUsReport(UserName, Password, DataString, FirmNumber, code, "", rptDate);
                if (rows.Rows.Count == 0)
                    continue;
                string file = Path.Combine(folder, SafeFileName(code, "Group") + "_" + rptDate.ToString("yyyyMMdd") + ".xls");
                new ExcelFactory().ExportData(rows, file, "", null, null);
                // The address text is split on ';' into separate recipients. Each mail gets its
                // own EmailLog copy, stamped with the date and the group code.
                new MailFactory().SendEmail(String(group["emailid"], true).Split(';'), WebConfigVal(User, "FromEmail"), "US-UK report " + code + " " + rptDate.ToString("dd/MM/yyyy"),
                    rows.Rows.Count + " row(s) attached.", new[] { file }, new EmailLog(emailLog) { TradeDate = rptDate, Recipient = code }, FinancialYear);
            }
        }
    }
}
