/*
 * Builds client-master export files and hands the selected rows back as zip payloads. Each public
 * export picks its own columns and extra condition, then calls Export, which runs one query over
 * clientmaster with a shared set of flag-driven filters. Export writes the rows to a file through
 * WriteExportFile, and the caller wraps the same rows with ToZipFile. Opt builds the
 * exists-subquery that Export uses for the provider filter and that some exports use as their
 * condition. The file also reads an uploaded file back into a grid and updates one client's direct
 * limit.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class BLLClientMasterExport : bllBase
    {
        public BLLClientMasterExport(modUser user) : base(user)
        {
        }

        /// <summary>Whether client c has the option (clientglobaloption) that the SQL name gives set to Y.</summary>
        internal static string Opt(string name)
        {
            // The name is pasted into the SQL as text, so callers pass either a bind name such as
            // ":prov" or a quoted literal such as "'AUTOSQROFF'". The subquery refers to alias c,
            // so it only works inside a query that aliases clientmaster as c.
            return "exists (select 1 from clientglobaloption o where o.firmnumber = c.firmnumber and o.clientcode = c.clientcode and o.optionname = " + name + " and o.optionvalue = 'Y')";
        }

        /// <summary>The columns of the clients that the filters and where select: firms listed (blank: the user's; all with ignoreFirm 1), all or codes starting with like,
        /// active only, changed in sd..ed (timeSel 1), provider (option OMNESYS or FT set, with the file's kind; ignoreProvider 1: any).
        /// Written to the download folder under name (.csv comma-separated for Omnesys, else .txt with '|'), its name in file.</summary>
        DataTable Export(string name, string cols, string where, bool omnesys, out string file, string firms, int ignoreFirm, int all, string like, int active, int timeSel,
            DateTime sd, DateTime ed, int ignoreProvider, params OracleParameter[] more)
        {
            // Each filter has the form (flag or condition), so the switching happens in SQL: ignf,
            // all or ignp at 1, or act or ts at 0, turns that condition off. A blank firms list
            // falls back to the login's firm, not to every firm. A null like becomes "", so the
            // prefix match accepts any code. The date test uses coalesce(modifieddate,
            // createddate), so a client that was never modified is judged by its creation date.
            // The extra binds in more go after the base binds, so cols and where may use names
            // such as :ipo.
            DataTable rows = GetDataTable("select c.clientcode, " + cols + " from clientmaster c where (:ignf = 1 or c.firmnumber = any(string_to_array(:firms, ','))) " +
                "and (:all = 1 or c.clientcode ilike :like || '%') and (:act = 0 or c.active) and (:ts = 0 or coalesce(c.modifieddate, c.createddate) between :sd and :ed) " +
                "and (:ignp = 1 or " + Opt(":prov") + ") and " + where + " order by c.firmnumber, 1", new[] { Param(":ignf", ignoreFirm),
                Param(":firms", string.IsNullOrEmpty(firms) ? User.FirmNumber : firms), Param(":all", all), Param(":like", like ?? ""), Param(":act", active), Param(":ts", timeSel),
                Param(":sd", sd.Date), Param(":ed", ed.Date), Param(":ignp", ignoreProvider), Param(":prov", omnesys ? "OMNESYS" : "FT") }.Concat(more).ToArray());
            // A name that already has an extension is kept as it is, so "ClientMaster.txt" stays
            // .txt. "ParticipantCode" becomes "ParticipantCode.csv" for Omnesys and
            // "ParticipantCode.txt" otherwise.
            file = Path.HasExtension(name) ? name : name + (omnesys ? ".csv" : ".txt");
            WriteExportFile(file, rows, omnesys ? "," : "|", true);
            return rows;
        }

        /// <summary>The '|'-separated file (a header line, then rows) as a grid.</summary>
        public clsZipFile getClientMasterExportGridData(string fileName)
        {
            // An empty upload gives null rather than an empty grid.
            var lines = ReadUpload(fileName);
            if (lines.Count == 0)
                return null;
            var grid = new DataTable("Table");
            // The header fields become column names, so two identical headers make DataTable throw
            // a DuplicateNameException.
            foreach (string column in lines[0])
                grid.Columns.Add(column);
            foreach (string[] line in lines.Skip(1))
                grid.Rows.Add(line);
            return ToZipFile(grid);
        }

        public clsZipFile Clientexport(ClientExportParam vParam, out string zipFileName)
        {
            string file;
            // Omnesys is fixed to false, so the file is '|'-separated, and ignoreProvider 1 turns
            // the provider filter off. The firm list is blank, so only the login's firm is
            // exported, and the client-like prefix always applies.
            DataTable rows = Export(SafeFileName(vParam.tcFilename, "ClientMaster.txt"), "c.clientname, c.branchcode, c.pan, c.mobileno, c.email, c.dealercode", "true", false, out file, "", 0, 0,
                vParam.tcClientlike, vParam.tnOnlyactiveclient, vParam.tnTimeselection, vParam.tdStartdate, vParam.tdEnddate, 1);
            // The zip is built from the file Export has just written, so it must come after the
            // Export call, which sets file.
            zipFileName = new BLLBulkDeal(User).CreateBulkZip(file);
            return ToZipFile(rows);
        }

        public clsZipFile getFirmMaster()
        {
            return new BLLDuplicateEntryReports(User).getMasterDetails();
        }

        public clsZipFile InvclientParticipantcode(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlOmnesysfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreProvider)
        {
            // Clients with no custodian code are left out, and the code is exported under the
            // column name participantcode.
            return ToZipFile(Export("ParticipantCode", "c.custodiancode participantcode", "c.custodiancode is not null", tlOmnesysfile, out tcProductfile, tcFirmfilter, 0, tnEntireclient, tcClientlike,
                tnOnlyactiveclient, tnTimeselection, tdStartdate, tdEnddate, tnIgnoreProvider));
        }

        public clsZipFile InvautoSqroffenabled(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlOmnesysfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreProvider)
        {
            // Only clients whose AUTOSQROFF option is Y are exported.
            return ToZipFile(Export("AutoSqOff", "c.clientname", Opt("'AUTOSQROFF'"), tlOmnesysfile, out tcProductfile, tcFirmfilter, 0, tnEntireclient, tcClientlike,
                tnOnlyactiveclient, tnTimeselection, tdStartdate, tdEnddate, tnIgnoreProvider));
        }

        /// <summary>The clients' segments (exchange codes), IPO left out unless tnIncludeIPO is 1; only clients ever modified with tnOnlymodified 1.</summary>
        public clsZipFile Invclientsegmentenabled(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcProductfile, string tcVersionnumber, bool tlOmnesysfile, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnIgnoreprovider, int tnIncludeIPO)
        {
            // With :ipo 1 the array_remove removes nulls, and string_to_array produces none here,
            // so the segments stay whole. Otherwise "NSE,IPO,BSE" becomes "NSE,BSE". With :mod 1,
            // clients whose modifieddate is null are dropped.
            return ToZipFile(Export("ClientSegment", "array_to_string(array_remove(string_to_array(c.segments, ','), case when :ipo = 1 then null else 'IPO' end), ',') segments",
                "c.segments is not null and (:mod = 0 or c.modifieddate is not null)", tlOmnesysfile, out tcProductfile, tcFirmfilter, 0, tnEntireclient, tcClientlike, tnOnlyactiveclient,
                tnTimeselection, tdStartdate, tdEnddate, tnIgnoreprovider, Param(":ipo", tnIncludeIPO), Param(":mod", tnOnlymodified)));
        }

        public clsZipFile btstinfo(string tcFilepath, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, string tcFirmfilter, out string tcbtstfile, string tcVersionnumber, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirm, bool tlOmnesysfile, int tnIgnoreProvider)
        {
            // Of these option exports, only this one passes its ignore-firm flag through to
            // Export; the others fix it at 0.
            return ToZipFile(Export("BTST", "c.clientname", Opt("'BTST'"), tlOmnesysfile, out tcbtstfile, tcFirmfilter, tnIgnorefirm, tnEntireclient, tcClientlike,
                tnOnlyactiveclient, tnTimeselection, tdStartdate, tdEnddate, tnIgnoreProvider));
        }

        /// <summary>The active clients in tcActivefile, the inactive in tcInactiveclient; changed in the dates unless tnEntiredate is 1.</summary>
        public clsZipFile Nowinactiveclient(string tcFilepath, int tnIgnorefirm, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, bool tlOmnesysfile, out string tcActivefile, out string tcInactiveclient)
        {
            // The time flag is 1 - tnEntiredate: with tnEntiredate 1 the date window is off, and
            // with 0 it is on. The active flag is 0, so the where argument alone splits active
            // clients from inactive ones. Setting all to 1 ignores the client-code prefix.
            DataTable rows = Export("NowActive", "c.clientname, c.active", "c.active", tlOmnesysfile, out tcActivefile, "", tnIgnorefirm, 1, "", 0, 1 - tnEntiredate, tdStartdate, tdEnddate, 1);
            // Each half writes its own file, and the two tables have the same columns, so Merge
            // puts both row sets into the single table that is zipped.
            rows.Merge(Export("NowInactive", "c.clientname, c.active", "not c.active", tlOmnesysfile, out tcInactiveclient, "", tnIgnorefirm, 1, "", 0, 1 - tnEntiredate, tdStartdate, tdEnddate, 1));
            return ToZipFile(rows);
        }

        /// <summary>Each client's exchanges (segments) with its dealer, ALL with tnAcrossdealer 1.</summary>
        public clsZipFile Nowclearassign(string tcFilepath, int tnIgnorefirm, int tnEntireclient, string tcClientlike, int tnOnlyactiveclient, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnAcrossdealer, bool tlOmnesysfile, out string tcNowclexchange)
        {
            // unnest gives one row per segment, so a client with "NSE,BSE" yields two rows. A
            // client whose segments are null yields no rows at all.
            return ToZipFile(Export("NowClientExchange", "unnest(string_to_array(c.segments, ',')) exchangecode, case when :across = 1 then 'ALL' else c.dealercode end dealercode", "true",
                tlOmnesysfile, out tcNowclexchange, "", tnIgnorefirm, tnEntireclient, tcClientlike, tnOnlyactiveclient, tnTimeselection, tdStartdate, tdEnddate, 1, Param(":across", tnAcrossdealer)));
        }

        /// <summary>The dealers of the clients changed in the dates.</summary>
        public clsZipFile dealer2fapsw(DateTime tdStartdate, DateTime tdEnddate, int tnOnlyactiveclient, out clsZipFile tcdealerfile, string tcVersionnumber, bool tlOmnesysfile, string tcfilename)
        {
            string file;
            // The time flag is fixed at 1, so the date window always applies. There is one row per
            // client, so a dealer repeats once for each of its clients. The dealer name is null
            // when dealermaster has no matching row.
            DataTable rows = Export(SafeFileName(tcfilename, "Dealer2Fa"), "c.dealercode, (select dealername from dealermaster d where d.firmnumber = c.firmnumber and d.dealercode = c.dealercode) dealername",
                "c.dealercode is not null", tlOmnesysfile, out file, "", 0, 1, "", tnOnlyactiveclient, 1, tdStartdate, tdEnddate, 1);
            // Only the written file name is carried, in ZipName.
            tcdealerfile = new clsZipFile { ZipName = file };
            return ToZipFile(rows);
        }

        /// <summary>Sets the client's direct trading limit (the login's firm).</summary>
        public string setDirectLimit(string clientCode, double amount)
        {
            // The firm always comes from the login, so this can only change clients of the user's
            // own firm.
            int n = ExecuteNonQuery("update clientmaster set directlimit = :a where firmnumber = :firm and clientcode = :c",
                Param(":a", amount), Param(":firm", User.FirmNumber), Param(":c", clientCode ?? ""));
            // A row count of 0 is the only not-found signal.
            return n == 0 ? "Client " + clientCode + " not found" : "Direct limit of " + clientCode + " set to " + amount;
        }
    }
}
