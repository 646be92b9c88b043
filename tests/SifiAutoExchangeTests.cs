/*
 * Tests LDSifiService's automatic imports of exchange STT, obligation, stamp and VAR margin files.
 * Run clears the SF4 rows and registers two import set-ups with opposite provisional flags. It
 * writes the same lines to both files, zipping the dated one when asked, and calls the operation
 * with no login for 5 June 2026. The reply is returned together with a sum over the imported rows.
 * Each test expects a total of 5 (2 + 3 from one file), so the file of the set-up with the other
 * flag must not be read.
 */
using System.IO;
using System.Linq;
using BLL;
using Xunit;

namespace Tests
{
    public class SifiAutoExchangeTests
    {
        const string Svc = "Services/LDSifiService.svc";

        /// <summary>Puts the option's set-up row (provisional flag prov; another, with the other flag, to be left out) and their files
        /// (zipped when asked) on the file site's folder tag, runs op for 5 June 2026 on exchange SF4; its reply and the quantity imported.</summary>
        static string Run(string op, string option, string tag, bool zip, int prov, params object[] args)
        {
            foreach (string t in "exchangeimport fileimpexp exchangetrade exchangestt scripvarmargin".Split(' '))
                Site.Sql("delete from " + t + " where exchangecode like 'SF4%'");
            // For example, option "PDF" gives "SF4PDF_DDMMYYYY" and "STAMP_IMPORT" gives
            // "SF4STA_DDMMYYYY". The registered name keeps the DDMMYYYY pattern, while the file on
            // disk carries 05062026.
            string name = "SF4" + option.Substring(0, 3) + "_DDMMYYYY";
            // The second row (group SF4N, file SF4N.txt) gets 1 - prov, so it always has the
            // opposite provisional flag.
            Site.Sql("insert into exchangeimport (firmnumber, optionname, exchangecode, groupcode, filename, provisional) values ('01', :o, 'SF4', 'SF4G', :f, :p), ('01', :o, 'SF4', 'SF4N', 'SF4N.txt', 1 - :p)",
                ":o", option, ":f", name + (zip ? ".zip" : ".txt"), ":p", prov);
            string dir = Path.Combine(Site.DownloadFile(""), "../../../.run/sifi", tag), file = Path.Combine(dir, name.Replace("DDMMYYYY", "05062026") + ".txt");
            Directory.CreateDirectory(dir);
            // Line formats: PDF uses "client|stt", VAR_IMPORT uses "scrip|rate", and the others
            // use "client|scrip|quantity|rate".
            foreach (string f in new[] { file, Path.Combine(dir, "SF4N.txt") })
                File.WriteAllLines(f, option == "PDF" ? new[] { "SF4C|2", "SF4D|3" } : option == "VAR_IMPORT" ? new[] { "SF4S|2", "SF4T|3" } : new[] { "SF4C|SF4S|2|10", "SF4C|SF4S|3|10" });
            if (zip)
                Compressor.createZip(Path.ChangeExtension(file, ".zip"), false, new[] { file });
            // Sent as a SOAP action with a null login, adding the extra arguments after the fixed
            // year, firm, date and exchange.
            string reply = Site.Call(Svc, "http://tempuri.org/ILDSifiService/" + op, null, new object[] { "tFinancialYear", "2026-2027", "tFirmNumber", "01",
                "dTransactionDate", "2026-06-05", "tcExchange", "SF4" }.Concat(args).ToArray()).Value("{http://tempuri.org/}" + op + "Result");
            // The total is read from the table that this option fills, limited to SF4 on 5 June.
            return reply + " " + Site.Sql(option == "PDF" ? "select sum(stt)::int from exchangestt where exchangecode = 'SF4' and transdate = '2026-06-05'"
                : option == "VAR_IMPORT" ? "select sum(varrate)::int from scripvarmargin where exchangecode = 'SF4' and transdate = '2026-06-05'"
                : "select sum(quantity) from exchangetrade where exchangecode = 'SF4' and tradedate = '2026-06-05'").Rows[0][0];
        }

        [Fact]
        public void ExchangeSTT() => Assert.Equal("Success 5", Run("Auto_ImportExchangeSTT", "PDF", "NCDX", true, 1, "nProv", 1));

        [Fact]
        public void ExchangeObligation() => Assert.Equal("OK 5", Run("Auto_ImportExchangeObligation", "ImportExchangeObligation", "NCDEX", true, 0, "nProv", 0));

        [Fact]
        public void StampFile() => Assert.Equal("SUCCESS 5", Run("Auto_ImportExchangeStampFile", "STAMP_IMPORT", "", false, 0));

        [Fact]
        public void VarMargin() => Assert.Equal("SUCCESS 5", Run("Auto_ImportVarMarginDetails", "VAR_IMPORT", "", true, 1, "nProv", 1));
    }
}
