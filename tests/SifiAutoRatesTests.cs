/*
 * Tests LDSifiService operations that fetch market rates, trade files and span margins and import
 * them. Op sends a call with no login for 4 August 2026. OnSite writes a file under the .run/sifi
 * folder where the service looks for it. Setup clears the SF5 rows, seeds three settlements, and
 * inserts the exchangeimport rows passed by each test.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>LDSifiService: market rates, trade files and span margin fetched from the exchange file site.</summary>
    public class SifiAutoRatesTests
    {
        const string Svc = "Services/LDSifiService.svc";

        static string Op(string op, params object[] args) =>
            Site.Call(Svc, "http://tempuri.org/ILDSifiService/" + op, null, new object[] { "tFinancialYear", "2026-2027", "tFirmNumber", "01", "dTransactionDate", "2026-08-04" }
                .Concat(args).ToArray()).Value("{http://tempuri.org/}" + op + "Result");

        static void OnSite(string name, params string[] lines)
        {
            // GetFullPath resolves the "../" segments before the folder is created.
            string path = Path.GetFullPath(Site.DownloadFile("../../../.run/sifi/" + name));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
        }

        static void Setup(string rows)
        {
            // Settlements: SF5X/SF5A no. 1 runs 3–5 Aug, SF5X/SF5B no. 2 covers 4 Aug only, and
            // SF5Z/SF5B no. 3 runs 5–6 Aug.
            Site.Sql("delete from exchangeimport where exchangecode like 'SF5%';delete from settlementmaster where exchangecode like 'SF5%';" +
                "delete from marketrate where scripcode like 'SF5%';delete from exchmargin where code like 'SF5%';" +
                "insert into settlementmaster values ('01','SF5X','SF5A',1,'2026-8-3','2026-8-5'),('01','SF5X','SF5B',2,'2026-8-4','2026-8-4'),('01','SF5Z','SF5B',3,'2026-8-5','2026-8-6');" +
                "insert into exchangeimport (firmnumber,optionname,exchangecode,groupcode,filename,import_flag,sitepath) values " + rows);
        }

        [Fact]
        public void MarketRatesAndTradeFilesAreFetched()
        {
            // Only the SF5B row has import_flag 1, and the reply names only SF5B.
            Setup("('01','M2M','SF5X','SF5B','SF5r.txt',1,''),('01','M2M','SF5X','SF5C','SF5n.txt',0,'')");
            // Two lines carry exchange, date, scrip and rate, while the last carries only scrip
            // and rate. All three must be imported.
            OnSite("SIFM/SF5r.txt", "SF5X|2026-08-04|SF5S|12.5", "SF5X|2026-08-04|SF5T|3", "SF5U|7");
            Assert.Equal("Path:3 rate(s) imported SF5B", Op("Auto_ImportMarketRate", "tcExchange", "SF5X"));
            Assert.Equal("12.5000", Site.Sql("select rate from marketrate where kind = 'M2M' and scripcode = 'SF5S'").Rows[0][0].ToString());
            // The short line's rate is stored against 4 Aug, the transaction date.
            Assert.Equal("2026-08-04 7.0000", Site.Sql("select ratedate || ' ' || rate from marketrate where scripcode = 'SF5U'").Rows[0][0]);
            // FileType 2 returns the M2M file name that was fetched.
            Assert.Equal("SF5r.txt", Op("Auto_ImportCommon", "FileType", 2, "tcExchange", "SF5X"));
            // Named exchange_group_settlement_date, matching settlement 2 of group SF5B on 4 Aug.
            string trades = "Trades_SF5X_SF5B_2_20260804.txt";
            // Uploads "old" first so the check below proves the site's copy replaced it.
            Site.Upload(trades, "old");
            OnSite("SIFM/" + trades, "SF5C|SF5S|B|1|9");
            // A file for group SF5A is also present, but the reply names only the SF5B file.
            OnSite("SIFM/Trades_SF5X_SF5A_1_20260804.txt", "x");
            Assert.Equal(trades, Op("Auto_ImportCommon", "FileType", 1, "tcExchange", "SF5X"));
            Assert.Equal("SF5C|SF5S|B|1|9", File.ReadAllText(Site.DownloadFile("SF5B_" + trades)).Trim());
        }

        [Fact]
        public void SpanMarginIsFetchedAndImported()
        {
            // Three SPAN set-ups: SF5X/SF5B and SF5Z/SF5B on the BSE path, and SF5X/SF5A on the
            // MCX path.
            Setup("('01','SPAN','SF5X','SF5B','s',1,'BSE/SnapPeak'),('01','SPAN','SF5Z','SF5B','s',1,'BSE/SnapPeak'),('01','SPAN','SF5X','SF5A','s',1,'MCX/SnapPeak')");
            OnSite("BSE/ProvisionalMargin/SF5s.txt", "SF5S|200");
            Assert.Equal("NDT", Op("Auto_ImportProvisionalMarginFiles", "tcExchange", "BSE", "tnextraspanmargin", 10, "tcfilename", "SF5s.txt"));
            // The file's 200 is stored as 220 after tnextraspanmargin 10, under exchange SF5X.
            Assert.Equal("SF5X 220.0000", Site.Sql("select exchangecode || ' ' || value from exchmargin where kind = 'SPAN' and code = 'SF5S'").Rows[0][0]);
        }
    }
}
