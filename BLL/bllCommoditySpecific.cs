/*
 * Browses and maintains the firm's per-commodity rates in commodityspecific. Columns is the shared
 * select bound to :firm: the browse adds filters to it, and the view takes it whole in commodity
 * order. The update gives SaveByAction one insert, update and delete statement, each keyed on firm
 * and commodity code. The browse and view results go out through ToZipFile and ViewLoad.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllCommoditySpecific : bllBase
    {
        /// <summary>
        /// Ends in the firm condition so callers can append "and ..." or "order by"; each use must
        /// bind :firm.
        /// </summary>
        const string Columns = "select commoditycode, exchangecode, ratetype, rate from commodityspecific where firmnumber = :firm";

        public bllCommoditySpecific(modUser user) : base(user)
        {
        }

        /// <summary>Rates whose commodity code holds tcMainstring, of exchange tcSubstring and rate type tcOptionType (any when empty); p_Error says when none is.</summary>
        public clsZipFile GetCommoditySpecificBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            // An empty or null exchange or rate type turns its filter off, and an empty main
            // string matches every code; e.g. ("GOLD", "", "") gives each rate whose code contains
            // gold in any case, for any exchange and type.
            DataTable rows = GetDataTable(Columns + " and commoditycode ilike '%' || :s || '%' and (:exch = '' or exchangecode = :exch) and (:type = '' or ratetype = :type) order by commoditycode",
                Param(":firm", User.FirmNumber), Param(":s", tcMainstring ?? ""), Param(":exch", tcSubstring ?? ""), Param(":type", tcOptionType ?? ""));
            // Set on every call, so a message from an earlier call does not linger once rows are
            // found.
            p_Error = rows.Rows.Count == 0 ? "No commodity rates found" : "";
            return ToZipFile(rows);
        }

        /// <summary>The scrips (scripmaster) to pick a commodity from.</summary>
        public clsZipFile GetCommoditySpecificExtraDetail()
        {
            // Not limited to the firm: the whole of scripmaster is returned.
            return ToZipFile(GetDataTable("select scripcode, scripname, exchangecode from scripmaster order by scripcode"));
        }

        public string GetCommoditySpecificUpdate(CommoditySpecificParam vCommoditySpecificParam, string UserAction)
        {
            CommoditySpecificParam c = vCommoditySpecificParam;
            // The insert lists values in commodityspecific's column order and does nothing when
            // the code exists; the update cannot change the commodity code because it is the key;
            // a null rate type is stored as "".
            return SaveByAction("Commodity rate " + c.CommodityCode, UserAction,
                "insert into commodityspecific values (:firm, :code, :exch, :type, :rate) on conflict do nothing",
                "update commodityspecific set exchangecode = :exch, ratetype = :type, rate = :rate where firmnumber = :firm and commoditycode = :code",
                "delete from commodityspecific where firmnumber = :firm and commoditycode = :code",
                Param(":firm", User.FirmNumber), Param(":code", c.CommodityCode), Param(":exch", c.ExchangeCode), Param(":type", c.RateType ?? ""), Param(":rate", c.Rate));
        }

        public clsZipFile GetCommoditySpecificView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Commodity Specific Rates");
            // ViewLoad's search record number is received here and not used.
            int searchRecNo;
            return ViewLoad(GetDataTable(Columns + " order by commoditycode", Param(":firm", User.FirmNumber)), vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out searchRecNo);
        }
    }
}
