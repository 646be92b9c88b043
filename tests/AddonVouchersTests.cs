/*
 * Tests the addon voucher service over SOAP against seeded ledger rows. Each test resets the AD5
 * rows through Make, calls an operation with the default login, and checks the rows, message text
 * or download file that comes back. Call, Rows and Said all take the operation name followed by
 * name/value argument pairs, and read the reply element named after the operation plus "Result".
 * Tests share one database, so each one relies on Make wiping earlier rows before it seeds its
 * own.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class AddonVouchersTests
    {
        const string Svc = "Services/AddonService.svc";
        /// <summary>
        /// Every test passes this as its voucher or transaction date. It falls after the
        /// voucherdate that Make gives each seeded row.
        /// </summary>
        static readonly DateTime D = new DateTime(2026, 12, 7);

        static System.Xml.Linq.XElement Call(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);

        /// <summary>
        /// Reads the rows of the zipped DataTable that the result names. A result with no zip name
        /// gives null, and Select then throws.
        /// </summary>
        static DataRow[] Rows(string op, params object[] a) => Call(op, a).Unzip<DataTable>(op + "Result").Select();

        static string Said(string op, params object[] a) => Call(op, a).Value(op + "Result");

        /// <summary>
        /// Runs as one batch. It deletes every AD5-prefixed ledger row and all span penalty rows,
        /// keeps the two clients (on conflict do nothing lets reruns pass), then inserts one ledger
        /// row per tuple. A tuple is (clientcode, amount, voucherno), and the fixed
        /// ('AD5',0,'CRAD5') row always goes in. column3 is PostgreSQL's name for the third VALUES
        /// column, so vouchertype is the first two characters of voucherno: 'JVAD5J' gives 'JV',
        /// and null gives null.
        /// </summary>
        static void Make(string rows) => Site.Sql("delete from ledger where clientcode like 'AD5%'; delete from spanpenalty; insert into clientmaster (firmnumber, clientcode, clientname) values " +
            "('01','AD5A','AD5A'), ('01','AD5B','AD5B') on conflict do nothing; insert into ledger (firmnumber, financialyear, voucherdate, clientcode, amount, voucherno, vouchertype) " +
            "select '01','2026-2027','2026-12-01',*, left(column3,2) from (values ('AD5',0,'CRAD5'), " + rows + ") v");

        [Fact]
        public void OffsetVouchers()
        {
            Make("('AD5A',40,null),('AD5B',-15,null)");
            // The offset requests are Model objects, so Site sends them as a data contract list.
            var done = Call("Offsetdrcrexepr", "vGetOffDeCrExeParm", new[] { "AD5A", "AD5B" }.Select(c => new OffDeCrExeParm { ClientCode = c, OffsetAccount = "AD5F", VoucherDate = D }).ToList());
            // Collects every descendant with this local name, whatever its namespace, in document
            // order.
            string[] Of(string n) => done.Descendants().Where(e => e.Name.LocalName == n).Select(e => e.Value).ToArray();
            Assert.Equal(new[] { 40m, -15m }, Of("Amount").Select(decimal.Parse));
            // The test expects the range between the first and second returned voucher numbers to
            // cover four rows.
            Assert.Equal("4 voucher row(s) deleted", Said("SPBulkVouchDel", "tcStarVou", Of("VoucherNo")[0], "tcEndVou", Of("VoucherNo")[1]));
            // Make has removed the AD5 offset rows, so the OF9 to OF10 range matches nothing.
            Make("('AD5A',1,'PAD')");
            Assert.Equal("0 voucher row(s) deleted", Said("SPBulkVouchDel", "tcStarVou", "OF9", "tcEndVou", "OF10"));
        }

        [Fact]
        public void WriteOff()
        {
            Make("('AD5A',5,null),('AD5B',500,null)");
            // Single fails unless exactly one AD5-prefixed client is listed, with 5 in its third
            // column.
            Assert.Equal(5m, Rows("getWritoffBal").Single(r => $"{r[0]}".StartsWith("AD5"))[2]);
            // nchkFilegen 1 also writes AD5W.csv; the returned amount is the balance of 5 with its
            // sign turned.
            Assert.Equal(-5m, Rows("ExProcWriteOff", "vGetWriteOffExProcExeParm", new WriteOffExProcParam { ToDate = D, VoucherDate = D, ClientCode = "AD5A", AccountCode = "AD5W" },
                "nchkFilegen", 1, "FileName", "AD5W.csv")[0][2]);
            Assert.Contains(",AD5W,5.0000", File.ReadAllText(Site.DownloadFile("AD5W.csv")));
        }

        [Fact]
        public void JournalVoucherCount()
        {
            Make("('AD5B',-1,'JVAD5J')");
            int n = int.Parse(Said("GetTotalVoucher"));
            // Before the call only JVAD5J exists; afterwards JVAD5J, JVAD5K and JVAD5L exist.
            // Three rows are added but the expected rise is 2, which matches a count of distinct
            // voucher numbers.
            Make("('AD5A',1,'JVAD5J'),('AD5A',2,'JVAD5K'),('AD5A',2,'JVAD5L')");
            Assert.Equal(n + 2 + "", Said("GetTotalVoucher"));
        }

        [Fact]
        public void EffectiveBalance()
        {
            // AD5A's balance is 40 - 15 = 25; AD5B's 9 must not count.
            Make("('AD5A',40,null),('AD5A',-15,null),('AD5B',9,null)");
            var r = Call("EffectiveLedgerBalSC", "ClientCode", "AD5A", "TransDate", D);
            Assert.Equal(25m, r.Unzip<DataTable>("EffectiveLedgerBalSCResult").Select().Single()[4]);
            // The tcFileName out value names a CSV in the download folder.
            Assert.Contains("AD5A,AD5A,25", File.ReadAllText(Site.DownloadFile(r.Value("tcFileName"))));
        }

        [Fact]
        public void SpanPenaltyJV()
        {
            Make("('AD5A',1,null)");
            Site.Sql("insert into settlementmaster values ('01','AD5','N',1,'2026-12-01','2026-12-05'), ('01','AD5','N',2,'2026-12-07','2026-12-09') " +
                "on conflict do nothing; insert into spanpenalty values ('01','AD5','N',2,'AD5A',30), ('01','AD5','N',1,'AD5A',9)");
            // The date falls in settlement 2's period, which is returned in the fourth column.
            Assert.Equal(2, Rows("getSettlementMaster", "tnAngleselection", 1, "tcExchangecode", "AD5", "tdTransactiondate", D).Single()[3]);
            // The second row carries settlement 2's penalty of 30 as -30, not settlement 1's 9.
            Assert.Equal(-30m, Rows("UpdateSpanPenalty", "objSpanPenaltyJVRequest", new SpanPenaltyJVRequestSC { ExchangeCode = "AD5", BookTypeCode = "N", SettlementNo = 2, AccountCode = "AD5P" },
                "dtTransDate", D)[1][2]);
        }
    }
}
