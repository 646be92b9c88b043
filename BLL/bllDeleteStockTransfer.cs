using System;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Stock transfers (dematinout kind 'T', see bllInsertStockTransfer) listed and deleted.</summary>
    public class bllDeleteStockTransfer : bllBase
    {
        public bllDeleteStockTransfer(modUser user) : base(user)
        {
        }

        /// <summary>The transfers' out rows with where they went: by the settlement numbers listed (angle 1, comma-separated) or the dates; scrips comma-separated, empty for all.</summary>
        public clsZipFile getDeleteStockTransfer(int nAngleselection, string cDematsettlementfilter, DateTime dStartdate, DateTime dEnddate, string cScripfilter)
        {
            return ToZipFile(GetDataTable("select o.transid, o.transdate, o.exchangecode, o.booktypecode, o.settlementno, o.clientcode, o.scripcode, o.quantity, " +
                "i.exchangecode as toexchangecode, i.settlementno as tosettlementno, i.clientcode as toclientcode from dematinout o " +
                "join (select distinct on (transferof) * from dematinout where kind = 'T' order by transferof, transid) i on i.transferof = o.transid " +
                "where o.firmnumber = :firm and o.kind = 'T' and o.trantype = 'O' and (case when :angle = 1 then o.settlementno::text = any(string_to_array(:st, ',')) else o.transdate between :sd and :ed end) " +
                "and (:sc = '' or o.scripcode = any(string_to_array(:sc, ','))) order by o.transid",
                Param(":firm", User?.FirmNumber), Param(":angle", nAngleselection), Param(":st", (cDematsettlementfilter ?? "").Replace(" ", "")), Param(":sd", dStartdate.Date),
                Param(":ed", dEnddate.Date), Param(":sc", (cScripfilter ?? "").Replace(" ", ""))));
        }

        /// <summary>Lines with a transfer's out transid first: the transfer's rows deleted.</summary>
        public string setDeleteStockTransfer(string cTradexmlfile)
        {
            int[] ids = ReadUpload(cTradexmlfile).Select(f => int.Parse(f[0])).ToArray();
            ExecuteNonQuery("delete from dematinout where firmnumber = :firm and kind = 'T' and transferof = any(:ids)", Param(":firm", User?.FirmNumber), Param(":ids", ids));
            return ExecuteNonQuery("delete from dematinout where firmnumber = :firm and kind = 'T' and transid = any(:ids)", Param(":firm", User?.FirmNumber), Param(":ids", ids)) + " stock transfer(s) deleted";
        }
    }
}
