using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class DayToDayE1Tests
    {
        static readonly DateTime Day = new DateTime(2026, 12, 1);

        static XElement Call(string operation, params object[] args)
        {
            return Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args);
        }

        static string Said(string operation, params object[] args)
        {
            return Call(operation, args).Value(operation + "Result");
        }

        static DataTable Rows(string operation, params object[] args)
        {
            return Call(operation, args).Unzip<DataTable>(operation + "Result");
        }

        static object Sql(string sql)
        {
            return Site.Sql(sql).Rows[0][0];
        }

        /// <summary>Client E1C and its trades in E1X/N/1, scrip E1S (client, quantity, instmark each); the last trade's id.</summary>
        static int Setup(params object[] trades)
        {
            Site.Sql(@"delete from trades where clientcode like 'E1%'; delete from dematinout where clientcode like 'E1%'; delete from clientmaster where clientcode like 'E1%';
 insert into clientmaster (firmnumber, clientcode, clientname, custodiancode) values ('01', 'E1C', 'E1 C', 'E1CU')");
            object id = 0;
            for (int i = 0; i < trades.Length; i += 3)
                id = Site.Sql(@"insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate, instmark)
 values ('01', 'E1X', 'N', 1, :d, :c, 'E1S', :q, 100, :i) returning tradeid", ":d", Day, ":c", trades[i], ":q", trades[i + 1], ":i", trades[i + 2]).Rows[0][0];
            return (int)id;
        }

        [Fact]
        public void LookUps()
        {
            Setup();
            Site.Sql(@"insert into clientmaster (firmnumber, clientcode, clientname, bankcode) values ('01', 'E1A', 'A', 'E1B1'), ('01', 'E1B', 'B', 'E1B1');
 delete from dpmaster where dpcode = 'E1DP'; insert into dpmaster values ('01', 'D', 'E1DP', 'DP', 'CDSL')");
            Assert.Equal(2, Rows("getClientSecurity", "tcBankCode", "E1B1").Rows.Count);
            Assert.Equal("CDSL", Said("getDepository", "Dpcode", "E1DP"));
        }

        [Fact]
        public void SoftwareInUse()
        {
            Site.Sql("delete from softwareinstall where computername = 'E1PC'; insert into softwareinstall (username, computername) values ('fenra', 'E1PC')");
            XElement reply = Call("CheckSoftwareInstalled");
            Assert.Equal("Y", reply.Value("IsSoftwareUsed"));
            Assert.Contains("E1PC", reply.Value("CheckSoftwareInstalledResult"));
        }

        [Fact]
        public void ApprovedIbtLeavesTheList()
        {
            int id = (int)Sql("insert into ibtentry (firmnumber, amount) values ('01', 500) returning ibtid");
            Func<int> listed = () => Rows("GetIBTLookup")?.Select("ibtid = " + id).Length ?? 0;
            Assert.Equal(1, listed());
            Assert.Equal("IBT entry " + id + " approved", Said("UpdateIBT", "vIBT", new ScIBTLookup { IbtId = id, Status = "A" }));
            Assert.Equal(0, listed());
        }

        [Fact]
        public void DvpBreakupIsListed()
        {
            Setup("E1C", 10, 0);
            Site.Sql("delete from custodialdvpbreakup where clientcode = 'E1C'");
            Assert.Equal("DVP breakup added", Said("SetCustodialDVPBreakup", "Exchcode", "E1X", "Groupcode", "N", "Vallan", 1, "ClientCode", "E1C", "ScripCode", "E1S", "Operation", "Add"));
            Assert.Equal(true, Rows("getCustodialClientlisttable", "tcCashstring", "E1X|N|1").Rows[0]["breakup"]);
        }

        [Fact]
        public void ShortDeliveryValuedAtRate()
        {
            Setup("E1C", -10, 0);
            Assert.Equal(10m, Rows("getNoDeliveryInformation", "SettlementFilter", "E1X|N|1").Rows[0]["quantity"]);
            File.WriteAllText(Site.DownloadFile("e1-mark.txt"), "E1C|E1S|10");
            string name = Said("GetXMLFileName", "FileName", "e1-mark.txt", "RateOfAmount", "2.5");
            Assert.EndsWith(",10,2.5,25.0", File.ReadAllLines(Site.DownloadFile(name))[1]);
        }

        [Fact]
        public void ShortageAllocatedToReceiver()
        {
            Setup("E1C", -10, 0, "E1D", 15, 0);
            DataRow row = Rows("ShortageAllocation", "Exchange", "E1X", "BookType", "N", "Settlement", 1, "tdMarketdate", Day).Rows[0];
            Assert.Equal("E1D", row["receiveclient"]);
            Assert.Equal(10m, row["quantity"]);
        }

        [Fact]
        public void OmgeoBlockMarksTrade()
        {
            int id = Setup("E1C", 10, 1);
            Assert.Equal("1 trades blocked", Said("UpdateOmgeoBl", "mList", new List<Institutionalsumm> { new Institutionalsumm { TradeId = id } }, "tdTransactionDate", Day));
            Assert.Equal(Day, Sql("select omgeoblockdate from trades where tradeid = " + id));
        }

        [Fact]
        public void BulkBrokerageRecomputedAndStored()
        {
            int id = Setup("E1C", 10, 0);
            File.WriteAllText(Site.DownloadFile("e1-bulk.txt"), id.ToString());
            Assert.Equal(5m, Rows("getBulkbrokeragedet", "tcXmlfilename", "e1-bulk.txt", "tnBrokerage", 0.5, "tcBroktype", "P").Rows[0]["brokerage"]);
            File.WriteAllText(Site.DownloadFile("e1-bulk.txt"), id + "|5");
            Assert.Equal("1 trades updated", Said("UpdateBulkbrokerage", "tcXmlfilename", "e1-bulk.txt"));
            Assert.Equal(5m, Sql("select brokerage from trades where tradeid = " + id));
        }

        [Fact]
        public void ExchangeFileToBankLines()
        {
            File.WriteAllText(Site.DownloadFile("e1-recpay.txt"), "1|01/12/2026|R|1000\n2|02/12/2026|P|500");
            Call("Exchangerecpayconversion", "tcRecpayfile", "e1-recpay.txt", "tcExchangeOperation", "NSE", "tcBankcode", "E1BK", "tcBankname", "Bk");
            Assert.Equal("E1BK,Bk,2,02/12/2026,Payment,500,NSE settlement 2", File.ReadAllLines(Site.DownloadFile("RecPay_E1BK.csv"))[2]);
        }

        [Fact]
        public void PoolToPoolMovesStock()
        {
            Setup();
            File.WriteAllText(Site.DownloadFile("e1-pool.txt"), "E1X|N|1|E1X|N|2|5");
            Assert.Equal("1 pool transfer(s) saved", Said("SavePooltoPooltransfer", "tcXmlFilename", "e1-pool.txt", "tcClientCode", "E1C", "tcScripCode", "E1S"));
            Assert.Equal(5m, Sql("select sum(quantity) from dematinout where clientcode = 'E1C' and settlementno = 2 and trantype = 'I'"));
        }

        [Fact]
        public void ReceiptRequestAudit()
        {
            Site.Sql("delete from receiptrequestaudit where operator = 'E1OP'; insert into receiptrequestaudit (firmnumber, amount, operator) values ('01', 700, 'E1OP')");
            Assert.Equal(700m, Rows("AuditReceiptRequest", "tdStartdate", DateTime.Today, "tdEnddate", DateTime.Today, "tcOperator", "E1OP").Rows[0]["amount"]);
        }
    }
}
