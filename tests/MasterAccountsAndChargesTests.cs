/*
 * Tests master-data operations on the master service. Each test removes or upserts its own rows,
 * which all use K4 codes, then calls save operations and checks the reply message or the rows read
 * back. Rows are compared as flattened text, so the expected strings depend on column order and on
 * how values are formatted. "on conflict do nothing" and "ilike" are PostgreSQL syntax; they let
 * the same seed data be inserted again when tests rerun.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class MasterAccountsAndChargesTests
    {
        /// <summary>
        /// Every call uses a fresh login, and the arguments are alternating parameter names and
        /// values.
        /// </summary>
        static XElement Call(string op, params object[] args) => Site.Call("Services/MasterService.svc", op, Site.Login(), args);

        /// <summary>
        /// A save reply carries its message in the element named after the operation plus "Result".
        /// </summary>
        static string Value(string op, params object[] args) => Call(op, args).Value(op + "Result");

        /// <summary>
        /// Rows are joined by '|' and fields by a space via ItemArray. An empty last field
        /// therefore leaves a trailing space, as in "K4G A4 ".
        /// </summary>
        static string Rows(XElement response, string name) => string.Join("|", response.Unzip<DataTable>(name).Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));

        static string Rows(string op, params object[] args) => Rows(Call(op, args), op + "Result");

        [Fact]
        public void AccountGroups()
        {
            Site.Sql("delete from accountgroup where groupcode like 'K4%'");
            Assert.Equal("Account group K4G added", Value("getAccountGroupMaster", "vExchParam", new getAccountGroup { GroupCode = "K4G", GroupName = "A4" }, "UserAction", "Add"));
            // The lowercase "k4g" finds K4G, so the code check ignores case.
            Assert.Equal("K4G A4 ", Rows("CheckGroupCode", "ActGroupCode", "k4g"));
            // GroupCode names the existing group and NewGroupCode its replacement, so K4G is
            // renamed to K4H while keeping name A4.
            Assert.Equal("Account group K4G changed", Value("getGroupCodeUpdate", "vActGrpParam", new getAccountGroup { GroupCode = "K4G", NewGroupCode = "K4H" }, "UserAction", "Edit"));
            // One reply carries the group table under two element names, and both are checked.
            XElement detail = Call("getAccountGroupDetail", "AllRecords", true);
            Assert.Contains("K4H A4", Rows(detail, "getAccountGroupDetailResult"));
            Assert.Contains("K4H A4", Rows(detail, "AccountGroup"));
        }

        [Fact]
        public void GlobalCharges()
        {
            Site.Sql("delete from globalcharges where clientcode = 'K4C'; insert into chargemaster values ('K4CH', 'Stamp4', 'E') on conflict do nothing");
            Value("getGlobalChargesUpdate", "vGlobalParm", new getglobalcharges { ClientCode = "K4C", ChargeCode = "K4CH", Rate = 1.5m }, "UserAction", "Add");
            // The 1.5m rate comes back with four decimal places, so it reads 1.5000.
            Assert.Contains("K4CH Stamp4 1.5000", Rows("getChargesUpdateDetails", "lcClientCode", "K4C"));
        }

        [Fact]
        public void CmsBanks()
        {
            Site.Sql("delete from cmsbank where cmsbankcode like 'K4%'; insert into bankmaster values ('01', 'K4B', 'Bank4') on conflict do nothing");
            var bank = new modCMSBank { CmsBankCode = "K4M", CmsBankName = "Cms4", BankCode = "K4B", AccountNo = "404" };
            Assert.Equal("CMS bank K4M added", Value("ModifyDataOperation", "mParams", bank, "UserAction", "Add"));
            // GetCmsBankDetails adds a CMS bank whose code it takes from IntroducerCode.
            Assert.Equal("CMS bank K4N added", Value("GetCmsBankDetails", "vExchParam", new FullIntroducerMaster { IntroducerCode = "K4N", BankCode = "K4B" }, "UserAction", "Add"));
            // The count is taken after both adds. It must match both the vCount in GetCmsBank's
            // reply and the Count in CMSBank's reply.
            string count = Site.Sql("select count(*) from cmsbank").Rows[0][0].ToString();
            XElement list = Call("GetCmsBank", "AllRecords", true);
            Assert.Contains("K4M Cms4 K4B Bank4 404", Rows(list, "GetCmsBankResult"));
            Assert.Equal(count, list.Value("vCount"));
            Assert.Equal(count, Call("CMSBank", "AllRecords", true).Value("Count"));
            Assert.Contains("K4M Cms4", Rows("GetExcelCmsBank"));
            Assert.Contains("K4B Bank4", Rows("getBankCodeDetails"));
        }

        [Fact]
        public void InstrumentCharges()
        {
            Site.Sql("delete from instrumentcharges where instrumentcode = 'K4I'; insert into instrumentmaster values ('01', 'K4I', 'Fut4') on conflict do nothing; insert into exchangemaster values ('K4X', 'Exch4') on conflict do nothing");
            Value("SaveInstruCharge", "modInstruCharge", new modInstruChargesParam { ExchangeCode = "K4X", InstrumentCode = "K4I", ChargeRate = 0.25m }, "UserAction", "Add");
            // The grid joins the instrument's name Fut4 from instrumentmaster next to its code.
            Assert.Contains("K4X K4I Fut4 0.2500", Rows("GetInstruCharge", "AllRecords", true));
            Assert.Contains("K4X K4I Fut4", Rows("GetExchInstrAdd"));
        }

        [Fact]
        public void OdinMargin()
        {
            Site.Sql("delete from odinvarmargin where scripcode = 'K4SC'");
            // This operation takes its mode as cCalledFor rather than UserAction.
            Assert.Equal("Variation margin NSE K4SC added", Value("OdinMarginSave", "Modvarmarginparam", new modOdionVarMarginParam { ExchangeCode = "NSE", ScripCode = "K4SC", VarMargin = 12.5m }, "cCalledFor", "Add"));
            // The double space is an empty column between the scrip code and the margin.
            Assert.Contains("NSE K4SC  12.5000", Rows("OdinMarginDataView", "AllRecords", true));
        }

        [Fact]
        public void FiiConfirmationFormat()
        {
            Site.Sql("delete from fiiconfformat where owncode = 'K4F'");
            // The text CONF4 is written at the path DownloadFile gives for k4fmt.txt. The update
            // then reads that file by name, and CONF4 is expected back in the stored row.
            File.WriteAllText(Site.DownloadFile("k4fmt.txt"), "CONF4");
            Value("GetQueryFIIConfMasterUpdate", "vQueryFIIConfParam", new QueryFIIConfDetailsParam { OwnCode = "K4F", Segment = "CM", FormatNo = 1 }, "fileName", "k4fmt.txt", "UserAction", "Add");
            Assert.Equal("K4F CM 1 k4fmt.txt CONF4", Rows("GetQueryFIIConfMasterView", "AllRecords", true, "SearchRecord", true, "lcOownCode", "K4F", "lcSegment", "CM"));
            // Format 1 now exists for K4F/CM, so the next free format number is expected to be 2.
            Assert.Equal("2", Call("GetQueryFIICheckGet_Details", "tcClientCode", "K4F", "tcSegment", "CM", "tnFormatNumber", 1).Value("tnNextFormatNo"));
        }

        [Fact]
        public void RemissierOrderPasson()
        {
            Site.Sql("delete from remissierorderpasson where remissiercode = 'K4R'");
            File.WriteAllText(Site.DownloadFile("k4remi.txt"), "K4R|K4C1|NSE|40\nK4R|K4C2|BSE|60\n");
            // The message and the stored rows name the file given as tcmainfilename (remi.txt),
            // not the local file that was read.
            Assert.Equal("2 order pass-on row(s) imported from remi.txt", Value("RemiserFileUpload", "lcFileName", "k4remi.txt", "tcmainfilename", "remi.txt"));
            Assert.Contains("K4R K4C1 NSE 40.0000 remi.txt|K4R K4C2 BSE 60.0000 remi.txt", Rows("GetRemissierorderpasson"));
            File.WriteAllText(Site.DownloadFile("k4remi.txt"), "K4R|K4C3|NSE|10");
            Value("BulkRemiOrdUpload", "lcFileName", "k4remi.txt", "tcmainfilename", "bulk.txt");
            // Assert.Equal against a single row shows that the bulk upload leaves only the new
            // K4C3 row for K4R; the two earlier rows are gone.
            Assert.Equal("K4R K4C3 NSE 10.0000 bulk.txt", Rows("GetRemissierorderpasson"));
        }

        [Fact]
        public void ChequeBounceNarrations()
        {
            // All existing bounce options are cleared first. K4N2's option name does not contain
            // "bounce", so only K4N1 is expected back.
            Site.Sql("delete from narrationmaster where narrationcode like 'K4%' or optionname ilike '%bounce%'; insert into narrationmaster values ('01', 'K4N1', 'Returned', 'Cheque Bounce'), ('01', 'K4N2', 'Paid', 'Rct')");
            Assert.Equal("K4N1 Returned Cheque Bounce", Rows("getChqbouncemaster"));
        }

        [Fact]
        public void ReceiptReprocessCodes()
        {
            Site.Sql("delete from receiptreprocess where code = 'K4RC'");
            Assert.Equal("Receipt code K4RC added", Value("InsertUpdateReceipt", "tcCode", "K4RC", "tcDesc", "R4", "tnreprocess", 1, "tnhoreprocess", 0, "UserAction", "Add"));
            // The flags 1 and 0 passed as tnreprocess and tnhoreprocess come back in that order
            // after the code and description.
            Assert.Contains("K4RC R4 1 0", Rows("getReciptExsitingDetails"));
        }
    }
}
