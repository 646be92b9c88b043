/*
 * Exercises the Service1 export and margin-funding operations against a shared database that the
 * constructor reseeds; xUnit builds a new instance, and so reruns the constructor, for every test.
 * The seed clears all X-prefixed clients, trades, ledger and funding rows, then adds two firm 01
 * clients (X1 flagged NRI, X2 not), three trades on one day and one JV ledger entry per client.
 * Tests call operations through Site.Call and check returned values, unzipped tables, or files
 * read back from the download folder by Lines. The margin test depends on its own order: funding
 * is saved first, and the risk factor, breakup and scheduler calls then read it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Service1: the NRI, Norkom, position, PSGL and PASM exports and margin funding.</summary>
    public class ExportTests
    {
        const string Svc = "Service1.svc";
        /// <summary>
        /// The seeded trade and voucher dates equal this day, so every call passing Day sees the
        /// seeded rows.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 4, 15);

        public ExportTests()
        {
            // Deleting first makes the seed repeatable; funding rows are cleared too, so a save
            // from an earlier run cannot change the figures asserted below.
            Site.Sql("delete from trades where clientcode like 'X%'; delete from ledger where clientcode like 'X%'; delete from clientmaster where clientcode like 'X%'; delete from marginfunding where clientcode like 'X%'");
            // X1 was created inside the Norkom master window that starts on the first of the
            // month, and X2 before it, which is why only X1 is expected from that query.
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, branchcode, regioncode, pan, bankcode, bankaccount, isnri, createddate) values " +
                "('01', 'X1', 'Nri Kumar', 'B1', 'R1', 'ABCDE1234F', 'HDFC', '50100', true, '2026-04-10'), ('01', 'X2', 'Local Shah', 'B2', 'R2', 'PQRSX9876K', 'HDFC', '50200', false, '2026-03-01')");
            // X1 buys 100 and sells 40 INFY, netting 60; X2's single TCS trade stays separate.
            Site.Sql("insert into trades (firmnumber, exchangecode, tradedate, clientcode, branchcode, scripcode, quantity, rate, brokerage) values " +
                "('01', 'NSE', '2026-04-15', 'X1', 'B1', 'INFY', 100, 1500, 150), ('01', 'NSE', '2026-04-15', 'X1', 'B1', 'INFY', -40, 1510, 60), ('01', 'NSE', '2026-04-15', 'X2', 'B2', 'TCS', 10, 4000, 40)");
            // X1's 45000 and X2's -1000 sum to 44000, the second figure the PSGL line must carry.
            Site.Sql("insert into ledger (firmnumber, financialyear, voucherdate, clientcode, exchangecode, vouchertype, amount) values " +
                "('01', '2026-2027', '2026-04-15', 'X1', 'NSE', 'JV', 45000), ('01', '2026-2027', '2026-04-15', 'X2', 'NSE', 'JV', -1000)");
        }

        /// <summary>
        /// Resolves a file name to its path in the download folder and returns its lines.
        /// </summary>
        static string[] Lines(string file)
        {
            return File.ReadAllLines(Site.DownloadFile(file));
        }

        [Fact]
        public void NriFileHoldsTheNriClientsTrades()
        {
            var response = Site.Call(Svc, "LD_GetNrifileExport", Site.Login(), "tdStartdate", Day, "tdEnddate", Day, "tcBankCode", "HDFC", "tcFirmnumber", "01", "tcFileFormat", "CSV");
            string[] lines = Lines(response.Element("LD_GetNrifileExportResult").Value);
            // Three lines are expected, while the detail table holds two rows: the two trades of
            // X1, the only seeded NRI client.
            Assert.Equal(3, lines.Length);
            // The sell is written as SELL with an unsigned quantity of 40, though it is stored as
            // -40.
            Assert.Contains(lines, l => l.StartsWith("X1,Nri Kumar") && l.Contains(",SELL,40"));
            Assert.Equal(2, response.Unzip<DataTable>("loNriDetails").Rows.Count);
            // p_Date carries the current day in dd/MM/yyyy form, not the requested trade day.
            Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy"), response.Value("p_Date"));
        }

        [Fact]
        public void NorkomMasterAndExport()
        {
            var mast = Site.Call(Svc, "LD_GetNorkomMast", Site.Login(), "tnEntireDate", 0, "tnEntireModified", 0, "tdFromDate", new DateTime(2026, 4, 1), "tdToDate", Day,
                "tnEntireBranch", 1, "tcBrcode", "", "tnEntireRegion", 1, "tcRegCode", "", "tcFirmnumber", "01");
            // Single fails if X2 or any other X row also comes back, so this checks the
            // creation-date window as well as the presence of X1.
            Assert.Equal("X1", mast.Unzip<DataTable>("LD_GetNorkomMastResult").Rows.Cast<DataRow>().Single(r => ((string)r["clientcode"]).StartsWith("X"))["clientcode"]);

            // p_Str lists the client codes to export, separated by commas.
            var export = Site.Call(Svc, "LD_NorkomExport", Site.Login(), "p_Str", "X1,X2", "tcFirmnumber", "01");
            string[] lines = Lines(export.Element("LD_NorkomExportResult").Value);
            Assert.Equal(3, lines.Length);
            Assert.Contains(lines, l => l.Contains("PQRSX9876K"));
        }

        [Fact]
        public void PositionAndPasmFilesNetTheTrades()
        {
            var response = Site.Call(Svc, "LD_PositionFileExport", Site.Login(), "tcFirmFilter", "01", "tcStockOutputFilename", "STOCK_T.txt", "tcClientFilter", "X1,X2",
                "toGridVal", null, "tdTransactiondate", Day);
            // 60 is X1's net INFY quantity: 100 bought less 40 sold.
            Assert.Contains(Lines("STOCK_T.txt"), l => l.Contains("X1|") && l.Contains("|INFY|60"));
            Assert.Equal(2, response.Unzip<DataTable>("toGridVal").Rows.Count);

            // p_Str is a pipe-separated parameter string that includes Site.DataString, a branch,
            // firm 01 and the financial year.
            var pasm = Site.Call(Svc, "LD_AutoPASMfile", Site.Login(), "p_Str", "fenra|Fenra#2026|" + Site.DataString + "|HO|01|2026-2027", "p_Error", "", "tcOption", "PASM");
            Assert.Contains(Lines(pasm.Value("LD_AutoPASMfileResult")), l => l.Contains("ABCDE1234F") && l.Contains("INFY"));
        }

        [Fact]
        public void PsglSummarisesTheLedgerAndRecordsAutoRuns()
        {
            // The pipe-separated job holds firm 01, the PSGL option, the output file name and the
            // same day as both from and to date.
            string job = "|||01|PSGL|PSGL_T.txt|||2026-04-15|2026-04-15";
            var response = Site.Call(Svc, "LD_PSGLInterface", Site.Login(), "p_Str", job, "tcFinancialyear", "2026-2027", "p_Error", "");
            Assert.Equal("PSGL_T.txt", response.Element("LD_PSGLInterfaceResult").Value);
            Assert.Contains(Lines("PSGL_T.txt"), l => l.Contains("|45000.") && l.Contains("|44000."));

            Site.Call(Svc, "LD_AutoPSGLInterface", Site.Login(), "p_Str", job, "tcFinancialyear", "2026-2027", "srvSendEmailDet", "gl@fenra.test", "p_Error", "");
            // The auto run must record its e-mail argument in psglinterfacerun; the row with the
            // newest runid is read back.
            Assert.Equal("gl@fenra.test", Site.Sql("select sendemaildet from psglinterfacerun order by runid desc fetch first 1 rows only").Rows[0]["sendemaildet"]);
        }

        [Fact]
        public void MarginFundingIsSavedAndMeasured()
        {
            // The upload has one pipe-separated line per client; X1's 60 × 1500 gives the 90000
            // funded amount checked below, and X2's line carries an extra fifth field.
            File.WriteAllLines(Site.DownloadFile("mtf-t.txt"), new[] { "X1|INFY|60|1500", "X2|TCS|10|4000|20000" });
            var saved = Site.Call(Svc, "LD_MarginFundingSave", Site.Login(), "tdStartdate", Day, "tcFirmnumber", "01", "tcFinancialyear", "2026-2027", "lcXmlFileName", "mtf-t.txt",
                "tnProductgroup", 1, "tcOptionType", "MTF", "p_Error", "");
            Assert.Equal("2 record(s) saved", saved.Value("LD_MarginFundingSaveResult"));
            Assert.Equal(90000m, Site.Sql("select fundedamount from marginfunding where clientcode = 'X1'").Rows[0]["fundedamount"]);

            var risk = Site.Call(Svc, "LD_MarginFundingriskfactor", Site.Login(), "tnHaircut", 50, "tdStartdate", Day, "tcFirmFilter", "01", "p_Error", "", "ExpFileDet", null);
            DataRow x1 = risk.Unzip<DataTable>("LD_MarginFundingriskfactorResult").Rows.Cast<DataRow>().Single(r => (string)r["clientcode"] == "X1");
            Assert.Equal(99.34m, Convert.ToDecimal(x1["riskfactor"]));
            Assert.Contains(Lines(risk.Element("ExpFileDet").Value), l => l.Contains(",X1,Nri Kumar,"));

            // The export writes to the given file name, which must hold the same X1 row as the
            // file named in ExpFileDet.
            Site.Call(Svc, "LD_MarginFundingriskfactorExport", Site.Login(), "FileName", "risk-t.csv", "tcFirmFilter", "01", "tdTransactiondate", Day, "tnRepledgevar", 50);
            Assert.Contains(Lines("risk-t.csv"), l => l.Contains(",X1,Nri Kumar,"));

            var breakup = Site.Call(Svc, "LD_MarginFundingBreakup", Site.Login(), "tnHaircut", 50, "tdStartdate", Day, "tcClientcode", "X1");
            // 45300 is half of 90600, which is X1's net 60 shares at 1510 (the rate of the later
            // INFY trade), matching the haircut of 50.
            Assert.Equal(45300m, Convert.ToDecimal(breakup.Unzip<DataTable>("LD_MarginFundingBreakupResult").Rows[0]["stockafterhaircut"]));
            // With the POA date one day before the trades, the breakup returns no table at all,
            // and the risk factor below reports a stock value of 0 for X1.
            Assert.Null(Site.Call(Svc, "LD_MarginFundingBreakup", Site.Login(), "tdPoadate", Day.AddDays(-1), "tcClientcode", "X1").Unzip<DataTable>("LD_MarginFundingBreakupResult"));
            Assert.Equal(0m, Site.Call(Svc, "LD_MarginFundingriskfactor", Site.Login(), "tdPoadate", Day.AddDays(-1))
                .Unzip<DataTable>("LD_MarginFundingriskfactorResult").Select("clientcode = 'X1'")[0]["stockvalue"]);
            // The MARGIN option writes a file named from the transaction date in yyyyMMdd form;
            // with the earlier POA date, the sixth column of X1's line is 0.00.
            Site.Call(Svc, "LD_AutoScheduler", Site.Login(), "tdTransactiondate", Day, "tdPoadate", Day.AddDays(-1), "tcFirmFilter", "01", "tcOptionName", "MARGIN", "P_Error", "");
            Assert.Equal("0.00", Lines("MarginFundingRiskFactor_20260415.csv").Single(l => l.StartsWith("01,X1,")).Split(',')[5]);
        }

        [Fact]
        public void AutoSchedulerRunsTheNamedExport()
        {
            // The NORKOM option must return the seeded X1 among its rows.
            var response = Site.Call(Svc, "LD_AutoScheduler", Site.Login(), "tdStartdate", new DateTime(2026, 4, 1), "tdEnddate", Day, "tcFirmnumber", "01", "tnEntirebranch", 1, "tcOptionName", "NORKOM", "P_Error", "");
            Assert.Contains(response.Unzip<DataTable>("LD_AutoSchedulerResult").Rows.Cast<DataRow>(), r => (string)r["clientcode"] == "X1");
            // An unrecognised option name must leave a non-empty P_Error.
            var unknown = Site.Call(Svc, "LD_AutoScheduler", Site.Login(), "tcOptionName", "NOSUCH", "P_Error", "");
            Assert.NotEqual("", unknown.Value("P_Error"));
        }
    }
}
