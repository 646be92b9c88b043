/*
 * Stores and reads clients' front-end preferences in frontendpref, keyed by firm, client, exchange
 * and instrument. Uploads upsert their lines one by one. SaveData gives one record to SaveByAction
 * with an insert, update and delete statement. getPreferenceData selects clients by filter,
 * all-clients flag and optional file list, and returns their preferences and the clients
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Clients' front-end preferences, one an exchange and instrument. A preference file has a line each: client|exchange|instrument|preference.</summary>
    public class BLLFrontEndPreference : bllBase
    {
        public BLLFrontEndPreference(modUser user) : base(user)
        {
        }

        /// <summary>Adds or changes the preferences of the file.</summary>
        public string InsertPreferenceDetails(string fileName)
        {
            // saved adds up the counts ExecuteNonQuery returns. A line with fewer than four fields
            // throws IndexOutOfRangeException.
            int saved = 0;
            foreach (string[] f in ReadUpload(fileName))
                saved += ExecuteNonQuery("insert into frontendpref values (:firm, :client, :exch, :instr, :pref) on conflict (firmnumber, clientcode, exchangecode, instrumentcode) do update set preference = :pref",
                    Param(":firm", User?.FirmNumber), Param(":client", f[0].Trim()), Param(":exch", f[1].Trim()), Param(":instr", f[2].Trim()), Param(":pref", f[3].Trim()));
            return saved + " preference(s) saved";
        }

        public clsZipFile getInstrumentData()
        {
            return ToZipFile(GetDataTable("select instrumentcode, instrumentname from instrumentmaster where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>
        /// Two result sets: the preferences of the clients selected, and those clients. applyForAllClient selects every client, else the filter
        /// does (branch, family, region, client; each when given); a file (fileName) narrows them to the clients listed first on its lines.
        /// </summary>
        public List<clsZipFile> getPreferenceData(string fileName, FEFilterParam oFEFilter, bool applyForAllClient)
        {
            // A null filter becomes an empty FEFilterParam, whose fields are bound as they are.
            FEFilterParam f = oFEFilter ?? new FEFilterParam();
            // With a null branch, coalesce yields the client's own value and IS NOT DISTINCT FROM
            // holds, even for null branches. A given branch matches only equal branches, and
            // family and region work the same way. :codes is wrapped in commas, so ",A1,B2,"
            // matches A1 but not A12. ",," means no file.
            string clients = "from clientmaster c where c.firmnumber = :firm and (:all = 1 or (coalesce(:br, c.branchcode) is not distinct from c.branchcode " +
                "and coalesce(:fam, c.familycode) is not distinct from c.familycode and coalesce(:reg, c.regioncode) is not distinct from c.regioncode and c.clientcode = coalesce(:cl, c.clientcode))) " +
                "and (:codes = ',,' or :codes like '%,' || c.clientcode || ',%')";
            string codes = "," + (string.IsNullOrWhiteSpace(fileName) ? "" : string.Join(",", ReadUpload(fileName).Select(l => l[0].Trim()))) + ",";
            // binds() is called once for each query, so each GetDataTable gets its own parameter
            // objects.
            OracleParameter[] binds() => new[] { Param(":firm", User?.FirmNumber), Param(":all", applyForAllClient ? 1 : 0), Param(":br", f.BranchCode), Param(":fam", f.FamilyCode),
                Param(":reg", f.RegionCode), Param(":cl", f.ClientCode), Param(":codes", codes) };
            return new List<clsZipFile>
            {
                ToZipFile(GetDataTable("select p.clientcode, c.clientname, p.exchangecode, p.instrumentcode, p.preference " + clients.Replace("where", "join frontendpref p using (firmnumber, clientcode) where") + " order by 1, 3, 4", binds())),
                ToZipFile(GetDataTable("select c.clientcode, c.clientname " + clients + " order by 1", binds()))
            };
        }

        public string SaveData(ModFEPreferenceDetails mTempSetting, string UserAction)
        {
            // The key is shared by the update and the delete.
            const string key = " where firmnumber = :firm and clientcode = :client and exchangecode = :exch and instrumentcode = :instr";
            ModFEPreferenceDetails m = mTempSetting;
            // With ON CONFLICT DO NOTHING, inserting an existing key leaves the stored preference
            // as it was.
            return SaveByAction("Preference of " + m.ClientCode, UserAction, "insert into frontendpref values (:firm, :client, :exch, :instr, :pref) on conflict do nothing",
                "update frontendpref set preference = :pref" + key, "delete from frontendpref" + key, Param(":firm", User?.FirmNumber), Param(":client", m.ClientCode),
                Param(":exch", m.ExchangeCode), Param(":instr", m.InstrumentCode), Param(":pref", m.Preference));
        }

        public clsZipFile GetFrontendTempData()
        {
            return ToZipFile(GetDataTable("select clientcode, exchangecode, instrumentcode, preference from frontendpref where firmnumber = :firm order by 1, 2, 3",
                Param(":firm", User?.FirmNumber)));
        }
}
}
