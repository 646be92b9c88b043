/*
 * Browses and maintains turnover charges in commodityturnover, scoped to both the firm and an
 * option type. Columns is the shared select that the browse filters and the view orders. The
 * update hands SaveByAction one insert, update and delete statement keyed on firm, option type and
 * charge code. So the same charge code can be held separately under each option type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllCommodityTurnOver : bllBase
    {
        /// <summary>
        /// Every use must bind both :firm and :opt, and a null option type is bound as "".
        /// </summary>
        const string Columns = "select chargecode, exchangecode, startdate, rate from commodityturnover where firmnumber = :firm and optiontype = :opt";

        public bllCommodityTurnOver(modUser user) : base(user)
        {
        }

        /// <summary>The option type's rates whose charge code holds tcMainstring, of exchange tcSubstring (any when empty); p_Error says when none is.</summary>
        public clsZipFile GetCommodityTurnOverBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            // An empty or null exchange turns that filter off, and an empty main string matches
            // every charge; e.g. ("STT", "MCX", type) gives that type's charges on MCX whose code
            // contains stt in any case.
            DataTable rows = GetDataTable(Columns + " and chargecode ilike '%' || :s || '%' and (:exch = '' or exchangecode = :exch) order by chargecode",
                Param(":firm", User.FirmNumber), Param(":opt", tcOptionType ?? ""), Param(":s", tcMainstring ?? ""), Param(":exch", tcSubstring ?? ""));
            // Reset on every call, so a stale message is cleared when rows are found.
            p_Error = rows.Rows.Count == 0 ? "No turnover charges found" : "";
            return ToZipFile(rows);
        }

        /// <summary>The exchanges to pick from.</summary>
        public clsZipFile GetCommodityTurnOverExtraDetail()
        {
            // Lists all of exchangemaster, not limited to the firm.
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by exchangecode"));
        }

        public string GetCommodityTurnOverUpdate(CommodityTurnOverParam vCommodityTurnOverParam, string UserAction)
        {
            CommodityTurnOverParam c = vCommodityTurnOverParam;
            // The insert follows the table's column order (firm, option type, code, exchange,
            // start date, rate) and does nothing on conflict; the option type comes from the model
            // here, not from a separate argument.
            return SaveByAction("Turnover charge " + c.ChargeCode, UserAction,
                "insert into commodityturnover values (:firm, :opt, :code, :exch, :start, :rate) on conflict do nothing",
                "update commodityturnover set exchangecode = :exch, startdate = :start, rate = :rate where firmnumber = :firm and optiontype = :opt and chargecode = :code",
                "delete from commodityturnover where firmnumber = :firm and optiontype = :opt and chargecode = :code",
                Param(":firm", User.FirmNumber), Param(":opt", c.OptionType ?? ""), Param(":code", c.ChargeCode), Param(":exch", c.ExchangeCode), Param(":start", c.StartDate), Param(":rate", c.Rate));
        }

        public clsZipFile GetCommodityTurnOverView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {
            // Buttons are looked up with the option type as well as the screen name.
            RoleButton = RoleButtons(tcOptionType, "Commodity TurnOver");
            // ViewLoad's search record number is received here and not used.
            int searchRecNo;
            return ViewLoad(GetDataTable(Columns + " order by chargecode", Param(":firm", User.FirmNumber), Param(":opt", tcOptionType ?? "")),
                vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out searchRecNo);
        }
    }
}
