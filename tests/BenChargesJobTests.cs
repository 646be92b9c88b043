/*
 * Tests three AutoJob pages: beneficiary charges, brokerage slab change and client code change.
 * Each test seeds rows through Site.Sql, requests the page with the token code, and then checks
 * the page reply, the log file the page writes to the download folder, or the database itself. The
 * Log helper deletes that log before each request, so any text it reads back comes only from the
 * current run.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class BenChargesJobTests
    {
        /// <summary>
        /// Built once when the class is first used, so every request in the class carries the same
        /// escaped token.
        /// </summary>
        static readonly string Code = "code=" + Uri.EscapeDataString(Site.Token());

        /// <summary>
        /// Names the log file after the page. File.Delete does nothing when the file is absent, but
        /// ReadAllText throws if the page wrote no log.
        /// </summary>
        static string Log(string page, string count)
        {
            File.Delete(Site.DownloadFile(page + ".txt"));
            Assert.DoesNotContain("Error", Site.Get("AutoJob/" + page + ".aspx?" + Code + "&Count=" + count));
            return File.ReadAllText(Site.DownloadFile(page + ".txt"));
        }

        [Fact]
        public void BeneficiaryCharges()
        {
            // Clears the BC4J scheduler row and the ledger rows of BC4A and BC4OFF so that the
            // sums checked below count only this run, then gives BC4A five dematinout rows with
            // mixed scrips, directions, transfer types and dates.
            Site.Sql("delete from iequate_schedulertrans where jobname = 'BC4J'; delete from dematinout where clientcode = 'BC4A'; delete from ledger where clientcode in ('BC4A', 'BC4OFF'); " +
                "insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'BC4A', 'A') on conflict do nothing; insert into dematinout (firmnumber, transdate, clientcode, " +
                "scripcode, trantype, quantity, transfertype) values ('01', now(), 'BC4A', 'S', 'O', 5, 'P'), ('01', now(), 'BC4A', 'S', 'O', 2, 'P'), ('01', now(), 'BC4A', 'T', 'O', 1, 'O'), " +
                "('01', now(), 'BC4A', 'S', 'I', 5, 'P'), ('01', now() - interval '40 days', 'BC4A', 'S', 'O', 5, 'I')");
            // A pipe-separated record that carries today's date, in dd-MMM-yy form, in two of its
            // fields and names BC4OFF. It is escaped before being put in the query.
            string d = DateTime.Today.ToString("dd-MMM-yy"), f = "|x|10|20|30|" + d + "|0|S|T|NSE|a|b|c|d|N|BC4OFF|" + d + "|B|0|0|0||N||0|0";
            // Count holds the record followed by tilde-separated values: job name BC4J, 7 and 3.
            Assert.StartsWith("200 Job BC4J recorded Success", Site.Get("AutoJob/BenCharges.aspx?Count=" + Uri.EscapeDataString(f) + "~BC4J~7~3&" + Code));
            // Ledger amounts are joined in descending order and the scheduler row's jobfor, status
            // and remarks are appended. Example: postings of 50 and -50 plus jobfor 3 give the
            // expected text. An empty ledger would make string_agg null and the whole result null.
            Assert.Equal("50.0000 -50.0000 3 Success SUCCESS", Site.Sql("select string_agg(amount::text, ' ' order by amount desc) || (select ' ' || jobfor || ' ' || status || ' ' || remarks " +
                "from iequate_schedulertrans where jobname = 'BC4J') from ledger where clientcode in ('BC4A', 'BC4OFF')").Rows[0][0]);
            // Taken before the second request, so the count below sees only scheduler rows started
            // by that request.
            DateTime t = DateTime.Now;
            // Sends no code parameter and no trailing ~7~3. The page is expected to refuse the
            // request and also record an Error row for it.
            Assert.StartsWith("200 User not exists<", Site.Get("AutoJob/BenCharges.aspx?Count=" + Uri.EscapeDataString(f) + "~BC4J"));
            Assert.Equal(1L, Site.Sql("select count(*) from iequate_schedulertrans where status = 'Error' and remarks = 'User not exists' and startdate >= :t", ":t", t).Rows[0][0]);
        }

        [Fact]
        public void BrokerageTypeChange()
        {
            Site.Sql("delete from clientbroktype where clientcode = 'BC4K'; insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'BC4K', 'K') on conflict do nothing");
            // One line names an existing client (BC4K) and one names a client that does not exist
            // (BC4X), so a single run covers both outcomes.
            File.WriteAllLines(Site.DownloadFile("bc4brok.txt"), new[] { "BC4K|NSE|T|BC4B", "BC4X|NSE|T|BC4B" });
            string log = Log("BrokerageSlabChange", "bc4brok.txt~A~BC4T");
            // Both messages must appear in the log on adjacent lines, in the same order as the
            // input file.
            Assert.Contains("Brokerage type of BC4K in NSE changed" + Environment.NewLine + "Client code BC4X does not exist", log);
            // The T from the third field of the BC4K line is now stored as its brokerage type.
            Assert.Equal("T", Site.Sql("select broktype from clientbroktype where clientcode = 'BC4K'").Rows[0][0]);
        }

        [Fact]
        public void ClientCodeChange()
        {
            Site.Sql("delete from clientmaster where clientcode in ('BC4O', 'BC4N'); insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'BC4O', 'O')");
            Assert.Contains("Client BC4O changed to BC4N", Log("CodeChange", "BC4O~BC4N~BC4C"));
            // After the rename only BC4N is left, so the aggregate over both codes is exactly
            // "BC4N".
            Assert.Equal("BC4N", Site.Sql("select string_agg(clientcode, ' ') from clientmaster where clientcode in ('BC4O', 'BC4N')").Rows[0][0]);
        }
    }
}
