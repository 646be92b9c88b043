using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>
    /// Margin settings of the CTCL software providers, one a level (zone, region, branch, family, dealer, team, introducer,
    /// relationship, sub-family, client) and code. A settings file has a line a setting: software provider|periodicity|level|code|exchange|margin %.
    /// </summary>
    public class BLLGlobalSettings : bllBase
    {
        public BLLGlobalSettings(modUser user) : base(user)
        {
        }

        internal static readonly string[] Levels = { "ZONE", "REGION", "BRANCH", "FAMILY", "DEALER", "TEAM", "INTRODUCER", "RELATIONSHIP", "SUBFAMILY", "CLIENT" };

        /// <summary>Rows of level i: all of them (entire 1) or those whose code the comma-separated filter lists.</summary>
        internal static string LevelCondition(List<OracleParameter> binds, int i, int entire, string filter)
        {
            binds.Add(Param(":e" + i, entire));
            binds.Add(Param(":f" + i, "," + (filter ?? "").Replace("'", "").Replace(" ", "") + ","));
            return "(leveltype = '" + Levels[i] + "' and (:e" + i + " = 1 or :f" + i + " like '%,' || levelcode || ',%'))";
        }

        /// <summary>The codes and names of the level selectionCriteria names: the branch, family and dealer masters, else the codes saved for it.</summary>
        public clsZipFile GetGlobalSelectionDetails(string selectionCriteria)
        {
            return ToZipFile(GetDataTable("select branchcode code, branchname codename from branchmaster where firmnumber = :firm and :lvl = 'BRANCH' " +
                "union all select familycode, familyname from familymaster where firmnumber = :firm and :lvl = 'FAMILY' " +
                "union all select dealercode, dealername from dealermaster where firmnumber = :firm and :lvl = 'DEALER' " +
                "union select levelcode, null from marginsetting where firmnumber = :firm and leveltype = :lvl and :lvl not in ('BRANCH', 'FAMILY', 'DEALER') order by 1",
                Param(":firm", User?.FirmNumber), Param(":lvl", (selectionCriteria ?? "").Trim().ToUpperInvariant())));
        }

        /// <summary>
        /// The settings of the periodicity (all when none) and software provider (any with tnignoreswprovider 1): one result set a level, in the
        /// order of Levels, each over its tnEntire flag and filter; the client level takes the codes listed first on the lines of fileName, when given.
        /// </summary>
        public List<clsZipFile> GetMarginDetails(string fileName, string tcPeriodicity, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireFamily, string tcFamilyfilter, int tnEntiredealer, string tcDealerfilter, int tnEntireteam, string tcTeamfilter, int tnEntireintroducer, string tcIntrofilter, int tnEntireRelationship, string tcRelationfilter, int tnEntiresubfamily, string tcSubfamilyfilter, int tnSoftwareprovider, short tnignoreswprovider)
        {
            int[] entire = { tnEntireZone, tnEntireregion, tnEntirebranch, tnEntireFamily, tnEntiredealer, tnEntireteam, tnEntireintroducer, tnEntireRelationship, tnEntiresubfamily, 0 };
            string[] filter = { tcZonefilter, tcRegionfilter, tcBranchfilter, tcFamilyfilter, tcDealerfilter, tcTeamfilter, tcIntrofilter, tcRelationfilter, tcSubfamilyfilter,
                string.IsNullOrWhiteSpace(fileName) ? "" : string.Join(",", ReadUpload(fileName).Select(f => f[0].Trim())) };
            var sets = new List<clsZipFile>();
            for (int i = 0; i < Levels.Length; i++)
            {
                var binds = new List<OracleParameter> { Param(":firm", User?.FirmNumber), Param(":per", tcPeriodicity ?? ""), Param(":sw", tnSoftwareprovider), Param(":ign", (int)tnignoreswprovider) };
                sets.Add(ToZipFile(GetDataTable("select leveltype, levelcode, exchangecode, marginpercent, periodicity, softwareprovider from marginsetting where firmnumber = :firm " +
                    "and periodicity = coalesce(nullif(:per, ''), periodicity) and (:ign = 1 or softwareprovider = :sw) and " + LevelCondition(binds, i, entire[i], filter[i]) + " order by 2, 3, 5",
                    binds.ToArray())));
            }
            return sets;
        }

        /// <summary>The periodicities the software provider has settings or front-end templates for.</summary>
        public clsZipFile GetPeriodicity(int ctclSoftwareProvider)
        {
            return ToZipFile(GetDataTable("select periodicity from marginsetting where firmnumber = :firm and softwareprovider = :sw " +
                "union select periodicity from frontendtemplate where firmnumber = :firm and softwareprovider = :sw order by 1", Param(":firm", User?.FirmNumber), Param(":sw", ctclSoftwareProvider)));
        }

        /// <summary>Saves the settings file in full: each software provider's periodicity in it keeps only the settings of the file.</summary>
        public string InsertMarginDetails(string fileName, string tcOptionName)
        {
            List<string[]> lines = ReadUpload(fileName);
            foreach (string[] pair in lines.Select(f => new[] { f[0].Trim(), f[1].Trim() }).GroupBy(p => p[0] + "|" + p[1]).Select(g => g.First()))
                ExecuteNonQuery("delete from marginsetting where firmnumber = :firm and softwareprovider = :sw and periodicity = :per",
                    Param(":firm", User?.FirmNumber), Param(":sw", int.Parse(pair[0])), Param(":per", pair[1]));
            return (string.IsNullOrWhiteSpace(tcOptionName) ? "" : tcOptionName + ": ") + Save(lines);
        }

        /// <summary>Adds or changes the settings of the file, leaving the others.</summary>
        public string QuickSave(string fileName)
        {
            return Save(ReadUpload(fileName));
        }

        string Save(List<string[]> lines)
        {
            foreach (string[] f in lines)
                ExecuteNonQuery("insert into marginsetting values (:firm, :sw, :per, :lvl, :code, :exch, :margin) " +
                    "on conflict (firmnumber, softwareprovider, periodicity, leveltype, levelcode, exchangecode) do update set marginpercent = :margin",
                    Param(":firm", User?.FirmNumber), Param(":sw", int.Parse(f[0].Trim())), Param(":per", f[1].Trim()), Param(":lvl", f[2].Trim().ToUpperInvariant()),
                    Param(":code", f[3].Trim()), Param(":exch", f[4].Trim()), Param(":margin", decimal.Parse(f[5].Trim(), CultureInfo.InvariantCulture)));
            return lines.Count + " margin setting(s) saved";
        }
    }
}
