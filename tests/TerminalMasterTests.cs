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
    /// <summary>MasterService, part 2: terminals, file directories, RMS categories, POA holdings, holidays and notes prefixes.</summary>
    public class TerminalMasterTests
    {
        const string Svc = "Services/MasterService.svc";

        static XElement Call(string operation, params object[] args)
        {
            return Site.Call(Svc, operation, Site.Login(), args);
        }

        static string[] Column(XElement response, string name, string column)
        {
            return response.Unzip<DataTable>(name).Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();
        }

        static void Clients()
        {
            Site.Sql("delete from clientmaster where clientcode like 'H2%'; delete from terminalmaster where terminalcode like 'H2%'; delete from trades where clientcode like 'H2%'");
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01', 'H2C1', 'Asha Rao', 'H2B'), ('01', 'H2C2', 'Ravi Iyer', 'H2B'), ('02', 'H2C3', 'Other Firm', 'H2B')");
        }

        [Fact]
        public void TerminalIsAddedCountedChangedPrintedAndDeleted()
        {
            Clients();
            var t = new TerminalEntity { TerminalCode = "H2T1", TerminalName = "Dealer one", ExchangeCode = "H2X", BranchCode = "H2B", ClientCode = "H2C1" };
            Assert.Equal("Terminal H2T1 added", Call("InsertTerminal", "o", t).Value("InsertTerminalResult"));
            Assert.Equal("Terminal H2T1 already exists", Call("InsertTerminal", "o", t).Value("InsertTerminalResult"));
            int before = Site.Sql("select * from terminalmaster").Rows.Count;
            Assert.Equal(before.ToString(), Call("getTerminalDetails", "AllRecords", true).Value("TotalCount"));

            t.TerminalName = "Dealer two";
            Assert.Equal("Terminal H2T1 changed", Call("UpdateTerminal", "o", t).Value("UpdateTerminalResult"));
            Assert.Equal(new[] { "Dealer two" }, Column(Call("getTerminalAccCriteria", "strCondition", "h2t"), "getTerminalAccCriteriaResult", "terminalname"));
            Assert.Contains("H2T1,Dealer two,H2X,H2B,H2C1", File.ReadAllText(Site.DownloadFile(Call("getTerminalDosFile", "ctxtFilename", "h2term.csv", "strExchange", "H2X").Value("getTerminalDosFileResult"))));
            Assert.Contains("Asha Rao", Column(Call("getClientsForDeletion"), "getClientsForDeletionResult", "clientname"));

            Assert.Contains("H2T1", Column(Call("getWholeTerminalList"), "getWholeTerminalListResult", "terminalcode"));
            Assert.Equal("Terminal H2T1 deleted", Call("DeleteTerminal", "o", t).Value("DeleteTerminalResult"));
            Assert.Equal(0, Site.Sql("select * from terminalmaster where terminalcode = 'H2T1'").Rows.Count);
        }

        [Fact]
        public void ClientsAreFoundInTheUsersFirm()
        {
            Clients();
            Assert.Equal(new[] { "H2C1", "H2C2" }, Column(Call("getClientDetials", "ClientCode", "H2C"), "getClientDetialsResult", "clientcode"));
            Assert.Equal(new[] { "H2C2" }, Column(Call("getClientDataForSearch", "strFilterCriteria", "ravi"), "getClientDataForSearchResult", "clientcode"));
            Assert.Equal(new[] { "H2C1", "H2C2" }, Column(Call("getClientNames", "o", new TerminalEntity { BranchCode = "H2B" }), "getClientNamesResult", "clientcode"));
            Assert.Contains("Object reference", Assert.Throws<SoapFault>(() => Site.Call(Svc, "getClientDetials", null, "ClientCode", "H2C")).Message);
        }
    }
}
