/*
 * Tests the conversion and import operations of ImportService.svc against TW6-prefixed data.
 * Clients rebuilds two clients with DP accounts, one scrip and four trades. Delivery adds the
 * shared file, exchange, book type, settlement 601 and date arguments to an operation's own
 * arguments. Rows finds the zip named in a response, decompresses it with BLL.Compressor and
 * returns its rows. Outputs are checked both in those rows and in the text files read by Text.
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
    public class ImportConversionsTests
    {
        const string Svc = "Services/ImportService.svc";
        static readonly DateTime D = new DateTime(2026, 6, 1);

        static void Clients()
        {
            // Every table holding TW6 client rows is cleared before the seed.
            foreach (string t in "trades clientdpaccount arbitrageclient clientmaster dematinout".Split())
                Site.Sql("delete from " + t + " where clientcode like 'TW6%'");
            // The select fills settlementno, clientcode and quantity from the values list:
            // settlement 601 holds TW6C1's 10 + 5 = 15 and TW6C2's -4, while TW6C1's 7 in
            // settlement 602 falls outside the 601 calls.
            Site.Sql(@"delete from scripmaster where scripcode = 'TW6S1';
insert into clientmaster (firmnumber, clientcode, clientname, bankaccount) values ('01', 'TW6C1', 'One', 'A1'), ('01', 'TW6C2', 'Two', 'A2');
insert into clientdpaccount values ('01', 'TW6C1', 'IN300001', '10000001', true), ('01', 'TW6C2', '12000001', '20000002', true);
insert into scripmaster values ('TW6S1', 'Scrip', 'TW6INE000001', 'NSE');
insert into trades (firmnumber, exchangecode, booktypecode, tradedate, scripcode, rate, settlementno, clientcode, quantity) select '01', 'NSE', 'TW6', '2026-06-01', 'TW6S1', 10, * from
(values (601, 'TW6C1', 10), (601, 'TW6C1', 5), (601, 'TW6C2', -4), (602, 'TW6C1', 7)) v");
        }

        static XElement Call(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);

        static XElement Delivery(string op, string file, params object[] a) =>
            Call(op, new object[] { "tcFilename", file, "tcExchangecode", "NSE", "tcBooktypecode", "TW6", "tnSettlement", 601, "tdTransactiondate", D }.Concat(a).ToArray());

        static string Text(string n) => File.ReadAllText(Site.DownloadFile(n));

        /// <summary>
        /// The zip is the first descendant whose value ends in "zip".
        /// </summary>
        static DataRow[] Rows(XElement r) => BLL.Compressor.DecompExecute<DataTable>(File.ReadAllBytes(Site.DownloadFile(r.Descendants().First(e => e.Value.EndsWith("zip")).Value)), "").Select();

        [Fact]
        public void DeliveryFileHoldsTheClientsQuantity()
        {
            Clients();
            // Only TW6C1 is net positive in settlement 601, so the NSDL payout yields one row of
            // 15 with book type NB.
            var row = Assert.Single(Rows(Delivery("getRCBDLConversion", "TW6dl.txt", "tcDepository", "NSDL", "tcExchangeOperation", "PAYOUT", "tnDirectpayoutallocation", 1, "tcNsdlbooktype", "NB")));
            Assert.Equal(("TW6C1", 15m, "NB"), ((string)row["clientcode"], (decimal)row["quantity"], (string)row["booktype"]));
            Assert.StartsWith("TW6C1|TW6INE000001|TW6S1|15", Text("TW6dl.txt"));
            // The conversion must also record the 15 in dematinout.
            Assert.Equal(15m, Site.Sql("select quantity from dematinout where clientcode = 'TW6C1'").Rows[0][0]);
            var r = Delivery("getNSESqOffConversion", "TW6sq.txt", "tcExchangeOperation", "PAYIN", "tnCreditcloseout", 1);
            row = Rows(r).Single();
            // TW6C2's short 4 at rate 10 gives the 40 closeout amount, and tcFileimport echoes the
            // output file name.
            Assert.Equal(("TW6C2", 40m, "TW6sq.txt"), ((string)row["clientcode"], (decimal)row["amount"], r.Value("tcFileimport")));
        }

        [Fact]
        public void BankFileGivesItsReceipts()
        {
            Clients();
            // The third line's account ZZ is not TW6C2's account A2; with tnIgnoreThirdpartychq
            // set to 1, only the 100 and 250.5 receipts remain.
            var rows = Rows(Call("getExtBankFileInterface", "tcFilename", Site.Upload("TW6bank.txt", "01/06/2026|TW6C1|A1|CH1|100", "02/06/2026|TW6C2|A2|CH2|250.5", "02/06/2026|TW6C2|ZZ|CH3|9"), "tcSeries", "BR", "tcBankcode", "HB", "tcNarration1", "Recd", "tnIgnoreThirdpartychq", 1, "tcFiletoimport", "TW6bi.txt"));
            Assert.Equal(new[] { 100m, 250.5m }, rows.Select(x => (decimal)x["amount"]));
            // The import file ends with the series, the bank code and the narration that were
            // passed in.
            Assert.EndsWith("|BR|HB||0|Recd", Text("TW6bi.txt").Trim());
        }

        [Fact]
        public void ArbitrageClientMadeIsListed()
        {
            Clients();
            Site.Sql("insert into arbitrageclient values ('01', 'TW6C1')");
            var row = Assert.Single(Rows(Call("getArbitrageClients", "tdCloseoutdate", D, "tcExchangecode", "NSE", "tcBooktypecode", "TW6", "tnSettlement", 601, "tnOnlyAbitrageclients", 1)));
            // cmqty is TW6C1's settlement 601 quantity of 15.
            Assert.Equal(("TW6C1", 15m), ((string)row["clientcode"], (decimal)row["cmqty"]));
        }

        [Fact]
        public void BannedFileScripComesOutBanned()
        {
            var r = Call("Omnenowderivativesbanned", "tcMarketfile", Site.Upload("TW6m.txt", "TW6A", "TW6B"), "tcBannedfile", Site.Upload("TW6b.txt", "TW6B", "TW6C"), "tdTransactiondate", D, "tlOmnesysfile", true, "tcExchangecode", "NFO");
            // TW6C is in the banned file but not the market file, and TW6A is in the market file
            // but not the banned file; these are the expected banned and unbanned lists.
            Assert.Equal(("TW6C", "TW6A"), (r.Value("tcBannedscrips"), r.Value("tcUnbannedscrips")));
            Assert.Equal("NFO,TW6C", Text("banned.txt").Trim());
        }

        [Fact]
        public void EkycXmlAddsItsClient()
        {
            Site.Sql("delete from clientmaster where clientcode = 'TW6E'");
            // dir is a path relative to the download folder, where the second import reads its
            // XML.
            string dir = Site.DownloadFile("../../../D:/ekyc/bobekycadata/"), xml = "<a><c><clientcode>TW6E</clientcode><clientname>{0}</clientname><pan/><email/><mobileno/></c></a>";
            Site.Upload("TW6e.xml", string.Format(xml, "Eka"));
            Call("getImportEKYC", "vgetEKYCImport", new getEKYCImport { icxmlfilename = "TW6e.xml", icreponsefilename = "TW6r.txt" });
            // The first import adds TW6E with the name Eka and writes the code and status to the
            // response file.
            Assert.Equal("TW6E|Added", Text("TW6r.txt").Trim());
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "TW6e.xml", string.Format(xml, "Dvi"));
            // With tcModified set to Y, the second import must replace the existing client's name
            // with Dvi.
            Call("getBobImportEKYC", "icxmlfilename", "TW6e.xml", "icreponsefilename", "TW6r.txt", "tcModified", "Y");
            Assert.Equal("Dvi", Site.Sql("select clientname from clientmaster where clientcode = 'TW6E'").Rows[0][0]);
        }

        [Fact]
        public void RoleMadeAnswers()
        {
            Site.Sql("delete from userrole where rolename like 'TW6%'; delete from firmrights where menuname like 'TW6%'; insert into userrole values ('fenra', 'TW6R');" +
                "insert into firmrights values ('01', 'fenra', 'TW6A', true, true, false, false)");
            Func<string, string> role = n => Call("CheckTradeRole", "strRoleName", n).Value("CheckTradeRoleResult");
            // The user holds role TW6R but not TW6Q, so the two replies concatenate to YN.
            Assert.Equal("YN", role("TW6R") + role("TW6Q"));
            // The firmrights flags for TW6A are true, true, false, false, and the answer is
            // expected to be Add.
            Assert.Equal("Add", Call("GetRolesDetails", "AddRole", "TW6A", "EditRole", "TW6A", "DeleteRole", "TW6A").Value("GetRolesDetailsResult"));
        }
    }
}
