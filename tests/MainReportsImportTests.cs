/*
 * Exercises the MainReportsService operations that read uploaded pipe-delimited files or compute
 * per-client figures. Each check creates its clients through Clients, uploads a file where needed,
 * calls the service through Site.Call, and checks both the reply and the tables the call wrote.
 * Clients bind every code with a dedicated prefix, so each check clears only its own rows before
 * reseeding.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>MainReportsService: imports, client-wise DPC, notional P&amp;L, printing charges, active flags and the IFSCI export.</summary>
    public class MainReportsImportTests
    {
        const string Svc = "Services/MainReportsService.svc";

        /// <summary>
        /// For each code, deletes the client's ledger, trade, printing-charge and clientmaster
        /// rows, then recreates the client with a DPC rate of 18. The code is bound as :c.
        /// </summary>
        static void Clients(params string[] codes)
        {
            foreach (string c in codes)
                Site.Sql("delete from ledger where clientcode = :c; delete from trades where clientcode = :c; delete from printingcharge where clientcode = :c; delete from clientmaster where clientcode = :c; " +
                    "insert into clientmaster (firmnumber, clientcode, clientname, dpcrate) values ('01', :c, :c, 18)", ":c", c);
        }

        [Fact]
        public void ImportInactScripStoresTheFileScrips()
        {
            Site.Sql("delete from inactivescrip where exchangecode = 'MRI'");
            // Each argument becomes one line of code|name.
            Site.Upload("mri_inact.txt", "MRIS1|One", "MRIS2|Two");
            // Both lines are expected to be stored for exchange MRI.
            Assert.Equal("2 scrip(s) imported", Site.Call(Svc, "ImportInactScrip", Site.Login(), "tcFilename", "mri_inact.txt", "tcExch", "MRI").Value("ImportInactScripResult"));
            Assert.Equal(2, Site.Sql("select * from inactivescrip where exchangecode = 'MRI'").Rows.Count);
        }

        [Fact]
        public void InsertDebarredEntiryListsTheEntities()
        {
            Clients("MRID1");
            // Only the first PAN in the file belongs to a client.
            Site.Sql("delete from debarredentity where pan like 'MRIPA%'; update clientmaster set pan = 'MRIPA0001A' where clientcode = 'MRID1'");
            // The second line carries only a PAN and a name, without an order number or dates.
            Site.Upload("mri_debar.txt", "MRIPA0001A|Entity A|ORD1|01/04/2026|31/03/2027", "MRIPA0002B|Entity B");
            DataTable rows = Site.Call(Svc, "InsertDebarredEntiry", Site.Login(), "tcFilename", "mri_debar.txt", "tcOptionName", "").Unzip<DataTable>("InsertDebarredEntiryResult");
            // Both entities are listed, but only the first one is matched to client MRID1.
            Assert.Equal(new[] { "MRIPA0001A", "MRIPA0002B" }, rows.Rows.Cast<DataRow>().Select(r => r["pan"].ToString()));
            Assert.Equal("MRID1", rows.Rows[0]["clientcode"]);
        }

        [Fact]
        public void ClientWiseDPCChargesTheDebitDays()
        {
            Clients("MRIC1", "MRIC2");
            // MRIC1 has a debit balance of 10000 and MRIC2 has a credit of 5000, so only MRIC1 is
            // charged.
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-05-01', 'MRIC1', 10000), ('01', '2026-05-01', 'MRIC2', -5000)");
            var r = Site.Call(Svc, "ClientWiseDPCDetails", Site.Login(), "tdStartdate", new DateTime(2026, 5, 1), "tdEnddate", new DateTime(2026, 5, 10), "tnDatasessionid", 0,
                "tnCreditInterest", 0, "tnExcludefo", 0, "tnSetoff", 1, "tcExchangecode", "", "tnIncludemargin", 0, "tnChargeabove", 0);
            var mine = r.Unzip<DataTable>("ClientWiseDPCDetailsResult").Rows.Cast<DataRow>().Where(x => x["clientcode"].ToString().StartsWith("MRIC")).ToList();
            Assert.Equal("MRIC1", mine.Single()["clientcode"]);
            // 1 May to 10 May inclusive gives 10 debit days.
            Assert.Equal(10L, Convert.ToInt64(mine[0]["debitdays"]));
            // 10000 × 18 / 36500 × 10 = 49.315, which rounds to 49.32.
            Assert.Equal(Math.Round(10000m * 18 / 36500 * 10, 2), mine[0]["interest"]);
            Assert.Contains("MRIC1", File.ReadAllText(Site.DownloadFile(r.Value("CsvFileName"))));
        }

        [Fact]
        public void NotionalSummaryGivesTheLoss()
        {
            Clients("MRIN1");
            // The strike price of 45 is set on 2 May. The settlement 901 trade buys 100 at 50, and
            // the settlement 902 trade lies outside the settlement filter.
            Site.Sql("delete from strikeprice where scripcode = 'MRINS'; insert into strikeprice values ('01', '2026-05-02', 'MRINS', 45); " +
                "insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) values " +
                "('01', 'NSE', 'N', 901, '2026-05-01', 'MRIN1', 'MRINS', 100, 50), ('01', 'NSE', 'N', 902, '2026-05-01', 'MRIN1', 'MRINS', 30, 40)");
            DataTable rows = Site.Call(Svc, "getNotionalProfitLossSummary", Site.Login(), "tnAngleselection", 0, "tcClientfilter", "MRIN1", "tcScripfilter", "", "tcCashhavingfilter", "",
                "tcFohavingfilter", "", "tcCashTransactiontype", "", "tcFoTransactiontype", "", "tcCashsettlementfilter", "NSE|N|901", "tcFosettlementfilter", "").Unzip<DataTable>("getNotionalProfitLossSummaryResult");
            // The notional loss is 100 × (45 − 50) = −500.
            Assert.Equal(-500m, rows.Rows.Cast<DataRow>().Single()["notionalpl"]);
        }

        [Fact]
        public void PrintingChargesAreRecordedPerCopy()
        {
            Clients("MRIP1");
            // The report is charged 2.5 per copy.
            Site.Sql("insert into printingchargemaster values ('01', 'MRIRPT', 'Bill', 2.5) on conflict do nothing");
            Site.Call(Svc, "InsertPrintingCharges", Site.Login(), "tcClientCode", "MRIP1", "tcReportCode", "MRIRPT", "tdDateofPrint", new DateTime(2026, 5, 4), "tnNoofCopies", 2);
            // 3 copies × 2.5 gives a charge of 7.50.
            Assert.Contains("charge 7.50", Site.Call(Svc, "InsertPrintingCharges", Site.Login(), "tcClientCode", "MRIP1", "tcReportCode", "MRIRPT", "tdDateofPrint", new DateTime(2026, 5, 5), "tnNoofCopies", 3).Value("InsertPrintingChargesResult"));
            // The two prints together give 2 × 2.5 + 7.5 = 12.5.
            Assert.Equal(12.5m, Site.Sql("select sum(charge) from printingcharge where clientcode = 'MRIP1'").Rows[0][0]);
        }

        [Fact]
        public void ActiveFlagsAndIfsciModifiedClients()
        {
            Clients("MRIF1", "MRIF2");
            // Both clients start with old creation and modification dates.
            Site.Sql("update clientmaster set modifieddate = '2020-01-01', createddate = '2020-01-01' where clientcode like 'MRIF%'");
            Site.Upload("mri_flags.txt", "MRIF1|N");
            Assert.Equal("1 active flag(s) saved", Site.Call(Svc, "SaveActiveflag", Site.Login(), "lcFileName", "mri_flags.txt").Value("SaveActiveflagResult"));
            var r = Site.Call(Svc, "getIFSCI", Site.Login(), "tcSelectionCriteria", "MRIF1,MRIF2", "tlOpeningDate", false, "tlModifiedDate", true,
                "tdStartdate", DateTime.Today, "tdEnddate", DateTime.Today);
            string[] lines = File.ReadAllLines(Site.DownloadFile(r.Element("getIFSCIResult").Elements().Single(e => e.Name.LocalName == "ZipName").Value));
            // The first line is skipped as a header. Only MRIF1, whose flag the import just saved,
            // is expected among clients modified today.
            Assert.Equal("MRIF1", lines.Skip(1).Single().Split(',')[0]);
        }
    }
}
