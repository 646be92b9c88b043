/*
 * Tests LDSifiService SMS lists: bill summary, client control statement, exchange ledger balance,
 * net position and delivery shortage. List calls an operation, expects a file name starting with
 * NDT, then downloads and decompresses that file into a DataTable. It returns only client SF6A's
 * rows. Rows seeds two clients, settlements 61 (17–19 Nov) and 62 (20–21 Nov), four trades and
 * five ledger entries.
 */
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Xunit;

namespace Tests
{
    public class SifiSmsBalancesTests
    {
        const string Svc = "Services/LDSifiService.svc", D = "2026-11-18";

        static DataRow[] List(string op, params object[] args)
        {
            string name = Site.Call(Svc, "http://tempuri.org/ILDSifiService/" + op, null, new object[] { "tFinancialYear", "2026-2027", "tFirmNumber", "01" }.Concat(args).ToArray())
                .Value("{http://tempuri.org/}" + op + "Result");
            Assert.StartsWith("NDT", name);
            var t = Compressor.DecompExecute<DataTable>(File.ReadAllBytes(Site.DownloadFile(name)));
            // Filters on clientcode when the table has it and on accountcode otherwise.
            return t.Select((t.Columns.Contains("clientcode") ? "client" : "account") + "code = 'SF6A'");
        }

        static void Rows()
        {
            // Split() with no arguments splits on whitespace. Tables starting with "s" are keyed
            // by exchange code, the rest by client code.
            foreach (string t in "settlementmaster trades ledger clientmaster".Split())
                Site.Sql("delete from " + t + " where " + (t[0] == 's' ? "exchangecode" : "clientcode") + " like 'SF6%'");
            // SF6A's ledger holds a bill of 100 on SF6X, a receipt of -30, a bill of 50 on SF6Z
            // and a receipt of 999 dated 25 Nov, after the report date. SF6B's entry stays out of
            // SF6A's rows.
            Site.Sql(@"delete from subbrokvariation where clientcode = 'SF6A';
insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'SF6A', 'SF6 A'), ('01', 'SF6B', 'SF6 B');
insert into settlementmaster values ('01', 'SF6X', 'NSECD', 61, '2026-11-17', '2026-11-19'), ('01', 'SF6X', 'NSECD', 62, '2026-11-20', '2026-11-21');
insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) values
 ('01', 'SF6X', 'NSECD', 61, '2026-11-18', 'SF6A', 'SF6S', 10, 100), ('01', 'SF6X', 'NSECD', 61, '2026-11-18', 'SF6A', 'SF6S', -4, 110),
 ('01', 'SF6X', 'NSECD', 61, '2026-11-18', 'SF6A', 'SF6U', -5, 50), ('01', 'SF6X', 'NSECD', 62, '2026-11-20', 'SF6A', 'SF6T', -3, 20);
insert into ledger (firmnumber, vouchertype, voucherdate, clientcode, exchangecode, booktypecode, settlementno, amount) values
 ('01', 'BL', '2026-11-18', 'SF6A', 'SF6X', 'NSECD', 61, 100), ('01', 'RC', '2026-11-17', 'SF6A', 'SF6X', null, null, -30),
 ('01', 'BL', '2026-11-18', 'SF6A', 'SF6Z', 'NSECD', 62, 50), ('01', 'RC', '2026-11-17', 'SF6B', 'SF6X', null, null, 1), ('01', 'RC', '2026-11-25', 'SF6A', 'SF6X', null, null, 999)");
        }

        [Fact]
        public void BalanceLists()
        {
            Rows();
            var bill = List("SMS_BillSummary", "tdTransactiondate", D).Single();
            // The ledger of 20 matches -30 + 50, and the net of 120 is the bill of 100 plus 20.
            Assert.Equal(new object[] { 100m, 20m, 120m }, new[] { bill["bill"], bill["ledger"], bill["net"] });
            var control = List("SMS_ClientControlStatement", "tdStartdate", "2026-04-01", "tdEnddate", D, "tdSpandate", D, "tdPoadate", D, "tdMarketdate", D, "tnUptodate", 1).Single();
            // 120 = 100 - 30 + 50. The 25 Nov entry is left out.
            Assert.Equal(120m, control["ledgerbalance"]);
            var ex = List("SMS_ExLedBal", "tdFinStartDt", "2026-04-01", "tdFinEndDt", D, "tcFirstexchange", "SF6X").Single();
            // The SF6X column and the balance both come to 100 - 30 = 70, without SF6Z's 50.
            Assert.Equal(new object[] { 70m, 70m }, new[] { ex["SF6X"], ex["balance"] });
            Site.Sql("insert into subbrokvariation values ('01', 'SF6K', 'SF6A', 'SF6X', 0)");
            // Once SF6A has a sub-broker variation row, tnIgnoresubbroker 1 drops SF6A from the
            // statement.
            Assert.Empty(List("SMS_ClientControlStatement", "tdEnddate", D, "tnIgnoresubbroker", 1));
        }

        [Fact]
        public void PositionLists()
        {
            Rows();
            var net = List("SMS_TradesNetPosition", "tdTransactiondate", D);
            // SF6S nets 10 - 4 = 6 and SF6U nets -5. SF6T, traded on 20 Nov, is not listed.
            Assert.Equal("SF6S 6.0000 60.00,SF6U -5.0000 0.00", string.Join(",", net.Select(r => r["scripcode"] + " " + r["netqty"] + " " + r["notional"])));
            var shortage = List("SMS_ShortageDeliveryOutward_Final", "tdTransactiondate", D, "tdMarketdate", D).Single();
            // The short quantity of 5 is SF6U's net sale.
            Assert.Equal(new object[] { "SF6U", 5m }, new[] { shortage["scripcode"], shortage["shortqty"] });
        }
    }
}
