/*
 * Checks the margin, position, MTF, client-code change and balance operations of the SystemSupport
 * service against a seeded Z7 book on exchange Z7X, book type Z7B, settlement 1. The constructor,
 * which xUnit runs before each test, deletes Z7 client rows and inserts master rows with on
 * conflict do nothing so that they survive repeated runs. It then seeds three clients, three
 * trades on D, ledger vouchers, pledges and demat movements. Call sends the login; R unpacks an
 * operation's result table, V its string result, and Text reads a downloaded file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class SystemSupportMarginsTests
    {
        const string Svc = "Services/SystemSupport.svc";
        static readonly DateTime D = new DateTime(2026, 6, 2), E = D.AddDays(3);

        static XElement Call(string op, params object[] args) => Site.Call(Svc, op, Site.Login(), args);

        static List<DataRow> Rows(XElement r, string name) => r.Unzip<DataTable>(name).Rows.Cast<DataRow>().ToList();
        static List<DataRow> R(string op, params object[] a) => Rows(Call(op, a), op + "Result");
        static string V(string op, params object[] a) => Call(op, a).Value(op + "Result");
        static string Text(string name) => File.ReadAllText(Site.DownloadFile(name));

        public SystemSupportMarginsTests()
        {
            foreach (string t in "trades ledger pledgestock dematinout clientmargin clientmaster".Split())
                Site.Sql("delete from " + t + " where clientcode like 'Z7%'");
            // Z7C2 has a null pan and is the only institution, Z7C3 is the only inactive client,
            // and all three were created on 5 January 2011. Only the -300 voucher is reconciled,
            // since reconciled is a < 0, so Z7C1's ledger nets 1000 − 300 = 700. Z7C1 moves 30 in
            // and 10 out on Z7X, while Z7C2's only movement is on Z7Y.
            Site.Sql(@"insert into exchangemaster values ('Z7X') on conflict do nothing; insert into settlementmaster values ('01', 'Z7X', 'Z7B', 1, '2026-06-01', '2026-06-05') on conflict do nothing;
insert into productmaster values (7701, 'Z7MTF', 'MTF'), (7702, 'Z7OTH', null) on conflict do nothing; insert into scripmaster values ('Z7S1', ''), ('Z7S2', '') on conflict do nothing;
insert into clientmaster (firmnumber, clientcode, clientname, pan, isinstitution, active, createddate) select '01', c, '', nullif(c, 'Z7C2'), c = 'Z7C2', c < 'Z7C3', '2011-01-05'
 from unnest(array['Z7C1', 'Z7C2', 'Z7C3']) c;
insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, productcode, scripcode, quantity, rate) select '01', 'Z7X', 'Z7B', 1, '2026-06-02', c, p, s, q, r
 from (values ('Z7C1', '7701', 'Z7S1', 100, 10), ('Z7C2', '7701', 'Z7S1', 50, 12), ('Z7C1', '7702', 'Z7S2', 10, 5)) v(c, p, s, q, r);
insert into ledger (firmnumber, voucherdate, voucherno, clientcode, amount, reconciled) select '01', '2026-06-01', v, c, a, a < 0 from (values ('Z7V1', 'Z7C1', 1000), ('Z7V2', 'Z7C1', -300), ('Z7W', 'Z7C2', 5)) v(v, c, a);
insert into pledgestock (firmnumber, pledgecode, clientcode, scripcode, quantity, marginaccount) values ('01', '', 'Z7C1', 'Z7S1', 20, true), ('01', '', 'Z7C2', 'Z7S1', 5, false);
insert into dematinout (firmnumber, booktypecode, transdate, scripcode, exchangecode, clientcode, trantype, quantity) select '01', 'Z7B', '2026-06-01', 'Z7S1', x, c, t, q
 from (values ('Z7X', 'Z7C1', 'I', 30), ('Z7X', 'Z7C1', 'O', 10), ('Z7Y', 'Z7C2', 'I', 5)) v(x, c, t, q)");
        }

        [Fact]
        public void MarginFiles()
        {
            Assert.Contains(Call("GetExchangeDetails", "ldTranDate", D).Unzip<List<getExchangemaster>>("GetExchangeDetailsResult"), r => r.EXCHANGECODE == "Z7X");
            var x = new List<getExchangemaster> { new getExchangemaster { EXCHANGECODE = "NCDEX", FILENAME = Site.Upload("Z7m1", "Z7C1|10", "Z7C2|4", "Z7C1|15") } };
            // The name is built from the file type M, the exchange, and D written as ddMMyyyy.
            Assert.Equal("M_NCDEX_02062026.txt", Call("getExchangefilename", "lolist", x, "tdTransactiondate", D, "tcFileType", "M").Unzip<List<getExchangemaster>>("getExchangefilenameResult")[0].FILENAME);
            var m = Call("Margin", "tdTransactiondate", "2026-06-02", "loExchGrd", x);
            // The trailing 2 matches the two distinct clients among the three uploaded lines.
            Assert.Equal("NCDEX|02062026|2", m.Value("NcdxHeader"));
            Call("globalmarginsave", "tdTransactiondate", D, "tcXmlmarginfile", m.Value("tcXmlmarginfile"));
            // Z7C1's two lines, 10 and 15, are summed to 25.
            Assert.Equal(25m, Site.Sql("select marginamount from clientmargin where clientcode = 'Z7C1'").Rows[0][0]);
            Call("marginexport", "tcMtmrepxmlfile", m.Value("tcXmlmarginfile"), "tdTransactiondate", D, "tcNcdexexchange", "NCDEX", "tcNcdexmarginfile", "Z7nc", "NcdxHeader", "H");
            // The export starts with the header passed in, followed by Z7C1's line dated D.
            Assert.StartsWith("H\n02/06/2026,Z7C1,25\n", Text("Z7nc"));
        }

        [Fact]
        public void PositionMargin()
        {
            Site.Sql("insert into clientmargin values ('01', 'Z7C1', '2026-06-02', 125)");
            var r = Call("globalposmargincalc", "tdMarketdate", E, "tdTransactiondate", D, "tdFinancedate", E);
            Assert.Equal(585m, Rows(r, "globalposmargincalcResult").Single(x => x[0].ToString().StartsWith("Z7"))["shortfall"]);
            Assert.Equal("Z7C2", Rows(r, "mPOAStock").Single(x => x[0].ToString().StartsWith("Z7"))[0]);
        }

        [Fact]
        public void MtfPositions()
        {
            // Z7OTH has a null type; it is left out of the product descriptions but kept in the
            // full product master.
            Assert.DoesNotContain(R("getProdDesc"), x => x[1].Equals("Z7OTH"));
            Assert.Contains(R("getProductMaster"), x => x[1].Equals("Z7OTH"));
            // Z7S2 is traded only under product 7702, so Z7S1 is the sole MTF scrip for D.
            Assert.Equal("Z7S1", R("getScriptCode", "tcOptionType", "MTF", "tdtransdate", D).Single()[0]);
            var f = V("SEBIMTFPos", "Exch", "Z7X", "GrCode", "Z7B", "Settlement", 1, "SaudaDate", E, "FileName", "Z7p", "prodCode", 7701);
            // Values are quantity × rate: 100 × 10 = 1000 and 50 × 12 = 600.
            Assert.Equal("Z7C1,Z7S1,100.0000,1000.00\nZ7C2,Z7S1,50.0000,600.00\n", Text(f));
            var d = R("getSebiMTFDetails", "tnProductcode", 7701, "tdTransactiondate", E, "tcExchangecode", "Z7X", "tcBooktypecode", "Z7B", "tnSettlement", 1);
            // 700 is Z7C1's ledger balance, 1000 − 300, and 600 is Z7C2's position value.
            Assert.Equal(new object[] { 700m, 600m }, new[] { d[0][4], d[1][3] });
            Call("ExportSebiMTFDetails", "tnProductcode", 7701, "tdTransactiondate", E, "tcXmlFilename", "Z7x.csv", "tcBuyExchangecode", "Z7X", "tcBuyBooktypecode", "Z7B",
                "tnBuySettlement", 1, "tdMarketdate", E, "tdFinancedate", E);
            Assert.Contains("Z7C2,Z7S1,50", Text("Z7x.csv"));
        }

        [Fact]
        public void ClientCodeChangeAndCpDeals()
        {
            // s holds the settlement arguments that every call here shares; S appends the
            // call-specific arguments after them.
            object[] s = { "tcExchangecode", "Z7X", "tcBooktypecode", "Z7B", "tnSettlement", 1, "tdTransactiondate", D, "tnIgnoreInstitution", 1 };
            object[] S(params object[] a) => s.Concat(a).ToArray();
            var t = R("Clientcodechange", s);
            // Z7C2 is the institution and tnIgnoreInstitution is 1, so only Z7C1's two trades come
            // back.
            Assert.Equal(2, t.Count);
            var id = t.Single(x => x[3].Equals("Z7S2"))[0];
            var r = Call("Clientcodechangeexport", S("tcClichnXmlfile", Site.Upload("Z7cc", id + "|Z7C3"), "tcNExchangecode", "Z7X", "tcNBooktypecode", "Z7N", "tnNSettlement", 2));
            // The line repeats the trade id, the new client, the scrip, quantity 10 and rate 5,
            // followed by the new exchange, book type and settlement.
            Assert.StartsWith(id + "|Z7C3|Z7S2|10.0000|5.0000|Z7X|Z7N|2", Text(r.Value("tcClientcodeFiletoimport")));
            // The Z7NO line names no seeded client and yields no row.
            Assert.Equal(4m, R("Cpdeals", S("tcTradefile", Site.Upload("Z7cp", "Z7C2|Z7S2|4|7", "Z7NO|Z7S2|1|1"))).Single()[3]);
        }

        [Fact]
        public void TradeTally()
        {
            // Z7C1 holds 30 − 10 = 20 on Z7X; Z7C2's demat is on Z7Y and is left out.
            Assert.Equal("Z7C1|Z7S1|20.00", V("getDematBal", "Exch", "Z7X", "grCode", "Z7B", "startDate", E));
            Site.Sql("insert into derivativemaster (internalcode, scripcode) values ('Z7I1', 'Z7S1') on conflict do nothing");
            // With UseIntCode set, the scrip is reported as its derivative internal code.
            Assert.Equal("Z7C1|Z7I1|20.00", V("getDematBal", "Exch", "Z7X", "grCode", "Z7B", "startDate", E, "UseIntCode", 1));
            Assert.Equal("Z7C1|700.00", V("getFinBal", "AccCode", "Z7C1", "startDate", E));
            // Z7V2 is reconciled and Z7W does not start with Z7V, which leaves only Z7V1.
            Assert.Equal("Z7V1|01/06/2026|Z7C1|1000.00", V("UnRecoEntries", "VoucherSer", "Z7V"));
            Assert.Single(V("CollateralDet").Split('\n'), l => l.StartsWith("Z7"));
            // Only the Z7B line matches the book type filter.
            Assert.Equal(100m, R("getMarginDetails", "FileName", Site.Upload("Z7md", "Z7C1|Z7B|100", "Z7C2|Z7Q|5"), "tcBooktype", "Z7B").Single()[2]);
        }

        [Fact]
        public void WmsExport()
        {
            // The window, 5 June 2010 to 5 June 2011, takes in the creation date shared by all
            // three Z7 clients.
            var r = Call("ExportWMSReport", "ModWMCReport", new ModSydaliaWmsReport { IDSTARTDATE = E.AddYears(-16), IDENDDATE = E.AddYears(-15), IDLEDGERDATE = E });
            Assert.Equal("1 client(s) exported, 1 in error", r.Value("FileStatus"));
            Assert.Contains("Z7C1,700", Text(r.Value("lcJavellingLedgerFileName")));
        }
    }
}
