/*
 * Checks mail sending, SMS charges, combining signed report files, printing charges with GST and
 * their posting, and the square-off of debit positions. Each check seeds its own prefixed rows or
 * files, calls MainReportsService through Site.Call with a fresh login, and reads either the
 * unzipped reply table or the files and rows the call produced. Mine narrows a reply table to the
 * clients of one prefix, so rows left by other suites are ignored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class MainReportsSmsPrintingTests
    {
        const string Svc = "Services/MainReportsService.svc";

        /// <summary>
        /// Keeps the rows whose clientcode starts with the prefix.
        /// </summary>
        static DataRow[] Mine(DataTable t, string prefix)
        {
            return t.Rows.Cast<DataRow>().Where(r => r["clientcode"].ToString().StartsWith(prefix)).ToArray();
        }

        [Fact]
        public void SendEmailIsMailed()
        {
            // The mail folder is resolved relative to the download folder. A GUID makes the
            // subject unique so that mails from earlier runs cannot match.
            string mail = Path.Combine(Site.DownloadFile(""), "../../../.run/mail"), subject = "G7 note " + Guid.NewGuid().ToString("N");
            Site.Call(Svc, "SendEmail", Site.Login(), "_EmailParam", new EmailParameter { ToAddress = "g7@example.test", Subject = subject });
            Assert.Contains(Directory.GetFiles(mail).Select(File.ReadAllText), m => m.Contains("g7@example.test") && m.Contains(subject));
        }

        [Fact]
        public void SmsDetailsOfThePeriod()
        {
            // The third charge is dated in June, outside the requested month.
            Site.Sql("delete from smscharge where clientcode like 'G7S%'; insert into smscharge (firmnumber, clientcode, sentdate, charge, message) values " +
                "('01', 'G7S1', '2026-05-02', 0.25, 'a'), ('01', 'G7S2', '2026-05-09', 0.5, 'b'), ('01', 'G7S1', '2026-06-01', 0.25, 'c')");
            var q = new modSMSDetailReportparam { FromDate = new DateTime(2026, 5, 1), ToDate = new DateTime(2026, 5, 31), ClientFilter = "G7S1,G7S2" };
            DataRow[] rows = Mine(Site.Call(Svc, "getSMSDetails", Site.Login(), "vmodSMSDetailReportparam", q).Unzip<DataTable>("getSMSDetailsResult"), "G7S");
            // Only the two May messages are returned.
            Assert.Equal(new[] { "a", "b" }, rows.Select(r => r["message"]));
        }

        [Fact]
        public void CombineJoinsTheSignedFiles()
        {
            Directory.CreateDirectory(Site.DownloadFile("g7dsr"));
            Site.Upload("g7dsr/a.dat", "first");
            Site.Upload("g7dsr/b.dat", "second");
            Site.Upload("g7dsr/c.dat", "unsigned");
            // c.dat is not marked as signed.
            var list = new List<PDFStatus> { new PDFStatus { FileName = "a.dat", Signed = true }, new PDFStatus { FileName = "b.dat", Signed = true }, new PDFStatus { FileName = "c.dat" } };
            var file = Site.Call(Svc, "CombineDatFilesServ", Site.Login(), "pdfStatuslist", list, "RptLocation", "g7dsr").Element("CombineDatFilesServResult").Elements().Single(e => e.Name.LocalName == "ZipName").Value;
            // Only the signed files are joined, in list order, each followed by a newline.
            // Carriage returns are stripped so that either line ending compares equal.
            Assert.Equal("first\nsecond\n", File.ReadAllText(Site.DownloadFile(file)).Replace("\r", ""));
        }

        [Fact]
        public void PrintingChargesOfBothPrintsWithGstThenPosted()
        {
            // G7P2 already has a charge of 30 for 6 copies. G7P1 has 9% CGST and 9% SGST codes,
            // and the bill report costs 5 per copy.
            Site.Sql("delete from printingcharge where clientcode like 'G7P%'; delete from ledger where clientcode = 'G7P1'; delete from globalcharges where clientcode = 'G7P1'; " +
                "insert into clientmaster (firmnumber, clientcode, clientname, segments) values ('01', 'G7P1', 'G7P1', null), ('01', 'G7P2', 'G7P2', 'BSE') on conflict do nothing; " +
                "insert into printingcharge (firmnumber, clientcode, reportcode, printdate, copies, charge) values ('01', 'G7P2', 'G7BILL', '2026-05-02', 6, 30); insert into globalcharges values ('01', 'G7P1', 'G7CG', 9), ('01', 'G7P1', 'G7SG', 9); " +
                "insert into printingchargemaster values ('01', 'G7BILL', 'bill', 5) on conflict do nothing");
            // The prints fall on 11 May with 2 copies, 13 May with 1 copy and 10 June with 4
            // copies, so the last one is outside May.
            foreach (var print in new[] { Tuple.Create(10, 2), Tuple.Create(12, 1), Tuple.Create(40, 4) })
                Site.Call(Svc, "InsertPrintingCharges", Site.Login(), "tcClientCode", "G7P1", "tcReportCode", "G7BILL", "tdDateofPrint", new DateTime(2026, 5, 1).AddDays(print.Item1), "tnNoofCopies", print.Item2);
            DataRow row = Mine(Site.Call(Svc, "getprintingchrgdet", Site.Login(), "tdStartdate", new DateTime(2026, 5, 1), "tdEnddate", new DateTime(2026, 5, 31), "tcCgstchargecode", "G7CG",
                "tcSgstchargecode", "G7SG", "tcIgstchargecode", "", "tcUgstchargecode", "", "tcExchangecode", "", "tcBooktypecode", "").Unzip<DataTable>("getprintingchrgdetResult"), "G7P1").Single();
            // 3 copies in May × 5 = 15, and 9% of 15 gives 1.35 for each of CGST and SGST.
            Assert.Equal(new object[] { 3L, 15m, 1.35m, 1.35m }, new[] { row["copies"], row["charge"], row["cgst"], row["sgst"] });
            Site.Call(Svc, "updateprintingchqdet", Site.Login(), "tcxmlfilename", Site.Upload("g7print.txt", "G7P1|15", "G7P2|30"), "tcJvseriescode", "JV", "tcDebitac", "G7INC", "tdJvdate", new DateTime(2026, 5, 31),
                "tcExchcode", "NSE", "tcBooktype", "", "tcCgstchargecode", "G7CG", "tcSgstchargecode", "G7SG", "tcIgstchargecode", "", "tcUgstchargecode", "");
            // G7P1's posting is 15 + 1.35 + 1.35 = 17.70.
            Assert.Equal(17.7m, Site.Sql("select sum(amount) from ledger where clientcode = 'G7P1'").Rows[0][0]);
            // G7P2 is listed in the file as well but is expected to stay without a voucher number.
            Assert.Equal(DBNull.Value, Site.Sql("select voucherno from printingcharge where clientcode = 'G7P2'").Rows[0][0]);
        }

        [Fact]
        public void SquareOffCoversTheDebitLessFundsInTransit()
        {
            // G7Q1 owes 1000 and bought G7SCB 50 at 30 and G7SCA 100 at 8. G7Q2 is in credit.
            Site.Sql("delete from trades where clientcode like 'G7Q%'; delete from ledger where clientcode like 'G7Q%'; " +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-05-01', 'G7Q1', 1000), ('01', '2026-05-01', 'G7Q2', -1000); " +
                "insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'NSE', '2026-05-04', 'G7Q1', 'G7SCB', 50, 30), " +
                "('01', 'NSE', '2026-05-04', 'G7Q1', 'G7SCA', 100, 8), ('01', 'NSE', '2026-05-04', 'G7Q2', 'G7SCB', 50, 30)");
            // The second line's amount is not a number, so it is counted as bad.
            Assert.Equal("1 row(s) imported, 1 bad", Site.Call(Svc, "InsertTransiFunds", Site.Login(), "fileName", Site.Upload("g7transit.txt", "G7Q1|400", "G7Q2|x"),
                "fundDate", new DateTime(2026, 5, 5)).Value("InsertTransiFundsResult"));
            DataRow row = Mine(Site.Call(Svc, "PositionSquareOff", Site.Login(), "tdCurrentDate", new DateTime(2026, 5, 5), "tdMarketdate", new DateTime(2026, 5, 5), "tdIlliquiddate", new DateTime(2026, 5, 1),
                "tdPoadate", new DateTime(2026, 5, 5), "tnpreviousyear", 1, "tnIgnoresebimtf", 0, "tnSebimtfproductcode", 0, "tnOnlySebimtf", 0).Unzip<DataTable>("PositionSquareOffResult"), "G7Q").Single();
            // The debit of 1000 less 400 in transit leaves 600, which squares off 600 / 30 = 20
            // units of G7SCB.
            Assert.Equal(new object[] { "G7SCB", 600m, 20m }, new[] { row["scripcode"], row["debit"], row["sqoffqty"] });
        }
    }
}
