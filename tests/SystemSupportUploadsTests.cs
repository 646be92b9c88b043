/*
 * Tests the upload and import operations of the system-support service: span and VaR margins, odd
 * lots, PC margin, market rates, automatic trades, bank statements, ad hoc amounts and mutual fund
 * trades. The constructor, which xUnit runs before each test, clears the Z5-prefixed rows and
 * seeds one exchange with two settlements, two clients, two scrips, brokerage rates, sample-file
 * and bank formats, a ledger balance and three trades. Tests upload input files, call the service
 * through C, U, J and F, and compare either selected result columns or the text of files the
 * service writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class SystemSupportUploadsTests
    {
        const string Svc = "Services/SystemSupport.svc";
        static readonly DateTime D = new DateTime(2026, 8, 4);
        /// <summary>
        /// Selects settlement 1 only, which leaves out the settlement 2 trade of 3.
        /// </summary>
        static readonly List<getSettlementMaster> S1 = new List<getSettlementMaster> { new getSettlementMaster { ExchangeCode = "Z5X", BookTypeCode = "Z5B", SettlementNo = 1 } };
        static XElement C(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);
        static R U<R>(string op, params object[] a) where R : class => C(op, a).Unzip<R>(op + "Result");
        /// <summary>
        /// Joins every row of the result table using the space-separated columns named in k. For
        /// example, "scripcode spanrate" yields "Z5S 12.5000".
        /// </summary>
        static string J(string op, string k, params object[] a) => string.Join(",", U<DataTable>(op, a).Select().Select(r => string.Join(" ", k.Split(' ').Select(c => r[c]))));
        /// <summary>
        /// Reads back the file named by the first ZipName element anywhere in the response.
        /// </summary>
        static string F(string op, params object[] a) => System.IO.File.ReadAllText(Site.DownloadFile(C(op, a).Descendants().First(x => x.Name.LocalName == "ZipName").Value));

        public SystemSupportUploadsTests()
        {
            // Each "column:table,table" group becomes one delete per table on that column like
            // 'Z5%', and the seed inserts follow. Z5S's market lot is 10, and Z5A's brokerage code
            // Z5R has a rate row on Z5X.
            Site.Sql(string.Concat("clientcode:trades,clientmaster,ledger,adhocamount;scripcode:scripmaster;exchangecode:settlementmaster,booktypemaster,exchangemaster,marketrate;code:exchmargin,brokeragerate;filetype:bankrecoformat;optionname:samplefile;bankcode:bankstatement"
                .Split(';').SelectMany(p => p.Split(':')[1].Split(',').Select(t => "delete from " + t + " where " + p.Split(':')[0] + " like 'Z5%';"))) +
                @"insert into exchangemaster values ('Z5X','Z5','CM');insert into booktypemaster values ('Z5X','Z5B','Z5');
insert into settlementmaster values ('01','Z5X','Z5B',1,'2026-08-03','2026-08-07'),('01','Z5X','Z5B',2,'2026-08-10','2026-08-14');
insert into clientmaster (firmnumber,clientcode,clientname,brokeragecode) values ('01','Z5A','a','Z5R'),('01','Z5C','b',null);
insert into scripmaster (scripcode,scripname,marketlot) values ('Z5S','Z5S',10),('Z5T','t',1);
insert into brokeragerate values ('01','N','Z5R','Z5X',1,1),('01','N','Z5R','Z5Y',1,5);insert into samplefile values ('Z5M','Z5X','Z5r.txt'),('Z5N','Z5X','n');
insert into bankrecoformat values ('Z5F','Z5L','B',',',1,2,3,4),('Z5G','Z5K','B',',',1,2,3,4);
insert into ledger (firmnumber,voucherdate,clientcode,amount) values ('01','2026-08-04','Z5A',-300);
insert into trades (firmnumber,exchangecode,booktypecode,settlementno,tradedate,clientcode,scripcode,quantity,rate) select '01','Z5X','Z5B',s,'2026-08-03',c,'Z5S',q,40 from (values (1,'Z5A',25),(1,'Z5C',20),(2,'Z5A',3)) v(s,c,q)");
        }

        [Fact]
        public void SpanAndOddLots()
        {
            // The file name carries exchange Z5X and date D, which getTransactiondateDetails is
            // expected to find for the SPAN option.
            Site.Upload("SPAN_Z5X_20260804.txt", "Z5S|12.5", "Z5T|7");
            var files = U<List<ExchSpanMarginSC>>("getTransactiondateDetails", "tdTransactiondate", D, "Option", "SPAN");
            Assert.Equal("Z5S 12.5000,Z5T 7.0000", J("Importspanexchangemargin", "scripcode spanrate", "lstExchSpn", files, "tdTransactiondate", D));
            // Z5A bought 25 of Z5S with a lot of 10, leaving an odd 5. Z5C's 20 is a whole
            // multiple and produces no row.
            Assert.Equal("Z5A Z5S 5.0000", J("OddLotconversion", "clientcode scripcode oddqty", "Param", S1));
            // The saved file reverses the odd quantity as −5.
            Assert.Contains("Z5A,Z5S,-5", F("SaveOddlotconversion", "SaveParam", S1, "FileName", "Z5odd"));
        }

        [Fact]
        public void FrrVarMargin()
        {
            // Z5S, which is present in the bhavcopy upload, keeps 9. Z5T, which is absent from it,
            // is expected at 100.
            Assert.Equal("Z5S 9,Z5T 100", J("FrrNowVarmargin", "scripcode varmargin", "tdIlliquiddate", D, "tcScripmasterfile", Site.Upload("Z5m.txt", "Z5S|9", "Z5T|12"), "tcBsebhavcopycsvfile", Site.Upload("Z5b.csv", "Z5S,101.5")));
            // The result starts with the count of the two saved lines.
            Assert.StartsWith("2 VaR", C("SaveFrrNowVarmargin", "tdTransct", D, "tcSaveFile", Site.Upload("Z5v.txt", "Z5S|9", "Z5T|100")).Value("SaveFrrNowVarmarginResult"));
        }

        [Fact]
        public void PcMargin()
        {
            Site.Upload("PC_Z5X_20260804.csv", "Z5A,500", "Z5C,-50", "Z5ZZ,9");
            // The ?. and ?? turn a missing table into a count of 0. Date D has the PC file for
            // Z5X, and D plus four days has none.
            Assert.Equal(new[] { 1, 0 }, new[] { D, D.AddDays(4) }.Select(d => U<DataTable>("ExchangeListIntialized", "tdTrandate", d)?.Select("exchangecode = 'Z5X'").Length ?? 0));
            var g = U<List<ModImportPcMargin>>("getGridData", "Exchange", "Z5X", "tdTransactiondate", D);
            // Z5A's line pairs the 500 margin with a 300 credit, matching its −300 ledger. Because
            // it directly follows the header, no line is written for Z5C or for Z5ZZ, which has no
            // client record.
            Assert.EndsWith("credit\nZ5X,Z5A,500.0000,300.0000\n", F("SavepcMargin", "Exchlist", g, "tcFileName", "Z5p.csv", "tdTrandate", D));
        }

        [Fact]
        public void MarketRates()
        {
            Site.Upload("Z5r.txt", "Z5X|2026-08-04|Z5S|101.25", "Z5X|2026-08-04|Z5T|3");
            // Z5M selects the sample-file entry that points at Z5r.txt on exchange Z5X.
            Assert.Equal("Z5S 101.2500,Z5T 3.0000", J("GetClMktRateImport", "scripcode rate", "FileName", "Z5r.txt", "lcCalledState", "Z5M"));
            var e = C("getExchDetails", "OptionCalled", "Z5M");
            Assert.Equal("Z5B Z5r.txt", e.Unzip<DataTable>("getExchDetailsResult").Select("exchangecode = 'Z5X'").Single()["booktypecode"] + " " + e.Descendants().Single(x => x.Name.LocalName == "FileName").Value);
            // D falls inside settlement 1's period, and settlement 2 starts later.
            Assert.Equal("1", J("getSettlementmaster_RBIRef", "settlementno", "tcExchangecode", "Z5X", "tdTranDate", D));
        }

        [Fact]
        public void AutoTrades()
        {
            Assert.Equal("Trades_Z5X_Z5B_1_20260804.txt", U<List<ModSettleExchMast>>("getSettlementmaster", "tcExchangecode", "Z5X", "tdTransactiondate", D).Single().CFILENAME);
            // A sell at 100 for Z5A nets to 99 under its brokerage code Z5R; a buy for Z5A later
            // nets to 101.
            Assert.Equal("99.0000", C("fn_getclientnetrate", "icexchcode", "Z5X", "icclientcode", "Z5A", "icbuyselltype", "S", "inmarketrate", 100).Value("fn_getclientnetrateResult"));
            Assert.Equal("t", C("getScripName", "tcScripcode", "Z5T").Value("getScripNameResult"));
            string f = Site.Upload("Z5t.txt", "Z5C|Z5S|B|10|100", "Z5N|Z5S|S|5|100");
            // Each line gets one status: Z5C's trade is OK, and Z5N has no client record.
            Assert.Equal("OK Client Z5N not found", string.Join(" ", U<List<ModAutoUploadResponse>>("GetClAuotTrdUpload", "FileName", f, "TrnDate", "2026-08-04").Select(l => l.Status)));
            C("Tradeupload", "tcExchangecode", "Z5X", "tcBooktypecode", "Z5B", "tnVallan", 1, "tcTradesxmlfile", f, "tdTransactiondate", D);
            // Moving Z5C's buy at 100 to Z5A applies Z5A's brokerage, giving 101.
            Assert.Equal("Z5A 101.0000", J("UpdateClientNameWithNetRate", "clientcode rate", "cFileName", f, "cOldClientCode", "Z5C", "cNewClientCode", "Z5A", "cExchCode", "Z5X", "cBooktypeCode", "Z5B", "dTransactionDate", D));
        }

        [Fact]
        public void BankImport()
        {
            // Only the first line, dated on D, is expected back. The unparsable line and the line
            // dated two days later do not appear.
            Site.Upload("Z5s.csv", "04/08/2026,12,250.50,NEFT", "bad,1,x,y", "06/08/2026,1,5,late");
            // Country Z5L matches format Z5F only, since Z5G belongs to Z5K.
            Assert.Equal("Z5F", J("getBankrecoimportDetail", "filetype", "tcCountryName", "Z5L"));
            Assert.Equal("12 250.5000", J("Bankstmtimpo", "chequeno amount", "LoListBankImport", new List<BankRecoImportSC> { new BankRecoImportSC { NSelect = true, CBANKNAME = "Z5K", NEWFILENAME = "Z5s.csv", FileType = "Z5F", DBANKRECOIMPORTDATE = D } }));
        }

        [Fact]
        public void AdhocImport()
        {
            // Z5N has no client and Z5C's line is a day after D, so only Z5A's 1500 is expected
            // for D.
            Site.Upload("Z5a.txt", "Z5A|04/08/2026|1500", "Z5N|04/08/2026|1", "Z5C|05/08/2026|7");
            C("ImportAdhocFile", "tcFileName", "Z5a.txt", "OptionName", "Z5O", "lbStockhold", true);
            Assert.Equal("Z5A True 1500.0000", J("getAdhocDetails", "clientcode stockhold amount", "OptionName", "Z5O", "tdDate", D));
        }

        [Fact]
        public void MutualTrades()
        {
            Assert.Contains("Z5X Z5B Z5", J("getExchangeBooktypeDetail", "exchangecode booktypecode booktypename"));
            // Z5A's import line for Z5S gives +10, and the Z5T line with an extra P field does not
            // appear. Z5C's redemption of 4 comes back as −4.
            Assert.Equal("Z5A 10.0000,Z5C -4.0000", J("getMutualTrades", "clientcode quantity", "tcFirmnumber", "01", "_objSelectionDetail", S1, "ldTransactiondate", D,
                "tcImportFile", Site.Upload("Z5m.txt", "Z5A|Z5S|10|20", "Z5A|Z5T|5|10|P"), "tcRedmptionFile", Site.Upload("Z5n.txt", "Z5C|Z5S|4|21|A"), "lnallotmenttrade", 1));
        }
    }
}
