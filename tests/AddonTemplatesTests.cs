/*
 * Tests CTCL template maintenance and the global offset and HRT entry operations. Said returns an
 * operation's scalar result. Col joins chosen columns of filtered result rows with spaces.
 * CtclTemplate runs a full add, extend, list and delete cycle on template AD4T. GlobalOffsetAndHrt
 * looks up accounts, adds one offset entry, validates it and checks that the count grows by
 * exactly one.
 */
using System.Data;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class AddonTemplatesTests
    {
        const string Svc = "Services/AddonService.svc";

        static System.Xml.Linq.XElement Call(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);

        static string Said(string op, params object[] a) => Call(op, a).Value(op + "Result");

        static string Col(string op, string cols, string where, params object[] a) =>
            string.Join(" ", Call(op, a).Unzip<DataTable>(op + "Result")?.Select(where).SelectMany(r => cols.Split(',').Select(c => r[c] + "")) ?? new string[0]);

        [Fact]
        public void CtclTemplate()
        {
            Site.Sql(@"delete from ctcltemplate where templatecode = 'AD4T'; delete from derivativemaster where internalcode like 'AD4%';
 insert into derivativemaster (internalcode, exchangecode, expirydate) values ('AD4C1', 'AD4F', '2030-01-31'),
 ('AD4C2', 'AD4F', '2030-02-28'), ('AD4C3', 'AD4F', '2020-01-30'), ('AD4C4', 'AD4X', '2031-03-30')");
            // Of the three AD4F contracts, the one with a past expiry is expected to be left out,
            // giving two rows.
            Assert.Equal(2, Call("LoadExpiryDate", "Segmnet", "AD4F").Unzip<DataTable>("LoadExpiryDateResult").Rows.Count);
            Assert.Equal("AD4C1", Col("LoadEquateData", "code", "", "Segment", "AD4F", "ExpiryDate", "31/01/2030", "DateChange", true));
            Assert.Equal("Buy Sell", Col("fillBuySell", "description", ""));
            // vMasterGrid lists code|side pairs separated by ~, here AD4C1 buying and AD4C2
            // selling.
            Assert.Equal("CTCL template AD4T added", Said("getCTCLTemplateMasterSave", "vMasterGrid", "AD4C1|B~AD4C2|S", "vMasterData", "AD4T", "UserAction", "A"));
            Said("UpdateInstruTempDetails", "objInstruTempDetParams", new InstruTempDetailsParams { TemplateCode = "AD4T", Code = "AD4C4", BuySell = "S", UserAction = "A" });
            // An unknown template code must be answered with a message instead of a new row.
            Assert.Equal("Template AD4Z not found", Said("UpdateInstruTempDetails", "objInstruTempDetParams", new InstruTempDetailsParams { TemplateCode = "AD4Z", Code = "AD4C4", UserAction = "A" }));
            // The sides must read B S S: the two from the save plus the S added for AD4C4. The
            // codes must list all three instruments.
            Assert.Equal("B S S AD4C1 AD4C2 AD4C4", Col("GetCTCLTemplateMasterGrid", "buysell", "", "InstTempCode", "AD4T") + " " + Col("getCTCLTemplateInstrumentDetail", "code", "templatecode = 'AD4T'"));
            // The record listing must count 3 instruments for AD4T.
            Assert.Equal("3", Col("GetCTCLTemplateMasterRecords", "instruments", "templatecode = 'AD4T'", "AllRecords", true));
            // Deletion reuses the save operation, with UserAction D and no grid.
            Assert.Equal("CTCL template AD4T deleted", Said("getCTCLTemplateMasterSave", "vMasterData", "AD4T", "UserAction", "D"));
        }

        [Fact]
        public void GlobalOffsetAndHrt()
        {
            Site.Sql(@"delete from globaloffset where firstexchange = 'AD4A'; delete from ledger where clientcode like 'AD4%'; delete from setupaccounts where accountcode like 'AD4%';
 insert into setupaccounts values ('01', 'AD4A', 'AD4 Off'), ('01', 'AD4B', 'Other'); insert into ledger (firmnumber, voucherdate, clientcode, exchangecode, amount)
 values ('01', now(), 'AD4C', 'AD4A', 100), ('01', now(), 'AD4C', 'AD4B', -60), ('01', now(), 'AD4D', 'AD4B', -9)");
            // The searches ignore case: "ad4 off" finds the name AD4 Off, and "oth" under AD4
            // finds Other.
            Assert.Equal("AD4A AD4B", Col("getGlobalOffsetAccCriteria", "accountcode", "", "searchCriteria", "ad4 off") + " " + Col("getOffSetAccDetails", "accountcode", "", "lcOffsetac", "AD4", "lcSubString", "oth"));
            var g = new GlobalOffsetMasterParam { OrderPreference = 94, FirstExchange = "AD4A", SecondExchange = "AD4B", OffsetAc = "AD4A" };
            // The count is read before the add, so the last check can expect exactly one more
            // entry.
            int n = int.Parse(Call("GetGlobalOffsetMaster").Value("vCount")) + 1;
            Said("UpdateGlobalOffsetMaster", "vGlobalOffsetMaster", g, "useraction", "A");
            // Right after adding preference 94 with this pair and account, ordertaken and
            // pairtaken must be 1 and accountfound must be True.
            Assert.Equal("1 1 True", Col("GetDataValidation", "ordertaken,pairtaken,accountfound", "", "lnOrderPreference", 94, "lcFirstExchange", "AD4A", "lcSecondExchange", "AD4B", "lcOffsetAc", "AD4A"));
            // One AD4 row is expected, with 60.0000. AD4C holds +100 under AD4A and −60 under
            // AD4B, while AD4D has only a single debit.
            Assert.Equal("60.0000", Col("GetOffSetDrCrDetails", "offsetamount", "clientcode like 'AD4%'"));
            Said("UpdateHRTEntryDetails", "vGlobalOffsetMaster", g, "useraction", "A");
            // The HRT update on the same entry must not raise the master count again, so the count
            // still equals n.
            Assert.Equal(n + "", Call("GetGlobalOffsetMaster").Value("vCount"));
            Assert.Equal("AD4A", Col("getHRTEntryDetails", "offsetac", "offsetac = 'AD4A'", "AllRecords", true));
        }
    }
}
