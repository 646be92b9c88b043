using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>DayToDayService part 2, e2: bank receipts, payment checking, brokerage, auto pay, refunds and charges.</summary>
    public class DayToDayE2Tests
    {
        const string Svc = "Service/DayToDayService.svc";
        static readonly DateTime Day = new DateTime(2026, 6, 1);

        /// <summary>Clears the E2 rows; makes the clients and ledger rows "client amount voucherno type [bounced]", comma-separated.</summary>
        static void Clients(string ledger, params string[] codes)
        {
            Site.Sql("delete from smscharge where clientcode like 'E2%'; delete from ledger where clientcode like 'E2%'; delete from trades where clientcode like 'E2%'; " +
                "delete from clientmaster where clientcode like 'E2%'; insert into clientmaster (firmnumber, clientcode, clientname) select '01', c, c from unnest(:c) c; " +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount, voucherno, vouchertype, bounced) select '01', '2026-06-01', split_part(x, ' ', 1), " +
                "cast(split_part(x, ' ', 2) as numeric), split_part(x, ' ', 3), split_part(x, ' ', 4), x like '% bounced' from unnest(string_to_array(:l, ',')) x", ":c", codes, ":l", ledger);
        }

        static decimal[] Balances(params string[] codes)
        {
            return codes.Select(c => Convert.ToDecimal(Site.Sql("select coalesce(sum(amount), 0) from ledger where clientcode = :c", ":c", c).Rows[0][0])).ToArray();
        }

        static XElement Call(string operation, params object[] args)
        {
            return Site.Call(Svc, operation, Site.Login(), args);
        }

        /// <summary>The result rows of E2 clients.</summary>
        static DataRow[] Rows(string operation, params object[] args)
        {
            return (Call(operation, args).Unzip<DataTable>(operation + "Result")?.Rows.Cast<DataRow>() ?? new DataRow[0]).Where(r => r["clientcode"].ToString().StartsWith("E2")).ToArray();
        }

        [Fact]
        public void YesBankAddPostsACreditALine()
        {
            Clients("", "E2YB1", "E2YB2", "E2YBK");
            File.WriteAllLines(Site.DownloadFile("e2yes.txt"), new[] { "E2YB1|100|501|", "E2YB2|250.5|502|" });
            Call("YesBankAdd", "tcYesbankXmlfile", "e2yes.txt", "tdVoucherdate", Day, "tcCashbankcode", "E2YBK");
            Assert.Equal(new[] { -100m, -250.5m, 350.5m }, Balances("E2YB1", "E2YB2", "E2YBK"));
        }

        [Fact]
        public void PaymentCheckedOrDeletedLeavesTheList()
        {
            Clients("E2MC1 10 E2V1 BP,E2MC2 20 E2V2 BP", "E2MC1", "E2MC2");
            Func<int> pending = () => Rows("PaymentCheckerMaker", "tdEffectiveDate", Day, "tdLastDate", Day).Length;
            Assert.Equal(2, pending());
            File.WriteAllLines(Site.DownloadFile("e2mc.txt"), new[] { "E2V1" });
            Assert.Equal("1 voucher(s) checked", Call("PaymentCheckerMakerSave", "FileName", "e2mc.txt").Value("PaymentCheckerMakerSaveResult"));
            Assert.Equal("1 voucher(s) deleted", Call("PaymentCheckerMakerDelete", "VouchrNumber", new[] { "E2V2" }).Value("PaymentCheckerMakerDeleteResult"));
            Assert.Equal(0, pending());
        }

        [Fact]
        public void AccruedAgainstRealizedWhereTheyDiffer()
        {
            Clients("E2AR1 300,E2AR1 -100,E2AR2 50,E2AR2 -50", "E2AR1", "E2AR2");
            DataRow row = Rows("getAccruedrealized", "tnEntireexchange", 1, "tnEntirebooktype", 1, "tdStartdate", Day, "tdEnddate", Day, "tnDifference", 1, "p_Error", "").Single();
            Assert.Equal(new object[] { "E2AR1", 300m, 100m }, new[] { row["clientcode"], row["accrued"], row["realized"] });
        }

        [Fact]
        public void ClientInCreditIsPaid()
        {
            Clients("E2AP1 -500,E2AP2 -50", "E2AP1", "E2AP2");
            Assert.Equal(500m, Rows("payauto", "tdLastdate", Day, "tnIgnoreamount", 100).Single()["amount"]);
            File.WriteAllLines(Site.DownloadFile("e2pay.txt"), new[] { "E2AP1|500" });
            Call("payautoSave", "tdVoucherdate", Day, "tcXmlFile", "e2pay.txt", "tcCashbankcode", "E2BK", "tnCqddno", 7001);
            Assert.Equal(0m, Balances("E2AP1")[0]);
            Assert.Equal("7001", Site.Sql("select chequeno from ledger where clientcode = 'E2AP1' and chequeno is not null").Rows[0][0]);
        }

        [Fact]
        public void TurnoverChargesAboveTheRateAreRefunded()
        {
            Clients("", "E2TR1", "E2TRA");
            Site.Sql("insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate, trxcharges) values ('01', 'E2X', '2026-06-01', 'E2TR1', 'S', 100, 1000, 50)");
            var param = new getTurnChargesRefund { ExchangeCode = "E2X", FromDate = Day, ToDate = Day, JournalDate = Day, Rate = 0.03m, Account = "E2TRA", PostJv = 1 };
            Assert.Equal(20m, Rows("getTurnoChargesRefundDetails", "TurnChargesRefund", param).Single()["refund"]);
            Assert.Equal(new[] { -20m, 20m }, Balances("E2TR1", "E2TRA"));
        }

        [Fact]
        public void BouncedChequeIsCharged()
        {
            Clients("E2CB1 -1000 E2BR1 BR bounced", "E2CB1", "E2CBA");
            var param = new getTurnChargesRefund { FromDate = Day, ToDate = Day, JournalDate = Day, Rate = 200, Account = "E2CBA" };
            Assert.Equal("E2BR1", Rows("ChequeBounceChargesDetails", "param", param).Single()["voucherno"]);
            File.WriteAllLines(Site.DownloadFile("e2cb.txt"), new[] { "E2BR1|E2CB1|" });
            Call("SaveChequeBounceChargesDetails", "param", param, "tcChequexmlfile", "e2cb.txt");
            Assert.Equal(new[] { -800m, -200m }, Balances("E2CB1", "E2CBA"));
        }

        [Fact]
        public void SmsChargesArePostedAsAJournal()
        {
            Clients("", "E2SM1", "E2SM2", "E2SMA");
            Site.Sql("insert into smscharge (firmnumber, clientcode, sentdate, charge) values ('01', 'E2SM1', '2026-06-01', 1.5), ('01', 'E2SM1', '2026-06-01', 1.5), ('01', 'E2SM2', '2026-06-01', 1)");
            Call("GenerateSmsCharges", "tdJournaldate", Day, "tcCreditAccount", "E2SMA");
            Assert.Equal(new[] { 3m, 1m, -4m }, Balances("E2SM1", "E2SM2", "E2SMA"));
        }
    }
}
