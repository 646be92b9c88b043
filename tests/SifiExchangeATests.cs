/*
 * Tests LDSifiService imports that read an uploaded file: obligation, STT, VAR margin, illiquid
 * scrips, NAV and MTF scrips. The constructor runs before each test, clears the SF2 rows, and
 * seeds a client, a scrip, settlements 7 (1–5 June) and 8 (6–9 June) and two import set-ups. C
 * uploads the given lines as "SF2o" + f and passes their local path as tOrignalfilename and "SF2"
 * + f as tfilename, then returns the result text. Q joins the first row's values with spaces.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class SifiExchangeATests
    {
        const string Svc = "Services/LDSifiService.svc";
        const string D = "2026-06-05", T = "http://tempuri.org/";

        static string C(string op, string f, string[] l, params object[] a) => Site.Call(Svc, T + "ILDSifiService/" + op, null, new object[] { "tFirmNumber", "01" }
            .Concat(a).Concat(new[] { "tfilename", "SF2" + f, "tOrignalfilename", Site.DownloadFile(Site.Upload("SF2o" + f, l)) }).ToArray()).Value("{" + T + "}" + op + "Result");
        static string Q(string q) => string.Join(" ", Site.Sql(q).Rows[0].ItemArray);
        /// <summary>
        /// The two obligation lines are +5 and -2 for the same client and scrip, so 3 is expected
        /// in total.
        /// </summary>
        static string Ob(string op, string d) => C("ImportExchangeObligation", "ob", new[] { "SF2C|SF2S|5|1", "SF2C|SF2S|-2|1" }, "tEXCHCODE", "SF2X", "tOPERATION", op, "tGROUPCODE", "SF2G", "tdTransactiondate", d);

        public SifiExchangeATests()
        {
            foreach (string t in "exchangetrade exchangestt scripvarmargin illiquidscrip exchangeimport settlementmaster scripmaster".Split(' '))
                Site.Sql("delete from " + t + " where exchangecode like 'SF2%'");
            Site.Sql(@"delete from navrate where schemecode like 'SF2%'; delete from clientmaster where clientcode like 'SF2%';
insert into clientmaster (firmnumber, clientcode, clientname) values ('01','SF2C',''); insert into scripmaster values ('SF2S','',null,'SF2X');
insert into settlementmaster values ('01','SF2X','SF2G',7,'2026-06-01','2026-06-05'), ('01','SF2X','SF2G',8,'2026-06-06','2026-06-09');
insert into exchangeimport values ('01','FTPGATE','SF2X','SF2G','','f','CM'), ('01','FTPGATE','SF2X','SF2H','','f','CM')");
        }

        [Fact]
        public void ObligationAndStt()
        {
            // "{}" is the success reply. 5 June lies in settlement 7.
            Assert.Equal("{}", Ob("CM", D));
            Assert.Equal("7 3", Q("select min(settlementno), sum(quantity) from exchangetrade where exchangecode = 'SF2X'"));
            // FO on 5 June and CM on 12 June, a date outside both settlements, must give the same
            // reply, which the next line pins down.
            Assert.Equal(Ob("FO", D), Ob("CM", "2026-06-12"));
            Assert.Equal("Selected data was not able to find.", Ob("FO", D));
            Assert.Equal("{}", C("ImportSTTFiles", "st", new[] { "SF2C|1.5", "SF2D|2" }, "tEXCHCODE", "SF2X", "tVALLAN", "9", "tGROUPCODE", "SF2G", "tdTransactiondate", D));
            // The settlement number comes from tVALLAN (9), and the STT adds up to 1.5 + 2 = 3.5.
            Assert.Equal("9 3.5000", Q("select min(settlementno), sum(stt) from exchangestt where exchangecode = 'SF2X'"));
        }

        [Fact]
        public void VarMargin()
        {
            Assert.Equal("{}", C("ImportVARMargin", "v", new[] { "SF2S|20", "SF2T|10" }, "tEXCHCODE", "SF2X", "tNVALUFACTR", "1.5", "tNMUTUALFUNDHC", "1", "tNEXCHHAIRCUT", "1", "tNNIFTYSCRIP", "1", "tdTransactiondate", D));
            // The haircut of 30 equals the VAR rate 20 times the valuation factor 1.5. The flags
            // follow the arguments in the order of the column list.
            Assert.Equal("20.0000 30.0000 1 0 1 0 1", Q("select varrate, haircut, mfhaircut, colhaircut, exchhaircut, t2t, nifty from scripvarmargin where scripcode = 'SF2S'"));
        }

        [Fact]
        public void ScripLists()
        {
            Assert.Equal("Success.", C("ImportIlliquidScrips", "i", new[] { "SF2S" }, "tExchCode", "SF2X", "tNAPPROVEDSCRIPS", "1", "tdTransactiondate", D));
            // tNAPPROVEDSCRIPS 1 sets approved, and collateral stays 0.
            Assert.Equal("1 0", Q("select approved, collateral from illiquidscrip where exchangecode = 'SF2X'"));
            Assert.Equal("Success.", C("ImportNAVDetails", "n", new[] { "SF2N|F|12.5" }));
            // NAV lines are "scheme|F|rate", and the NAV date is today.
            Assert.Equal("12.5000 True", Q("select navrate, navdate = current_date from navrate where schemecode = 'SF2N'"));
            // Only SF2Z is named in the error. SF2Y's line is a sell line, while tOperation is B.
            Assert.Equal("Error :Client SF2Z not found", C("ImportSEBIMTFScrips", "m", new[] { "B|SF2C|SF2S|4", "B|SF2Z|SF2S|1", "S|SF2Y|SF2S|1" }, "tExchCode", "SF2X", "tOperation", "B"));
        }
    }
}
