/*
 * Tests the master and bulk imports of ImportService.svc on TW5-prefixed rows. The constructor,
 * run before each test, clears TW5 clients and seeds TW5C1, created today with no e-mail, and
 * TW5C2, created years earlier with one. Rows flattens a table to code:value pairs for the rows
 * that match a filter, sorted by the first column, so whole result sets compare as one string.
 * Inputs go in through Site.Upload or through files written to the download tree, and outputs are
 * checked in returned tables, in SQL reads, or in the text files read by Text.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using X = System.Xml.Linq.XElement;

namespace Tests
{
    public class ImportMastersTests
    {
        const string Svc = "Services/ImportService.svc";
        static readonly DateTime D = DateTime.Today;
        static X Call(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);
        /// <summary>
        /// The filter "true" keeps every row, and only the first two columns of each row are shown.
        /// </summary>
        static string Rows(DataTable t, string f = "true") => string.Join(" ", t.Select(f, t.Columns[0].ColumnName).Select(r => r[0] + ":" + r[1]));
        static string Rows(X r, string name, string f = "true") => Rows(r.Unzip<DataTable>(name), f);
        /// <summary>
        /// Each listed table is cleared where the named column matches TW5, so that column must
        /// exist in all of them.
        /// </summary>
        static void Del(string c, string tables) => Array.ForEach(tables.Split(' '), t => Site.Sql("delete from " + t + " where " + c + " like 'TW5%'"));
        static string Text(string f) => File.ReadAllText(Site.DownloadFile(f)).Trim();

        public ImportMastersTests()
        {
            Del("clientcode", "clientmaster ledger paymentrequest clientbankaccount");
            Site.Sql(@"insert into clientmaster (firmnumber, clientcode, clientname, email, createddate) values ('01','TW5C1','A',null,current_date), ('01','TW5C2','T','b@x','2020-1-1')");
        }

        [Fact]
        public void HaircutAndVarImports()
        {
            Del("exchangecode", "scriphaircut odinvarmargin exchmargin");
            Site.Sql("insert into odinvarmargin values ('01','TW5F','TW5S1',5)");
            // The haircut file is written two folders above the download folder under
            // DownloadServices/BAK, and only its bare name is passed.
            File.WriteAllLines(Site.DownloadFile("../../DownloadServices/BAK/TW5hc"), new[] { "TW5S1|12.5", "TW5S2|20" });
            var r = Call("ImportHairCut", "tcFilename", "TW5hc", "tcExchange", "TW5X", "tdTransactionDate", D);
            // Rates come back at four decimals, so 12.5 reads as 12.5000.
            Assert.Equal("TW5S1:12.5000 TW5S2:20.0000", Rows(r, "loClsZip"));
            // The expected figures equal the file value plus the stored margin plus 1: 10 + 5 + 1
            // = 16 for TW5S1, and 3 + 1 = 4 for TW5S2, which has nothing stored.
            Assert.Equal("TW5S1:16.0000 TW5S2:4.0000", Rows(Call("Ftodinvar", "tcFilename", Site.Upload("TW5var", "TW5S1|10", "TW5S2|3"), "tcOperation", "TW5F", "tnAddpercentage", 1, "tnAddVarToCurrent", 1), "FtodinvarResult"));
            r = Call("getImportSpiceReversal", "tcFilename", Site.Upload("TW5sp", "TW5C1|100|1", "TW5C2|50|2"), "tcOptionType", "PC", "tcExchange", "TW5X", "tcSegmentPer", "50", "tnSpanShot", 1, "tdTransDt", D);
            // With a segment percentage of 50, TW5C1's 100 is expected to come out starting with
            // 50.
            Assert.StartsWith("TW5C1:50.", Rows(r, "loClsZip"));
        }

        [Fact]
        public void MastersForImportScreens()
        {
            Del("cccode", "clearingcode");
            Site.Sql("insert into clearingcode values ('01','TW5CC1','A'), ('TW5F','TW5CC2','B')");
            Assert.Contains("01:Fenra Securities", Rows(Call("getFirmMaster"), "getFirmMasterResult"));
            // Of the two seeded clearing codes, only TW5CC1, in firm 01, is expected.
            Assert.Equal("TW5CC1:A", Rows(Call("getRCBCLMaster"), "getRCBCLMasterResult", "cccode like 'TW5%'"));
        }

        [Fact]
        public void PaymentImports()
        {
            var r = Call("PaymentImport", "tcOptionName", "TW5", "PayDetFileName", Site.Upload("TW5pay", "TW5C1|70|2026-6-5", "TW5ZZ|9|2026-6-5"), "tbFileterd", true);
            // The unknown client TW5ZZ drops out, and TW5C1's row carries the batch number
            // returned in nBatchNo.
            Assert.Equal("TW5C1:" + r.Value("nBatchNo"), Rows(r.Unzip<DataTable>("PaymentImportResult").DefaultView.ToTable(false, "clientcode", "batchno")));
            Site.Sql("insert into paymentrequest (firmnumber, clientcode, amount) values ('01','TW5C2',1)");
            // TW5C2 already has a payment request, so with tnIgnorepay set to 1 only TW5C1's 25 is
            // imported.
            Assert.Equal("TW5C1:25.0000", Rows(Call("PaymentReqImport", "tcFilename", Site.Upload("TW5req", "TW5C1|25|a", "TW5C2|5|b"), "tnIgnorepay", 1), "PaymentReqImportResult"));
            // This call passes null for the login and supplies the firm and data string as
            // arguments instead.
            Assert.Equal("2 voucher(s) imported", Site.Call(Svc, "ImportJVApi", null, "Firmnumber", "01", "Datastring", Site.DataString,
                "tcVoucherData", "TW5C1,2026-6-5,100,a|TW5C2,2026-6-5,50,b", "tcVoucherType", "A").Value("ImportJVApiResult"));
            // The two vouchers of 100 and 50 are expected to sum to -150 as BR entries.
            Assert.Equal(-150m, Site.Sql("select sum(amount) from ledger where clientcode like 'TW5%' and vouchertype = 'BR'").Rows[0][0]);
        }

        [Fact]
        public void MicrAndPhysicalClientImports()
        {
            Del("ifsccode", "rtgsbankmaster");
            Call("ImportBankMICR", "tcFilename", Site.Upload("TW5micr", "TW5B1|B|Fort|Mumbai|MH|A|400002001", "TW5B2|B|Pune|Pune|MH|A|411002001"));
            // Only the Pune row is read back, with its MICR code.
            Assert.Equal("TW5B2:411002001", Rows(Site.Sql("select ifsccode, micrcode from rtgsbankmaster where city = 'Pune' and ifsccode like 'TW5%'")));
            Call("ImportPhysicalClient", "tcFilename", Site.Upload("TW5phy", "TW5P1|P|HO|p@x|9|P"), "tcfirmname", "Fenra Securities");
            Assert.Equal("TW5P1:p@x", Rows(Site.Sql("select clientcode, email from clientmaster where clientcode = 'TW5P1'")));
        }

        [Fact]
        public void OdinExports()
        {
            Site.Sql("insert into clientbankaccount values ('01','TW5C1','B','TW5A1','I',null,true), ('01','TW5C2','B','TW5A2','I',null,true)");
            Call("ODINWebMapping", "tcfirmnumber", "01", "tcContactfile", "TW5contact", "tcBlankemailaddress", "na@x", "tcBlankmobilenumber", "0", "tdDateofbirth", D, "tdStartdate", D, "tdEnddate", D);
            // TW5C1, created today with no e-mail or mobile, gets the blank substitutes; TW5C2,
            // created outside the date window, must be absent.
            Assert.Contains("TW5C1|A|na@x|0|", Text("TW5contact"));
            Assert.DoesNotContain("TW5C2", Text("TW5contact"));
            // The 2FA export must hold exactly one TW5 row for vendor 7, and it must be TW5C1.
            Assert.Equal("TW5C1", Assert.Single(Call("getOdin2faexport", "tcFirmnumber", "01", "tdStartdate", D, "tdEnddate", D, "tnVendornumber", 7)
                .Unzip<DataTable>("getOdin2faexportResult").Select("clientcode like 'TW5%' and vendornumber = 7"))[0]);
            Assert.Contains("01:Fenra", Rows(Call("ODINfirmlist"), "ODINfirmlistResult"));
            Call("Bankmapping", "tcFilename", "TW5bank", "tcFirmnumber", "01", "tnIncludedormant", 1, "tcClientcode", "TW5C2");
            // The empty field between client and account comes out as two adjacent pipes.
            Assert.Equal("TW5C2||TW5A2|I", Text("TW5bank"));
        }

        [Fact]
        public void ClientMasterBulkUpdate()
        {
            Call("UpdateClientMaster", "tcFileName", Site.Upload("TW5upd", "TW5C1|new@tw5.x"), "tcBulkUpdateOption", "EMAIL");
            // Only TW5C1's e-mail changes; TW5C2 keeps its seeded value.
            Assert.Equal("TW5C1:new@tw5.x TW5C2:b@x", Rows(Site.Sql("select clientcode, email from clientmaster where clientcode like 'TW5C%'")));
        }
    }
}
