/*
 * Checks the trade register, demat request, POA transfer, delivery and fund release operations of
 * MainReportsService. Clients resets a set of clients across the related tables. Trade and Ledger
 * seed trades in scrip MR0SC at rate 50 and ledger balances with a margin of 300. List condenses
 * any reply into a code:value string for the rows matching a prefix. Each check compares such
 * strings before and, where relevant, after a saving call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class MainReportsTradeRegisterTests
    {
        static readonly DateTime Day = new DateTime(2026, 6, 10);

        static XElement Call(string op, params object[] a) => Site.Call("Services/MainReportsService.svc", op, Site.Login(), a);

        /// <summary>
        /// Clears the codes from each listed table, with clientmaster last, then recreates one
        /// client per code with the code as its name.
        /// </summary>
        static void Clients(params string[] codes)
        {
            foreach (string t in "trades ledger clientmargin dematrequest poatransfer clientdpaccount clientmaster".Split(' '))
                Site.Sql("delete from " + t + " where clientcode = any(:c)", ":c", codes);
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) select '01', c, c from unnest(:c) c", ":c", codes);
        }

        /// <summary>
        /// day is an offset from Day, and the rate is always 50.
        /// </summary>
        static void Trade(string c, int s, int day, decimal q, decimal b = 0) => Site.Sql("insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, " +
            "scripcode, quantity, rate, brokerage) values ('01', 'MR0', 'N', :s, :d, :c, 'MR0SC', :q, 50, :b)", ":s", s, ":d", Day.AddDays(day), ":c", c, ":q", q, ":b", b);

        /// <summary>
        /// values must use :d and name a client as its first quoted code. Splitting on quotes
        /// returns that code at index 3, for example MR0C1, and only that client gets the 300
        /// margin.
        /// </summary>
        static void Ledger(string values) => Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount) values " + values + "; insert into clientmargin values ('01', :c, :d, 300)", ":d", Day, ":c", values.Split('\'')[3]);

        /// <summary>
        /// The first child of the reply names the zipped table. A missing table gives an empty
        /// list, and otherwise rows are joined as code:value.
        /// </summary>
        static string List(XElement reply, string prefix, string column) => string.Join(",", (reply.Unzip<DataTable>(reply.Elements().First().Name.LocalName)?.Rows.Cast<DataRow>()
            ?? new DataRow[0]).Where(r => r["clientcode"].ToString().StartsWith(prefix)).Select(r => r["clientcode"] + ":" + r[column]));

        [Fact]
        public void SaudaRegisterAndBrokerage()
        {
            Clients("MR0T1", "MR0T2");
            Trade("MR0T1", 1, 0, 10, 5);
            Trade("MR0T2", 1, 0, -4, 2.5m);
            Trade("MR0T2", 2, 0, 7, 9);
            // Settlement 2's trade is filtered out.
            Assert.Equal("MR0T1:5.0000,MR0T2:2.5000", List(Call("getSaudaregisterRefresh", "tcCashsettlementfilter", "MR0|N|1", "tdTransactiondate", Day), "MR0T", "brokerage"));
            var setl = new List<getSettlementMaster> { new getSettlementMaster { ExchangeCode = "MR0", BookTypeCode = "N", SettlementNo = 1 } };
            // Settlement 1's brokerage is 5 + 2.5 = 7.5.
            Assert.Equal(7.5m, Call("getBrokerage", "_Settlement", setl, "tdStartdate", Day).Unzip<DataTable>("getBrokerageResult").Rows[0]["brokerage"]);
        }

        [Fact]
        public void DematRequestToInProcess()
        {
            Clients("MR0D1");
            // The old request lies outside the queried date.
            Site.Sql("insert into dematrequest (firmnumber, clientcode, scripcode, quantity, requestdate) values ('01', 'MR0D1', 'OLD', 1, '2026-01-01')");
            Call("SaveDematReqRegister", "tcDematReqFile", Site.Upload("mr0demat.txt", "MR0D1|MR0SC|25|DRF77"), "tdTransactiondate", Day);
            Func<string> list = () => List(Call("getDematRequestRegister", "tdStartdate", Day, "tdEnddate", Day), "MR0", "status");
            // A newly saved request is pending, with status P.
            Assert.Equal("MR0D1:P", list());
            Call("LDSave_DematPenToInProc");
            // After the move, the request shows as in process, with status I.
            Assert.Equal("MR0D1:I", list());
        }

        [Fact]
        public void CashEquivalentIsCreditPlusMargin()
        {
            Clients("MR0C1", "MR0C2");
            // MR0C1 has a credit of 1000 on Day and another of 300 after the end date.
            Ledger("('01', :d, 'MR0C1', -1000), ('01', '2026-07-01', 'MR0C1', -300), ('01', :d, 'MR0C2', -50)");
            Site.Sql("update clientmaster set proaccount = true where clientcode = 'MR0C2'");
            // 1000 credit + 300 margin = 1300. MR0C2 is a pro account and is excluded.
            Assert.Equal("MR0C1:1300.0000", List(Call("getCashEquivalentBalance", "tdStartdate", Day.AddDays(-5), "tdEnddate", Day, "tnMargin", 1, "tnExcludepro", 1), "MR0C", "cashequivalent"));
        }

        [Fact]
        public void PoaTransferOfCoveredSale()
        {
            Clients("MR0P1", "MR0P2");
            // Only MR0P1 has POA on its default account.
            Site.Sql("insert into clientdpaccount (firmnumber, clientcode, dpid, beneficiaryid, isdefault, poa) values ('01', 'MR0P1', 'IN3', 'B1', true, true), ('01', 'MR0P2', 'IN3', 'B2', true, false)");
            foreach (string c in new[] { "MR0P1", "MR0P2" })
            {
                // Each client buys 30 in settlement 3 and sells 20 in settlement 4.
                Trade(c, 3, -3, 30);
                Trade(c, 4, 0, -20);
            }
            Func<string> list = () => List(Call("PoaTransfer", "tcExchangecode", "MR0", "tcBooktypecode", "N", "tnSettlement", 4, "tdTransactiondate", Day), "MR0", "quantity");
            // Only MR0P1's covered sale of 20 is eligible.
            Assert.Equal("MR0P1:20.0000", list());
            Call("PoaTransferadd", "tcInstructionxmlfile", Site.Upload("mr0poa.txt", "MR0|N|4|MR0P1|MR0SC|20"), "tcOption", "POA");
            // Once the transfer is added, nothing is left to transfer.
            Assert.Equal("", list());
        }

        [Fact]
        public void DeliveriesOfDepository()
        {
            Clients("MR0I1", "MR0I2");
            // Settlements 5 and 6 differ only in which of the last two dates is set. Only MR0I1's
            // DP id starts with IN.
            Site.Sql("delete from settlementmaster where exchangecode = 'MR0'; insert into settlementmaster values ('01', 'MR0', 'N', 5, :d, :d, null, :d), ('01', 'MR0', 'N', 6, :d, :d, :d, null); " +
                "insert into clientdpaccount values ('01', 'MR0I1', 'IN3', 'B1', true), ('01', 'MR0I2', '120', 'B2', true)", ":d", Day);
            foreach (string c in new[] { "MR0I1", "MR0I2" })
            {
                // Each client buys 10 in settlement 5 and sells 4 in settlement 6.
                Trade(c, 5, 0, 10);
                Trade(c, 6, 0, -4);
            }
            // Only MR0I1 is held for NSDL, with the 10 bought.
            Assert.Equal("MR0I1:10.0000", List(Call("Autoholdsettlementinstruction", "tdStartdate", Day, "tdEnddate", Day, "tcDepository", "NSDL"), "MR0", "transferqty"));
            // The 4 sold in settlement 6 are delivered between settlements.
            Assert.Equal("MR0I1:4.0000", List(Call("getInterSettleDelivery", "tdStartdate", Day, "tdEnddate", Day, "tdExecutiondate", Day, "tcDepository", "NSDL"), "MR0", "quantity"));
        }

        [Fact]
        public void FundReleaseOfCreditClient()
        {
            Clients("MR0F1", "MR0F2");
            Ledger("('01', :d, 'MR0F1', -800), ('01', :d, 'MR0F2', 400)");
            // MR0F1's credit of 800 less its 300 margin releases 500. MR0F2 is in debit.
            Assert.Equal("MR0F1:500.0000", List(Call("getFundReleaseClient", "tdTrandate", Day, "tdEndDate", Day), "MR0F", "fundrelease"));
        }
    }
}
