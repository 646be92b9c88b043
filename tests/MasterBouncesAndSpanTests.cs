/*
 * Tests more master-service operations: approving persons, cheque return and bounce-box codes,
 * sub-products, courier dispatch, span pickup and shortfall, scrip valuation and brokerage
 * variation. Each test clears its H4-coded (or 4004) rows, drives one or more save calls, and
 * checks either the database directly or one column of a view operation's table.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class MasterBouncesAndSpanTests
    {
        static XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/MasterService.svc", operation, Site.Login(), args);
        }

        /// <summary>
        /// Only one column of each row is kept, and the values are joined by spaces. Decimals use
        /// the 0.## format, so 75.50 reads 75.5.
        /// </summary>
        static string Rows(string column, string operation, params object[] args)
        {
            return string.Join(" ", Call(operation, args).Unzip<DataTable>(operation + "Result").Rows.Cast<DataRow>().Select(r => r[column] is decimal d ? d.ToString("0.##") : r[column]));
        }

        [Fact]
        public void ApprovingPerson()
        {
            Site.Sql("delete from approvingperson where optionprovider = 4004");
            Call("InsertUpdateAppPerson", "Noptionprovider", 4004, "Cregionhead", "R1", "UserAction", "A");
            Call("InsertUpdateAppPerson", "Noptionprovider", 4004, "Cregionhead", "R2", "UserAction", "E");
            // An add with R1 followed by an edit with R2 must leave R2 in the row, so the edit
            // changes the existing row.
            Assert.Equal("R2", Site.Sql("select regionhead from approvingperson where optionprovider = 4004").Rows[0][0]);
        }

        [Fact]
        public void ChequeReturnCode()
        {
            Site.Sql("delete from chequereturncode where returncode = 'H4R'");
            Call("InsertUpdateChqRetMaster", "returncode", "H4R", "DefaultStatus", 1, "UserAction", "Add");
            Call("InsertUpdateChqRetMaster", "returncode", "H4R", "DefaultStatus", 2, "UserAction", "Edit");
            // The edit sets the default status to 2, and the stored value is compared as the
            // integer 2.
            Assert.Equal(2, Site.Sql("select defaultstatus from chequereturncode where returncode = 'H4R'").Rows[0][0]);
        }

        [Fact]
        public void BounceBoxSeries()
        {
            Site.Sql("delete from chequebouncebox where boxseries = 'H4B'");
            Call("InsertUpdateChqBox", "cboxseries", "H4B", "UserAction", "A");
            Assert.Contains("H4B", Rows("boxseries", "getChequeBounceBoxMaster"));
        }

        [Fact]
        public void SubProduct()
        {
            Site.Sql("insert into productmaster values (4004, 'P') on conflict do nothing; delete from subproductmaster where productcode = 4004");
            object[] args = { "AllRecords", true, "tcOptionType", "Masters" };
            // The same arguments are reused, so the count before and after the add is measured the
            // same way.
            int before = int.Parse(Call("getSubProductMaster", args).Value("count"));
            Call("GetSubProductDetails", "vSubProductParam", new SubProductMasterSC { ProductCode = 4004, SubProductCode = "H4S" }, "UserAction", "A");
            var after = Call("getSubProductMaster", args);
            Assert.Equal(before + 1, int.Parse(after.Value("count")));
            // The view also reports which buttons the logged-in role may use.
            Assert.Equal("ViewAddEditDelete", after.Value("RoleButton"));
        }

        [Fact]
        public void CourierDispatch()
        {
            Site.Sql("insert into couriermaster values ('H4C', 'C') on conflict do nothing; delete from courierdispatch where couriercode = 'H4C'");
            // Whatever Upload returns for the three-line file is passed as CourierFile.
            Call("InsertUpCorierDispatch", "CourierFile", Site.Upload("h4c.txt", "H4C|P1|02/03/2027", "H4C|P2|02/03/2027", "H4C|P3|03/03/2027"));
            Assert.Equal("H4C", Rows("couriercode", "getCouriermasterdaytoday", "tcMainstring", "H4C"));
            // Only P1 and P2 are expected for 2 March 2027, so "02/03/2027" is read day first and
            // P3 (3 March) is excluded.
            Assert.Equal("P1 P2", Rows("podnumber", "getCourierGridDetails", "tcCourierCode", "H4C", "tdCourierdate", new DateTime(2027, 3, 2)));
        }

        [Fact]
        public void SpanPickup()
        {
            Site.Sql("delete from spanpickup where chargecode like 'H4%'");
            // Two rows share charge code H4M1 and differ in exchange (X50, X100) and percentage.
            var rows = new[] { 50, 100 }.Select(p => new SpanPickup { ChargeCode = "H4M1", ExchangeCode = "X" + p, Percentage = p }).ToList();
            Call("ModifySpanData", "_lstSpanData", rows, "UserOperation", "A");
            // The same objects are renamed to H4M2, and the edit is given oldChargCode so it can
            // find the H4M1 rows.
            rows.ForEach(r => r.ChargeCode = "H4M2");
            Call("ModifySpanData", "_lstSpanData", rows, "UserOperation", "E", "oldChargCode", "H4M1");
            Assert.Equal("100 50", Rows("percentage", "getSExchangeDetails", "tcChargeCode", "H4M2"));
            // After the rename, no H4M1 row may remain anywhere in the span pickup list.
            Assert.DoesNotContain("H4M1", Rows("chargecode", "SpanPickupExcelSc"));
        }

        [Fact]
        public void ScripValuation()
        {
            Site.Sql("delete from scripvaluation where clientcode = 'H4CL'");
            Call("ImportScripFile", "fileName", Site.Upload("h4s.txt", "H4CL|H4S1|75.5", "H4CL|H4S2|40"));
            Call("Saveclientscripval", "listScrip", new[] { new ScripValuationGrid { ClientCode = "H4CL", ScripCode = "H4S2", Valuation = 60 } }.ToList());
            // The import stores 75.5 and 40. The grid save then replaces H4S2's 40 with 60,
            // leaving "75.5 60".
            Assert.Equal("75.5 60", Rows("valuation", "getScripvaluation", "param", new ScripSpecificValuationParam { ClientCode = "H4CL" }));
        }

        [Fact]
        public void BrokerageVariation()
        {
            Site.Sql("insert into chargemaster values ('H4B1', '', 'B'), ('H4E1', '', 'E') on conflict do nothing; delete from brokeragevariation where clientcode = 'H4CL'");
            // H4B1 is seeded as type B and H4E1 as type E. Of the two uploaded lines, only one is
            // expected to be saved by the brokerage upload.
            Assert.Equal("1 of 2 variation(s) saved", Call("SaveBrokVariatn", "fileName", Site.Upload("h4b.txt", "H4CL|1|H4B1", "H4CL|2|H4E1")).Value("SaveBrokVariatnResult"));
            Call("SaveExtraVariatn", "fileName", Site.Upload("h4e.txt", "H4CL|1|H4E1"));
            // H4E1 arrives through the extra-variation upload, so both charge codes end up on the
            // client.
            Assert.Equal("H4B1 H4E1", Rows("chargecode", "getClientBrokDetails", "param", new modBrokerageVariation { ClientCode = "H4CL" }));
            Site.Sql("insert into productmaster values (4041, 'H4V', 'H4V'), (4042, 'H4W', 'H4W') on conflict do nothing");
            // Other products also come back, so only names starting with H4 are kept. Of the two
            // seeded names, only H4V matches option type H4V.
            Assert.Equal("H4V", string.Join(" ", Rows("productname", "getpoductCode", "tcOptionType", "H4V").Split(' ').Where(n => n.StartsWith("H4"))));
        }

        [Fact]
        public void SpanShortfall()
        {
            Site.Sql("insert into chargemaster values ('H4M3', '', 'M') on conflict do nothing; delete from spanshortfall where chargecode = 'H4M3'");
            Call("SetSpanshortper", "_List", new ShortFallMasterSC { ChargeCode = "H4M3", ShortfallPercent = 12.5m }, "tcUseraction", "A");
            Assert.Equal("12.5", Rows("shortfallpercent", "GetDetail", "tcChargeCode", "H4M3", "lnRecNo", 0));
            // The 12.5 shortfall saved once is read back the same way through two different
            // lookups.
            Assert.Equal("12.5", Rows("shortfallpercent", "Chargecodedet", "tcChargeCode", "H4M3"));
        }
    }
}
