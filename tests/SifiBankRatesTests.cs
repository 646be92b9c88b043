/*
 * Calls LDSifiService with full tempuri SOAP actions and no AppUser header. Every call is led by
 * the financial year and firm pairs, and the reply is the text of the op + "Result" element. Tests
 * stage input files on the server side, run the imports, and compare the stored rows through Agg's
 * flattened, sorted text.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class SifiBankRatesTests
    {
        const string Svc = "Services/LDSifiService.svc";

        static string Call(string op, params object[] args)
        {
            // The year and firm pairs go first, ahead of each operation's own arguments.
            args = new object[] { "tFinancialYear", "2026-2027", "tFirmNumber", "01" }.Concat(args).ToArray();
            return Site.Call(Svc, "http://tempuri.org/ILDSifiService/" + op, null, args).Value("{http://tempuri.org/}" + op + "Result");
        }

        static string ServerFile(string name, params string[] lines)
        {
            // Each file gets its own folder, name + ".d", under the download folder. BankStatement
            // also passes that folder itself as a path.
            string path = Path.Combine(Directory.CreateDirectory(Site.DownloadFile(name + ".d")).FullName, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        static object Agg(string cols, string fromWhere)
        {
            string c = "concat_ws(' ', " + cols + ")";
            // Each row becomes its columns joined by spaces, and the rows are sorted and joined by
            // commas, e.g. "11 100.2500 SF1A SF1O,12 50.0000 SF1A SF1O". No matching row gives
            // DBNull.
            return Site.Sql("select string_agg(" + c + ", ',' order by " + c + ") from " + fromWhere).Rows[0][0];
        }

        static string Bank(string name, string path)
        {
            // The account, bank code, file type and own code are fixed for every import, and the
            // date is sent as text.
            return Call("ImportBankReconcilationFiles", "tCACCOUNTNO", "SF1A", "tcBankcode", "SF1K", "tCFILENAME", name, "tDBANKRECOIMPORTDATE", "2026-08-06",
                "tFileType", "SF1F", "tOOWNCODE", "SF1O", "tOrignalfilename", path);
        }

        [Fact]
        public void GetDatabase()
        {
            var adds = XDocument.Load(Site.DownloadFile("../../web.config")).Descendants("add");
            string s(string k) => adds.First(e => (string)e.Attribute("key") == k).Attribute("value").Value;
            // The expected JSON takes OrgDBString from SifiDbUserName in upper case, Password from
            // SifiUserName, and DataString from SifiUserPassword, with the spacing exactly as
            // written.
            Assert.Equal("{\"OrgDBString\":\"" + s("SifiDbUserName").ToUpper() + "\",\"Password\":\"" + s("SifiUserName") + "\",\"DataString\" : \"" + s("SifiUserPassword") + "\"}", Call("GetDatabase"));
        }

        [Fact]
        public void BankStatement()
        {
            Site.Sql("delete from bankstatement where bankcode like 'SF1%'; delete from bankrecoformat where filetype like 'SF1%'");
            // A comma-delimited import format for file type SF1F.
            Site.Sql("insert into bankrecoformat values ('SF1F', 'SF1', '', ',', 1, 2, 3, 4)");
            string file = ServerFile("SF1s.csv", "04/08/2026,11,100.25,NEFT", "05/08/2026,12,50,RTGS");
            // A successful import answers "{}".
            Assert.Equal("{}", Bank("SF1s.csv", file));
            string elsewhere = Site.DownloadFile("../SF1o.csv");
            File.WriteAllLines(elsewhere, new[] { "06/08/2026,13,9,NEFT" });
            // The file outside the download folder is refused, and its cheque 13 must not be
            // stored.
            Assert.StartsWith("Error : Invalid file name.", Bank("SF1o.csv", elsewhere));
            // Only the two accepted lines are stored, with amounts at four decimals and the
            // account and own code taken from the call.
            Assert.Equal("11 100.2500 SF1A SF1O,12 50.0000 SF1A SF1O", Agg("chequeno, amount, accountno, owncode", "bankstatement where bankcode = 'SF1K'"));
            // An empty file name with the folder path yields "Latest file not available".
            Assert.Equal("Latest file not available", Bank("", Path.GetDirectoryName(file)));
            Assert.Equal("File path doesn't exist in server.", Bank("SF1s.csv", file + "x"));
            // A name that climbs out with ".." is refused even though the path is valid.
            Assert.StartsWith("Error : File name must stay within", Bank("../SF1s.csv", file));
            Assert.Equal("File not Found.", Call("ImportAdhocAmount", "tfilename", "SF1s.csv", "tOrignalfilename", file + "x"));
        }

        [Fact]
        public void ClosingRates()
        {
            Site.Sql("delete from marketrate where scripcode like 'SF1%'");
            // Each line is a scrip and a rate separated by '|'.
            Assert.Equal("{}", Call("ImportClosingMarketRates", "tCEXCHANGE", "SF1X", "tCBOOKTYPECODE", "SF1B", "tNSettlement", "7", "tNAddToHavala", "1",
                "tdTransactiondate", "2026-08-04", "tcFilename", "SF1r.txt", "tOrignalfilename", ServerFile("SF1r.txt", "SF1S1|101.5", "SF1S2|20")));
            // Each rate is expected twice: once with an empty kind (hence the leading space) and
            // once as HAVALA. Both carry settlement 7, with tNAddToHavala set.
            Assert.Equal(" SF1S1 101.5000 7, SF1S2 20.0000 7,HAVALA SF1S1 101.5000 7,HAVALA SF1S2 20.0000 7", 
                Agg("kind, scripcode, rate, settlementno", "marketrate where booktypecode = 'SF1B' and ratedate = '2026-08-04'"));
        }
    }
}
