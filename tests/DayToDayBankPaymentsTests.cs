/*
 * Tests bank and payment operations of DayToDayService, calling the service and checking ledger
 * balances afterwards. Given resets all E2 rows and seeds clients and ledger entries from a
 * compact text. Balance sums each code's ledger amounts, and Rows keeps only the E2 rows of a
 * returned table. Upload files are written to the download folder, and the service is given just
 * their names.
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
    public class DayToDayBankPaymentsTests
    {
        /// <summary>
        /// Day matches the 2026-06-01 voucher date that Given hard-codes into every ledger row.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 6, 1);

        /// <summary>Clears E2 rows; adds clients, ledger rows "code amount voucher type [b=bounced]".</summary>
        static void Given(string ledger, params string[] codes)
        {
            // :l is split on ',' into entries and each entry on spaces. An entry such as "E2CB1
            // -1000 E2BR1 BR b" becomes client, amount, voucher number and type, and the token 'b'
            // marks it bounced. Missing tokens, as in "E2AR1 300", read past the array end and
            // become null. Clients come only from codes, so a call with none leaves no E2 clients.
            Site.Sql("delete from ledger where clientcode like 'E2%'; delete from trades where clientcode like 'E2%'; " +
                "delete from clientmaster where clientcode like 'E2%'; insert into clientmaster (firmnumber, clientcode, clientname) select '01', c, c from unnest(:c) c; " +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount, voucherno, vouchertype, bounced) select '01', '2026-06-01', a[1], " +
                "cast(a[2] as numeric), a[3], a[4], 'b' = any(a) from (select string_to_array(x, ' ') a from unnest(string_to_array(:l, ',')) x) t", ":c", codes, ":l", ledger);
        }

        /// <summary>
        /// Returns one summed balance per code, in the order the codes were given.
        /// </summary>
        static decimal[] Balance(params string[] codes) => codes.Select(c => Convert.ToDecimal(Site.Sql("select sum(amount) from ledger where clientcode = :c", ":c", c).Rows[0][0])).ToArray();

        static XElement Call(string op, params object[] args) => Site.Call("Service/DayToDayService.svc", op, Site.Login(), args);

        static string Text(string op, params object[] args) => Call(op, args).Value(op + "Result");

        /// <summary>
        /// A null table gives an empty array. The E2 filter keeps rows left by other data out of
        /// counts and Single calls.
        /// </summary>
        static DataRow[] Rows(string op, params object[] args) => (Call(op, args).Unzip<DataTable>(op + "Result")?.Rows.Cast<DataRow>() ?? new DataRow[0]).Where(r => $"{r["clientcode"]}".StartsWith("E2")).ToArray();

        [Fact]
        public void YesBankReceipts()
        {
            Given("", "E2YB1", "E2YB2");
            File.WriteAllLines(Site.DownloadFile("e2y.txt"), new[] { "E2YB1|100", "E2YB2|250.5" });
            Call("YesBankAdd", "tcYesbankXmlfile", "e2y.txt", "tdVoucherdate", Day, "tcCashbankcode", "E2BK", "tcExchangecode", "NSE");
            // Receipts credit each client (negative amounts) and debit the bank with their total,
            // 100 + 250.5 = 350.5.
            Assert.Equal(new[] { -100m, -250.5m, 350.5m }, Balance("E2YB1", "E2YB2", "E2BK"));
            // The test expects four NSE-tagged ledger rows for the two file lines.
            Assert.Equal(4L, Site.Sql("select count(*) from ledger where clientcode like 'E2%' and exchangecode = 'NSE'").Rows[0][0]);
        }

        [Fact]
        public void PaymentMakerChecker()
        {
            Given("E2MC1 10 E2V1 BP,E2MC2 20 E2V2 BP");
            Func<int> pending = () => Rows("PaymentCheckerMaker", "tdEffectiveDate", Day, "tdLastDate", Day).Length;
            // The two BP vouchers are listed as pending. Checking one and deleting the other
            // should leave none pending.
            Assert.Equal(2, pending());
            File.WriteAllLines(Site.DownloadFile("e2m.txt"), new[] { "E2V1" });
            Assert.Equal("1 voucher(s) checked", Text("PaymentCheckerMakerSave", "FileName", "e2m.txt"));
            Assert.Equal("1 voucher(s) deleted", Text("PaymentCheckerMakerDelete", "VouchrNumber", new[] { "E2V2" }));
            Assert.Equal(0, pending());
        }

        [Fact]
        public void AccruedAgainstRealized()
        {
            // E2AR1 accrued 300 but realized only 100. E2AR2's 50 is fully realized, so only E2AR1
            // is expected with tnDifference set.
            Given("E2AR1 300,E2AR1 -100,E2AR2 50,E2AR2 -50");
            DataRow row = Rows("getAccruedrealized", "tdStartdate", Day, "tdEnddate", Day, "tnDifference", 1).Single();
            Assert.Equal(new object[] { "E2AR1", 300m, 100m }, new[] { row["clientcode"], row["accrued"], row["realized"] });
        }

        [Fact]
        public void AutoPayVoucher()
        {
            // E2AP2's 50 is below the ignore amount of 100, and E2AP3 is flagged NRI and so
            // excluded. E2AP1's 500 payable, less its 100 margin, gives the single expected 400.
            Given("E2AP1 -500,E2AP2 -50,E2AP3 -400", "E2AP1", "E2AP2", "E2AP3");
            Site.Sql("update clientmaster set isnri = true where clientcode = 'E2AP3'; delete from clientmargin where clientcode = 'E2AP1'; insert into clientmargin values ('01', 'E2AP1', '2026-05-01', 100)");
            Assert.Equal(400m, Rows("payauto", "tdLastdate", Day, "tnIgnoreamount", 100, "tnIgnoreNriclient", 1, "tnIncludemargin", 1).Single()["amount"]);
            File.WriteAllLines(Site.DownloadFile("e2p.txt"), new[] { "E2AP1|500" });
            // Paying 500 against E2AP1's -500 brings its balance to 0. The voucher carries cheque
            // number 7001.
            Call("payautoSave", "tdVoucherdate", Day, "tcXmlFile", "e2p.txt", "tcCashbankcode", "E2BK", "tnCqddno", 7001);
            Assert.Equal(0m, Balance("E2AP1")[0]);
            Assert.Equal("7001", Site.Sql("select max(chequeno) from ledger where clientcode = 'E2AP1'").Rows[0][0]);
        }

        [Fact]
        public void TurnoverRefund()
        {
            Given("");
            Site.Sql("insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate, trxcharges) values ('01', 'E2X', '2026-06-01', 'E2TR1', 'S', 100, 1000, 50)");
            var param = new getTurnChargesRefund { ExchangeCode = "E2X", FromDate = Day, ToDate = Day, JournalDate = Day, Rate = 0.03m, Account = "E2TA", PostJv = 1 };
            Assert.Equal(20m, Rows("getTurnoChargesRefundDetails", "TurnChargesRefund", param).Single()["refund"]);
            // The refund is posted as a credit of 20 to the client and a debit of 20 to the refund
            // account.
            Assert.Equal(new[] { -20m, 20m }, Balance("E2TR1", "E2TA"));
        }

        [Fact]
        public void ChequeBounceCharges()
        {
            Given("E2CB1 -1000 E2BR1 BR b");
            // Rate is used here as the fixed bounce charge of 200.
            var param = new getTurnChargesRefund { FromDate = Day, ToDate = Day, JournalDate = Day, Rate = 200, Account = "E2CBA" };
            Assert.Equal("E2BR1", Rows("ChequeBounceChargesDetails", "param", param).Single()["voucherno"]);
            File.WriteAllLines(Site.DownloadFile("e2c.txt"), new[] { "E2BR1|E2CB1" });
            Call("SaveChequeBounceChargesDetails", "param", param, "tcChequexmlfile", "e2c.txt");
            // The 200 charge offsets the client's -1000 to give -800, with -200 on the charge
            // account.
            Assert.Equal(new[] { -800m, -200m }, Balance("E2CB1", "E2CBA"));
        }

        [Fact]
        public void SmsCharges()
        {
            Given("");
            // Three messages at 1.5 give 3 for E2SM1 and 1.5 for E2SM2, and credit -4.5 to the
            // account.
            Site.Sql("delete from smscharge where sentdate <= '2026-06-01'; insert into smscharge (firmnumber, clientcode, sentdate, charge) select '01', c, '2026-06-01', 1.5 from unnest('{E2SM1,E2SM1,E2SM2}'::text[]) c");
            Call("GenerateSmsCharges", "tdJournaldate", Day, "tcCreditAccount", "E2SMA");
            Assert.Equal(new[] { 3m, 1.5m, -4.5m }, Balance("E2SM1", "E2SM2", "E2SMA"));
        }
    }
}
