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

        const string Rows = @"select id, clientcode, exchangecode, groupcode, productcode, isin, value, haircut, round(value * (1 - haircut / 100), 2) as valueafterhaircut, approved
 from cashequivalent where firmnumber = :firm";

        OracleParameter Firm { get { return Param(":firm", User.FirmNumber); } }

        public clsZipFile ColCashEquilanGridDetails(string lcClienCode, string lcExchCode, string lcGroupCode, int lnProductCode, string OptionName)
        {
            return ToZipFile(GetDataTable(Rows + " and clientcode = :client and (:exch = '' or exchangecode = :exch) and (:grp = '' or groupcode = :grp) and (:prod = 0 or productcode = :prod) order by id",
                Firm, Param(":client", lcClienCode), Param(":exch", lcExchCode ?? ""), Param(":grp", lcGroupCode ?? ""), Param(":prod", lnProductCode)));
        }

        /// <summary>Lines: ids.</summary>
        public string UpdCashEquApprl(string CashEqulFile, string OptionName)
        {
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

        public List<CollateralDetailSC> getCollatEmail()
        {
            throw new NotImplementedException();
        }
    }
}
