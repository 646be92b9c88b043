/*
 * Tests dealer mapping, ODIN margin, position limit, mobile trading, portfolio and IPO exports of
 * the utility service. The constructor clears UW2-prefixed rows and seeds two clients under
 * dealers UW2d and UW2e: UW2a is active with mobile 9, and UW2b is inactive. It also seeds a scrip
 * and trades for UW2a of 10 and −4 on D and 7 later. Col filters a returned table to rows whose
 * first column starts with UW2 and shows each row as first:last column. Read loads an exported
 * file, trimmed and without carriage returns.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Xunit;
using X = System.Xml.Linq.XElement;

namespace Tests
{
    public class UtilityDealerFilesTests
    {
        const string Svc = "Services/UtilityService.svc";
        static readonly DateTime D = new DateTime(2026, 6, 5);
        static X Call(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);
        static string Read(string f) => System.IO.File.ReadAllText(Site.DownloadFile(f)).Trim().Replace("\r", "");
        static string Col(string op, params object[] a)
        {
            var t = Call(op, a).Unzip<DataTable>(op + "Result");
            // A DataColumn converts to its name, giving a filter such as clientcode like 'UW2%'. A
            // row UW2a whose last value is 1 prints as UW2a:1.
            return string.Join(" ", t.Select(t.Columns[0] + " like 'UW2%'").Select(x => x[0] + ":" + x[t.Columns.Count - 1]));
        }

        public UtilityDealerFilesTests()
        {
            foreach (var t in "clientmaster trades maxposlimit ipoapplication clientmargin ctclterminal".Split(' '))
                Site.Sql("delete from " + t + " where clientcode like 'UW2%'");
            Site.Sql(@"delete from dealermaster where dealercode like 'UW2%'; delete from scripmaster where scripcode like 'UW2%';
insert into clientmaster (firmnumber, clientcode, clientname, dealercode, mobileno, active) values ('01','UW2a','UW2a','UW2d','9',true), ('01','UW2b','UW2b','UW2e',null,false);
insert into dealermaster values ('01','UW2d','UW2d'), ('01','UW2e','UW2e'); insert into scripmaster values ('UW2s','UW2s','IN');
insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) select '01', 'x', d::date, 'UW2a', 'UW2s', q, 1 from (values ('2026-06-05',10), ('2026-06-05',-4), ('2026-06-10',7)) v(d,q)");
        }

        [Fact]
        public void DealerMasterExport()
        {
            var p = new ClientDealerMappingParamSC { ClientCode = "UW2", OnlyActive = true, FromDate = D, ToDate = D, FileName = "UW2m" };
            // Joins three lookups. Dealer masters list each dealer with its name, FT dealer
            // masters end in 1, and the mapping for active UW2 clients holds only UW2a with 01.
            Assert.Equal("UW2d:UW2d UW2e:UW2e UW2d:1 UW2e:1 UW2a:01", Col("GetMasterDetails", "lcOption", "dealer") + " " + Col("GetFTDealerMasters") + " " + Col("GetDealerclmapping", "mMappingParamSC", p));
            Call("ExportClientAsianFiles", "mMappingParamSC", p);
            Call("getBTSTDetails", "mMappingParamSC", p);
            // The client file UW2m holds UW2a's pipe-separated row. BTST_x.txt nets 10 − 4 = 6 for
            // exchange x on D, and the later 7 falls outside the range.
            Assert.Equal("UW2a|UW2a|UW2d|UW2d|9|01 x|UW2a|UW2d|UW2s|6.0000", Read("UW2m") + " " + Read("BTST_x.txt"));
            // Exporting active clients among UW2a and UW2b rewrites UW2m with a shorter row that
            // ends in an empty field.
            Call("getFTDelMastExport", "tcClientcode", "UW2a,UW2b", "tcFilename", "UW2m", "tnExportactiveclients", 1, "tnOnlyFileexport", 1);
            Assert.Equal("UW2a|UW2a|UW2d|UW2d|", Read("UW2m"));
        }

        [Fact]
        public void OdinMarginUpload()
        {
            // UW2a is on terminal software 2 with margin 3, and UW2b is on software 1.
            Site.Sql("insert into ctclterminal values ('01','x','a',null,'UW2a',null,2), ('01','x','b',null,'UW2b',null,1); insert into clientmargin values ('01','UW2a',now(),3)");
            Assert.Equal("UW2a:3.0000", Col("getFtOdinMarginDetails", "ctclSoftware", 2));
            Call("getOdinMarginUploadExport", "fileName", Site.Upload("UW2u", "UW2a|x|5", "UW2n|x|1"), "loadedForm", "UW2");
            // The grid result is rewrapped under two new R elements so Unzip can read it. The
            // first row's second column must be UW2a.
            Assert.Equal("UW2a", new X("R", new X("R", Call("getOdinGridData", "fileName", new[] { "UW2_x.txt" }).Descendants().Last().Parent.Elements())).Unzip<DataTable>("R").Rows[0][1]);
        }

        /// <summary>
        /// Calling without file names must fault with a null-reference message.
        /// </summary>
        [Fact]
        public void OdinGridDataWithoutFiles() => Assert.Contains("Object reference not set", Assert.Throws<SoapFault>(() => Call("getOdinGridData")).Message);

        [Fact]
        public void MaxPositionLimits()
        {
            Call("TransferMaxPosLmt", "tcFileName", Site.Upload("UW2u", "UW2a|x|5", "UW2n|x|9"), "tnValuebased", 1);
            // Of the two uploaded lines, only one UW2 row is stored with valuebased set.
            Assert.Single(Site.Sql("select 1 from maxposlimit where clientcode like 'UW2%' and valuebased").Rows);
        }

        [Fact]
        public void MobileAndOfflineToOnline()
        {
            var m = new FTMobileTrading { FileName = "UW2m" };
            Call("Offlinenettoonline", "_Ftmobiletrading", m, "tnEntiredate", 1, "tcFilename", "UW2");
            Call("FTMobileTrading", "_Ftmobiletrading", m, "tnEntiredate", 1, "tnConverttoonline", 1);
            // The mobile file UW2m holds firm, code, name, mobile and dealer. Only the first seven
            // characters, 01|UW2a, of the offline output are compared.
            Assert.Equal("01|UW2a|UW2a|9|UW2d 01|UW2a", Read("UW2m") + " " + Read("UW2_01.txt").Remove(7));
        }

        [Fact]
        public void MilesExport()
        {
            // Lower-case uw2a still matches UW2a.
            Assert.Equal("UW2a:01", Col("getMilesClientListTable", "_Ordercriteria", "clientname", "_MainString", "uw2a"));
            // The portfolio on D nets 10 − 4 = 6.
            Assert.Equal("UW2a:6.00000000", Col("getPortfolioexport", "tdStartDate", D, "tdEndDate", D, "tcClientFilter", "UW2a", "ShowDataGrid", true, "tnEntireProduct", 1, "tnEntirebranch", 1));
        }

        [Fact]
        public void IpoFileAndPhysicalFlag()
        {
            // Two applications are seeded, and only the first is dated D.
            Site.Sql("insert into ipoapplication values ('01','2026-06-05','UW2a','UW2s',5,2), ('01','2026-07-05','UW2a','UW2s',1,1)");
            // The flag is set for scrip UW2s, and the line for unknown UW2n does not appear.
            Assert.Equal("UW2s:True", Col("physicalflag", "tcFilename", Site.Upload("UW2u", "UW2s|Y", "UW2n|Y")));
            Call("ipofileexp", "tdStartdate", D, "tdEnddate", D);
            // The file named from D holds UW2a's application of 5 at 2.
            Assert.Equal("UW2a|UW2a||UW2s|IN|5.0000|2.0000", Read("IPO_20260605.txt"));
        }
    }
}
