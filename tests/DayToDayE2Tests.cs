using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>DayToDayService part 2, e2: bank receipts, payment maker-checker, accrued brokerage, auto pay, refunds and charges.</summary>
    public class DayToDayE2Tests
    {
        const string Svc = "Service/DayToDayService.svc";
        static readonly DateTime Day = new DateTime(2026, 6, 1);

        static void Clients(string ledger, params string[] codes)
        {
            foreach (string code in codes)
                Site.Sql("delete from smscharge where clientcode = :c; delete from ledger where clientcode = :c; delete from trades where clientcode = :c; delete from clientmaster where clientcode = :c; " +
                    "insert into clientmaster (firmnumber, clientcode, clientname) values ('01', :c, :c)", ":c", code);
            if (ledger != null)
                Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount, voucherno, vouchertype, bounced) values " + ledger);
        }

        static decimal Balance(string code)
        {
            return Convert.ToDecimal(Site.Sql("select coalesce(sum(amount), 0) from ledger where clientcode = :c", ":c", code).Rows[0][0]);
        }

        static DataRow[] Rows(XElement result, string name, string prefix)
        {
            return (result.Unzip<DataTable>(name)?.Rows.Cast<DataRow>() ?? new DataRow[0]).Where(r => r["clientcode"].ToString().StartsWith(prefix)).ToArray();
        }

        [Fact]
        public void YesBankAddPostsACreditForEachLine()
        {
            Clients(null, "E2YB1", "E2YB2", "E2YBK");
            File.WriteAllLines(Site.DownloadFile("e2yes.txt"), new[] { "E2YB1|100|501|", "E2YB2|250.5|502|" });
            var result = Site.Call(Svc, "YesBankAdd", Site.Login(), "tcYesbankXmlfile", "e2yes.txt", "tdVoucherdate", Day, "tcCashbankcode", "E2YBK", "tcFilepath", "e2yesv.csv");
            Assert.Equal(new[] { -100m, -250.5m, 350.5m }, new[] { "E2YB1", "E2YB2", "E2YBK" }.Select(Balance));
            Assert.Equal("e2yesv.csv", result.Value("tcVoucherfile"));
        }

        [Fact]
        public void PaymentCheckedOrDeletedLeavesTheList()
        {
            Clients("('01', '2026-06-01', 'E2MC1', 10, 'E2V1', 'BP', false), ('01', '2026-06-01', 'E2MC2', 20, 'E2V2', 'BP', false)", "E2MC1", "E2MC2");
            Func<int> pending = () => Rows(Site.Call(Svc, "PaymentCheckerMaker", Site.Login(), "tdEffectiveDate", Day, "tdLastDate", Day), "PaymentCheckerMakerResult", "E2MC").Length;
            Assert.Equal(2, pending());
            File.WriteAllLines(Site.DownloadFile("e2mc.txt"), new[] { "E2V1" });
            Assert.Equal("1 voucher(s) checked", Site.Call(Svc, "PaymentCheckerMakerSave", Site.Login(), "FileName", "e2mc.txt").Value("PaymentCheckerMakerSaveResult"));
            Assert.Equal("1 voucher(s) deleted", Site.Call(Svc, "PaymentCheckerMakerDelete", Site.Login(), "VouchrNumber", new[] { "E2V2" }).Value("PaymentCheckerMakerDeleteResult"));
            Assert.Equal(0, pending());
        }

        [Fact]
        public void AccruedAgainstRealizedWhereTheyDiffer()
        {
            Clients("('01', '2026-06-01', 'E2AR1', 300, 'E2A', 'JV', false), ('01', '2026-06-01', 'E2AR1', -100, 'E2A', 'JV', false), " +
                "('01', '2026-06-01', 'E2AR2', 50, 'E2A', 'JV', false), ('01', '2026-06-01', 'E2AR2', -50, 'E2A', 'JV', false)", "E2AR1", "E2AR2");
            var result = Site.Call(Svc, "getAccruedrealized", Site.Login(), "tnEntireexchange", 1, "tnEntirebooktype", 1, "tdStartdate", Day, "tdEnddate", Day, "tnDifference", 1, "p_Error", "");
            DataRow row = Rows(result, "getAccruedrealizedResult", "E2AR").Single();
            Assert.Equal(new object[] { "E2AR1", 300m, 100m }, new[] { row["clientcode"], row["accrued"], row["realized"] });
        }

        [Fact]
        public void ClientInCreditIsPaidWithTheChequeGiven()
        {
            Clients("('01', '2026-06-01', 'E2AP1', -500, 'E2P', 'JV', false), ('01', '2026-06-01', 'E2AP2', -50, 'E2P', 'JV', false)", "E2AP1", "E2AP2");
            var proposed = Site.Call(Svc, "payauto", Site.Login(), "tdLastdate", Day, "tnIgnoreamount", 100);
            Assert.Equal(500m, Rows(proposed, "payautoResult", "E2AP").Single()["amount"]);
            Assert.Contains("E2AP2", proposed.Value("lcFirstex"));
            File.WriteAllLines(Site.DownloadFile("e2pay.txt"), new[] { "E2AP1|500" });
            Site.Call(Svc, "payautoSave", Site.Login(), "tdVoucherdate", Day, "tcXmlFile", "e2pay.txt", "tcCashbankcode", "E2BK", "tnCqddno", 7001);
            Assert.Equal(0m, Balance("E2AP1"));
            Assert.Equal("7001", Site.Sql("select chequeno from ledger where clientcode = 'E2AP1' and chequeno is not null").Rows[0][0]);
        }

        [Fact]
        public void TurnoverChargesAboveTheExchangeRateAreRefunded()
        {
            Clients(null, "E2TR1", "E2TRA");
            Site.Sql("insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate, trxcharges) values ('01', 'E2X', '2026-06-01', 'E2TR1', 'S', 100, 1000, 50)");
            var param = new getTurnChargesRefund { ExchangeCode = "E2X", FromDate = Day, ToDate = Day, JournalDate = Day, Rate = 0.03m, Account = "E2TRA", PostJv = 1 };
            var result = Site.Call(Svc, "getTurnoChargesRefundDetails", Site.Login(), "TurnChargesRefund", param);
            Assert.Equal(20m, Rows(result, "getTurnoChargesRefundDetailsResult", "E2TR").Single()["refund"]);
            Assert.Equal(new[] { -20m, 20m }, new[] { "E2TR1", "E2TRA" }.Select(Balance));
        }

        [Fact]
        public void BouncedChequeIsCharged()
        {
            Clients("('01', '2026-06-01', 'E2CB1', -1000, 'E2BR1', 'BR', true)", "E2CB1", "E2CBA");
            var param = new getTurnChargesRefund { FromDate = Day, ToDate = Day, JournalDate = Day, Rate = 200, Account = "E2CBA" };
            Assert.Equal("E2BR1", Rows(Site.Call(Svc, "ChequeBounceChargesDetails", Site.Login(), "param", param), "ChequeBounceChargesDetailsResult", "E2CB").Single()["voucherno"]);
            File.WriteAllLines(Site.DownloadFile("e2cb.txt"), new[] { "E2BR1|E2CB1|" });
            Site.Call(Svc, "SaveChequeBounceChargesDetails", Site.Login(), "param", param, "tcChequexmlfile", "e2cb.txt");
            Assert.Equal(new[] { -800m, -200m }, new[] { "E2CB1", "E2CBA" }.Select(Balance));
        }

        [Fact]
        public void SmsChargesArePostedAsAJournal()
        {
            Clients(null, "E2SM1", "E2SM2", "E2SMA");
            Site.Sql("insert into smscharge (firmnumber, clientcode, sentdate, charge) values ('01', 'E2SM1', '2026-06-01', 1.5), ('01', 'E2SM1', '2026-06-01', 1.5), ('01', 'E2SM2', '2026-06-01', 1)");
            Site.Call(Svc, "GenerateSmsCharges", Site.Login(), "tdJournaldate", Day, "tcCreditAccount", "E2SMA");
            Assert.Equal(new[] { 3m, 1m, -4m }, new[] { "E2SM1", "E2SM2", "E2SMA" }.Select(Balance));
        }
    }
}
