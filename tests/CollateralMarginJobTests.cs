/*
 * Drives three AutoJob pages over HTTP against a seeded database and checks what each leaves
 * behind. Every test seeds rows with Site.Sql, calls a page with Site.Get and compares the
 * returned status text. It then reads the mails written to the run's mail folder through Mail, or
 * the job history rows through Runs. Id and Key are shared by all three tests.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class CollateralMarginJobTests
    {
        /// <summary>
        /// Id carries the current tick count, so the addresses built from it are new on each run
        /// and Mail's Single can match one file.
        /// </summary>
        static readonly string Key = Uri.EscapeDataString(Site.Token()), Id = "cm5" + DateTime.Now.Ticks;

        /// <summary>
        /// Gives one string of "jobfor status remarks" entries for the job, joined by ';' in start
        /// order, such as "5 Failed Mail Id not configured".
        /// </summary>
        static object Runs(string job) => Site.Sql("select string_agg(jobfor || ' ' || status || ' ' || remarks, ';' order by startdate) from iequate_schedulertrans where jobname = :j", ":j", job).Rows[0][0];

        /// <summary>
        /// Single throws if no mail file, or more than one, contains the address.
        /// </summary>
        static string Mail(string to) => Directory.GetFiles(Site.DownloadFile("../../../.run/mail")).Select(File.ReadAllText).Single(m => m.Contains(to));

        [Fact]
        public void CollateralMail()
        {
            // Only CM5I1 and CM5I2 should reach the mail: CM5I3 is not approved and CM5I4 fell due
            // yesterday. Their haircuts give 1000 × 0.90 = 900.00 and 500 × 0.80 = 400.00.
            Site.Sql(@"delete from cashequivalent where clientcode like 'CM5%'; delete from iequate_schedulertrans where jobname like 'CM5%'; insert into jobscheduler (jobname, joburl) values ('CM5C', 'x') on conflict do nothing;
 insert into cashequivalent (firmnumber, clientcode, exchangecode, isin, value, haircut, approved, valuedate, duedate)
 values ('01', 'CM5A', 'NSE', 'CM5I1', 1000, 10, true, now(), now()), ('01', 'CM5B', 'NSE', 'CM5I2', 500, 20, true, now(), current_date + 9),
 ('01', 'CM5A', 'NSE', 'CM5I3', 700, 0, false, now(), now()), ('01', 'CM5A', 'NSE', 'CM5I4', 800, 0, true, now(), current_date - 1)");
            // vals holds tilde-separated fields: the job name, 5 (which Runs later shows as
            // jobfor), the recipients and the report name.
            string get(string to) => Site.Get("AutoJob/CollateralDematDetails.aspx?vals=CM5C~5~" + to + "~DTCDEMAPStRpt&Q=" + Key);
            string ok = "Mail sent Successfully~SuccessItem:2~Failed:0~";
            // %3B is an escaped ';' that joins two recipients, which is why SuccessItem is 2.
            Assert.Equal("200 S~" + ok, get(Id + "@x.test%3B" + Id + "b@x.test"));
            string mail = Mail(Id + "b@x.test");
            Assert.Matches("(?s)CM5I1.*900.00.*CM5I2.*400.00", mail);
            Assert.DoesNotMatch("CM5I[34]", mail);
            // An empty recipient list is answered with a message and is still logged, as a failed
            // run.
            Assert.Equal("200 Mail Id not configured", get(""));
            Assert.Equal("5 Success " + ok + ";5 Failed Mail Id not configured", Runs("CM5C"));
        }

        [Fact]
        public void EquateMarginUpload()
        {
            Site.Sql(@"delete from marginbreakup where clientcode like 'CM5%'; delete from clientmaster where clientcode like 'CM5%'; delete from equatemarginfile where filekey = 'CM5K';
 delete from iequate_schedulertrans where jobname like 'CM5%'; insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'CM5A', 'a'), ('01', 'CM5B', 'b');
 insert into equatemarginfile values ('CM5K', convert_to(:t, 'UTF8'))", ":t", "CM5A|NSE|100\nCM5B|BSE|250.5\nCM5X|NSE|9");
            // RptParam is "filekey|x~job~1~6", and the 6 comes back as jobfor in Runs.
            Assert.StartsWith("200 Job CM5E recorded Success<", Site.Get("AutoJob/EquateMarginUpload.aspx?RptParam=CM5K|x~CM5E~1~6&key=" + Key));
            // CM5X is missing from the expected rows because only CM5A and CM5B exist in
            // clientmaster. Amounts come back with four decimals.
            Assert.Equal("CM5A NSE 100.0000;CM5B BSE 250.5000", Site.Sql(@"select string_agg(clientcode || ' ' || exchangecode || ' ' || amount, ';' order by clientcode)
 from marginbreakup where clientcode like 'CM5%' and margindate = current_date").Rows[0][0]);
            Assert.Equal("6 Success JobCompleteSucessfuly", Runs("CM5E"));
        }

        [Fact]
        public void JobReportMail()
        {
            // RptParam is "recipients~from~subject~body", with recipients separated by '|'. The
            // mail's To header is expected to list them separated by ", ".
            Assert.StartsWith("200 <", Site.Get("AutoJob/JobSendEmail.aspx?RptParam=" + Uri.EscapeDataString(Id + "c@x.test|" + Id + "d@x.test~cm5@x.test~CM5 " + Id + "~CM5 body")));
            Assert.Matches("To: " + Id + "c@x.test, " + Id + "d@x.test\\s+Subject: CM5 " + Id + "(?s).*CM5 body", Mail(Id + "d@x.test"));
            // A value with no tilde fields is rejected as an invalid format.
            Assert.StartsWith("200 Invalid Report Format<", Site.Get("AutoJob/JobSendEmail.aspx?RptParam=x"));
        }
    }
}
