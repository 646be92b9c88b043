/*
 * Reads and saves an extra margin per client and scrip for the firm. Margins is the one query
 * behind the grid, the paged view and the search. An upload save deletes each line's client-scrip
 * pair and, unless deleting, inserts it again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Model;

namespace BLL
{
    public class bllClientScripAdditionalMargin : bllBase
    {
        public bllClientScripAdditionalMargin(modUser user) : base(user)
        {
        }

        DataTable Margins(string firm, string client, string sub)
        {
            // The join drops margins whose client is missing from clientmaster. client '' takes
            // every client, and sub '' matches everything through '%%'. A blank firm falls back to
            // the user's.
            return GetDataTable(@"select m.clientcode, c.clientname, m.scripcode, m.addmargin from clientscripaddmargin m join clientmaster c using (firmnumber, clientcode)
 where m.firmnumber = :firm and :client in ('', m.clientcode) and (m.clientcode || ' ' || c.clientname) ilike '%' || :sub || '%' order by 1, 3",
                Param(":firm", string.IsNullOrWhiteSpace(firm) ? User?.FirmNumber : firm), Param(":client", client ?? ""), Param(":sub", sub ?? ""));
        }

        public clsZipFile getbllClientAddMarView(int? vRecordnumber, bool AllRecords, out int vCount)
        {
            return PagedLoad(Margins(null, "", ""), vRecordnumber, AllRecords, out vCount);
        }

        public clsZipFile getClientAddMarGrid(string ClientCode, string FirmDetails)
        {
            return ToZipFile(Margins(FirmDetails, ClientCode, ""));
        }

        /// <summary>The margins whose client code or name holds tcSubString: the one at the record number, or all when none is given.</summary>
        public clsZipFile getbllClientAddMarginSearch(int? vRecordnumber, string tcSubString, string ViewState, out int vCount)
        {
            // All records are loaded exactly when no record number is given.
            return PagedLoad(Margins(null, "", tcSubString), vRecordnumber, vRecordnumber == null, out vCount);
        }

        public clsZipFile getbllEquateInstrumentCode()
        {
            return ToZipFile(GetDataTable("select instrumentcode, instrumentname from instrumentmaster where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>Saves the uploaded lines client|scrip|margin % (cUserState Delete: deletes those client scrips); the firm's unknown clients are skipped.</summary>
        public string clScAdditionalMarginSave(string lcFileUploadName, string cUserState)
        {
            List<string[]> lines = ReadUpload(lcFileUploadName);
            bool delete = UserActionOf(cUserState) == 'D';
            int saved = 0;
            foreach (string[] f in lines)
            {
                // Builds a new parameter array for each statement that uses it.
                Func<OracleParameter[]> values = () => new[] { Param(":firm", User?.FirmNumber), Param(":client", f[0].Trim()), Param(":scrip", f[1].Trim()) };
                // The delete always runs first, so a save replaces a pair's earlier margin instead
                // of adding a second row; in delete mode its count is the result.
                int deleted = ExecuteNonQuery("delete from clientscripaddmargin where firmnumber = :firm and clientcode = :client and scripcode = :scrip", values());
                // Selecting from clientmaster inserts nothing for a client the firm lacks, so that
                // line adds 0. A non-numeric third field makes Convert.ToDecimal throw after that
                // line's delete has already run, and a line with fewer than three fields throws on
                // its index.
                saved += delete ? deleted : ExecuteNonQuery(@"insert into clientscripaddmargin (firmnumber, clientcode, scripcode, addmargin)
 select firmnumber, clientcode, :scrip, :m from clientmaster where firmnumber = :firm and clientcode = :client", values().Concat(new[] { Param(":m", Convert.ToDecimal(f[2])) }).ToArray());
            }
            // Five lines with one unknown client give "4 of 5 client scrip margin(s) saved".
            return saved + " of " + lines.Count + " client scrip margin(s) " + (delete ? "deleted" : "saved");
        }

        public bool getClientCheck(string tcTermcode)
        {
            // The code matches when it equals either the client code or the terminal code.
            return ExecuteScalar("select 1 from clientmaster where firmnumber = :firm and :code in (clientcode, terminalcode)", Param(":firm", User?.FirmNumber), Param(":code", tcTermcode ?? "")) != null;
        }
    }
}
