/*
 * Tests LDSifiService imports for commodity positions, adhoc amounts, havala rates, no-delivery
 * marks and POA beneficiary stocks. V sends a call for firm 01 and returns its result. F uploads
 * lines and returns their local path, and Q aggregates one expression, sorted and comma-joined.
 * Reset clears the SF3 client rows in six tables and the SF3 market rates, inserts client SF3A,
 * and appends any extra SQL it is given.
 */
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using static Xunit.Assert;

namespace Tests
{
    public class SifiExchangeBTests
    {
        /// <summary>
        /// H is used both under the havala folder and as tOrignalfilename.
        /// </summary>
        const string Svc = "Services/LDSifiService.svc", D = "2026-12-01", H = "ld_alabsec/preprocessing/batchfile/SF3h.zip";

        static string V(string op, params object[] a) => Site.Call(Svc, "http://tempuri.org/ILDSifiService/" + op, null, new object[] { "tFirmNumber", "01" }.Concat(a).ToArray()).Value("{http://tempuri.org/}" + op + "Result");
        static string F(string n, params string[] l) => Site.DownloadFile(Site.Upload(n, l));
        /// <summary>
        /// For example, "scripcode || quantity" over two positions gives "SF3S5.0000,SF3T-2.0000".
        /// </summary>
        static object Q(string c, string f) => Site.Sql("select string_agg(" + c + ", ',' order by " + c + ") from " + f).Rows[0][0];

        /// <summary>
        /// r is appended straight after the insert, so callers begin it with "; ".
        /// </summary>
        static void Reset(string r = "") => Site.Sql(string.Concat("clientdpaccount clientmaster adhocamount commodityposition trades poastock".Split(' ').Select(t => "delete from " + t + " where clientcode like 'SF3%';"))
            + "delete from marketrate where scripcode like 'SF3%'; insert into clientmaster values ('01', 'SF3A', 'a')" + r);

        [Fact]
        public void PositionsAndAmounts()
        {
            Reset();
            Equal("Success.", V("ImportCommodityPosition", "tExchCode", "MCX", "tGroupCode", "SF3", "tVallan", "7", "tCSEGMENTPERMITTED", "C",
                "tDEXCUTIONDT", D, "tfilename", "SF3c", "tOrignalfilename", F("SF3c0", "SF3A|SF3S|5|10.5", "SF3A|SF3T|-2|3")));
            // Negative quantities are kept as signed positions.
            Equal("SF3S5.0000,SF3T-2.0000", Q("scripcode || quantity", "commodityposition where clientcode = 'SF3A'"));
            // The unknown client SF3Z is reported (with a trailing space), while SF3A's line is
            // still stored, with stockhold true from "1".
            Equal("Error :Client SF3Z not found. ", V("ImportAdhocAmount", "Stockhold", "1", "tfilename", "SF3a", "tOrignalfilename", F("SF3a0", "SF3A|01/12/2026|2.5", "SF3Z|01/12/2026|9")));
            Equal("SF3A2.5000true", Q("clientcode || amount || stockhold", "adhocamount where clientcode like 'SF3%'"));
        }

        [Fact]
        public void HavalaAndNoDelivery()
        {
            // Seeds one NSE trade each for SF3S and SF3T in settlement 8, which
            // ImportNoDeliveryFiles marks below.
            Reset("; insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) select '01', 'NSE', 'SF3', 8, '2026-12-01', 'SF3A', s, 1, 1 from unnest('{SF3S,SF3T}'::text[]) s");
            string z = Site.DownloadFile("../../../.run/sifi/HavalaRates_BSE/" + H);
            Directory.CreateDirectory(Path.GetDirectoryName(z));
            F("SF3h0", "SF3S|1.5", "SF3T|7");
            // FastZip zips the download root without recursing and keeps only files matching
            // "SF3h0".
            new FastZip().CreateZip(z, Site.DownloadFile(""), false, "SF3h0");
            Equal("Success.", V("ImportHavalaRates", "tEXCHCODE", "1", "tGROUPCODE", "SF3", "tGROUPNAME", "", "tVALLAN", "951", "tdTransactiondate", D, "tfilename", "SF3h.zip", "tOrignalfilename", H));
            // Rates are stored with book type SF3 and with settlement 951 taken from tVALLAN.
            Equal("SF3S1.5000SF3951,SF3T7.0000SF3951", Q("scripcode || rate || booktypecode || settlementno", "marketrate where scripcode like 'SF3%'"));
            Equal("Success.", V("ImportNoDeliveryFiles", "tExchCode", "NSE", "tGROUPCODE", "SF3", "tVALLAN", "8", "tdTransactiondate", D, "tfilename", "SF3n", "tOrignalfilename", F("SF3n0", "SF3S")));
            // Only SF3S, the scrip named in the file, is marked no-delivery.
            Equal("SF3S8", Q("scripcode || settlementno", "trades where clientcode = 'SF3A' and nodelivery"));
        }

        [Fact]
        public void PoaBenStocks()
        {
            // Links SF3A to DP SF3D, beneficiary B1.
            Reset("; insert into clientdpaccount values ('01', 'SF3A', 'SF3D', 'B1', true, true)");
            // The B9 line matches no account and is counted as left out. The B1 line is stored
            // with quantity 10, unpledged.
            Equal("Error :1 lines left out", V("ImportPOABenStocks", "tcPoacode", "SF3P", "tdTransactiondate", D, "tcFilename", "SF3p", "tOrignalfilename", F("SF3p0", "SF3D|B1|SF3I|10", "SF3D|B9|SF3I|5")));
            Equal("SF3A10.0000false", Q("clientcode || quantity || pledged", "poastock where poacode = 'SF3P'"));
        }
    }
}
