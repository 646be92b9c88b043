/*
 * Integration tests for the firm, exchange parameter, export, audit, product, software behaviour,
 * pledgee, margin and AML operations of MasterService. The helpers read zipped tables by the first
 * child element's name, optionally filtered with DataTable.Select, and read exported files whose
 * names come from a response element. Exchange() resets exchange parameters and ensures exchange
 * H1X exists before the tests that depend on it.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class MasterFirmExchangeTests
    {
        static XElement Call(string op, params object[] args) => Site.Call("Services/MasterService.svc", op, Site.Login(), args);
        /// <summary>
        /// The first child element of the response names the zipped table; the filter narrows rows
        /// to this test's data, since other rows may already exist.
        /// </summary>
        static DataRow[] Rows(XElement r, string filter = null) => r.Unzip<DataTable>(r.Elements().First().Name.LocalName).Select(filter);
        /// <summary>
        /// Element i of the response holds a file name, which is downloaded and read line by line.
        /// </summary>
        static string[] Lines(XElement r, int i = 0) => System.IO.File.ReadAllLines(Site.DownloadFile(r.Elements().ElementAt(i).Value));
        /// <summary>
        /// Clears every exchange parameter and ensures H1X exists with 'H1S' in its third column,
        /// the value GetExchangeCode is queried with.
        /// </summary>
        static void Exchange() => Site.Sql("delete from exchangeparameter; insert into exchangemaster values ('H1X', '', 'H1S') on conflict do nothing");

        [Fact]
        public void FirmIsRenamed()
        {
            Site.Sql("delete from multicompany where firmnumber = 'T1'");
            var firm = new AppendInformationSC { FirmNumber = "T1", FirmName = "H1" };
            Call("CreateFirm", "mAppendInformationSC", firm);
            firm.FirmName = "H1b";
            // The same SC object is saved again with only the name changed, so the rename is keyed
            // on firm number T1.
            Call("SaveFirmList", "mData", firm);
            Assert.Equal("H1b", Rows(Call("GetFirmList"), "firmnumber = 'T1'")[0]["firmname"]);
        }

        [Fact]
        public void ParameterIsFound()
        {
            Exchange();
            Call("SetExchangeParameter", "vExchangeParameterList", new getExchangeParameterList { ExchangeCode = "H1X", ParameterName = "Lot", ParameterValue = "50" });
            // "lo" and "5" are partial search strings that match parameter Lot with value 50.
            Assert.Equal("50", Rows(Call("getExchangeparameterchkmkr", "tcMainstring", "lo", "tcSubstring", "5", "tcExchangecode", "H1X")).Single()["parametervalue"]);
            Assert.Single(Rows(Call("GetExchangeCode", "tcOptionType", "H1S")));
        }

        [Fact]
        public void ChangesAwaitCheck()
        {
            Exchange();
            // Each token is split into a one-letter parameter name and the rest as its value,
            // giving F=0, L=9 and M=Y; only the L row is unchecked.
            var rows = "F0 L9 MY".Split(' ').Select(s => new getExchangeParameterCheckerMaker { ExchangeCode = "H1X", ParameterName = s.Remove(1), ParameterValue = s.Substring(1), Checked = s[0] != 'L' }).ToList();
            Call("SetExchangeParameterCkrMkr", "vExchangeParameterCkrMkrList", rows, "vCnvrtFlds_02YN", "f", "vCnvrtFlds_YN20", "M");
            // After the flag conversions given in the call, the pending values across H1X's rows
            // are expected to concatenate to "Y2".
            Assert.Equal("Y2", string.Concat(Rows(Call("GetExchangeParameterCkrMkr", "vExchangecode", "H1X")).Select(r => r["pendingvalue"])));
        }

        [Fact]
        public void FtExportInRange()
        {
            Site.Sql("delete from trades where clientcode = 'H1'; insert into trades (firmnumber, exchangecode, tradedate, clientcode, productcode, scripcode, quantity, rate, brokerage) " +
                "select '01', 'X', current_date + d, 'H1', '7', 'S', 1, 9, d from unnest(array[1, 2, 40]) d");
            var r = Call("GetFTBrokerageExport", "tdStartdate", DateTime.Today, "tdEnddate", DateTime.Today.AddDays(9), "tnProducttype", 7);
            // The 9-day range takes in the +1 and +2 trades only, so brokerage sums to 1+2 = 3.
            Assert.Equal(3m, Rows(r, "clientcode = 'H1'").Sum(t => (decimal)t["brokerage"]));
            // The third response element names the export file, and it must hold the same two
            // in-range H1 trades.
            Assert.Equal(2, Lines(r, 2).Count(l => l.Contains(",H1,")));
        }

        [Fact]
        public void BranchAuditIsFiltered()
        {
            // The B2 entry is dated three days ahead, outside a today-only range.
            Site.Sql("delete from auditbranchmaster where operator like 'H1%'; insert into auditbranchmaster values (now(), 'H1A', 'B1'), (current_date + 3, 'H1A', 'B2'), (now(), 'H1B', 'B3')");
            // The helper queries today's audit rows for one operator and selection criterion and
            // concatenates their branch codes.
            Func<string, int, string> branches = (op, all) => string.Concat(Rows(Call("AuditBranchMaster", "tdStartdate", DateTime.Today, "tdEnddate", DateTime.Today, "tcOperator", op,
                "tnSelectioncriteria", all), "operator like 'H1%'").Select(r => r["branchcode"]));
            Assert.Equal("B1", branches("H1A", 1));
            // An empty operator with criterion 0 returns both operators' rows for today, B1 and
            // B3.
            Assert.Equal("B1B3", branches("", 0));
        }

        [Fact]
        public void ProductsListed()
        {
            Exchange();
            Site.Sql("delete from productmaster where productcode > 9100; insert into productmaster values (9101, 'H1', null), (9102, '', 'Q')");
            Assert.Equal("H1", Rows(Call("getProductMaster", "tcOptionType", "P"), "productcode > 9100").Single()["productname"]);
            Assert.Single(Rows(Call("getExchangeDetails"), "exchangecode = 'H1X'"));
        }

        [Fact]
        public void BehaviourIsKept()
        {
            // Reflection reads the parameter list of
            // BLL.bllSoftwareBehaviour.SetSoftwareBehaviour; each parameter is paired with today
            // for DateTime types and with its own index otherwise, so every value is distinct.
            var args = System.Reflection.Assembly.LoadFrom(Site.DownloadFile("../../bin/BLL.dll")).GetType("BLL.bllSoftwareBehaviour").GetMethod("SetSoftwareBehaviour").GetParameters()
                .SelectMany((p, i) => new[] { p.Name, p.ParameterType == typeof(DateTime) ? (object)DateTime.Today : i }).ToArray();
            Site.Sql("delete from softwarebehaviour");
            Call("SetSoftwareBehaviour", args);
            // The odd positions of args are the values; they are compared in order with the row's
            // columns after the first, with a ".0000" decimal suffix removed.
            Assert.Equal(args.Where((a, i) => i % 2 == 1).Select(Convert.ToString), Rows(Call("GetSotwareBehaviour", "AllRecords", true)).Single().ItemArray.Skip(1).Select(v => Convert.ToString(v).Replace(".0000", "")));
        }

        [Fact]
        public void PledgeeIsPrinted()
        {
            Site.Sql("delete from pledgeemaster");
            Call("GetPledgeeDetails", "vPledgeeParam", new SCGetPledgeeMaster { PledgeeCode = "H1", PledgeeName = "P" }, "UserAction", "Add");
            // The table is emptied first, so exactly one pledgee is expected.
            Assert.Equal("1", Call("getPledgeeMaster", "AllRecords", true).Value("count"));
            Assert.Contains("H1,P,,", Lines(Call("getPledgeeDosFile", "tcOutputFileName", "h1p.csv")));
        }

        [Fact]
        public void MarginsAreLoaded()
        {
            Site.Sql("delete from derivativemvm; insert into scripmaster values ('H1', 'S') on conflict do nothing");
            Call("SetDerivativeMVMMarginOpr", "exchange", "X", "securitycode", "H1", "appdate", DateTime.Today, "margin", 12.5, "UserAction", "Add");
            // The margin goes in as the double 12.5 and comes back as decimal 12.5, after the
            // scrip name 'S' seeded for H1.
            Assert.Equal(new object[] { "X", "H1", "S", DateTime.Today, 12.5m }, Rows(Call("GetDerivativeMVMMarginLoad", "AllRecords", true)).Single().ItemArray.Take(5));
        }

        [Fact]
        public void AmlIsPrinted()
        {
            Site.Sql("delete from amlprofile");
            Call("GetAMLProfileCodeeOpr", "vAMLParam", new GetAMLProfileCode { ProfileCode = "H1", Description = "A", RiskLevel = 3 }, "UserAction", "Add");
            Assert.Equal(3, Rows(Call("GetAMLLoad", "AllRecords", true)).Single()["risklevel"]);
            // The risk level 3 is expected as an integer column and in the third field of the DOS
            // file line.
            Assert.Contains("H1,A,3", Lines(Call("getAMLDosFile", "tcOutputFileName", "h1a.csv")));
        }
    }
}
