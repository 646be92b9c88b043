/*
 * Loads delayed payment charges per client from an upload, one statement per line, and gathers
 * rejected lines, each with a reason, into a bad-lines file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllImportDPCDetails : bllBase
    {
        public bllImportDPCDetails(modUser user) : base(user)
        {
        }

        /// <summary>Saves the file's "client|charge" lines as the exchange's delayed payment charges of the date; lines of unknown clients
        /// or without an amount go to BadFile.</summary>
        public string GetImportDPCDetails(string tcFilename, string tcOptionName, string tcExch, DateTime tdDateTime, out clsZipFile BadFile, string tcMainFileName)
        {
            var bad = new List<string[]>();
            int loaded = 0;
            foreach (string[] f in ReadUpload(tcFilename))
            {
                // A line with a single field, or whose second field Number turns into null, gets a
                // null amount and never reaches the database.
                decimal? amount = f.Length > 1 ? bllImportMarginStatement.Number(f[1]) : null;
                // The insert selects from clientmaster, so an unknown client inserts nothing and
                // yields 0. A client repeated in the file, or already charged for that exchange
                // and date, is overwritten, so the last line wins.
                int rows = amount == null ? 0 : ExecuteNonQuery("insert into dpcdetail select firmnumber, :exch, :dt, clientcode, :amt from clientmaster where firmnumber = :firm and clientcode = :c " +
                    "on conflict (firmnumber, exchangecode, transdate, clientcode) do update set amount = excluded.amount",
                    Param(":firm", User.FirmNumber), Param(":exch", tcExch ?? ""), Param(":dt", tdDateTime.Date), Param(":c", f[0].Trim()), Param(":amt", amount));
                // A zero count covers both failures; the reason is appended as an extra column
                // after the line's own fields.
                if (rows == 0)
                    bad.Add(f.Concat(new[] { amount == null ? "invalid amount" : "client not found" }).ToArray());
                loaded += rows;
            }
            BadFile = bllImportMarginStatement.BadLines(bad, "DPCBad.csv");
            return loaded + " DPC row(s) imported, " + bad.Count + " rejected";
        }
    }
}
