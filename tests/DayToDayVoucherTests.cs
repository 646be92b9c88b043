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
    /// <summary>DayToDayService part 1: menu rights, cash, bank and journal vouchers, settlements and liquidation layouts.</summary>
    public class DayToDayVoucherTests
    {
        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args);
        }

        [Fact]
        public void MenuRightsAndFirms()
        {
            Site.Sql("delete from setupparameters where parametername = 'SessionLimit'; insert into setupparameters values ('01', '2026-2027', 'SessionLimit', '30')");
            var menu = Call("MenuLevel");
            Assert.Equal("30", menu.Value("SessionLimit"));
            Assert.Contains(menu.Unzip<DataTable>("MenuLevelResult").Rows.Cast<DataRow>(), r => (string)r["menuname"] == "Masters");
            Assert.Equal("Fenra Securities", Call("GetFirmMaster").Unzip<DataTable>("GetFirmMasterResult").Rows[0]["firmname"]);
        }

        [Fact]
        public void BankPaymentMovesBalances()
        {
            Site.Sql("delete from ledger where clientcode like 'D1%'; delete from clientmaster where clientcode = 'D1C'; delete from setupaccounts where accountcode = 'D1BANK'");
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'D1C', 'Voucher Client'); insert into setupaccounts (firmnumber, accountcode, accountname) values ('01', 'D1BANK', 'D1 Bank')");
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-04-01', 'D1BANK', 5000), ('01', '2026-04-01', 'D1C', -300)");
            var voucher = new CashBankParam { VoucherType = "BP", VoucherDate = new DateTime(2026, 4, 10), CashBankCode = "D1BANK", SeriesCode = "D1S", ChequeNo = 4711, BranchCode = "HO", Details = "D1C|1200|payout" };
            string saved = Call("CashBankProcedure", "vCashBankParam", voucher).Value("CashBankProcedureResult");
            string voucherNo = saved.Split(' ')[1];
            Assert.Equal("3800", Call("showcash", "tcCashbankcode", "D1BANK").Value("showcashResult"));
            Assert.Equal(900m, Call("Personalbalance", "vClientCode", "D1C", "vPos", 0).Unzip<DataTable>("PersonalbalanceResult").Rows[0]["balance"]);
            var edit = Call("getCashBankEdit", "vVoucherNO", voucherNo, "Mode", "EDIT", "tcFinyear", "2026-2027");
            Assert.Equal("D1BANK|1200.0000", edit.Value("ContraDetail"));
            Assert.Equal("BP|2026-04-10|D1BANK|D1S|4711|HO", edit.Value("vCBDetail"));
            Assert.Equal(1200m, edit.Unzip<DataTable>("getCashBankEditResult").Rows[0]["amount"]);
            Assert.Equal("4711", Call("getLastChqNoWithDRCR", "AccountCode", "D1BANK", "SeriesCode", "D1S").Value("LastChqNo"));
            Assert.Equal("3800", Call("CashBankPayDetails", "vOpt", "D1BANK", "Mode", "ADD").Value("BankBalance"));
            Assert.Equal(voucherNo, Call("CashBankPaySearch", "vFilter", "4711", "vBranchCode", "HO").Unzip<DataTable>("CashBankPaySearchResult").Rows[0]["voucherno"]);
        }

        [Fact]
        public void VoucherAccountMustExist()
        {
            Site.Sql("delete from clientmaster where clientcode = 'D1V'; delete from clientbankaccount where clientcode = 'D1V'; insert into clientmaster (firmnumber, clientcode, clientname) " +
                "values ('01', 'D1V', 'Valid One'); insert into clientbankaccount values ('01', 'D1V', 'HDFC', '123', 'HDFC0001', 'SB', true)");
            var known = Call("fnVoucherClientValidate", "p_str", "D1V", "p_msg", "", "VouIncFirst", false);
            Assert.Equal("Valid One", known.Value("fnVoucherClientValidateResult"));
            Assert.Equal("HDFC|123|HDFC0001", known.Value("AccBankDet"));
            var unknown = Call("fnVoucherClientValidate", "p_str", "D1NONE", "p_msg", "", "VouIncFirst", false);
            Assert.Equal("Account code D1NONE does not exist", unknown.Value("p_msg"));
            Assert.Equal("", unknown.Value("lcCode"));
        }

        [Fact]
        public void JournalBalances()
        {
            Site.Sql("delete from ledger where clientcode like 'D1J%'");
            var journal = new JournalParam { VoucherDate = new DateTime(2026, 5, 2), InvoiceNo = "D1INV", Narration = "transfer", Details = "D1JA|250||\nD1JB||250|" };
            Assert.StartsWith("Voucher JV", Call("JournalProcedure", "vJournalParam", journal).Value("JournalProcedureResult"));
            var edit = Call("getJournalEdit", "vVoucherNO", "", "Mode", "EDIT", "InvoiceNo", "D1INV", "tcFinyear", "");
            Assert.Equal(2, edit.Unzip<DataTable>("getJournalEditResult").Rows.Count);
            Assert.EndsWith("|2026-05-02|D1INV|250.0000", edit.Value("vJVDetail"));
            Assert.Equal(0m, Site.Sql("select sum(amount) from ledger where clientcode like 'D1J%'").Rows[0][0]);
            journal.Details = "D1JA|250||\nD1JB||200|";
            Assert.Contains("differ", Call("JournalProcedure", "vJournalParam", journal).Value("JournalProcedureResult"));
        }

        [Fact]
        public void SettlementCloseListsTheRange()
        {
            Site.Sql("delete from settlementmaster where exchangecode = 'D1X'; insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate) " +
                "values ('01', 'D1X', 'N', 1, '2026-06-01', '2026-06-01'), ('01', 'D1X', 'N', 2, '2026-07-01', '2026-07-01')");
            Assert.Contains(Call("getSettlementClose").Unzip<DataTable>("getSettlementCloseResult").Rows.Cast<DataRow>(), r => (string)r["exchangecode"] == "D1X" && (long)r["settlements"] == 2);
            var close = new SettlementClose { ExchangeCode = "D1X", BookTypeCode = "N", FromDate = new DateTime(2026, 6, 1), ToDate = new DateTime(2026, 6, 30), FileName = "d1close.csv" };
            var details = Call("getSettlementDetails", "o", close);
            Assert.Equal(1, details.Unzip<DataTable>("getSettlementDetailsResult").Rows[0]["settlementno"]);
            string[] lines = File.ReadAllLines(Site.DownloadFile(details.Value("tcExportfile")));
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("D1X,N,1,", lines[1]);
        }

        [Fact]
        public void SettlementMasterAddsAndReports()
        {
            Site.Sql("delete from settlementmaster where exchangecode = 'D1M'; delete from holidaymaster where exchangecode = 'D1M'; insert into holidaymaster values ('D1M', '2026-08-03', 'Fest')");
            var settlement = new SettelmentParam { ExchangeCode = "D1M", BookTypeCode = "N", SettlementNo = 7, StartDate = new DateTime(2026, 8, 1), EndDate = new DateTime(2026, 8, 2), PayoutDate = new DateTime(2026, 8, 4) };
            Assert.Equal("Settlement D1M/N/7 added", Call("ExProcSettleMast", "vGetProcSettleParam", settlement, "UserAction", "A").Value("ExProcSettleMastResult"));
            Assert.Equal("Settlement D1M/N/7 signed off", Call("ExProcSettleMast", "vGetProcSettleParam", settlement, "UserAction", "Control sign off").Value("ExProcSettleMastResult"));
            var list = Call("getSettelmentMasterDetails");
            Assert.Contains(list.Unzip<DataTable>("getSettelmentMasterDetailsResult").Rows.Cast<DataRow>(), r => (string)r["exchangecode"] == "D1M" && (bool)r["signedoff"]);
            var report = Call("getDosReportSettelmentMaster", "tcExchange", "D1M", "tcBooktype", "N", "tnFileType", 1, "tncopies", 2, "tcfilename", "d1settle.txt");
            Assert.Equal("TXT", report.Value("p_OutputType"));
            string[] copies = File.ReadAllText(Site.DownloadFile("d1settle.txt")).Split('\f');
            Assert.Equal(2, copies.Length);
            Assert.Contains("7           01/08/2026  02/08/2026", copies[1]);
            Assert.Equal("2026-08-03 Fest", Call("getClearingExchdet", "tcExchange", "D1M", "tcBooktypecode", "N").Unzip<DataTable>("getClearingExchdetResult").Rows[0]["holidays"]);
        }

        [Fact]
        public void LiquidationFooterLifecycle()
        {
            Site.Sql("delete from liqlayout where layoutcode = 'D1L'");
            Func<string, Liquidation, string> save = (op, l) => Call(op, "LiquidationSC", l).Value(op + "Result");
            Assert.Equal("Layout D1L added", save("SaveFooterDetail", new Liquidation { LayoutCode = "D1L", LayoutName = "Debtors", Footer = "Pay now" }));
            Assert.Equal("Layout D1L changed", save("UpdateFooterDetail", new Liquidation { LayoutCode = "D1L", LayoutName = "Debtors", Footer = "Pay today" }));
            Assert.Equal("Pay today", Call("GetFooterDetail", "lcLayoutCode", "D1L").Unzip<List<Liquidation>>("GetFooterDetailResult")[0].Footer);
            Assert.Contains("D1L|Debtors|Pay today", Call("GetLiqLayoutDetail").Value("GetLiqLayoutDetailResult"));
            Assert.Contains(Call("GetLayoutName").Unzip<DataTable>("GetLayoutNameResult").Rows.Cast<DataRow>(), r => (string)r["layoutcode"] == "D1L");
            Assert.Equal("Layout D1L deleted", Call("DeleteFooterDetail", "lcLayoutCode", "D1L").Value("DeleteFooterDetailResult"));
        }
    }
}
