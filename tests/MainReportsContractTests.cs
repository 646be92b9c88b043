/*
 * Integration checks for the contract, settlement, brokerage and funding operations of
 * MainReportsService, run against a live database. Each check first seeds or clears rows with
 * Site.Sql, or through Trades, then calls an operation through C and inspects the zipped DataTable
 * in the reply. Rows keeps only clients whose codes start with M2, so rows left by other suites do
 * not disturb the assertions. The checks share fixed codes: exchange M2X, book type N and scrip
 * M2S. Each check reseeds what it needs and does not rely on the order in which checks run.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class MainReportsContractTests
    {
        /// <summary>
        /// D is 11 May 2020, the transaction date used by most calls.
        /// </summary>
        static readonly DateTime D = M(5, 11);

        static DateTime M(int month, int day) => new DateTime(2020, month, day);

        /// <summary>
        /// Arguments after the operation name are alternating parameter names and values, sent with
        /// a fresh login.
        /// </summary>
        static XElement C(string op, params object[] a) => Site.Call("Services/MainReportsService.svc", op, Site.Login(), a);

        /// <summary>
        /// A reply element such as ContclifilterResponse is renamed to ContclifilterResult to find
        /// the zipped table, and DataTable.Select then drops every client not matching M2%.
        /// </summary>
        static DataRow[] Rows(XElement r) => r.Unzip<DataTable>(r.Name.LocalName.Replace("Response", "Result")).Select("clientcode like 'M2%'");

        static void Trades(string rows)
        {
            // Deletes M2 rows from four tables, recreates clients M2A, M2B and M2C, and inserts
            // one trade for each tuple in rows. Each tuple is (client, date, settlement, segment,
            // quantity, rate, brokerage), and exchange, book type and scrip are fixed.
            Site.Sql(string.Concat("trades,clientmaster,dematinout,marginfunding".Split(',').Select(t => "delete from " + t + " where clientcode like 'M2%'; ")) + "insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'M2A', 'A'), ('01', 'M2B', 'B'), ('01', 'M2C', 'C'); " +
                "insert into trades (firmnumber, clientcode, tradedate, exchangecode, booktypecode, settlementno, segment, quantity, rate, brokerage, scripcode) " +
                "select '01', c, d::date, 'M2X', 'N', s, g, q, r, k, 'M2S' from (values " + rows + ") v(c, d, s, g, q, r, k)");
        }

        [Fact]
        public void SettlementOfDayAfterHoliday()
        {
            // 6 May is a holiday on M2X. Settlement 1 runs from 4 to 6 May and settlement 2 from 7
            // to 8 May.
            Site.Sql("delete from settlementmaster where exchangecode = 'M2X'; delete from holidaymaster where exchangecode = 'M2X'; insert into holidaymaster values ('M2X', '2020-05-06'); " +
                "insert into settlementmaster values ('01', 'M2X', 'N', 1, '2020-05-04', '2020-05-06'), ('01', 'M2X', 'N', 2, '2020-05-07', '2020-05-08')");
            var r = C("getSettlementmaster", "tcExchangecode", "M2X", "tdTranDate", M(5, 7));
            // 7 May falls inside settlement 2's range.
            Assert.Equal(2, r.Unzip<DataTable>("getSettlementmasterResult").Rows.Cast<DataRow>().Single()["settlementno"]);
            // The day before 7 May is the holiday, so the previous trading day is 5 May and the
            // one before that is 4 May.
            Assert.Equal("2020-05-05 2020-05-04", r.Value("PreTrdDate") + " " + r.Value("PreTrd2Date"));
            // An exchange with no settlements yields no result table.
            Assert.Null(C("getSettlementmaster", "tcExchangecode", "M2NONE", "tdTranDate", D).Unzip<DataTable>("getSettlementmasterResult"));
        }

        [Fact]
        public void ContractsDueAndDerivatives()
        {
            // M2A and M2B trade on D, while M2C trades a day later.
            Trades("('M2A', '2020-05-11', 7, 'FO', 5, 100, 1), ('M2B', '2020-05-11', 8, 'FO', 3, 100, 1), ('M2C', '2020-05-12', 7, 'FO', 2, 10, 1)");
            // Only clients with trades on D are listed, across all their settlements.
            Assert.Equal(new[] { "M2A", "M2B" }, Rows(C("Contclifilter", "tdTransactiondate", D, "tnEntirecontract", 1)).Select(x => x["clientcode"]));
            // Restricting to settlement 7 leaves M2A, whose value is 5 × 100 = 500.
            var fo = Rows(C("derivativescontract", "tcExchangecode", "M2X", "tcBooktypecode", "N", "tnSettlement", 7, "tdTransactiondate", D, "tnEntirecontract", 1, "cLdParam1", ""));
            Assert.Equal(new object[] { "M2A", 500m }, new[] { fo.Single()["clientcode"], fo[0]["value"] });
            // These parameter values are expected to raise a SOAP fault whose message mentions a
            // password.
            Assert.Contains("password", Assert.Throws<SoapFault>(() => C("derivativescontract", "cLdParam1", "fenra", "cLdParam2", "x", "DataString", Site.DataString)).Message);
        }

        [Fact]
        public void DigitalAndMergedContractFilters()
        {
            Trades("('M2A', '2020-05-11', 7, 'CM', 5, 100, 1), ('M2B', '2020-05-11', 7, 'CM', 3, 100, 1)");
            // M2A is given segment M2M, whose exchange type is COM. M2B's trade is moved to scrip
            // M2T.
            Site.Sql("delete from exchangemaster where exchangecode = 'M2M'; insert into exchangemaster values ('M2M', 'M2 Commodity', 'COM'); " +
                "update clientmaster set segments = 'M2X,M2M' where clientcode = 'M2A'; update trades set scripcode = 'M2T' where clientcode = 'M2B'");
            // With only commodity clients requested, the digital filter writes M2A alone to the
            // CSV.
            C("Contdigitalclifilter", "tdTransactiondate", D, "tnEntirecontract", 1, "tnOnlycommodityclients", 1, "tcFileLocation", "m2digital.csv");
            Assert.Equal(new[] { "M2A" }, System.IO.File.ReadAllLines(Site.DownloadFile("m2digital.csv")).Where(l => l.StartsWith("M2")).Select(l => l.Split(',')[0]));
            // The M2S scrip filter excludes M2B, whose trade is now in M2T.
            Assert.Equal(new[] { "M2A" }, Rows(C("MergedContract", "tdTransactiondate", D, "tnEntirecontract", 1, "tcScripfilter", "M2S", "UserName", "")).Select(x => x["clientcode"]));
        }

        [Fact]
        public void BrokerageOfTwoPeriods()
        {
            // The trades carry brokerage 10 in May, 4 in April and 50 in March.
            Trades("('M2A', '2020-05-11', 9, 'CM', 2, 10, 10), ('M2A', '2020-04-13', 8, 'CM', 2, 10, 4), ('M2A', '2020-03-13', 7, 'CM', 2, 10, 50)");
            DataRow row = C("getbrokdatecompare", "tnEntireexchange", 1, "tnEntirebooktype", 1, "tdStartdate", M(5, 1), "tdEnddate", M(5, 31), "tdPrevstartdate", M(4, 1),
                "tdPrevenddate", M(4, 30), "tcMainstring", "M2A").Unzip<DataTable>("getbrokdatecompareResult").Rows[0];
            // The current period (May) gives 10 and the previous period (April) gives 4. March's
            // 50 falls outside both periods.
            Assert.Equal(new object[] { 10m, 4m }, new[] { row["currentbrokerage"], row["previousbrokerage"] });
        }

        [Fact]
        public void NbfcControlListsOnlyClients()
        {
            // M2A holds CM stock worth 10 × 50 = 500 and also has an FO trade.
            Trades("('M2A', '2020-05-11', 9, 'CM', 10, 50, 0), ('M2A', '2020-05-11', 9, 'FO', 2, 520, 0)");
            // M2K has a ledger entry but no clientmaster row.
            Site.Sql("delete from ledger where clientcode like 'M2%'; insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2020-05-11', 'M2A', 100), ('01', '2020-05-11', 'M2K', 1000)");
            // Only M2A is reported, with stock value 500 from its CM trade alone.
            Assert.Equal(new object[] { "M2A", 500m }, Rows(C("Nbfcctrl", "tdPoadate", D, "tdFinancedate", D, "tdMarketdate", D)).SelectMany(x => new[] { x["clientcode"], x["stockvalue"] }));
        }

        [Fact]
        public void NcdHoldingAfterReversal()
        {
            // This trade is seeded only so that Trades resets the M2 tables and clients.
            Trades("('M2A', '2020-05-11', 9, 'CM', 1, 1, 0)");
            // Two inward entries of 25 and 10 units of the NCD scrip are recorded for the same
            // beneficiary.
            Site.Sql("insert into isinmaster values ('M2I', 'M2', 'NCD') on conflict do nothing; insert into scripmaster values ('M2N', 'M2', 'M2I') on conflict do nothing; insert into dematinout " +
                "(firmnumber, transdate, clientcode, scripcode, trantype, quantity, dpid, beneficiaryid) values ('01', now(), 'M2A', 'M2N', 'I', 25, 'IN1', 'M2B1'), ('01', now(), 'M2A', 'M2N', 'I', 10, 'IN1', 'M2B1')");
            // The uploaded file names the highest transid, which is reversed.
            C("SaveDematreversal", "tcXmlFilename", Site.Upload("m2rev", Site.Sql("select max(transid) from dematinout").Rows[0][0] + ""), "tdTransactiondate", D);
            // After the reversal, 25 units remain.
            Assert.Equal(25m, Rows(C("getNCDClientBen")).Single()["quantity"]);
        }

        [Fact]
        public void ShortDeliveryDebit()
        {
            // M2A sells 100 at 50, and M2B buys 10.
            Trades("('M2A', '2020-05-11', 9, 'CM', -100, 50, 0), ('M2B', '2020-05-11', 9, 'CM', 10, 50, 0)");
            // M2A delivered 40 of the 100 in settlement 9.
            Site.Sql("insert into dematinout (firmnumber, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity) values ('01', 'M2X', 'N', 9, now(), 'M2A', 'M2S', 'I', 40)");
            DataRow row = Rows(C("Provisionalauctiondr", "tnMarkuppercentage", 10, "tdTransactiondate", D, "tcExchangecode", "M2X", "tcBooktypecode", "N", "tnSettlement", 9)).Single();
            // The short quantity is 100 − 40 = 60, and the debit is 60 × 50 × 1.10 = 3300 with the
            // 10% markup.
            Assert.Equal(new object[] { "M2A", 60m, 3300m }, new[] { row["clientcode"], row["shortqty"], row["debit"] });
        }

        [Fact]
        public void MtfShortfall()
        {
            // This is the only M2S trade, so its rate of 90 is the price at which the funded stock
            // is valued.
            Trades("('M2B', '2020-05-05', 9, 'CM', 1, 90, 0)");
            // M2B's funding is dated 20 May, after D.
            Site.Sql("insert into marginfunding (firmnumber, fundingdate, clientcode, scripcode, quantity, fundedamount) values ('01', '2020-05-04', 'M2A', 'M2S', 100, 6000), ('01', '2020-05-20', 'M2B', 'M2S', 1, 50)");
            DataRow row = Rows(C("Sebimtfctrl", "_param", new ModContractParam { TransactionDate = D, MarketDate = D, MarginPercent = 50 })).Single();
            // The stock value is 100 × 90 = 9000 and 50% of it is 4500. The client's own share is
            // 9000 − 6000 = 3000, so the shortfall is 4500 − 3000 = 1500.
            Assert.Equal(new object[] { "M2A", 9000m, 6000m, 1500m }, new[] { row["clientcode"], row["stockvalue"], row["funded"], row["shortfall"] });
        }
    }
}
