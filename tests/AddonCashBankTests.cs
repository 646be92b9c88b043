/*
 * Tests AddonService's cash and bank operations through the site. Each test uses Site.Sql to clear
 * and seed its own ledger, cheque or trade rows under client codes starting AD6, then calls the
 * service and checks the reply text or the single row returned. The seeded rows set every expected
 * count and value, so changing them means changing the assertions.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class AddonCashBankTests
    {
        const string Svc = "Services/AddonService.svc";
        static readonly DateTime D = new DateTime(2026, 6, 3);

        /// <summary>
        /// Unzips the DataTable returned under op plus "Result". Single fails unless exactly one
        /// row comes back, so each caller seeds data that leaves just one match.
        /// </summary>
        static DataRow Row(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>().Single();

        [Fact]
        public void AutoCashBank()
        {
            Site.Sql("delete from ledger where clientcode like 'AD6%'");
            // Each p_Str line is client|amount|cheque, under the date and bank in p_ComionStr.
            // p_msg is sent empty and comes back holding the count.
            var r = Site.Call(Svc, "UpdateAutoCashBank", Site.Login(), "p_ComionStr", "2026-05-04|AD6BK", "p_Str", "AD6C1|500|4455\nAD6C2|70|4456", "p_msg", "");
            Assert.Equal("2 voucher(s) posted", r.Value("p_msg"));
            var row = Row("getChequeDetails", "tcAcCode", "AD6BK", "tcCheque", "4455");
            Assert.Equal("AD6C1 500.0000", row["clientcode"] + " " + row["amount"]);
        }

        [Fact]
        public void ChequeReturn()
        {
            Site.Sql("delete from chequereturn where boxseries = 'AD6B'; delete from auditdatabase where accountcode like 'AD6%'; " +
                "delete from ledger where clientcode like 'AD6%'; insert into ledger (firmnumber, voucherno, voucherdate, clientcode, amount, chequeno, bankcode) values " +
                "('01', 'AD6V1', '2026-06-02', 'AD6R', -900, '1', 'AD6BK'), ('01', 'AD6V2', '2026-07-02', 'AD6R', -50, '2', 'AD6BK')");
            // The window from 2026-06-01 to 2026-06-03 takes AD6V1 (dated 06-02) but not AD6V2
            // (07-02), so one row comes back, its -900 read as 900.
            var p = new modChqRetDetailsparam { FromDate = D.AddDays(-2), ToDate = D, BankCode = "AD6BK", ClientCode = "AD6R", BoxSeries = "AD6B" };
            var row = Row("getChqRetDetails", "param", p);
            Assert.Equal(900m, row["amount"]);
            Assert.Equal("1 cheque(s) returned", Site.Call(Svc, "SaveChqRetDetails", Site.Login(), "list", new[] { new modChqRetDetails { EntryId = (int)row["entryid"], ReturnDate = D, ReturnCode = "AD6" } }, "param", p).Value("SaveChqRetDetailsResult"));
            Assert.Equal("AD6", Row("getChqRetDetails", "param", p)["returncode"]);
            // The audit lookup covers today, the day the save above ran, rather than the vouchers'
            // dates.
            p.FromDate = p.ToDate = DateTime.Today;
            Assert.Equal("AD6V1", Row("getChqRetAuditDetails", "param", p)["voucherno"]);
        }

        [Fact]
        public void UnMarkBankRecon()
        {
            // Rows[0][0] is AD6U1's entryid, the first one returned; unmarking it must leave AD6U2
            // as the only reconciled row.
            int id = (int)Site.Sql("delete from ledger where clientcode like 'AD6%'; insert into ledger (firmnumber, voucherno, voucherdate, clientcode, amount, reconciled) values " +
                "('01', 'AD6U1', '2026-06-02', 'AD6BK', 300, true), ('01', 'AD6U2', '2026-06-02', 'AD6BK', 40, true) returning entryid").Rows[0][0];
            Assert.Equal("AD6U1", Row("UnMarkBankRecon", "lstUnMarkBankReco", new[] { new UnMarkBankReconData { EntryId = id } })["voucherno"]);
            Assert.Equal("AD6U2", Site.Sql("select string_agg(voucherno, ',') from ledger where clientcode = 'AD6BK' and reconciled").Rows[0][0]);
        }

        [Fact]
        public void BankRecoVoucherDate()
        {
            // All four rows share voucher AD6W but differ in year, type and code, and only the
            // bank's row is reconciled. The range from D to a year later covers their clearance
            // date of 2026-12-08, and two rows are expected to change.
            Site.Sql("delete from ledger where clientcode like 'AD6%'; insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, amount, reconciled, clearancedate) " +
                "select '01', y, 'AD6W', t, '2026-06-01', c, 1, c = 'AD6BK', '2026-12-08' from (values ('2026-2027', 'BP', 'AD6BK'), ('2026-2027', 'BP', 'AD6C'), ('2025-2026', 'BP', 'AD6J'), ('2026-2027', 'JV', 'AD6J')) v(y, t, c)");
            Assert.Equal("2 voucher row(s) updated", Site.Call(Svc, "UpdateBankRecoVoucherDate", Site.Login(), "objBankRecoVoucherDateRequestSC",
                new BankRecoVoucherDateRequestSC { BankCode = "AD6BK", FromDate = D, ToDate = D.AddYears(1) }).Value("UpdateBankRecoVoucherDateResult"));
        }

        [Fact]
        public void DigitalContracts()
        {
            Site.Sql("delete from trades where clientcode like 'AD6%'; delete from digitalcontract where clientcode like 'AD6%'; insert into trades " +
                "(firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate, contractno) values ('01', 'N', '2026-06-03', 'AD6D', 'X', 10, 5, 7), " +
                "('01', 'N', '2026-06-03', 'AD6D', 'Y', 2, 4, 7), ('01', 'N', '2026-08-03', 'AD6D', 'X', 1, 1, 8)");
            object[] a = { "Clientcode", "AD6D", "StartDate", D, "EndDate", D.AddDays(9), "lcSelect", "U" };
            // Contract 7 on 2026-06-03 is worth 10×5 + 2×4 = 58. Contract 8 (2026-08-03) falls
            // after the end date of 2026-06-12.
            Assert.Equal(58m, Row("getDigitalContract", a)["value"]);
            Assert.Equal("fenra", Row("DigtalContractSave", "_DigCont", new[] { new DigitalContract { ClientCode = "AD6D", ContractNo = 7, TradeDate = D } })["signedby"]);
            // Index 7 holds lcSelect's value; after the save, switching it from U to S must still
            // return contract 7.
            a[7] = "S";
            Assert.Equal(7, Row("getDigitalContract", a)["contractno"]);
        }
    }
}
