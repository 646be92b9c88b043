/*
 * Imports remissier order pass-on percentages from an uploaded file into remissierorderpasson and
 * lists the firm's rows. Both upload entry points go through Import and differ only in whether
 * each remissier named in the file loses its earlier rows first.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    public class bllOrderPassonVariation : bllBase
    {
        public bllOrderPassonVariation(modUser user) : base(user)
        {
        }

        /// <summary>As RemissierOrderUpload, but each remissier in the file first loses the rows it had.</summary>
        public string BulkRemiOrdUpload(string lcFileName, string tcmainfilename)
        {
            return Import(lcFileName, tcmainfilename, true);
        }

        /// <summary>Imports the uploaded file's rows, remissier|client|exchange|pass-on %, adding or replacing each; tcmainfilename is the file the client picked.</summary>
        public string RemissierOrderUpload(string lcFileName, string tcmainfilename)
        {
            return Import(lcFileName, tcmainfilename, false);
        }

        public clsZipFile Remissierorderpasson()
        {
            // Rows are ordered by remissier, client and exchange.
            return ToZipFile(GetDataTable("select remissiercode, clientcode, exchangecode, passon, sourcefile from remissierorderpasson where firmnumber = :firm order by 1, 2, 3",
                Param(":firm", User?.FirmNumber)));
        }

        /// <summary>
        /// Each line is remissier, client, exchange and pass-on, with codes trimmed. The pass-on is
        /// parsed with the invariant culture, so "12.5" reads as 12.5 on any server locale, and a
        /// non-number throws.
        /// </summary>
        string Import(string fileName, string mainFileName, bool replace)
        {
            List<string[]> rows = ReadUpload(fileName);
            // Example: with replace set and lines R1|C1|NSE|10 and R1|C2|BSE|5, every earlier R1
            // row is removed, leaving just these two. Distinct makes each remissier's delete run
            // once.
            if (replace)
                foreach (string remissier in rows.Select(r => r[0].Trim()).Distinct())
                    ExecuteNonQuery("delete from remissierorderpasson where firmnumber = :firm and remissiercode = :rem", Param(":firm", User?.FirmNumber), Param(":rem", remissier));
            // When the firm, remissier, client and exchange key already exists, only passon and
            // sourcefile are overwritten.
            foreach (string[] r in rows)
                ExecuteNonQuery("insert into remissierorderpasson values (:firm, :rem, :client, :exch, :passon, :file) on conflict (firmnumber, remissiercode, clientcode, exchangecode) " +
                    "do update set passon = excluded.passon, sourcefile = excluded.sourcefile", Param(":firm", User?.FirmNumber), Param(":rem", r[0].Trim()), Param(":client", r[1].Trim()),
                    Param(":exch", r[2].Trim()), Param(":passon", decimal.Parse(r[3], CultureInfo.InvariantCulture)), Param(":file", mainFileName));
            // The count is lines read, not rows changed. A null mainFileName falls back to the
            // upload name.
            return rows.Count + " order pass-on row(s) imported from " + (mainFileName ?? fileName);
        }
    }
}
