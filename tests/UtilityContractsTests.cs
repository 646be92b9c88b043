/*
 * Checks contract, turnover, GST, dividend and sub-broker utilities of the utility service against
 * one seeded dataset. xUnit runs the constructor before each test. It deletes UW5-prefixed rows
 * from nine tables and reinserts two clients, a scrip, CM, FO and COM exchanges, four settlements,
 * three trades, and ledger, dividend, ad hoc and variation rows, with :d and :e bound to D and the
 * day after. C calls an operation, T pulls one named column from its table, L reads the file named
 * in a response field, and M keeps only UW5 settlements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;
using static Xunit.Assert;

namespace Tests
{
    public class UtilityContractsTests
    {
        const string Svc = "Services/UtilityService.svc";
        /// <summary>
        /// E is one day after D, and it dates the only trade outside the single-day ranges used
        /// below.
        /// </summary>
        static DateTime D = new DateTime(2035, 3, 5), E = D.AddDays(1);
        static XElement C(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);
        static object[] T(string op, string c, params object[] a) => C(op, a).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>().Select(x => x[c]).ToArray();
        static string L(XElement r, string f) => System.IO.File.ReadAllText(Site.DownloadFile(r.Value(f)));
        static List<getSettlementMaster> M(string op, params object[] a) => C(op, a).Unzip<List<getSettlementMaster>>(op + "Result").Where(s => s.ExchangeCode.StartsWith("UW5")).ToList();

        /// <summary>
        /// Each table.column entry becomes delete from table where columncode like 'UW5%';. In the
        /// insert text, # expands to 'UW5 and $ to '01',, so #A' is client UW5A and $#C' is firm 01
        /// with exchange UW5C.
        /// </summary>
        public UtilityContractsTests() => Site.Sql(string.Concat("clientmaster.client,trades.client,ledger.client,poadividend.client,adhocamount.client,subbrokvariation.client,settlementmaster.exchange,exchangemaster.exchange,scripmaster.scrip"
            .Split(',').Select(t => $"delete from {t}code like 'UW5%';".Replace(".", " where "))) + @"insert into clientmaster values($#A','A'),($#B','B');insert into scripmaster values(#S','S');
insert into exchangemaster values(#C','','CM'),(#F','','FO'),(#M','','COM');insert into settlementmaster values($#C','N',1,:d,:d),($#F','N',2,:d,:d),('UW5',#M','N',3,:d,:d),('UW5B',#C','N',3,:d,:d);
insert into trades(firmnumber,exchangecode,segment,booktypecode,settlementno,tradedate,clientcode,scripcode,quantity,rate,brokerage)values($#C','CM','N',1,:d,#A',#S',1,5,2),($#F','FO','N',2,:d,#A',#S',4,1,1),($#C','CM','N',1,:e,#B',#S',1,1,9);
insert into ledger(firmnumber,voucherdate,clientcode,amount,vouchertype,narration)values($:d,#A',100,'BP',''),($:d,#A',-30,'BR',''),($:d,#A',-20,'','Dividend S');insert into poadividend values($#A',#S',:d,1,50);
insert into adhocamount values($'',:d,#A',false,12.5);insert into subbrokvariation values($#Q',#A',#C',25),($#Q',#B',#C',10)".Replace("#", "'UW5").Replace("$", "'01',"), ":d", D, ":e", E);

        [Fact]
        public void Contracts()
        {
            var s = M("getSettle");
            // Cash settlements are extended with derivative settlements for D, and the cash list
            // is passed in as well.
            s.AddRange(M("getDerSett", "startDate", D, "endDate", D, "lstFinalSettle", s));
            // Clients trading on D are fed to contract generation over D to E.
            var r = C("GenerateContract", "startDate", D, "endDate", E, "lstFinalSettle", s, "lstFinalClient", C("GetClient", "startDate", D, "endDate", D).Unzip<List<ContractFileGenerationSc>>("GetClientResult"));
            Equal(2, s.Count);
            Equal(new object[] { D }, T("GetDateRange", "tradedate", "startDate", D, "endDate", D));
            // Concatenates the commodity result for each firm, and must give 1 for UW5 and 0 for
            // UW5B. In the seed, only firm UW5 has a settlement on the COM exchange UW5M.
            Equal("10", string.Concat(new[] { "UW5", "UW5B" }.Select(f => C("GetCommodity", "tcFirmNumber", f).Value("GetCommodityResult"))));
            // The open position of UW5A in UW5S is 4, the quantity of its FO trade. The leading
            // newline means the line is not the first one.
            Contains("\nUW5A,UW5S,4.0000", L(r, "VOpenPosFile"));
            // The finance balance of 50 equals UW5A's ledger total of 100 − 30 − 20.
            Contains("\nUW5A,50.0000", L(r, "VFinanceBalFile"));
            // The settlement list is passed as lstFinalClient, and the XML output must hold
            // quantity 4.
            Contains("<quantity>4.0000<", L(C("derivativescontractPDF", "lstFinalClient", s, "tnEntirecontract", 1), "vXmlFileName"));
        }

        [Fact]
        public void Turnover()
        {
            // Uploaded lines CM 25 and CM 10 sum to 35 for operation CM, while the FO 400 line is
            // left out.
            Contains("35.0000", C("ImportExchTurnover", "tcExchange", "UW5C", "tcFileName", Site.Upload("uw5t", "CM|25", "FO|400", "CM|10"), "tdDwnldDate", D, "tcOperation", "CM").Value("ImportExchTurnoverResult"));
        }

        [Fact]
        public void Gst()
        {
            // 2.0000 matches the brokerage of UW5A's UW5C trade on D.
            Contains("UW5A,A,,UW5C,2.0000,", L(C("Expscsigstdet", "tdStarddate", D, "tdEnddate", D), "ExpscsigstdetResult"));
            // The ad hoc amount of 12.5 was seeded for UW5A on D.
            Equal(12.5m, Single(T("getClientAdhocDtls", "amount", "tdStarddate", D, "tdEnddate", D)));
        }

        [Fact]
        public void Dividends()
        {
            // The seeded dividend of 50 and the ledger entry of 20 narrated Dividend S differ by
            // 30.
            Equal(30m, Single(T("getDividendReco", "difference", "tcClientcode", "UW5A", "tdUptoDate", D)));
            // The file named by getpaymentrecpt feeds updatepaymententries. Its receipt file must
            // list bank UW5K, 70 and cheque 7.
            Contains(",UW5K,70.0000,7", L(C("updatepaymententries", "tcxmlfilename", C("getpaymentrecpt", "tcClientcode", "UW5A", "tdEnddate", D).Value("vFileName"), "tcDebitac", "UW5D", "tdJvdate", D, "tcbankcode", "UW5K", "tcChequenumber", "7"), "tcRecfile"));
        }

        [Fact]
        public void SubBrokers()
        {
            Equal("UW5A", Single(T("getClientlisttable", "clientcode", "tcMainstring", "UW5", "tcSubstring", "A")));
            Site.Sql("update clientmaster set branchcode = 'UW5Z' where clientcode = 'UW5A'");
            // After UW5A's branch becomes UW5Z, ordering by branch code places UW5B first.
            Equal(new object[] { "UW5B", "UW5A" }, T("getClientlisttable", "clientcode", "tcMainstring", "UW5", "OrderCriteria", "branchcode"));
            Site.Sql("insert into remissiermaster (firmnumber, remissiercode, sebiregno) values ('02', 'UW5Q', 'R') on conflict do nothing");
            Equal(.5m, Single(T("getUnregisteredSubBrokDetails", "share", "Clientcode", "UW5A", "ldStartDate", D, "ldEndDate", E)));
            // Saving for the uploaded client UW5A yields an offsetting pair of −0.5 and 0.5.
            Equal(new object[] { -.5m, .5m }, T("SaveUnRegiSubBrok", "amount", "tdStartdate", D, "tdEndDate", E, "tcExchcode", "UW5C", "tcOffsetaccount", "UW5O", "tcXmlFilename", Site.Upload("uw5u", "UW5A")));
        }
    }
}
