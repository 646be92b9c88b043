/*
 * Integration tests for MasterService terminals, risk profiles, cheque books, stamp rates, JV
 * invoice numbering, pledge unmarking and moving, branch groups and CTCL IPs. Value and Rows both
 * call the service under a fresh login; Rows flattens a zipped table into "|"-separated rows of
 * space-separated columns. Pledge seeds two pledge rows for scrip 3SC and returns them as request
 * objects, so the two pledge tests share that fixture.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class MasterTerminalsAndPledgesTests
    {
        /// <summary>
        /// Branch ends with "; " so cleanup SQL can be appended to it.
        /// </summary>
        const string Svc = "Services/MasterService.svc", Branch = "insert into branchmaster values ('01', '3BR', 'Third') on conflict do nothing; ";

        static string Value(string op, params object[] args)
        {
            return Site.Call(Svc, op, Site.Login(), args).Value(op + "Result");
        }

        static string Rows(string op, params object[] args)
        {
            DataTable rows = Site.Call(Svc, op, Site.Login(), args).Unzip<DataTable>(op + "Result");
            // A null result becomes "", so DoesNotContain checks work on empty results.
            return rows == null ? "" : string.Join("|", rows.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
        }

        [Fact]
        public void CtclTerminal()
        {
            Site.Sql("delete from ctclterminal where terminal = '3T1'; insert into clientmaster values ('01', '3C1', 'Three') on conflict do nothing");
            var term = new GetCtclTerminalMaster { ExchangeCode = "NSE", Terminal = "3T1", ClientCode = "3C1" };
            Value("GetCTCLTerminalOpr", "vCTCLParam", term, "UserAction", "Add");
            Assert.Equal("CTCL terminal mapping changed", Value("CtclTermMappingUpdate", "tcExchange", "NSE", "tcTerminal", "3T1", "tcTerminalID", "3ID", "tcDealercode", "3D1"));
            Assert.Contains("NSE 3T1 3ID 3C1 Three 3D1", Rows("getCTCLTerminalLoad", "AllRecords", true));
            // The whole terminal object is passed, and the lookup returns client code and name.
            Assert.Equal("3C1 Three", Rows("getClientName", "client", term));
        }

        [Fact]
        public void RiskProfile()
        {
            Site.Sql("delete from riskprofile where riskprofilecode = 3001");
            Value("SetRiskProfile", "RiskProfileCode", 3001, "BHairCutlevel1", 1, "BHairCutlevel2", 2, "BHairCutlevel3", 3, "AHairCutlevel1", 4, "AHairCutlevel2", 5, "AHairCutlevel3", 6.5, "UserAction", "Add");
            // Whole-number haircuts come back with four decimal places, as in 1.0000 and 6.5000.
            Assert.Contains("3001 1.0000 2.0000 3.0000 4.0000 5.0000 6.5000", Rows("GetRiskProfile", "AllRecords", true));
        }

        [Fact]
        public void ChequeBook()
        {
            Site.Sql("delete from chequebook where bankcode = '3B1'; insert into bankmaster values ('01', '3B1', 'Bank3') on conflict do nothing");
            var book = new GetChequeBookMaster { BankCode = "3B1", FromChequeNo = 1001, ToChequeNo = 1050 };
            Assert.Equal("Cheque book added", Value("GetChqBookDetails", "param", book, "UserAction", "Add"));
            Assert.Contains("3B1 Bank3 1001 1050", Rows("GetbllChqBookLoad", "AllRecords", true));
            // The search text "bank3" matches bank name Bank3 despite the different case.
            Assert.Equal("3B1 Bank3", Rows("getBankListTableSearch", "str2", "bank3"));
        }

        static StateWiseStampSC Stamp(string state, string code, decimal rate)
        {
            // Every stamp entry uses exchange 3X; the commodity code is null for state-wide rates.
            return new StateWiseStampSC { ExchangeCode = "3X", StateCode = state, CommodityCode = code, StampRate = rate };
        }

        [Fact]
        public void CommodityStamp()
        {
            Site.Sql("delete from commoditystamp where exchangecode = '3X'");
            Value("InsertUpdateComDet", "lstDetails", new List<StateWiseStampSC> { Stamp("MH", "3GOLD", 0.002m), Stamp("MH", "3ZINC", 0.003m) });
            // Search code "3" is a prefix of both commodity codes, and rates come back with six
            // decimals.
            Assert.Equal("MH 3GOLD 0.002000|MH 3ZINC 0.003000", Rows("getcommodityDet", "tcExch", "3X", "tcState", "MH", "tcSearchCode", "3"));
        }

        [Fact]
        public void StateStamp()
        {
            Value("SetStateWiseStamp", "lstState", new List<StateWiseStampSC> { Stamp("MH", null, 0.015m), Stamp("KA", null, 0.01m) }, "ExchCode", "3X");
            // Rows are expected in state order, KA before MH.
            Assert.Equal("KA 0.010000|MH 0.015000", Rows("getStateWiseStamp", "ExchCode", "3X"));
        }

        [Fact]
        public void JvInvoiceNumbers()
        {
            Site.Sql("delete from jvinvoice where statecode = '3S'; insert into jvinvoice values ('01', '3V1', '2026-04-02', '3S'), ('01', '3V2', '2026-04-01', '3S'), ('01', '3V3', '2026-05-10', '3S')");
            // Only 3V1 and 3V2 fall in April, so two vouchers are numbered.
            Assert.Equal("2 voucher(s) numbered", Value("getGenerateJvInvoicenumber", "tcState", "3S", "tcFromDate", "01/04/2026", "tcToDate", "30/04/2026"));
            // 3V2 is dated a day before 3V1 and gets number 1, 3V1 gets 2; the May voucher 3V3
            // lies outside the numbering range, so its number column is empty.
            Assert.Matches(@"^3V2 .* 1\|3V1 .* 2\|3V3 .* $", Rows("getDisplayJvInvoicenumber", "tcState", "3S", "tcFromDate", "01/04/2026", "tcToDate", "31/05/2026"));
        }

        static List<modUnMkPledgeStk> Pledge(string code, string newCode)
        {
            // Clears scrip 3SC, inserts two rows under pledge code :p (10 units for 3C1, 5 for
            // 3C2) and maps the returned ids to objects whose PledgeCode and NewPledgeCode are
            // both newCode.
            return Site.Sql("delete from pledgestock where scripcode = '3SC'; insert into pledgestock values (default, '01', :p, '3C1', '3SC', 10), (default, '01', :p, '3C2', '3SC', 5) returning pledgeid", ":p", code)
                .Rows.Cast<DataRow>().Select(r => new modUnMkPledgeStk { PledgeId = (int)r[0], PledgeCode = newCode, NewPledgeCode = newCode }).ToList();
        }

        [Fact]
        public void UnmarkPledge()
        {
            var rows = Pledge("3P1", "");
            // Before unmarking, both clients' rows are listed under 3P1.
            Assert.Matches(@"3P1 3C1 3SC 10.0000 False\|\d+ 3P1 3C2", Rows("getUnMarkPledgeStock", "tcPledgeCode", "3P1"));
            Assert.Equal("1 pledge row(s) unmarked", Value("SaveUnMarkPledgeStock", "lstUnMkPledgeStk", rows.GetRange(0, 1)));
            // After unmarking the first row (3C1), only the 3C2 row is left.
            Assert.Matches(@"^\d+ 3P1 3C2 [^|]*$", Rows("getUnMarkPledgeStock", "tcPledgeCode", "3P1"));
        }

        [Fact]
        public void ChangePledgee()
        {
            var rows = Pledge("3P2", "3P3");
            Assert.Equal("2 pledge row(s) moved", Value("SaveModifyPledgeeCode", "lstUnMkPledgeStk", rows));
            // Only the first row is passed in, yet both rows are expected under the new code 3P3.
            Assert.Matches(@"^\d+ 3P3 3C1 .*\|\d+ 3P3 3C2 [^|]*$", Rows("submodifyPledge", "lstsubmodifypledge", rows.GetRange(0, 1)));
        }

        [Fact]
        public void BranchGroup()
        {
            Site.Sql(Branch + "delete from branchgroup where ctclbranchcode = '3BR'");
            Value("InsertBrGroup", "tcCtclBrCode", "3BR", "tcAdminGrpCode", "3G1", "tcAction", "A");
            // The second call with action "E" replaces group 3G1 with 3G2 for the same branch.
            Value("InsertBrGroup", "tcCtclBrCode", "3BR", "tcAdminGrpCode", "3G2", "tcAction", "E");
            Assert.Contains("3BR Third 3G2", Rows("getBranchGrpMaster"));
            Assert.Equal("Branch group 3BR deleted", Value("DelBranchGrp", "tcCtclBrCode", "3BR"));
            Assert.DoesNotContain("3BR", Rows("getBranchGrpMaster"));
        }

        [Fact]
        public void CtclIp()
        {
            Site.Sql(Branch + "delete from ctclip where ipaddress = '10.3.0.1'");
            Value("SaveCTCLIPMast", "tcAction", "Add", "tcIpAddr", "10.3.0.1", "tcBranchCode", "3BR");
            Assert.Contains("3BR Third 10.3.0.1", Rows("getCTCLIPMaster"));
        }
    }
}
