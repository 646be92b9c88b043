using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class NbfcAndSebiMtfE6Tests
    {
        static readonly DateTime Day = new DateTime(2026, 6, 1);

        static System.Xml.Linq.XElement Call(string operation, params object[] args)
        {
            return Site.Call("Service/DayToDayService.svc", operation, Site.Login(), args);
        }

        static DataTable Rows(string sql)
        {
            return Site.Sql(sql);
        }

        [Fact]
        public void NbfcToSecurities()
        {
            Site.Sql("delete from ledger where clientcode in ('E6C', 'E6B'); insert into multicompany values ('E6S', 'S6') on conflict do nothing; insert into clientmaster values ('01', 'E6C', 'C6') on conflict do nothing;" +
                "insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-05-01', 'E6C', -700)");
            Assert.Equal(-700m, Call("GetNBFCtoSecurity", "nbfc", new ModNBFCtoSecurities { SecuritiesFirm = "E6S", AsOnDate = Day }).Unzip<DataTable>("GetNBFCtoSecurityResult").Rows[0]["nbfcbalance"]);
            File.WriteAllText(Site.DownloadFile("e6nbfc.txt"), "E6C|650\n");
            Call("insertNBFCtoSecurity", "icimportfile", "e6nbfc.txt", "idnbfcvoucherdate", Day, "icnbfccashbank", "E6B", "icnbfcchequenumber", "41", "icsecuritiesfirmnumber", "E6S",
                "idsecuritiesvoucherdate", Day, "icsecuritiescashbank", "E6B", "NNbfcBreakupValue", 400, "NNbfcMinimumBalance", 100);
            Assert.Equal("01 E6C 400,01 E6C 200,01 E6B -600,E6S E6C -400,E6S E6C -200,E6S E6B 600", string.Join(",", Rows("select firmnumber, clientcode, amount from ledger where vouchertype like 'B_' and clientcode like 'E6%' order by entryid")
                .Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1] + " " + ((decimal)r[2]).ToString("0"))));
            var dd = Call("GetChequeDD", "tcAccounttype", "B", "tcCashbankcode", "E6B", "tcSeriescode", "");
            Assert.Equal("-600", dd.Value("cashamount"));
        }
    }
}
