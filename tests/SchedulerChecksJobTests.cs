/*
 * Checks the scheduler web pages over HTTP, where each response from Site.Get or Site.PostForm is
 * compared as a status code, a space and the body. Tests that need ledger data first reseed the
 * SC3 firm through Ledger.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class SchedulerChecksJobTests
    {
        /// <summary>
        /// Posts the login, data string, firm and year, then the caller's name/value pairs, and
        /// finally the Submit button.
        /// </summary>
        static string Check(params string[] fields) => Site.PostForm("SchedulerCheck.aspx", new[] { "Username", "fenra", "Password", "Fenra#2026", "Datastr", Site.DataString,
            "Firmnumber", "01", "Finyear", "2026-2027" }.Concat(fields).Concat(new[] { "Submit", "Submit" }).ToArray());

        static void Ledger()
        {
            Site.Sql("delete from ledger where firmnumber = 'SC3'; delete from psglinterfacerun where firmnumber = 'SC3'");
            // Two rows fall in the requested year, 100 and -40, and one in another year; the
            // narration 'a,b' holds a comma to exercise quoting.
            Site.Sql(@"insert into ledger (firmnumber, financialyear, voucherdate, clientcode, amount, narration) values ('SC3', '2026-2027', current_date, 'SC3A', 100, 'a,b'),
 ('SC3', '2026-2027', current_date, 'SC3B', -40, 'c'), ('SC3', '2025-2026', current_date, 'SC3C', 7, 'd')");
        }

        [Fact]
        public void PsglLedgerInterface()
        {
            Ledger();
            // p1 is one pipe-separated string carrying the data string, credentials, firm and
            // year; userid is recorded on the run row.
            Assert.Equal("200 ", Site.Get("ExecutePSGLfile.aspx?p1=" + Uri.EscapeDataString(Site.DataString + "|x|fenra|Fenra#2026|x|HO|SC3|2026-2027") + "&userid=SC3U"));
            // The second line of the day's file ends with 100 and 40 as the two sides, their
            // difference 60 and the count 2, so the other year's 7 is left out.
            Assert.EndsWith("||||100.0000|40.0000|60.0000|2", File.ReadAllLines(Site.DownloadFile("PSGL_SC3_" + DateTime.Today.ToString("yyyyMMdd") + ".txt"))[1]);
            Assert.Equal("SC3U SC3U", Site.Sql("select sendemaildet || ' ' || runby from psglinterfacerun where firmnumber = 'SC3'").Rows[0][0]);
        }

        [Fact]
        public void ExportTable()
        {
            Ledger();
            // The CDSLFirmNo field carries the query; the value containing a comma is quoted, the
            // quotes come HTML-encoded, rows end in \n, and page markup follows.
            Assert.StartsWith("200 SC3A,&quot;a,b&quot;\nSC3B,c\n<", Check("OptName", "Export Table", "CDSLFirmNo",
                "select clientcode, narration from ledger where firmnumber = 'SC3' and financialyear = '2026-2027' order by clientcode"));
        }

        [Fact]
        public void FileUpload()
        {
            string file = Path.Combine(Path.GetTempPath(), "SC3up.txt");
            // Deleting the earlier copy first stops a stale file from passing the comparison, and
            // the ticks make the content unique.
            File.Delete(Site.DownloadFile("SC3up.txt"));
            File.WriteAllText(file, "SC3 " + DateTime.Now.Ticks);
            Assert.StartsWith("200 <!DOCTYPE", Check("OptName", "File Upload", "TextBox2", file));
            Assert.Equal(File.ReadAllText(file), File.ReadAllText(Site.DownloadFile("SC3up.txt")));
        }

        [Fact]
        public void HttpCheck() => Assert.Matches("value=\"[^\"]*/output/CMMbxfs3_" + DateTime.Now.ToString("yyyyMMdd") + "\\d{6}\\.zip\" name=\"ZipFile\"", Site.Get("HttpCheck.aspx"));

        [Fact]
        public void ServedAndErrors()
        {
            // These pin each page's current status and message text.
            Assert.StartsWith("200 Access to the path '", Site.Get("ExecuteAutoJob.aspx"));
            Assert.Matches("(?s)^500 .*Access to the path", Site.Get("SydaliaJavellianJob.aspx"));
            Assert.Equal("200 Invalid credentials  passed", Site.Get("ExecutePSGLfile.aspx?p1=SC3&userid=SC3U"));
        }
    }
}
