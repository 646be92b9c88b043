/*
 * Keeps per-client special brokerage rates in specialbrokerage. Each rate is keyed by firm,
 * exchange, book type, settlement, client, scrip and product. Saves run one row at a time through
 * SaveByAction, and the grid is then reloaded from the shared Rows query for the clients just
 * saved. The same query, filtered by two search strings, serves the detail lookup. A separate call
 * deletes one row by its full key, and another lists the firm's settlements with the user's
 * rights.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllSpecialTermsConditionBrokerage : bllBase
    {
        public bllSpecialTermsConditionBrokerage(modUser user) : base(user)
        {
        }

        /// <summary>The special brokerage rows of the clients, those whose exchange, scrip or product holds the main and the sub string.</summary>
        DataTable Rows(string[] clients, string main = "", string sub = "")
        {
            // :clients is bound as an array for any(). Both strings must occur,
            // case-insensitively, in the text "exchange scrip product". An empty string matches
            // any row; for example, main "NSE" with sub "" keeps rows whose text contains NSE.
            return GetDataTable(@"select s.clientcode, c.clientname, s.exchangecode, s.booktypecode, s.settlementno, s.scripcode, s.productcode, s.brokerage
  from specialbrokerage s left join clientmaster c using (firmnumber, clientcode)
 where s.firmnumber = :firm and s.clientcode = any(:clients)
   and s.exchangecode || ' ' || s.scripcode || ' ' || s.productcode ilike '%' || :main || '%' and s.exchangecode || ' ' || s.scripcode || ' ' || s.productcode ilike '%' || :sub || '%'
 order by s.clientcode, s.exchangecode, s.booktypecode, s.settlementno, s.scripcode, s.productcode",
                Param(":firm", User?.FirmNumber), Param(":clients", clients), Param(":main", main ?? ""), Param(":sub", sub ?? ""));
        }

        /// <summary>Saves each row by UserAction; loGrid is then the special brokerage of the rows' clients.</summary>
        public string GetSpecialTermCondBrokerageUpdate(List<SpecialTermsConditionBrokParam> vSpecialTermsConditionBrokParam, string UserAction, out clsZipFile loGrid)
        {
            // These seven columns identify one special brokerage row for edit and delete.
            const string key = "firmnumber = :firm and exchangecode = :exch and booktypecode = :book and settlementno = :sett and clientcode = :client and scripcode = :scrip and productcode = :prod";
            // ToList runs every save here. Without it the lazy Select would run the saves only at
            // string.Join, after the grid had been read at the next step.
            var messages = vSpecialTermsConditionBrokParam.Select(o => SaveByAction("Special brokerage " + o.ClientCode + " " + o.ScripCode, UserAction,
                "insert into specialbrokerage values (:firm, :exch, :book, :sett, :client, :scrip, :prod, :brok) on conflict do nothing",
                "update specialbrokerage set brokerage = :brok where " + key,
                "delete from specialbrokerage where " + key,
                Param(":firm", User?.FirmNumber), Param(":exch", o.ExchangeCode), Param(":book", o.BookTypeCode), Param(":sett", o.SettlementNo),
                Param(":client", o.ClientCode), Param(":scrip", o.ScripCode), Param(":prod", o.ProductCode), Param(":brok", o.Brokerage))).ToList();
            // Each client appears once, so the grid shows all of those clients' rows, not just the
            // rows saved.
            loGrid = ToZipFile(Rows(vSpecialTermsConditionBrokParam.Select(o => o.ClientCode).Distinct().ToArray()));
            return string.Join("; ", messages);
        }

        /// <summary>The client's special brokerage matching the strings; p_Error says when there is none.</summary>
        public clsZipFile GetSpecialTermsBrokDetails(string lcClientCode, string tcMainString, string tcSubString, ref string p_Error)
        {
            // A null client code becomes "", which yields no rows and so sets the "none" message.
            DataTable rows = Rows(new[] { lcClientCode ?? "" }, tcMainString, tcSubString);
            p_Error = rows.Rows.Count == 0 ? "No special brokerage for " + lcClientCode : "";
            return ToZipFile(rows);
        }

        public void SpecialBrokDele(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcClientcode, string tcScripcode, int tnProductcode)
        {
            // All seven key columns must match, so at most one row per key is removed; the count
            // is not returned.
            ExecuteNonQuery(@"delete from specialbrokerage where firmnumber = :firm and exchangecode = :exch and booktypecode = :book and settlementno = :sett
   and clientcode = :client and scripcode = :scrip and productcode = :prod", Param(":firm", User?.FirmNumber), Param(":exch", tcExchcode), Param(":book", tcBooktypecode),
                Param(":sett", tnSettlement), Param(":client", tcClientcode), Param(":scrip", tcScripcode), Param(":prod", tnProductcode));
        }

        /// <summary>The firm's settlements (exchange, book type, number and dates) that special brokerage rows are given for.</summary>
        public clsZipFile getSpecialBrokOtherDtls(out string[] RoleButton)
        {
            // RoleButton is set before the settlements are read.
            RoleButton = RoleButtons("Special Brokerage");
            return ToZipFile(GetDataTable("select exchangecode, booktypecode, settlementno, startdate, enddate from settlementmaster where firmnumber = :firm order by 1, 2, 3",
                Param(":firm", User?.FirmNumber)));
        }
    }
}
