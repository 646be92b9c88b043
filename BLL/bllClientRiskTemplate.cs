/*
 * Keeps the firm's risk templates, keyed by riskid, and the copy of a template's code, details and
 * square-off time held for each client in clientriskdetail. SetClientRiskTemplate and
 * SetClientRiskDetails pass insert, update and delete texts to SaveByAction along with UserAction.
 * SetClientRiskDetails builds its client selection through Clients, which adds the level
 * parameters to the caller's list, so one parameter array serves every text. Assigned supplies the
 * client reads, split into clients with a template and clients without one.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Client risk templates (clientrisktemplate: an id, a code, the risk details and the square-off time) and the one each client has (clientriskdetail).</summary>
    public class bllClientRiskTemplate : bllBase
    {
        public bllClientRiskTemplate(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Shared by the paged read and the full read, so both return the same columns in riskid
        /// order.
        /// </summary>
        const string Templates = "select riskid, templatecode, details, squareofftime from clientrisktemplate where firmnumber = :firm order by riskid";

        public clsZipFile GetClientRiskTemplate(int? RecordNum, bool AllRecords, out int count, out string[] RoleButton)
        {
            // The role key here is "ClientRiskTemplate"; the template code list below uses
            // "ClientRiskDetails".
            RoleButton = RoleButtons("ClientRiskTemplate");
            return PagedLoad(GetDataTable(Templates, Param(":firm", User?.FirmNumber)), RecordNum, AllRecords, out count);
        }

        /// <summary>The margin charge codes (chargemaster, type M).</summary>
        public clsZipFile GetMarginType()
        {
            return ToZipFile(GetDataTable("select chargecode, chargename from chargemaster where chargetype = 'M' order by 1"));
        }

        /// <summary>The id a new template takes.</summary>
        public clsZipFile GetRiskID()
        {
            // The next id is the highest id plus one, or 1 for a firm with no templates; ids 1, 2
            // and 5 give 6.
            return ToZipFile(GetDataTable("select coalesce(max(riskid), 0) + 1 riskid from clientrisktemplate where firmnumber = :firm", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>Adds (under RiskTemplateID, the next id when 0), changes (its clients follow a new code) or deletes the template of that id.</summary>
        public string SetClientRiskTemplate(int RiskTemplateID, string Risktemplatecode, string RiskTemplateDetails, string squareofftime, string UserAction)
        {
            // The insert selects max(riskid) with no group by, so it yields one row even when the
            // firm has none, and id 0 takes max+1. On an update, d moves clients from the
            // template's old code to the new code. Both statements in the WITH see the data from
            // before the update, so the subquery still finds the old code. The delete removes only
            // the template row and leaves clientriskdetail untouched.
            return SaveByAction("Risk template " + Risktemplatecode, UserAction, "insert into clientrisktemplate select :firm, case when :id > 0 then :id else coalesce(max(riskid), 0) + 1 end, :code, :det, :sq " +
                "from clientrisktemplate where firmnumber = :firm on conflict do nothing", "with d as (update clientriskdetail set templatecode = :code where firmnumber = :firm and templatecode = (select templatecode from clientrisktemplate where firmnumber = :firm " +
                "and riskid = :id)) update clientrisktemplate set templatecode = :code, details = :det, squareofftime = :sq where firmnumber = :firm and riskid = :id",
                "delete from clientrisktemplate where firmnumber = :firm and riskid = :id", Param(":firm", User?.FirmNumber), Param(":id", RiskTemplateID), Param(":code", (Risktemplatecode ?? "").Trim()),
                Param(":det", RiskTemplateDetails), Param(":sq", squareofftime));
        }

        public clsZipFile GetRiskTemplateCode(out string[] RoleButton)
        {
            RoleButton = RoleButtons("ClientRiskDetails");
            return ToZipFile(GetDataTable("select templatecode, riskid from clientrisktemplate where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile GetRiskTemplateDetails()
        {
            return ToZipFile(GetDataTable(Templates, Param(":firm", User?.FirmNumber)));
        }

        /// <summary>
        /// The order must match the lists passed to Clients: the client code list first, then
        /// branch, family, region, zone, dealer, subgroup, introducer, RM and team leader. Zone is
        /// read from the joined regionmaster.
        /// </summary>
        static readonly string[] Levels = { "c.clientcode", "c.branchcode", "c.familycode", "c.regioncode", "r.zonecode", "c.dealercode", "c.subgroupcode", "c.introducercode", "c.rmcode", "c.teamleadercode" };

        /// <summary>The firm's clients (c, region r) whose codes the comma lists give, level by level as Levels; an empty list takes all.</summary>
        static string Clients(List<OracleParameter> b, params string[] lists)
        {
            // Binds :l0 to :l9 to the values Codes returns, in the same list as the caller's
            // parameters, so that list has to go with the returned SQL. lists needs at least as
            // many entries as Levels.
            for (int i = 0; i < Levels.Length; i++)
                b.Add(Param(":l" + i, bllRelRiskFact.Codes(lists[i])));
            // Each level adds ":lN = '' or column = any(...)", so an empty list leaves that level
            // open; with every list empty, all the firm's clients are selected.
            return "select c.clientcode from clientmaster c left join regionmaster r on r.firmnumber = c.firmnumber and r.regioncode = c.regioncode where c.firmnumber = :firm" +
                string.Concat(Levels.Select((col, i) => " and (:l" + i + " = '' or " + col + " = any(string_to_array(:l" + i + ", ',')))"));
        }

        /// <summary>
        /// Gives the template (its details and square-off time unless these are given) to clients, changes theirs, or takes it away, as UserAction asks:
        /// the clients listed first on the lines of filename, else the ClientCode list, else those the filters select.
        /// </summary>
        public string SetClientRiskDetails(string ClientCode, string Risktemplatecode, string RiskTemplateDetails, string squareofftime, string UserAction, string tcBranchfilter, string tcFamilyfilter, string tcRegionfilter, string tcZonalfilter, string tcDealerfilter, string tcSubfamilyfilter, string tcIntroducerfilter, string tcRelatioshipfilter, string tcTeamleaderfilter, string SaveFlag, int tnIgnoreswprovider, string filename)
        {
            // firm, code, details and square-off time come first, and Clients then adds :l0–:l9.
            // The three statements share this array even though each uses only part of it.
            var b = new List<OracleParameter> { Param(":firm", User?.FirmNumber), Param(":code", (Risktemplatecode ?? "").Trim()), Param(":det", RiskTemplateDetails ?? ""), Param(":sq", squareofftime ?? "") };
            // An upload takes the first field of each line untrimmed; without a file, the
            // ClientCode list is used as given.
            string codes = string.IsNullOrWhiteSpace(filename) ? ClientCode : string.Join(",", ReadUpload(filename).Select(f => f[0]));
            string clients = Clients(b, codes, tcBranchfilter, tcFamilyfilter, tcRegionfilter, tcZonalfilter, tcDealerfilter, tcSubfamilyfilter, tcIntroducerfilter, tcRelatioshipfilter, tcTeamleaderfilter);
            // Every action except delete needs the trimmed template code to exist for the firm; a
            // delete goes ahead without this check.
            if (UserActionOf(UserAction) != 'D' && ExecuteScalar("select 1 from clientrisktemplate where firmnumber = :firm and templatecode = :code", Param(":firm", User?.FirmNumber), Param(":code", (Risktemplatecode ?? "").Trim())) == null)
                return "Risk template " + Risktemplatecode + " not found";
            // Insert joins the chosen clients to the template, and a blank :det or :sq falls back
            // to the template's own value: det '' with details "X" stores "X". Its upsert replaces
            // an existing assignment. Update changes only clients that already have a row. Delete
            // removes the chosen clients' rows whatever their template.
            return SaveByAction("Risk template of the clients", UserAction, "insert into clientriskdetail select :firm, x.clientcode, t.templatecode, coalesce(nullif(:det, ''), t.details), " +
                "coalesce(nullif(:sq, ''), t.squareofftime) from (" + clients + ") x join clientrisktemplate t on t.firmnumber = :firm and t.templatecode = :code " +
                "on conflict (firmnumber, clientcode) do update set templatecode = excluded.templatecode, details = excluded.details, squareofftime = excluded.squareofftime",
                "update clientriskdetail d set templatecode = t.templatecode, details = coalesce(nullif(:det, ''), t.details), squareofftime = coalesce(nullif(:sq, ''), t.squareofftime) " +
                "from clientrisktemplate t where t.firmnumber = :firm and t.templatecode = :code and d.firmnumber = :firm and d.clientcode in (" + clients + ")",
                "delete from clientriskdetail where firmnumber = :firm and clientcode in (" + clients + ")", b.ToArray());
        }

        /// <summary>The firm's clients with their levels and template: those without one (toAdd), else those with one.</summary>
        DataTable Assigned(bool toAdd)
        {
            // The left joins keep clients who have no template. "(d.clientcode is null) = :add"
            // picks unassigned clients when toAdd is true and assigned ones when it is false;
            // riskid is found through the template code.
            return GetDataTable("select c.clientcode, c.clientname, c.branchcode, c.familycode, c.regioncode, r.zonecode, c.dealercode, c.subgroupcode, c.introducercode, c.rmcode, c.teamleadercode, " +
                "d.templatecode, t.riskid, d.details, d.squareofftime from clientmaster c left join regionmaster r on r.firmnumber = c.firmnumber and r.regioncode = c.regioncode " +
                "left join clientriskdetail d on d.firmnumber = c.firmnumber and d.clientcode = c.clientcode left join clientrisktemplate t on t.firmnumber = d.firmnumber and t.templatecode = d.templatecode " +
                "where c.firmnumber = :firm and (d.clientcode is null) = :add order by 1", Param(":firm", User?.FirmNumber), Param(":add", toAdd));
        }

        public clsZipFile GetClientRiskDetails(int? RecordNum, bool AllRecords, out int count, bool RecAddClient)
        {
            // RecAddClient chooses between the unassigned and the assigned clients before paging.
            return PagedLoad(Assigned(RecAddClient), RecordNum, AllRecords, out count);
        }

        public clsZipFile GetClientRiskDetailsBrowse()
        {
            // Always lists the clients that already have a template.
            return ToZipFile(Assigned(false));
        }

        public clsZipFile getClientriskData(bool RecAddClient, int tnIgnoreswprovider)
        {
            return ToZipFile(Assigned(RecAddClient));
        }

        /// <summary>The codes and names of each level the clients can be picked by.</summary>
        public clsZipFile GetFilterData(int tnignoreswprov)
        {
            // Each entry is "LEVEL table codecolumn namecolumn", split on spaces into one select
            // per master. The selects are joined with union all and tagged by leveltype, so the
            // rows come back grouped by level, then by code.
            var masters = new[] { "BRANCH branchmaster branchcode branchname", "FAMILY familymaster familycode familyname", "REGION regionmaster regioncode regionname",
                "ZONE zonemaster zonecode zonename", "DEALER dealermaster dealercode dealername", "SUBFAMILY subgroupmaster subgroupcode subgroupname",
                "INTRODUCER introducermaster introducercode introducername", "RELATIONSHIP relationshipmaster rmcode rmname", "TEAMLEADER teamleadermaster teamleadercode teamleadername" };
            return ToZipFile(GetDataTable(string.Join(" union all ", masters.Select(m => m.Split(' ')).Select(m => "select '" + m[0] + "' leveltype, " + m[2] + " code, " + m[3] +
                " codename from " + m[1] + " where firmnumber = :firm")) + " order by 1, 2", Param(":firm", User?.FirmNumber)));
        }
    }
}
