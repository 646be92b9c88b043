/*
 * Exercises the day-to-day service operations for menus, firms, cash-bank and journal vouchers,
 * settlement masters and liquidation footers. Call posts with a fresh login. Result reads the
 * "<op>Result" text, and Rows unzips that element into a DataTable and returns its rows. Some
 * operations also return extra named elements, such as SessionLimit, ContraDetail or p_msg, which
 * are read from the same returned XElement. Each test clears or seeds its own D1-prefixed rows, so
 * no test depends on another having run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Model.TransactionModel;
using Xunit;

namespace Tests
{
    public class DayToDayVoucherTests
    {
        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args);
        }

        static string Result(string operation, params object[] args)
        {
            return Call(operation, args).Value(operation + "Result");
        }

        static DataRow[] Rows(string operation, params object[] args)
        {
            // Select() with no filter returns every row of the unzipped table as an array.
            return Call(operation, args).Unzip<DataTable>(operation + "Result").Select();
        }

        [Fact]
        public void MenuRightsAndFirms()
        {
            // The insert is positional, and the '30' stored under SessionLimit is what MenuLevel
            // reports back.
            Site.Sql("delete from setupparameters where parametername = 'SessionLimit'; insert into setupparameters values ('01', '2026-2027', 'SessionLimit', '30')");
            Assert.Equal("30", Call("MenuLevel").Value("SessionLimit"));
            // MenuLevel also returns a zipped menu table alongside the SessionLimit element.
            Assert.Contains(Rows("MenuLevel"), r => (string)r["menuname"] == "Masters");
            // This check relies on a firm master row that is already in the database, since the
            // test inserts none.
            Assert.Equal("Fenra Securities", Rows("GetFirmMaster")[0]["firmname"]);
        }

        [Fact]
        public void BankPaymentMovesBalances()
        {
            // The bank starts at 5000 and client D1C at -300, which are the bases for the balances
            // checked below.
            Site.Sql("delete from ledger where clientcode like 'D1%'; insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-04-01', 'D1BANK', 5000), ('01', '2026-04-01', 'D1C', -300)");
            // Details carry one line in the form client|amount|narration, here paying 1200 to D1C.
            var voucher = new CashBankParam { VoucherType = "BP", VoucherDate = new DateTime(2026, 4, 10), CashBankCode = "D1BANK", SeriesCode = "D1S", ChequeNo = 4711, BranchCode = "HO", Details = "D1C|1200|payout" };
            // The voucher number is the second space-separated word of the result message.
            string voucherNo = Result("CashBankProcedure", "vCashBankParam", voucher).Split(' ')[1];
            // The bank balance is 5000 - 1200 = 3800.
            Assert.Equal("3800", Result("showcash", "tcCashbankcode", "D1BANK"));
            // The client balance is -300 + 1200 = 900.
            Assert.Equal(900m, Rows("Personalbalance", "vClientCode", "D1C", "vPos", 0)[0]["balance"]);
            var edit = Call("getCashBankEdit", "vVoucherNO", voucherNo, "Mode", "EDIT", "tcFinyear", "2026-2027");
            // ContraDetail has the form bank|amount, with the amount written to four decimals.
            Assert.Equal("D1BANK|1200.0000", edit.Value("ContraDetail"));
            // vCBDetail echoes the header fields in the order type|date|bank|series|cheque|branch.
            Assert.Equal("BP|2026-04-10|D1BANK|D1S|4711|HO", edit.Value("vCBDetail"));
            // The last cheque number for this bank and series is the 4711 just used.
            Assert.Equal("4711", Call("getLastChqNoWithDRCR", "AccountCode", "D1BANK", "SeriesCode", "D1S").Value("LastChqNo"));
        }

        [Fact]
        public void VoucherAccountMustExist()
        {
            // p_msg goes in empty and comes back with the error text.
            var unknown = Call("fnVoucherClientValidate", "p_str", "D1NONE", "p_msg", "", "VouIncFirst", false);
            Assert.Equal("Account code D1NONE does not exist", unknown.Value("p_msg"));
            // When the account does not exist, lcCode comes back empty.
            Assert.Equal("", unknown.Value("lcCode"));
        }

        [Fact]
        public void JournalBalances()
        {
            Site.Sql("delete from ledger where clientcode like 'D1J%'");
            // The two newline-separated lines put 250 in the second field for D1JA and 250 in the
            // third field for D1JB, so the voucher balances.
            var journal = new JournalParam { VoucherDate = new DateTime(2026, 5, 2), InvoiceNo = "D1INV", Details = "D1JA|250||\nD1JB||250|" };
            Assert.StartsWith("Voucher JV", Result("JournalProcedure", "vJournalParam", journal));
            // The voucher is found by its invoice number, with the voucher number and financial
            // year left empty.
            var edit = Call("getJournalEdit", "vVoucherNO", "", "Mode", "EDIT", "InvoiceNo", "D1INV", "tcFinyear", "");
            Assert.Equal(2, edit.Unzip<DataTable>("getJournalEditResult").Rows.Count);
            // vJVDetail ends with the voucher date, invoice number and amount.
            Assert.EndsWith("|2026-05-02|D1INV|250.0000", edit.Value("vJVDetail"));
            // The two entries cancel out, so the sum over the D1J accounts is 0.
            Assert.Equal(0m, Site.Sql("select sum(amount) from ledger where clientcode like 'D1J%'").Rows[0][0]);
        }

        [Fact]
        public void SettlementCloseListsTheRange()
        {
            // The two settlements fall a month apart, and only the first lies inside the range
            // requested below.
            Site.Sql("delete from settlementmaster where exchangecode = 'D1X'; insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate) " +
                "values ('01', 'D1X', 'N', 1, '2026-06-01', '2026-06-01'), ('01', 'D1X', 'N', 2, '2026-07-01', '2026-07-01')");
            var close = new SettlementClose { ExchangeCode = "D1X", BookTypeCode = "N", FromDate = new DateTime(2026, 6, 1), ToDate = new DateTime(2026, 6, 30), FileName = "d1close.csv" };
            var details = Call("getSettlementDetails", "o", close);
            Assert.Single(details.Unzip<DataTable>("getSettlementDetailsResult").Rows);
            // The export is comma separated, and its one D1X line starts with exchange, book and
            // settlement 1.
            Assert.StartsWith("D1X,N,1,", File.ReadAllLines(Site.DownloadFile(details.Value("tcExportfile"))).Single(l => l.StartsWith("D1X")));
        }

        [Fact]
        public void SettlementMasterAddsAndReports()
        {
            // A holiday is seeded for D1M so the clearing-detail check at the end has something to
            // list.
            Site.Sql("delete from settlementmaster where exchangecode = 'D1M'; delete from holidaymaster where exchangecode = 'D1M'; insert into holidaymaster values ('D1M', '2026-08-03', 'Fest')");
            var settlement = new SettelmentParam { ExchangeCode = "D1M", BookTypeCode = "N", SettlementNo = 7, StartDate = new DateTime(2026, 8, 1), EndDate = new DateTime(2026, 8, 2), PayoutDate = new DateTime(2026, 8, 4) };
            // UserAction "A" adds the settlement, and the message names it as
            // exchange/book/number.
            Assert.Equal("Settlement D1M/N/7 added", Result("ExProcSettleMast", "vGetProcSettleParam", settlement, "UserAction", "A"));
            Assert.Contains(Rows("getSettelmentMasterDetails"), r => (string)r["exchangecode"] == "D1M");
            // Two copies of the report are written to the named file.
            Call("getDosReportSettelmentMaster", "tcExchange", "D1M", "tcBooktype", "N", "tnFileType", 1, "tncopies", 2, "tcfilename", "d1settle.txt");
            // The copies are separated by form feeds, and index 1 is the second chunk.
            string[] copies = File.ReadAllText(Site.DownloadFile("d1settle.txt")).Split('\f');
            // The report is fixed-width, with the start and end dates printed day first.
            Assert.Contains("7           01/08/2026  02/08/2026", copies[1]);
            // The holidays column combines the holiday date and its description.
            Assert.Equal("2026-08-03 Fest", Rows("getClearingExchdet", "tcExchange", "D1M", "tcBooktypecode", "N")[0]["holidays"]);
        }

        [Fact]
        public void LiquidationFooterLifecycle()
        {
            // The layout is removed first so the add below does not meet an existing D1L.
            Site.Sql("delete from liqlayout where layoutcode = 'D1L'");
            // The steps must run in this order: add, change, read, list, delete. Each one expects
            // the state the previous step left.
            Assert.Equal("Layout D1L added", Result("SaveFooterDetail", "LiquidationSC", new Liquidation { LayoutCode = "D1L", Footer = "Pay now" }));
            Assert.Equal("Layout D1L changed", Result("UpdateFooterDetail", "LiquidationSC", new Liquidation { LayoutCode = "D1L", Footer = "Pay today" }));
            Assert.Equal("Pay today", Call("GetFooterDetail", "lcLayoutCode", "D1L").Unzip<List<Liquidation>>("GetFooterDetailResult")[0].Footer);
            // The layout listing is plain text in which the code is followed by "||" and the
            // current footer.
            Assert.Contains("D1L||Pay today", Result("GetLiqLayoutDetail"));
            Assert.Equal("Layout D1L deleted", Result("DeleteFooterDetail", "lcLayoutCode", "D1L"));
        }
    }
}
