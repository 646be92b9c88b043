/*
 * Tests shortage, delivery, IBT, bulk brokerage and transfer operations of DayToDayService against
 * seeded E1 data. Setup resets the E1 clients and trades and returns the first trade id, which
 * some tests use to target that trade. Put writes upload files into the download folder. Tests
 * then check the service's text, tables or generated files, or read columns back directly with
 * Sql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class DayToDayShortagesAndIbtTests
    {
        static readonly DateTime Day = new DateTime(2026, 12, 1);
        static XElement Call(string op, params object[] args) => Site.Call("Service/DayToDayService.svc", op, Site.Login(), args);
        static string Said(string op, params object[] args) => Call(op, args).Value(op + "Result");
        static DataTable Rows(string op, params object[] args) => Call(op, args).Unzip<DataTable>(op + "Result");
        /// <summary>
        /// Returns the first column of the first row only.
        /// </summary>
        static object Sql(string sql) => Site.Sql(sql).Rows[0][0];
        static void Put(string name, string text) => File.WriteAllText(Site.DownloadFile(name), text);

        /// <summary>E1's rows anew; trades of E1S in E1X/N/1 at 100 (SQL values: client, quantity); the first's id.</summary>
        static int Setup(string trades = "('E1C', 10)")
        {
            // E1C has custodian E1U and E1D has none, and both bank with E1B. DP E1DP is
            // registered as CDSL.
            Site.Sql(@"delete from trades where clientcode like 'E1%'; delete from dematinout where clientcode like 'E1%'; delete from custodialdvpbreakup where clientcode like 'E1%';
 delete from clientmaster where clientcode like 'E1%'; insert into clientmaster (firmnumber, clientcode, clientname, custodiancode, bankcode) values ('01', 'E1C', 'C', 'E1U', 'E1B'), ('01', 'E1D', 'D', null, 'E1B');
 insert into dpmaster values ('01', 'D', 'E1DP', 'DP', 'CDSL') on conflict do nothing");
            // trades is spliced into the SQL as literal (client, quantity) tuples. Sql reads only
            // the first returned tradeid.
            return (int)Sql(@"insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, instmark)
 select '01', 'E1X', 'N', 1, '2026-12-01', c, 'E1S', q, 100, 1 from (values " + trades + ") v (c, q) returning tradeid");
        }

        [Fact]
        public void LookUps()
        {
            Setup();
            // Two rows are expected because both E1 clients use bank E1B.
            Assert.Equal(2, Rows("getClientSecurity", "tcBankCode", "E1B").Rows.Count);
            Assert.Equal("CDSL", Said("getDepository", "Dpcode", "E1DP"));
        }

        [Fact]
        public void SoftwareListed()
        {
            Site.Sql("delete from softwareinstall where computername = 'E1PC'; insert into softwareinstall (username, computername) values ('fenra', 'E1PC')");
            XElement reply = Call("CheckSoftwareInstalled");
            Assert.Equal("Y", reply.Value("IsSoftwareUsed"));
            Assert.Contains("E1PC", reply.Value("CheckSoftwareInstalledResult"));
        }

        [Fact]
        public void IbtApproved()
        {
            int id = (int)Sql("insert into ibtentry (firmnumber) values ('01') returning ibtid");
            // A null table counts as 0. The filter on the new id ignores other IBT entries.
            Func<int> listed = () => Rows("GetIBTLookup")?.Select("ibtid = " + id).Length ?? 0;
            Assert.Equal(1, listed());
            // Approval is expected to take the entry off the lookup list.
            Assert.EndsWith(id + " approved", Said("UpdateIBT", "vIBT", new ScIBTLookup { IbtId = id, Status = "A" }));
            Assert.Equal(0, listed());
        }

        [Fact]
        public void DvpBreakup()
        {
            Setup();
            Call("SetCustodialDVPBreakup", "Exchcode", "E1X", "Groupcode", "N", "Vallan", 1, "ClientCode", "E1C", "ScripCode", "E1S", "Operation", "Add");
            // After the Add operation the custodial client list shows breakup as true for E1X|N|1.
            Assert.Equal(true, Rows("getCustodialClientlisttable", "tcCashstring", "E1X|N|1").Rows[0]["breakup"]);
        }

        [Fact]
        public void ShortDeliveryMarkup()
        {
            Setup("('E1C', -10)");
            // A sale of 10 with no delivery shows as 10 outstanding.
            Assert.Equal(10m, Rows("getNoDeliveryInformation", "SettlementFilter", "E1X|N|1").Rows[0]["quantity"]);
            Put("e1-mark.txt", "E1C|E1S|10");
            // The service returns the name of a generated file. Its second line is expected to end
            // with quantity 10, rate 2.5 and amount 10 × 2.5 = 25.0.
            Assert.EndsWith(",10,2.5,25.0", File.ReadAllLines(Site.DownloadFile(Said("GetXMLFileName", "FileName", "e1-mark.txt", "RateOfAmount", "2.5")))[1]);
        }

        [Fact]
        public void ShortageAllocated()
        {
            // E1C is short by 10 and E1D holds 15 in product P1. E1A is moved to P2, so the P1
            // filter leaves it out.
            Setup("('E1C', -10), ('E1D', 15), ('E1A', 5)");
            Site.Sql("update trades set productcode = case clientcode when 'E1A' then 'P2' else 'P1' end where clientcode like 'E1%'");
            Assert.Equal(10m, Rows("ShortageAllocation", "SettlementFilter", "E1X|N|1", "tcProductfilter", "P1", "tdMarketdate", Day).Select("receiveclient = 'E1D'")[0]["quantity"]);
        }

        [Fact]
        public void OmgeoBlock()
        {
            int id = Setup();
            Call("UpdateOmgeoBl", "mList", new List<Institutionalsumm> { new Institutionalsumm { TradeId = id } }, "tdTransactionDate", Day);
            Assert.Equal(Day, Sql("select omgeoblockdate from trades where tradeid = " + id));
        }

        [Fact]
        public void BulkBrokerage()
        {
            int id = Setup();
            // The line is "tradeid|brokerage", setting 5 on the trade returned by Setup.
            Put("e1-bulk.txt", id + "|5");
            Assert.Equal(5m, Rows("getBulkbrokeragedet", "tcXmlfilename", "e1-bulk.txt", "tnBrokerage", 0.5, "tcBroktype", "P").Rows[0]["brokerage"]);
            Call("UpdateBulkbrokerage", "tcXmlfilename", "e1-bulk.txt");
            Assert.Equal(5m, Sql("select brokerage from trades where tradeid = " + id));
        }

        [Fact]
        public void ExchangeRecPay()
        {
            // Two lines of serial|dd/MM/yyyy date|R or P|amount.
            Put("e1-rp.txt", "1|01/12/2026|R|1000\n2|02/12/2026|P|500");
            Call("Exchangerecpayconversion", "tcRecpayfile", "e1-rp.txt", "tcExchangeOperation", "NSE", "tcBankcode", "E1BK", "tcBankname", "Bk");
            // Index 2 is the second data row after a header line. Its 'P' is written out as
            // Payment.
            Assert.Equal("E1BK,Bk,2,02/12/2026,Payment,500,NSE settlement 2", File.ReadAllLines(Site.DownloadFile("RecPay_E1BK.csv"))[2]);
        }

        [Fact]
        public void PoolToPool()
        {
            Setup();
            // The line moves 5 shares from E1X/N/1 to E1X/N/2. The inward row therefore has
            // settlement 2 × quantity 5 = 10.
            Put("e1-pool.txt", "E1X|N|1|E1X|N|2|5");
            Call("SavePooltoPooltransfer", "tcXmlFilename", "e1-pool.txt", "tcClientCode", "E1C", "tcScripCode", "E1S");
            Assert.Equal(10m, Sql("select settlementno * quantity from dematinout where clientcode = 'E1C' and trantype = 'I'"));
        }
    }
}
