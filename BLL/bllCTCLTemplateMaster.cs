/*
 * Maintains CTCL templates, each a code and name with a list of contracts marked buy or sell, and
 * supplies the lookups for picking contracts from derivativemaster. Details is the shared select
 * of a template's contracts joined to their contract data; its callers append their own condition
 * after its trailing "and". Saving a template goes through SaveByAction. When that reports an add
 * or a change, the template's contracts are deleted and each grid row is re-added through
 * UpdateInstruTempDetails, so a saved grid replaces the stored list.
 */
using System;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    public class bllCTCLTemplateMaster : bllBase
    {
        public bllCTCLTemplateMaster(modUser user) : base(user)
        {
        }

        const string Screen = "CTCL Template Master";
        /// <summary>
        /// The left join keeps a contract even when its code is absent from derivativemaster, with
        /// null contract fields.
        /// </summary>
        const string Details = @"select t.templateid, t.templatecode, d.code, m.scripcode symbol, m.series, m.instrutype instrumentname, m.expirydate, m.optiontype, m.strikeprice, d.buysell
 from ctcltemplate t join ctcltemplatedet d using (templateid) left join derivativemaster m on m.internalcode = d.code where t.firmnumber = :firm and ";

        public clsZipFile getCTCLTemplateMasterView(int? vRecordnumber, bool AllRecords, string tcCalledFor, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons(Screen);
            // The subquery counts each template's contracts, so a template with none shows 0.
            return PagedLoad(GetDataTable("select templateid, templatecode, templatename, (select count(*) from ctcltemplatedet d where d.templateid = t.templateid) instruments " +
                "from ctcltemplate t where firmnumber = :firm order by templatecode", Param(":firm", User?.FirmNumber)), vRecordnumber, AllRecords, out vCount);
        }

        /// <summary>The contracts of the template with the id or the code.</summary>
        public clsZipFile getCTCLTemplateMasterGrid(int? InstTempID, string InstTempCode, out string[] RoleButton)
        {
            RoleButton = RoleButtons(Screen);
            // A null id binds -1 and a null code binds "", so either key alone finds the template;
            // if both are given and name different templates, the contracts of both come back.
            return ToZipFile(GetDataTable(Details + "(t.templateid = :id or t.templatecode = :code) order by d.code",
                Param(":firm", User?.FirmNumber), Param(":id", InstTempID ?? -1), Param(":code", InstTempCode ?? "")));
        }

        public clsZipFile getCTCLTemplateInstrumentDet()
        {
            // true completes the trailing "and" of Details, so every template's contracts are
            // listed.
            return ToZipFile(GetDataTable(Details + "true order by t.templatecode, d.code", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>vMasterData is "code|name"; vMasterGrid its contracts, rows "code|B or S" split at '~' or line ends, which replace those it had.</summary>
        public string getCTCLTempMasterSaveData(string vMasterGrid, string vMasterData, string UserAction)
        {
            // Appending '|' guarantees at least two fields, so a value with no name gets an empty
            // name; e.g. "T1" gives code "T1" and name "".
            string[] m = ((vMasterData ?? "") + "|").Split('|').Select(v => v.Trim()).ToArray();
            string said = SaveByAction("CTCL template " + m[0], UserAction, "insert into ctcltemplate (firmnumber, templatecode, templatename) values (:firm, :code, :name) on conflict do nothing",
                "update ctcltemplate set templatename = :name where firmnumber = :firm and templatecode = :code", "delete from ctcltemplate where firmnumber = :firm and templatecode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", m[0]), Param(":name", m[1]));
            // The contract list is rewritten only when the returned message ends in " added" or "
            // changed"; any other message leaves the stored contracts untouched.
            if (said.EndsWith(" added") || said.EndsWith(" changed"))
            {
                // The old contracts are removed first, so the grid becomes the whole list and any
                // contract it does not name is dropped.
                ExecuteNonQuery("delete from ctcltemplatedet where templateid = (select templateid from ctcltemplate where firmnumber = :firm and templatecode = :code)",
                    Param(":firm", User?.FirmNumber), Param(":code", m[0]));
                // Rows are split at '~', CR or LF with empty entries dropped, and each gets a '|'
                // so that a row without a side gets "". The rows' own messages are not collected,
                // so only the template's message is returned.
                foreach (string[] row in (vMasterGrid ?? "").Split(new[] { '~', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(r => (r + "|").Split('|')))
                    UpdateInstruTempDetails(new InstruTempDetailsParams { TemplateCode = m[0], Code = row[0].Trim(), BuySell = row[1].Trim(), UserAction = "A" });
            }
            return said;
        }

        /// <summary>The contracts of the segment (their exchange) matching each filter given; the expiry date only when DateChange; strikes from..to where not 0.</summary>
        public clsZipFile LoadEquateData(string Segment, string Code, string Symbol, string Series, string InstrumntName, string ExpiryDate, string OptionType, int StrikePriceFrom, int StrikePriceTo, bool DateChange)
        {
            // A failed parse leaves expiry at DateTime's default value, which matters only when
            // DateChange is set.
            DateTime.TryParseExact(ExpiryDate, new[] { "dd/MM/yyyy", "dd-MMM-yyyy", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expiry);
            // ":x in ('', column)" makes each empty filter match everything, and strike bounds of
            // 0 are open; e.g. from 100 and to 0 give every strike from 100 up.
            return ToZipFile(GetDataTable(@"select internalcode code, scripcode symbol, series, instrutype instrumentname, expirydate, optiontype, strikeprice from derivativemaster
 where :seg in ('', exchangecode) and :code in ('', internalcode) and :sym in ('', scripcode) and :ser in ('', series) and :ins in ('', instrutype) and :opt in ('', optiontype)
   and (:dc = 0 or expirydate = :exp) and (:lo = 0 or strikeprice >= :lo) and (:hi = 0 or strikeprice <= :hi) order by 2, 5, 6, 7, 1",
                Param(":seg", Segment ?? ""), Param(":code", Code ?? ""), Param(":sym", Symbol ?? ""), Param(":ser", Series ?? ""), Param(":ins", InstrumntName ?? ""),
                Param(":opt", OptionType ?? ""), Param(":dc", DateChange ? 1 : 0), Param(":exp", expiry), Param(":lo", StrikePriceFrom), Param(":hi", StrikePriceTo)));
        }

        /// <summary>The expiry dates from today on of the segment's (exchange's) contracts.</summary>
        public clsZipFile LoadExpiryDate(string Segmnet)
        {
            // An empty segment lists the expiry dates of every exchange.
            return ToZipFile(GetDataTable("select distinct expirydate from derivativemaster where :seg in ('', exchangecode) and expirydate >= current_date order by 1", Param(":seg", Segmnet ?? "")));
        }

        public clsZipFile fillBuySell()
        {
            return ToZipFile(GetDataTable("select buysell, description from buysellmaster order by 1"));
        }

        /// <summary>Adds a contract to a template, changes its side or deletes it, by its UserAction.</summary>
        public string UpdateInstruTempDetails(InstruTempDetailsParams objInstruTempDetParams)
        {
            var o = objInstruTempDetParams;
            const string id = "(select templateid from ctcltemplate where firmnumber = :firm and templatecode = :tc)";
            // For an add, a template code unknown to ctcltemplate returns a not-found message.
            // Otherwise the null falls through ?? to SaveByAction. The update and delete find the
            // template id with the same subquery, so for a missing template they match no rows.
            return (UserActionOf(o.UserAction) == 'A' && ExecuteScalar(id, Param(":firm", User?.FirmNumber), Param(":tc", o.TemplateCode)) == null ? "Template " + o.TemplateCode + " not found" : null) ?? SaveByAction("Contract " + o.Code + " of template " + o.TemplateCode, o.UserAction,
                "insert into ctcltemplatedet select templateid, :code, :bs from ctcltemplate where firmnumber = :firm and templatecode = :tc on conflict do nothing",
                "update ctcltemplatedet set buysell = :bs where templateid = " + id + " and code = :code", "delete from ctcltemplatedet where templateid = " + id + " and code = :code",
                Param(":firm", User?.FirmNumber), Param(":tc", o.TemplateCode), Param(":code", o.Code), Param(":bs", o.BuySell));
        }
    }
}
