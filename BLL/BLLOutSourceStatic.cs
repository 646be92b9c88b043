/*
 * Lists the static details of clients who traded in a period. Clients holds the shared query,
 * which getOutSourceStatic returns zipped without the bounce filter, and
 * getOutsourcefilewithnewformat writes to a file through StaticFile. GetDate gives the last trade
 * date before a date, and GetFirm delegates to BLLDuplicateEntryReports. An empty firm argument
 * falls back to the user's firm throughout.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class BLLOutSourceStatic : bllBase
    {
        public BLLOutSourceStatic(modUser user) : base(user)
        {
        }

        /// <summary>The firm's clients who traded in the period (commodity or not), of the uploaded list when named, whose mail bounced with bounced 1.</summary>
        DataTable Clients(string firm, DateTime from, DateTime to, int commodity, string importList, int bounced)
        {
            // Keeps the trimmed first field of each uploaded row, joined with commas; a blank list
            // name yields "", which switches the client filter off.
            string codes = string.IsNullOrWhiteSpace(importList) ? "" : string.Join(",", ReadUpload(importList).Select(f => f[0].Trim()));
            // (e.segment = 'COM') = (:com = 1) makes commodity 1 need a COM-segment trade and any
            // other value need a non-COM trade, so a client who traded only commodities is left
            // out when commodity is 0. The bounce test looks for a mail with sendstatus N to the
            // client's address, compared case-insensitively, sent within the same dates.
            return GetDataTable(@"select c.clientcode, c.clientname, c.pan, c.address, c.city, c.state, c.pincode, c.mobileno, c.email, c.dob, c.branchcode, c.createddate
 from clientmaster c where c.firmnumber = :firm and exists (select 1 from trades t join exchangemaster e using (exchangecode)
 where t.firmnumber = c.firmnumber and t.clientcode = c.clientcode and t.tradedate between :sd and :ed and (e.segment = 'COM') = (:com = 1))
 and (:codes = '' or c.clientcode = any(string_to_array(:codes, ',')))
 and (:bounced = 0 or exists (select 1 from emaillog m where m.firmnumber = c.firmnumber and lower(m.toaddress) = lower(c.email) and m.sendstatus = 'N' and m.sentat::date between :sd and :ed))
 order by c.clientcode",
                Param(":firm", string.IsNullOrEmpty(firm) ? User.FirmNumber : firm), Param(":sd", from.Date), Param(":ed", to.Date), Param(":com", commodity), Param(":codes", codes), Param(":bounced", bounced));
        }

        public clsZipFile getOutSourceStatic(string tcfirmnumber, DateTime tdFromdate, DateTime tdTodate, int tncommodity, string tcImportClientList)
        {
            // Bounce filter passed as 0, so mail status plays no part here.
            return ToZipFile(Clients(tcfirmnumber, tdFromdate, tdTodate, tncommodity, tcImportClientList, 0));
        }

        public clsZipFile GetFirm()
        {
            return new BLLDuplicateEntryReports(User).getMasterDetails();
        }

        public clsZipFile GetDate(string tcfirmnumber, DateTime tdfromdate)
        {
            // The having clause returns no row, rather than one null row, when the firm has no
            // trade before the date.
            return ToZipFile(GetDataTable("select max(tradedate) transactiondate from trades where firmnumber = :firm and tradedate < :d having max(tradedate) is not null",
                Param(":firm", string.IsNullOrEmpty(tcfirmnumber) ? User.FirmNumber : tcfirmnumber), Param(":d", tdfromdate.Date)));
        }

        public clsZipFile getOutsourcefilewithnewformat(string tcfirmnumber, DateTime tdFromdate, DateTime tdTodate, int tncommodity, string tcImportClientList, int tnBounceContract, string FileFormat)
        {
            return StaticFile(Clients(tcfirmnumber, tdFromdate, tdTodate, tncommodity, tcImportClientList, tnBounceContract), "OutSourceStatic", FileFormat, tdTodate);
        }

        /// <summary>
        /// Writes rows under a name built from the report name, the date and the requested format.
        /// </summary>
        internal static clsZipFile StaticFile(DataTable rows, string name, string format, DateTime date)
        {
            // The format is trimmed and lowercased, and only xml or txt are kept; anything else,
            // null included, gives .csv. Example: "TXT " gives name_yyyyMMdd.txt.
            string ext = "." + (format ?? "").Trim().ToLower(), file = name + "_" + date.ToString("yyyyMMdd") + (ext == ".xml" || ext == ".txt" ? ext : ".csv");
            // txt goes to a pipe-delimited export, and null is returned when there are no rows.
            // The other formats go through WriteReportFile even when the table is empty.
            return ext != ".txt" ? WriteReportFile(rows, file, file, "") : rows.Rows.Count == 0 ? null : WriteExportFile(file, rows, "|", true);
        }
    }
}
