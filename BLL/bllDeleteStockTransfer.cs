/*
 * Lists and deletes stock transfers kept as pairs of dematinout rows of kind 'T'. The in row
 * carries the out row's transid in transferof. Listing shows each out row with its destination
 * settlement and client. Deleting by out-row ids removes both halves together.
 */
using System;
using System.Linq;
using Model;

namespace BLL
{
    public class bllDeleteStockTransfer : bllBase
    {
        public bllDeleteStockTransfer(modUser user) : base(user)
        {
        }

        public clsZipFile getDeleteStockTransfer(int nAngleselection, string cDematsettlementfilter, DateTime dStartdate, DateTime dEnddate, string cScripfilter)
        {
            // DISTINCT ON keeps one in row per out row even when several point to it. Selection 1
            // filters by the comma list of settlement numbers; any other value filters by
            // transaction date, inclusive.
            return ToZipFile(GetDataTable("select distinct on (o.transid) o.*, i.settlementno as tosettlementno, i.clientcode as toclientcode from dematinout o join dematinout i on i.transferof = o.transid " +
                "where o.firmnumber = :firm and o.kind = 'T' and (case when :a = 1 then o.settlementno::text = any(string_to_array(:st, ',')) else o.transdate between :sd and :ed end) " +
                "and (:sc = '' or o.scripcode = any(string_to_array(:sc, ','))) order by o.transid", Param(":firm", User?.FirmNumber), Param(":a", nAngleselection),
                Param(":st", cDematsettlementfilter), Param(":sd", dStartdate.Date), Param(":ed", dEnddate.Date), Param(":sc", cScripfilter ?? "")));
        }

        /// <summary>Lines: out rows' transids.</summary>
        public string setDeleteStockTransfer(string cTradexmlfile)
        {
            // Every line must start with an integer, or int.Parse throws before the delete runs.
            // An id matches in rows whose transferof it is, and the out row itself when its
            // transferof is null.
            return ExecuteNonQuery("delete from dematinout where firmnumber = :firm and kind = 'T' and coalesce(transferof, transid) = any(:ids)",
                Param(":firm", User?.FirmNumber), Param(":ids", ReadUpload(cTradexmlfile).Select(f => int.Parse(f[0])).ToArray())) + " stock transfer row(s) deleted";
        }
    }
}
