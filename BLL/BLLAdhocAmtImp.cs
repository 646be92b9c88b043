/*
 * Imports and lists ad hoc amounts per client, keyed by option name, date and stock-hold flag. The
 * import walks the uploaded lines, skips clients that MissingClient reports and inserts or updates
 * the rest.
 */
using System;
using System.Globalization;
using Model;

namespace BLL
{
    public class BLLAdhocAmtImp : bllBase
    {
        public BLLAdhocAmtImp(modUser user) : base(user)
        {
        }

        public clsZipFile getAdhocDetails(string OptionName, DateTime tdDate)
        {
            return ToZipFile(GetDataTable("select clientcode, stockhold, amount from adhocamount where firmnumber = :firm and optionname = :opt and adhocdate = :d order by 1",
                Param(":firm", User.FirmNumber), Param(":opt", OptionName), Param(":d", tdDate.Date)));
        }

        /// <summary>File: "client|dd/MM/yyyy|amount".</summary>
        public String ImportAdhocFile(string tcFileName, string OptionName, string lcmainfilename, Boolean lbStockhold, ref string lcError)
        {
            int saved = 0;
            // Reported clients add their message to lcError and are skipped. Any other line is
            // written with a conflict update, so importing the same line again replaces its
            // amount. The date and amount are parsed with the invariant culture, and a badly
            // formed value throws.
            foreach (string[] f in ReadUpload(tcFileName))
                if (MissingClient(f[0]) != null)
                    lcError += MissingClient(f[0]) + ". ";
                else
                    saved += ExecuteNonQuery("insert into adhocamount values (:firm, :opt, :d, :client, :stock, :amt) on conflict (firmnumber, optionname, adhocdate, clientcode, stockhold) do update set amount = :amt",
                        Param(":firm", User.FirmNumber), Param(":opt", OptionName), Param(":d", DateTime.ParseExact(f[1], "dd/MM/yyyy", CultureInfo.InvariantCulture)),
                        Param(":client", f[0]), Param(":stock", lbStockhold), Param(":amt", decimal.Parse(f[2], CultureInfo.InvariantCulture)));
            // The message gives the count of rows written, followed by every error gathered during
            // the import.
            return saved + " adhoc amount(s) imported. " + lcError;
        }
    }
}
