/*
 * Tests QweryDataService reports and exports on pool holdings, stock ageing, movements,
 * POA-to-NBFC transfers, delivery lists and demat transactions. Every test first calls Setup,
 * which wipes all Q7-prefixed data and seeds client Q7A under pool Q7BEN; some tests then add rows
 * of their own. Call posts an operation with name/value argument pairs under a fresh login. Rows
 * unpacks the zipped table from the operation's Result element, and Printed reads back the file
 * whose name the reply returns.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class BeneficiaryHoldingTests
    {
        /// <summary>
        /// Site.Login() is evaluated on every call, so each operation runs under its own login.
        /// </summary>
        static XElement Call(string op, params object[] args) => Site.Call("Services/QweryDataService.svc", op, Site.Login(), args);

        /// <summary>
        /// Converts the rows to an array so that tests can apply Single, Select and indexing to
        /// them.
        /// </summary>
        static DataRow[] Rows(string op, params object[] args) => Call(op, args).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>().ToArray();

        /// <summary>
        /// Takes the file name from the first child of the named element. First throws if that
        /// element has no children.
        /// </summary>
        static string Printed(XElement response, string name) => File.ReadAllText(Site.DownloadFile(response.Element(name).Elements().First().Value));

        static readonly DateTime May1 = new DateTime(2026, 5, 1), May10 = new DateTime(2026, 5, 10);

        /// <summary>
        /// Alternating parameter names and values. Tests extend the array with Concat, adding whole
        /// name/value pairs so the pairing stays aligned.
        /// </summary>
        static readonly object[] Filters = { "tnEntireexchange", 1, "tcBeneficiaryfilter", "Q7BEN", "tnEntirebranch", 1, "tnEntireregion", 1, "tnEntirezone", 1, "tdMarketdate", May10 };

        // Q7A (pool Q7BEN) bought 15 Q7S, sold 10 in 701 at 25; the 10 came in May 1, 4 went back May 5; 5 Q7T came in 2025; 3 Q7S go to the NBFC May 4
        static void Setup()
        {
            // Deletes the Q7% client rows from each listed table, with clientmaster cleared last,
            // then removes the pool map, the Q7X settlements and the Q7 scrips before seeding
            // again.
            Site.Sql(string.Concat(new[] { "trades", "dematinout", "bentransfer", "poatransfer", "clientdpaccount", "clientmaster" }.Select(t => "delete from " + t + " where clientcode like 'Q7%';")) +
                "delete from beneficiaryidmap where dpcode = 'Q7BEN'; delete from settlementmaster where exchangecode = 'Q7X'; delete from scripmaster where scripcode like 'Q7%';" +
                "insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01', 'Q7A', 'Q7C', 'Q7BR');" +
                "insert into beneficiaryidmap values ('01', 'Q7X', 'Q7BR', 'IN1', 'Q7BEN'); insert into scripmaster (scripcode, scripname, isin) values ('Q7S', 'S', 'INEQ7S'), ('Q7T', 'T', 'INEQ7T');" +
                "insert into clientdpaccount (firmnumber, clientcode, dpid, beneficiaryid, isdefault, poa) values ('01', 'Q7A', 'IN300', 'Q7BENA', true, true);" +
                "insert into settlementmaster values ('01', 'Q7X', 'N', 701, '2026-05-01', '2026-05-02', '2026-05-03', '2026-05-04');" +
                "insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'Q7X', 'N', 700, '2026-04-01', 'Q7A', 'Q7S', 15, 25), " +
                "('01', 'Q7X', 'N', 701, '2026-05-02', 'Q7A', 'Q7S', -10, 25);" +
                "insert into dematinout (firmnumber, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity) values ('01', 'Q7X', 'N', 701, '2026-05-01', 'Q7A', 'Q7S', 'I', 10), " +
                "('01', 'Q7X', 'N', 1, '2025-01-01', 'Q7A', 'Q7T', 'I', 5);" +
                "insert into bentransfer (firmnumber, exchangecode, clientcode, scripcode, quantity, transferdate) values ('01', 'Q7X', 'Q7A', 'Q7S', 4, '2026-05-05');" +
                "insert into poatransfer (firmnumber, kind, exchangecode, clientcode, scripcode, quantity, poadate, executiondate) values ('01', 'N', 'Q7X', 'Q7A', 'Q7S', 3, '2026-05-03', '2026-05-04')");
        }

        [Fact]
        public void BeneficiaryHoldingValued()
        {
            Setup();
            // Adds an FO-segment trade of 1 at rate 7. The row is still expected at rate 25, which
            // shows that this trade does not set the valuation rate.
            Site.Sql("insert into trades (firmnumber, exchangecode, segment, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'Q7X', 'FO', '2026-05-06', 'Q7A', 'Q7S', 1, 7)");
            DataRow row = Rows("getBenholdingsum", Filters.Concat(new object[] { "tdTransactiondate", May10 }).ToArray()).Single(r => (string)r["scripcode"] == "Q7S");
            Assert.Equal(6m, row["quantity"]);
            // The value is 6 units times the rate of 25, which gives 150.
            Assert.Equal(150m, row["value"]);
            // The file line is made of pool, scrip, quantity, scrip name, rate and value.
            Assert.Contains("Q7BEN,Q7S,6.0000,S,25.0000,150", Printed(Call("getBenholdingdosfile", Filters.Concat(new object[] { "tdTransactiondate", May10, "tcFileName", "Q7Hold.csv" }).ToArray()), "getBenholdingdosfileResult"));
        }

        [Fact]
        public void StockAgeingRanges()
        {
            Setup();
            // Sends 2 of the 5 Q7T units back, so 3 should remain in the oldest ageing bucket.
            Site.Sql("insert into bentransfer (firmnumber, exchangecode, clientcode, scripcode, quantity, transferdate) values ('01', 'Q7X', 'Q7A', 'Q7T', 2, '2026-05-05')");
            DataRow[] rows = Rows("getStockAgeing", Filters.Concat(new object[] { "tdHoldingdate", May10 }).ToArray());
            // All 6 remaining Q7S units are expected in the newest bucket, from 0 to 30 days.
            Assert.Equal(6m, rows.Single(r => (string)r["scripcode"] == "Q7S")["days0to30"]);
            Assert.Equal(3m, rows.Single(r => (string)r["scripcode"] == "Q7T")["days366to99999"]);
        }

        [Fact]
        public void BeneficiaryMovement()
        {
            Setup();
            // The same arguments drive both the grid and the printed file, so the two outputs must
            // agree.
            object[] args = Filters.Concat(new object[] { "tdStartdate", May1, "tdEnddate", May10, "tcScripfilter", "Q7S" }).ToArray();
            // The transfer of 4 back to the client is expected as a negative quantity.
            Assert.Equal(-4m, Rows("getBeneficiarydetails", args).Single(r => (string)r["movement"] == "To client")["quantity"]);
            Assert.Contains("Demat in,10", Printed(Call("getBeneficiaryDetDosprint", args.Concat(new object[] { "tcFileName", "Q7Ben.csv" }).ToArray()), "getBeneficiaryDetDosprintResult"));
        }

        [Fact]
        public void PoaToNbfcFileWritten()
        {
            Setup();
            // Takes no Filters. The line holds client, DP id, beneficiary id, two empty fields,
            // ISIN and the 3 units moved on the execution date.
            Assert.Contains("Q7A,IN300,Q7BENA,,,INEQ7S,3", Printed(Call("getPOAtoNBFCExport", "tcFilepath", "Q7Poa.csv", "tdExecutiondate", new DateTime(2026, 5, 4), "tcDepository", "NSDL"), "getPOAtoNBFCExportResult"));
            Assert.Equal(3m, Rows("getbenaccount", "tdStartdate", May1, "tdenddate", May10, "tnIncludensdl", 1).Single(r => (string)r["clientcode"] == "Q7A")["quantity"]);
            // The export reply echoes the requested file name in tcexporfile.
            Assert.Equal("Q7Exp.csv", Call("getbenfilexport", "dtstartdate", new DateTime(2026, 5, 4), "lcFileName", "Q7Exp.csv").Value("tcexporfile"));
        }

        [Fact]
        public void DeliveryListed()
        {
            Setup();
            var criteria = new DelSharesDematCriteria { ExchangeCode = "Q7X", BookTypeCode = "N", Settlement = 701 };
            DataRow row = Rows("getDelSharesDemat", "objDelSharesDematCriteria", criteria).Single();
            // For settlement 701 the full 10 due are delivered, so nothing is pending.
            Assert.Equal(new object[] { 10m, 10m, 0m }, new[] { row["due"], row["delivered"], row["pending"] });
            Assert.Equal(10m, Rows("getGlobalDelSharesDemat", "tcExchangecode", "Q7X", "tcBooktypecode", "N", "tnStartsettlement", 701, "tcFirmFilter", "01").Single()["delivered"]);
            // Q7B gets only a buy of 1 in settlement 700, which gives the client list a second Q7
            // client to exclude.
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'Q7B', 'Q7B'); insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) " +
                "values ('01', 'Q7X', 'N', 700, '2026-04-01', 'Q7B', 'Q7S', 1, 25)");
            // Codes are filtered to the Q7 prefix so that clients from other tests cannot change
            // the result. Only Q7A is expected for settlement 701.
            Assert.Equal(new[] { "Q7A" }, Rows("getDelSharesClList", "_Cashstring", "Q7X|N|701", "tdPoadate", May10).Select(r => (string)r["clientcode"]).Where(c => c.StartsWith("Q7")));
            // The expected value is the third of the dates that Setup stores for settlement 701.
            Assert.Equal(new DateTime(2026, 5, 3), Rows("getSettleDate", "tcExchange", "Q7X", "tcBooktype", "N", "tnSettlement", 701)[0]["payindate"]);
        }

        [Fact]
        public void ClientDematTransactions()
        {
            Setup();
            DataRow[] rows = Rows("demattransaction", "tdStartdate", May1, "tdEnddate", May10, "tnIncludebeneficiary", 1, "tcClientfilter", "Q7A", "tnEntireexchange", 1);
            // The demat-in row is expected first and the transfer row second, in that order.
            Assert.Equal(new[] { "I", "B" }, rows.Select(r => (string)r["trantype"]));
            XElement print = Call("getDosdemattransaction", "tdStartdate", May1, "tdEnddate", May10, "tnEntireexchange", 1, "tnFileType", 1, "tcfilename", "Q7Demat.csv", "UDSstr", "Q7A", "redUds", 1);
            Assert.Equal("CSV", print.Value("p_OutputType"));
            Assert.Contains("Q7A,Q7C", Printed(print, "getDosdemattransactionResult"));
            // The holdings line is made of client, DP id, beneficiary id, ISIN, scrip, quantity 5
            // and rate 25.
            Assert.Contains("Q7A,IN300,Q7BENA,INEQ7S,Q7S,5.0000,25", Printed(Call("getDematHldgsDatfiles", "tcMainstring", "Q7A", "tdEnddate", May10), "getDematHldgsDatfilesResult"));
        }
    }
}
