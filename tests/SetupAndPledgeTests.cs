/*
 * Tests MasterService master-data operations: HSN rates, instruments, narrations, mail and fax
 * report settings, opening balances, setup parameters, PAN checks and bank pledges. Each test
 * clears its table, saves through the service, then reads back through a list call or an exported
 * file. Call sends an operation with a fresh login, and Save returns its result text. Join unzips
 * a response's result table into one comparable string. Setup builds the full argument list for
 * SetSetupParameters by reflecting over its parameters.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class SetupAndPledgeTests
    {
        static XElement Call(string operation, params object[] args) => Site.Call("Services/MasterService.svc", operation, Site.Login(), args);

        static string Save(string operation, params object[] args) => Call(operation, args).Value(operation + "Result");

        /// <summary>
        /// The result element's name comes from the response's name (getHSNDetailsResponse becomes
        /// getHSNDetailsResult), and a missing table gives "". Rows are joined by commas and
        /// columns by spaces. Decimals use 0.##, so 2.50 prints as 2.5 and 100.00 as 100.
        /// </summary>
        static string Join(XElement r, params string[] columns) => string.Join(",", (r.Unzip<DataTable>(r.Name.LocalName.Replace("Response", "Result")) ?? new DataTable()).Rows.Cast<DataRow>().Select(row => string.Join(" ", columns.Select(c => row[c] is decimal m ? m.ToString("0.##") : row[c]))));

        [Fact]
        public void HsnRates()
        {
            Site.Sql("delete from hsnmaster");
            // UserAction "A" adds a row. All four rates must come back as sent.
            Save("InsertHSNDetails", "nHSNCode", 9902, "nCGSTPercent", 2.5, "nSGSTPercent", 3.5, "nIGSTPercent", 6, "nUGSTPercent", 1, "UserAction", "A");
            Assert.Equal("9902 2.5 3.5 6 1", Join(Call("getHSNDetails"), "hsncode", "cgst", "sgst", "igst", "ugst"));
        }

        [Fact]
        public void Instruments()
        {
            Site.Sql("delete from instrumentmaster");
            Save("ExProcInstrumentMast", "vGetProcsInstruMastParam", new InstrumentMaterParam { InstrumentCode = "G2I", InstrumentName = "Chq" }, "UserAction", "A");
            Assert.Equal("Chq", Join(Call("getInstrumentDetails"), "instrumentname"));
            // Exports the instrument master to the named CSV, which the next line reads as
            // "code,name".
            Call("getDosInstMast", "tcfilename", "g2i.csv");
            Assert.Contains("G2I,Chq", File.ReadAllText(Site.DownloadFile("g2i.csv")));
        }

        [Fact]
        public void Narrations()
        {
            Site.Sql("delete from narrationmaster");
            Save("ExProcNarrtionMast", "vGetProcsNarrationMastParam", new NarrationParam { NarrationCode = "G2N", Narration = "Paid" }, "UserAction", "A", "OptionName", "Rct");
            Assert.Equal("Paid Rct", Join(Call("getNarrtionMasterDetails"), "narration", "optionname"));
            Call("getDosNarrMast", "tcfilename", "g2n.csv");
            Assert.Contains("G2N,Paid,Rct", File.ReadAllText(Site.DownloadFile("g2n.csv")));
        }

        [Fact]
        public void MailAndFaxReports()
        {
            // "on conflict do nothing" keeps an existing G2C client on reruns.
            Site.Sql("delete from emailfaxautomate; insert into clientmaster values ('01', 'G2C', 'G') on conflict do nothing");
            // Adds reports B and L with default flags, then updates L with ByFax set. The grid
            // then shows B by email only and L by fax only.
            Save("ClientEmailFaxSave", "loemailfaxinsert", new[] { "B", "L" }.Select(c => new EmailreportlookupSC { ReportCode = c }).ToList(), "clientcode", "G2C");
            Save("ClientEmailFaxSave", "loemailfaxupdate", new[] { new EmailFaxAutomateSC { ReportCode = "L", ByFax = true } }.ToList(), "saveupdate", true, "clientcode", "G2C", "UserAction", "E");
            Assert.Equal("B True False,L False True", Join(Call("getEmailFaxAutomateGrid", "tcMainstring", "G2C", "DosReport", false), "reportcode", "byemail", "byfax"));
        }

        [Fact]
        public void OpeningBalances()
        {
            Site.Sql("delete from openingbalance");
            // The value for loOpBal is appended per call. Rows are separated by "~" and each row
            // is "client|debit|credit".
            object[] args = { "DrCREqual", true, "ccboBranch", "G2B", "ccboExch", "NSE", "loOpBal" };
            // With DrCREqual set, debits of 100 against credits of 90 are refused and the table
            // stays empty. The next call balances at 100 and is saved.
            Assert.Contains("nothing saved", Save("OpningBalSave", args.Concat(new[] { "G2X|100|0~G2Y|0|90" }).ToArray()));
            Assert.Empty(Site.Sql("select * from openingbalance").Rows);
            Save("OpningBalSave", args.Concat(new[] { "G2X|100|0~G2Y|0|100" }).ToArray());
            Assert.Equal("G2X 100 0,G2Y 0 100", Join(Call("getOpeningBalances", "tcBranchcode", "G2B", "tcExchangecode", "NSE"), "clientcode", "debit", "credit"));
        }

        /// <summary>
        /// Loads the BLL assembly and pairs each parameter name of SetSetupParameters with a value.
        /// DateTime parameters get today plus their index, CIGNOREPANVERIFICATION gets pan, and the
        /// rest get their index. The parameter at index 2 thus gets the value 2.
        /// </summary>
        static object[] Setup(string pan) => System.Reflection.Assembly.LoadFrom(Site.DownloadFile("../../bin/BLL.dll")).GetType("BLL.bllSetupParameters").GetMethod("SetSetupParameters").GetParameters()
            .SelectMany((q, i) => new[] { q.Name, q.ParameterType == typeof(DateTime) ? DateTime.Today.AddDays(i) : q.Name == "CIGNOREPANVERIFICATION" ? pan : (object)i }).ToArray();

        [Fact]
        public void SetupParameters()
        {
            Site.Sql("delete from setupparameters");
            object[] v = Setup("Y");
            Save("SetSetupParameters", v);
            // The first 119 name/value pairs, written as "name value" with dates as yyyy-MM-dd to
            // match what the listing returns.
            var sent = Enumerable.Range(0, 119).Select(i => v[2 * i] + " " + (v[2 * i + 1] is DateTime d ? d.ToString("yyyy-MM-dd") : v[2 * i + 1]));
            // Sorting both sides means only the set of stored name/value pairs is compared, not
            // their order.
            Assert.Equal(sent.OrderBy(e => e), Join(Site.Call("Service1.svc", "getsetupparameters", Site.Login(), "tcFirmnumber", "01", "tcFinancialyear", "2026-2027"), "parametername", "parametervalue").Split(',').OrderBy(e => e));
            Assert.Equal("119", Call("GetSetupParameters", "AllRecords", true).Value("count"));
        }

        [Fact]
        public void ClientChecks()
        {
            Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname, pan) values ('01', 'G2P1', 'P', 'GGGPP1234G') on conflict do nothing");
            // G2P1 already holds this PAN, so verifying it for G2P2 names G2P1 in the reply.
            Assert.Contains("client G2P1", Save("VerifyPANNo", "vClientCode", "G2P2", "vPanNo", "GGGPP1234G"));
            Assert.Equal("", Save("CheckDuplicateValue", "vDuplicateValue", "GGGPP9999G", "vCheckFor", "PAN"));
            // Saves the setup with CIGNOREPANVERIFICATION set to N, which IgnorePanVerification
            // must then return.
            Save("SetSetupParameters", Setup("N"));
            Assert.Equal("N", Save("IgnorePanVerification"));
        }

        [Fact]
        public void BankPledges()
        {
            Site.Sql("delete from bankpledgemaster; delete from bankpledgescrip");
            // The option type is appended per call: "A" adds the pledge and "D" deletes it.
            object[] p = { "tcPledgeCode", "G2K", "tcPledgeName", "Kotak", "tcOptionType" };
            Save("BankPledgeUpdateDelete", p.Concat(new[] { "A" }).ToArray());
            // One "scrip|haircut" line per scrip, written where BankPledgeScripSave looks for the
            // file by name.
            File.WriteAllText(Site.DownloadFile("g2k.txt"), "G2S1|10\nG2S2|15");
            Save("BankPledgeScripSave", "tcXmlFile", "g2k.txt", "tcPledgeeCode", "G2K");
            Assert.Equal("G2S1 10,G2S2 15", Join(Call("getBankPledgeScrip", "tcPledgeeCode", "G2K"), "scripcode", "haircut"));
            Save("BankPledgeUpdateDelete", p.Concat(new[] { "D" }).ToArray());
            // After the delete, a search for G2K lists no rows.
            Assert.Equal("", Join(Call("getBankPledgeMaster", "AllRecords", true, "SearchRecord", true, "lcPledgeCode", "G2K"), "pledgecode"));
        }
    }
}
