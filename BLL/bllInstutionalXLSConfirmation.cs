/*
 * Builds confirmation workbooks of institutional clients' trades for one date. The private Trades
 * query is the single source of rows. The client pick-list reduces those rows to distinct code and
 * client rows, and Instexcelreport groups them by code into sheets, writes each DataSet as an
 * Excel file under the download path, and can mail all of them in one message. With angle 2 the
 * grouping code is the family code where the client has one, otherwise the client code. A family
 * lookup supports choosing families by code prefix and name fragment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mail;
using BLL.Helper;
using Model;

namespace BLL
{
    public class bllInstutionalXLSConfirmation : bllBase
    {
        public bllInstutionalXLSConfirmation(modUser user) : base(user)
        {
        }

        /// <summary>By client or (angle 2) family; empty lists take all; cash (CM) and F&amp;O trades of the clients in their lists.</summary>
        DataTable Trades(DateTime date, int angle, string clients, string contracts, string families, string codes, string cash, string fo)
        {
            // Each list is a comma-separated string, and an empty string switches that filter off;
            // the cash and F&O lists restrict only rows of their own segment, so a CM trade passes
            // any fo list. The sign of quantity gives the side: 10 at rate 100 with brokerage 5 is
            // BUY with net 1005, while -10 is SELL with net 995.
            return GetDataTable(@"select * from (select case when :angle = 2 then coalesce(familycode, clientcode) else clientcode end as code, clientcode, clientname,
 tradedate, contractno, scripcode, case when quantity > 0 then 'BUY' else 'SELL' end as buysell, abs(quantity) as quantity, rate, brokerage,
 round(abs(quantity) * rate + sign(quantity) * brokerage, 2) as netamount from trades join clientmaster using (firmnumber, clientcode)
 where firmnumber = :firm and tradedate = :d and isinstitution and (:clients = '' or clientcode = any(string_to_array(:clients, ',')))
 and (:contracts = '' or contractno::text = any(string_to_array(:contracts, ',')))
 and (:cash = '' or segment <> 'CM' or clientcode = any(string_to_array(:cash, ','))) and (:fo = '' or segment <> 'FO' or clientcode = any(string_to_array(:fo, ','))) and (:fams = '' or familycode = any(string_to_array(:fams, ',')))) x
 where :codes = '' or code = any(string_to_array(:codes, ',')) order by code, clientcode, contractno, scripcode",
                Param(":angle", angle), Param(":firm", User.FirmNumber), Param(":d", date.Date), Param(":clients", clients ?? ""),
                Param(":contracts", contracts ?? ""), Param(":fams", families ?? ""), Param(":codes", codes),
                Param(":cash", cash ?? ""), Param(":fo", fo ?? ""));
        }

        public clsZipFile InstXLSGetClient(string tcClientFilter, DateTime tdTransactiondate, int tnAnglselection, string tcContractselfilter, string tcCashclientfilter, string tcfoclientfilter, int tnClearingmethod)
        {
            // Passing "" for families and codes leaves them unfiltered; ToTable(true, ...) keeps
            // distinct code, clientcode and clientname rows, so a client appears once for each
            // code.
            return ToZipFile(new DataView(Trades(tdTransactiondate, tnAnglselection, tcClientFilter, tcContractselfilter, "", "", tcCashclientfilter, tcfoclientfilter)).ToTable(true, "code", "clientcode", "clientname"));
        }

        /// <summary>A workbook a code (one, a sheet a code, with ClubExcel), mailed with tlSendMail.</summary>
        public List<clsZipFile> Instexcelreport(List<getFIIXLSClientDetail> vFIISelected, DateTime tdTransactiondate, int tnAnglselection, string tcContractselfilter, string tcFamilyfilter, string tcCashclientfilter, string tcfoclientfilter, string tcFromEmailId, string tcSubject, string tcEmailBody, bool tlSendMail, bool ClubExcel, string tcToEmailId, int tnClearingmethod)
        {
            // The chosen codes are joined by commas into the :codes filter, and an empty selection
            // joins to "", which takes every code.
            DataTable trades = Trades(tdTransactiondate, tnAnglselection, "", tcContractselfilter, tcFamilyfilter, string.Join(",", vFIISelected.Select(v => v.Code)), tcCashclientfilter, tcfoclientfilter);
            var books = new List<DataSet>();
            // Groups follow the order in which each code first appears, and the query sorts by
            // code, so books and sheets come out in code order.
            foreach (var code in trades.Rows.Cast<DataRow>().GroupBy(r => (string)r[0]))
            {
                // Without ClubExcel each code opens its own book named like
                // "InstConf_C1_<yyyyMMdd>.xls"; with ClubExcel only the first group creates
                // "InstConf_<yyyyMMdd>.xls", and later codes add sheets to it.
                if (!ClubExcel || books.Count == 0)
                    books.Add(new DataSet(SafeFileName("InstConf_" + (ClubExcel ? "" : code.Key + "_") + tdTransactiondate.ToString("yyyyMMdd") + ".xls", "InstConf.xls")));
                DataTable sheet = books.Last().Tables.Add(code.Key);
                // Merging an empty clone gives the new sheet the columns of trades, so ImportRow
                // has a matching schema.
                sheet.Merge(trades.Clone());
                foreach (DataRow row in code)
                    sheet.ImportRow(row);
            }
            // Every book is written before any mail is built, because the attachments are read
            // back from these download paths.
            foreach (DataSet book in books)
                new ExcelGenerator().Create(getDownloadPath(book.DataSetName), book, false, "", null, null, true, 0, false);
            // Mail goes out only when it is requested and at least one book exists; semicolons in
            // the To list become commas for MailMessage, and int.Parse throws if the configured
            // port is not a number.
            if (tlSendMail && books.Count > 0)
                using (var mail = new MailMessage(tcFromEmailId, tcToEmailId.Replace(';', ','), tcSubject, tcEmailBody ?? ""))
                using (var smtp = new SmtpClient(WebConfigVal(User, "SMTPserver"), int.Parse(WebConfigVal(User, "SMTPport"))))
                {
                    foreach (DataSet book in books)
                        mail.Attachments.Add(new Attachment(new MemoryStream(File.ReadAllBytes(getDownloadPath(book.DataSetName))), book.DataSetName));
                    smtp.Send(mail);
                }
            // Only the file names are returned; the workbooks themselves are left at their
            // download paths.
            return books.Select(b => new clsZipFile { ZipName = b.DataSetName }).ToList();
        }

        public clsZipFile getFIIXLSFamilyMaster(string lcSearchstring, string lcSubString)
        {
            // lcSearchstring is a case-insensitive prefix on the family code and lcSubString a
            // fragment anywhere in the name; a null name counts as empty, so it matches only an
            // empty fragment.
            return ToZipFile(GetDataTable("select familycode, familyname from familymaster where firmnumber = :firm and familycode ilike :s || '%' and coalesce(familyname, '') ilike '%' || :sub || '%' order by 1",
                Param(":firm", User.FirmNumber), Param(":s", lcSearchstring ?? ""), Param(":sub", lcSubString ?? "")));
        }
    }
}
