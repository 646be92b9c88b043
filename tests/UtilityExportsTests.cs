using System.Linq;
using Model;
using Xunit;
using X = System.Xml.Linq.XElement;

namespace Tests
{
    public class UtilityExportsTests
    {
        const string Svc = "Services/UtilityService.svc";
        static readonly System.DateTime D = new System.DateTime(2026, 5, 31);
        static X Q(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);
        /// <summary>
        /// Maps "XResponse" to "XResult", so the helpers need no operation name.
        /// </summary>
        static string N(X r) => r.Name.LocalName.Replace("Response", "Result");
        /// <summary>
        /// Reads only file lines containing UW1.
        /// </summary>
        static string F(X r, string n = null) => string.Join(";", System.IO.File.ReadAllLines(Site.DownloadFile(r.Value(n ?? N(r)))).Where(l => l.Contains("UW1")));
        /// <summary>
        /// An empty filter in DataTable.Select returns every row.
        /// </summary>
        static string Col(X r, string c, string w = "clientcode like 'UW1%'") => string.Join(",", r.Unzip<System.Data.DataTable>(N(r)).Select(w).Select(x => x[c]));

        public UtilityExportsTests()
        {
            // Each option token starts with the client's suffix letter: "ABTST" becomes client
            // UW1A with option BTST.
            Site.Sql(string.Concat("clientglobaloption.clientcode clientmaster.clientcode trades.clientcode ledger.clientcode dealermaster.dealercode productmaster.productname exchangemaster.exchangecode"
                .Split(' ').Select(t => "delete from " + t.Replace(".", " where ") + " like 'UW1%';")) + @"insert into clientmaster (firmnumber, clientcode, clientname, dealercode, segments, custodiancode, active, createddate)
values ('01','UW1A','A','UW1D','NSE,IPO','UW1CP',true,'2026-05-02'), ('01','UW1B','B',null,'BSE',null,false,'2026-06-15'); insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01','2026-05-09','UW1A',-3);
insert into clientglobaloption select '01', 'UW1' || left(x, 1), substr(x, 2), 'Y' from unnest(string_to_array('ABTST AAUTOSQROFF AFT BBTST BOMNESYS BAUTOSQROFF', ' ')) x;
insert into dealermaster values ('01','UW1D','D'); insert into productmaster values (9901,'UW1','MTF'); insert into exchangemaster values ('UW1E','UW1','UW1FO');
insert into trades (firmnumber, exchangecode, segment, tradedate, clientcode, productcode, scripcode, quantity, rate) values ('01','CM','CM','2026-05-04','UW1A','9901','S',10,9), ('01','FO','UW1FO','2026-05-04','UW1A','1','S',-2,9)");
        }

        [Fact]
        public void Positions()
        {
            var p = new FTPositionExportParam { tdTransactiondate = D, tcClientcode = "UW1A", tcExportdatafor = "FT" };
            // UW1E is found by option type UW1FO. The MTF position is 10 at 9, giving 90. The FO
            // net quantity is -2.
            Assert.Equal("UW1E UW1A,,CM,S,,10.0000,90.00000000 -2.0000", Col(Q("getExchangeDetails", "tcOptionType", "UW1FO"), "exchangecode", "") + " " + F(Q("SEBIMTFposition", "vParam", p), "vSingleFile") + " " +
                Col(Q("Ftderivativesposition", "vParam", p), "netqty"));
        }

        [Fact]
        public void ClientExport()
        {
            // Only active clients are exported, so UW1B is absent.
            Assert.Equal("ClientMaster.zip UW1A 01 01", Q("Clientexport", "vParam", new ClientExportParam { tnOnlyactiveclient = 1 }).Value("zipFileName") + " " +
                Col(Q("getClientMasterExportGridData", "fileName", "ClientMaster.txt"), "clientcode") + " " +
                string.Join(" ", new[] { "getFirmMaster", "GetFirmListForMaxPos" }.Select(o => Col(Q(o), "firmnumber", "firmnumber = '01'"))));
        }

        [Fact]
        public void ClientFiles()
        {
            object[] a = { "tcClientlike", "UW1", "tnTimeselection", 1, "tdEnddate", D };
            // Adds the shared client, time and date arguments before each call's own.
            X C(string op, params object[] b) => Q(op, a.Concat(b).ToArray());
            // Both the active and inactive files are read from this one reply.
            X n = Q("Nowinactiveclient", "tnEntiredate", 1);
            Assert.Equal("UW1A|UW1CP UW1A NSE UW1B,B UW1A|A|True UW1B|B|False UW1A|NSE|UW1D;UW1A|IPO|UW1D UW1A|UW1D|D",
                string.Join(" ", F(C("InvclientParticipantcode"), "tcProductfile"), Col(C("InvautoSqroffenabled"), "clientcode"), Col(C("Invclientsegmentenabled"), "segments"),
                F(Q("btstinfo", "tcClientlike", "UW1", "tlOmnesysfile", true), "tcbtstfile"), F(n, "tcActivefile"), F(n, "tcInactiveclient"), F(C("Nowclearassign"), "tcNowclexchange"),
                F(Q("dealer2fapsw", "tdEnddate", D), "tcdealerfile")));
        }

        [Fact]
        public void Dealers()
        {
            // UW1A's ledger balance of -3 is exported as a credit of 3.
            Assert.Equal("01,UW1D,D,,UW1A D UW1A,A,UW1D,3.0000", F(Q("getRelFTDelMastExport", "tdTransactiondate", D)) + " " +
                Col(Q("GetCreditDetailsMaster"), "dealername", "dealercode = 'UW1D'") + " " + F(Q("ExportCreditDetails", "mMappingParamSC", new CreditDetailsParam { tdAsondate = D }, "tcOption", "C")));
        }
    }
}
