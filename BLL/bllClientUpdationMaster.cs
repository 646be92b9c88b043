/*
 * Bulk-updates one clientmaster column for the user's firm from an uploaded file. The update
 * option picks the column through a fixed map, and the file's whole text goes to the query as one
 * :f parameter. In each uploadrows row u.f, f[1] is the client code and f[2] is the new value. The
 * updated client codes and their new values come back through ToZipFile.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllClientUpdationMaster : bllBase
    {
        public bllClientUpdationMaster(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Maps each accepted option, matched without regard to case, to the column it sets, so
        /// "mobile" sets mobileno; only these column names reach the SQL text.
        /// </summary>
        static readonly Dictionary<string, string> Columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        { { "EMAIL", "email" }, { "MOBILE", "mobileno" }, { "BRANCH", "branchcode" }, { "FAMILY", "familycode" }, { "PAN", "pan" }, { "ADDRESS", "address" }, { "CITY", "city" }, { "DEALER", "dealercode" } };

        /// <summary>Sets the field tcBulkUpdateOption names (EMAIL, MOBILE, BRANCH, FAMILY, PAN, ADDRESS, CITY, DEALER) from the file's "client|value" lines; the rows changed.</summary>
        public clsZipFile UpdateClientMaster(string tcFileName, string tcBulkUpdateOption, string tcOptionType, int lndirectpayout)
        {
            string column;
            // A null option is looked up as "", which has no entry, so it throws this
            // ArgumentException rather than the dictionary's null-key error.
            if (!Columns.TryGetValue(tcBulkUpdateOption ?? "", out column))
                throw new ArgumentException("Unknown update option " + tcBulkUpdateOption);
            // File rows whose client code is not in the firm's clientmaster match nothing and are
            // absent from the result; each changed row also gets modifieddate set to the
            // database's current date.
            return ToZipFile(GetDataTable("update clientmaster c set " + column + " = u.f[2], modifieddate = current_date from uploadrows(:f) u where c.firmnumber = :firm and c.clientcode = u.f[1] returning c.clientcode, c." + column + " as value",
                Param(":f", FileText(tcFileName)), Param(":firm", User.FirmNumber)));
        }
    }
}
