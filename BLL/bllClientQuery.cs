using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Saved client queries: a name, a country and the clientmaster columns the query reports.</summary>
    public class bllClientQuery : bllBase
    {
        const string Queries = "select queryname, country, columnlist from clientquery where firmnumber = :firm";

        public bllClientQuery(modUser user) : base(user)
        {
        }

        /// <summary>Saves the file's queries, a line each: query name|country|columns (comma-separated).</summary>
        public void ClientQuerySave(string lcFileName)
        {
            var lines = ReadUpload(lcFileName);
            ExecuteNonQuery("insert into clientquery select :firm, q, c, l from unnest(:names, :countries, :lists) as t(q, c, l) " +
                "on conflict (firmnumber, queryname) do update set country = excluded.country, columnlist = excluded.columnlist",
                Param(":firm", User?.FirmNumber), Param(":names", lines.Select(l => l[0].Trim()).ToArray()),
                Param(":countries", lines.Select(l => l.Length > 1 ? l[1].Trim() : "").ToArray()), Param(":lists", lines.Select(l => l.Length > 2 ? l[2].Trim() : "").ToArray()));
        }

        public clsZipFile getClientQryIndDet(string OptName)
        {
            return ToZipFile(GetDataTable(Queries + " and queryname = :q", Param(":firm", User?.FirmNumber), Param(":q", OptName)));
        }

        /// <summary>The queries saved for the country (all when it is empty).</summary>
        public clsZipFile getClientQueryDetails(string countryname)
        {
            return ToZipFile(GetDataTable(Queries + " and (:c = '' or country = :c) order by 1", Param(":firm", User?.FirmNumber), Param(":c", countryname ?? "")));
        }

        /// <summary>Runs the saved query Option (or the columns of listObj, a compressed list, when given) over the clients of firm cFirmnumber (the user's when empty)
        /// that the filters leave: branch (nchkbranch 1), client code range (nchkclientcode 1), zone, region, creation date and family (each unless its "entire" flag is 1)
        /// and the imported client list; lists are comma-separated. Only clientmaster's columns are taken. FileList names the CSV file written with the rows.</summary>
        public clsZipFile getQueryDetails(byte[] listObj, int nchkbranch, string tcBranchcode, int nchkclientcode, string ctxtFromClient, string ctxtToClient, string cFirmnumber, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcImportclientlist, int tnEntireDate, DateTime lcStartDate, DateTime lcEndDate, string Option, out string[] FileList, int tnEntirefamily, string tcStartfamilycode, string tcEndFamilycode)
        {
            Func<string, string[]> codes = list => (list ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string firm = string.IsNullOrWhiteSpace(cFirmnumber) ? User?.FirmNumber : cFirmnumber;
            IEnumerable<string> asked = listObj != null && listObj.Length > 0 ? (IEnumerable<string>)Compressor.DecompExecute<List<string>>(listObj, "")
                : codes(Convert.ToString(ExecuteScalar("select columnlist from clientquery where firmnumber = :firm and queryname = :q", Param(":firm", User?.FirmNumber), Param(":q", Option))));
            List<string> columns = asked.Select(c => c.Trim().ToLower()).Intersect(ClientColumns()).ToList();
            FileList = new string[0];
            if (columns.Count == 0)
                return null;
            DataTable rows = GetDataTable("select " + string.Join(", ", columns) + " from clientmaster where firmnumber = :firm" +
                (nchkbranch == 1 ? " and branchcode = any(:branches)" : "") +
                (nchkclientcode == 1 ? " and clientcode between :cfrom and :cto" : "") +
                (tnEntireZone != 1 ? " and regioncode in (select regioncode from regionmaster where firmnumber = :firm and zonecode = any(:zones))" : "") +
                (tnEntireregion != 1 ? " and regioncode = any(:regions)" : "") +
                (codes(tcImportclientlist).Length > 0 ? " and clientcode = any(:imports)" : "") +
                (tnEntireDate != 1 ? " and createddate between :d1 and :d2" : "") +
                (tnEntirefamily != 1 ? " and familycode between :f1 and :f2" : "") + " order by clientcode",
                Param(":firm", firm), Param(":branches", codes(tcBranchcode)), Param(":cfrom", ctxtFromClient ?? ""), Param(":cto", ctxtToClient ?? ""),
                Param(":zones", codes(tcZonefilter)), Param(":regions", codes(tcRegionfilter)), Param(":imports", codes(tcImportclientlist)),
                Param(":d1", lcStartDate.Date), Param(":d2", lcEndDate.Date), Param(":f1", tcStartfamilycode ?? ""), Param(":f2", tcEndFamilycode ?? ""));
            clsZipFile file = WriteReportFile(rows.Copy(), Option + ".csv", "ClientQuery.csv", null);
            if (file != null)
                FileList = new[] { file.ZipName };
            return ToZipFile(rows);
        }

        /// <summary>The clientmaster columns a query may report.</summary>
        public clsZipFile getQueryDetailsTest()
        {
            return ToZipFile(GetDataTable(ColumnsSql));
        }

        const string ColumnsSql = "select attname::text as columnname from pg_attribute where attrelid = 'clientmaster'::regclass and attnum > 0 and not attisdropped order by attnum";

        IEnumerable<string> ClientColumns()
        {
            return GetDataTable(ColumnsSql).Rows.Cast<DataRow>().Select(r => (string)r[0]);
        }
    }
}
