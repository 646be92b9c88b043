using System.Collections.Generic;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>
    /// Front-end preference templates: a software provider's rules per periodicity, template, level and code (as BLLGlobalSettings.Levels)
    /// and exchange. A template file has a line a rule: software provider|periodicity|template no|level|code|exchange|rule|value.
    /// </summary>
    public class bllReliFrontendpref : bllBase
    {
        public bllReliFrontendpref(modUser user) : base(user)
        {
        }

        /// <summary>The template rows of the software provider, the periodicity (all when none) and the template (all when 0) at the levels the flags and filters select.</summary>
        static string Templates(List<OracleParameter> binds, string firm, string periodicity, int softwareProvider, int template, params object[] levelFilters)
        {
            binds.AddRange(new[] { Param(":firm", firm), Param(":per", periodicity ?? ""), Param(":sw", softwareProvider), Param(":tmpl", template) });
            return "from frontendtemplate t where t.firmnumber = :firm and t.softwareprovider = :sw and t.periodicity = coalesce(nullif(:per, ''), t.periodicity) " +
                "and (:tmpl = 0 or t.templateno = :tmpl) and (" + string.Join(" or ", Enumerable.Range(0, 9).Select(i =>
                BLLGlobalSettings.LevelCondition(binds, i, (int)levelFilters[2 * i], (string)levelFilters[2 * i + 1]))) + ")";
        }

        /// <summary>
        /// Writes the clients under the selected template rows (by branch, region or family) with their rules into FrontEndPref[tcVersionControl].txt
        /// in the download folder, a line each: client|exchange|rule|value. tcComFirmnumber names the firm (the user's when none); null when no client is under them.
        /// </summary>
        public clsZipFile GetExportedClforFrontendPref(int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireFamily, string tcFamilyfilter, int tnEntiredealer, string tcDealerfilter, int tnEntireteam, string tcTeamfilter, int tnEntireintroducer, string tcIntrofilter, int tnEntireRelationship, string tcRelationfilter, int tnEntiresubfamily, string tcSubfamilyfilter, int tnSoftwareprovider, string tcComFirmnumber, string tcPeriodicityfilter, string tcVersionControl, int tnTemplateselection)
        {
            var binds = new List<OracleParameter>();
            string from = Templates(binds, string.IsNullOrWhiteSpace(tcComFirmnumber) ? User?.FirmNumber : tcComFirmnumber, tcPeriodicityfilter, tnSoftwareprovider, tnTemplateselection,
                tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tnEntireFamily, tcFamilyfilter, tnEntiredealer, tcDealerfilter,
                tnEntireteam, tcTeamfilter, tnEntireintroducer, tcIntrofilter, tnEntireRelationship, tcRelationfilter, tnEntiresubfamily, tcSubfamilyfilter);
            var rows = GetDataTable("select distinct c.clientcode, t.exchangecode, t.rulename, t.rulevalue " + from.Replace(" where ", " join clientmaster c on c.firmnumber = t.firmnumber and " +
                "(t.leveltype = 'BRANCH' and c.branchcode = t.levelcode or t.leveltype = 'REGION' and c.regioncode = t.levelcode or t.leveltype = 'FAMILY' and c.familycode = t.levelcode) where ") +
                " order by 1, 2, 3", binds.ToArray());
            return rows.Rows.Count == 0 ? null : WriteExportFile(SafeFileName("FrontEndPref" + tcVersionControl + ".txt", "FrontEndPref.txt"), rows, "|", false);
        }

        /// <summary>Adds or changes the rules of the template file.</summary>
        public string UpdateFrontendpre(string tcFilename)
        {
            int saved = 0;
            foreach (string[] f in ReadUpload(tcFilename).Select(l => l.Select(v => v.Trim()).ToArray()))
                saved += ExecuteNonQuery("insert into frontendtemplate values (:firm, :sw, :per, :tmpl, :lvl, :code, :exch, :rule, :val) " +
                    "on conflict (firmnumber, softwareprovider, periodicity, templateno, leveltype, levelcode, exchangecode, rulename) do update set rulevalue = :val",
                    Param(":firm", User?.FirmNumber), Param(":sw", int.Parse(f[0])), Param(":per", f[1]), Param(":tmpl", int.Parse(f[2])), Param(":lvl", f[3].ToUpperInvariant()),
                    Param(":code", f[4]), Param(":exch", f[5]), Param(":rule", f[6]), Param(":val", f[7]));
            return saved + " front-end rule(s) saved";
        }

        /// <summary>The rules the software provider has per exchange; lcOption names one exchange, "ALL" or none for all.</summary>
        public clsZipFile getExchRule(int tnctclsoftware, string lcOption)
        {
            return ToZipFile(GetDataTable("select distinct exchangecode, rulename from frontendtemplate where firmnumber = :firm and softwareprovider = :sw " +
                "and (:opt in ('', 'ALL') or exchangecode = :opt) order by 1, 2", Param(":firm", User?.FirmNumber), Param(":sw", tnctclsoftware), Param(":opt", (lcOption ?? "").Trim().ToUpperInvariant())));
        }

        public clsZipFile getrelifrontendprf(string tcPeriodicity, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireFamily, string tcFamilyfilter, int tnEntiredealer, string tcDealerfilter, int tnEntireteam, string tcTeamfilter, int tnEntireintroducer, string tcIntrofilter, int tnEntireRelationship, string tcRelationfilter, int tnEntiresubfamily, string tcSubfamilyfilter, int tnSoftwareprovider, int tnTemplateselection)
        {
            var binds = new List<OracleParameter>();
            string from = Templates(binds, User?.FirmNumber, tcPeriodicity, tnSoftwareprovider, tnTemplateselection, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter,
                tnEntirebranch, tcBranchfilter, tnEntireFamily, tcFamilyfilter, tnEntiredealer, tcDealerfilter, tnEntireteam, tcTeamfilter, tnEntireintroducer, tcIntrofilter,
                tnEntireRelationship, tcRelationfilter, tnEntiresubfamily, tcSubfamilyfilter);
            return ToZipFile(GetDataTable("select t.templateno, t.leveltype, t.levelcode, t.exchangecode, t.rulename, t.rulevalue, t.periodicity " + from + " order by 1, 2, 3, 4, 5", binds.ToArray()));
        }
    }
}
