/*
 * Reads and approves the firm's cash equivalent collateral and looks up companies. Each query is
 * scoped through the Firm parameter, which is built from the user's firm number. The shared Rows
 * select computes valueafterhaircut: for example, a value of 1000 with a haircut of 10 gives
 * 900.00. Approval marks pending rows by the ids listed in an uploaded file.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllCashEquivalents : bllBase
    {
        public bllCashEquivalents(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Callers append further "and" conditions and an order by to this text, so it has to end
        /// inside its where clause.
        /// </summary>
        const string Rows = @"select id, clientcode, exchangecode, groupcode, productcode, isin, value, haircut, round(value * (1 - haircut / 100), 2) as valueafterhaircut, approved
 from cashequivalent where firmnumber = :firm";

        /// <summary>
        /// Built on every read, so it uses User.FirmNumber as it stands at the call.
        /// </summary>
        OracleParameter Firm { get { return Param(":firm", User.FirmNumber); } }

        public clsZipFile ColCashEquilanGridDetails(string lcClienCode, string lcExchCode, string lcGroupCode, int lnProductCode, string OptionName)
        {
            // A blank exchange or group, or product 0, turns that filter off. The client condition
            // always applies.
            return ToZipFile(GetDataTable(Rows + " and clientcode = :client and (:exch = '' or exchangecode = :exch) and (:grp = '' or groupcode = :grp) and (:prod = 0 or productcode = :prod) order by id",
                Firm, Param(":client", lcClienCode), Param(":exch", lcExchCode ?? ""), Param(":grp", lcGroupCode ?? ""), Param(":prod", lnProductCode)));
        }

        /// <summary>Lines: ids.</summary>
        public string UpdCashEquApprl(string CashEqulFile, string OptionName)
        {
            // Only the first field of each upload line is used, trimmed. Ids are compared as text
            // against the comma list. The "not approved" condition skips rows already approved, so
            // repeating an id doesn't update its row again. The result is ExecuteNonQuery's value
            // followed by the message text.
            return ExecuteNonQuery("update cashequivalent set approved = true where firmnumber = :firm and not approved and id::text = any(string_to_array(:ids, ','))",
                Firm, Param(":ids", string.Join(",", ReadUpload(CashEqulFile).Select(f => f[0].Trim())))) + " cash equivalent(s) approved";
        }

        public clsZipFile getColCashEquilanDetails()
        {
            return ToZipFile(GetDataTable(Rows + " and not approved order by clientcode, id", Firm));
        }

        public clsZipFile getCompanyDetails(string tcMainstring)
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany where firmnumber ilike :s || '%' or firmname ilike :s || '%' order by 1", Param(":s", tcMainstring ?? "")));
        }

        /// <summary>The firm's approved cash equivalents not yet due, with their exchange's NSDL CM BP ID; the value is the valid cash equivalent.</summary>
        public List<CollateralDetailSC> getCollatEmail()
        {
            // fibsacct takes the highest NSDL CM BP ID among the exchange's setup rows for the
            // firm. The left join keeps rows that have no isinmaster entry, with a null scrip
            // name. A due date equal to today still passes the date test.
            return GetList<CollateralDetailSC>(@"select e.valuedate dcolrecdate, e.clientcode coowncode, (select max(cnsdlcmbpid) from exchangesetup s where s.firmnumber = e.firmnumber
 and s.cexchangecode = e.exchangecode) fibsacct, e.isin cscripcode, i.companyname cscripname, e.value nquantity, e.haircut nhaircut, e.duedate dexpirydate,
 round(e.value * (1 - e.haircut / 100), 2) nestvalue, e.remarks ccollateralremarks from cashequivalent e left join isinmaster i using (isin)
 where e.firmnumber = :firm and e.approved and e.duedate >= current_date order by e.clientcode, e.id", Firm);
        }
    }
}
