/*
 * Keeps a maker and checker flow for exchange parameters: the maker's values are written to
 * pendingvalue and are listed back as changes awaiting check. The lookups report their row counts
 * in mResult. Before saving, values of the named parameters are mapped between 0/2 and Y/N by
 * Named and Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllExchangeParameterCkrMkr : bllBase
    {
        public bllExchangeParameterCkrMkr(modUser user) : base(user)
        {
        }

        /// <summary>The exchange's changes awaiting the checker.</summary>
        public clsZipFile GetExchangeParameterCkrMkr(string vExchangecode, out string mResult)
        {
            // Rows are read by exchange only, with no firm filter; a non-null pendingvalue is what
            // marks a change as awaiting.
            var changes = GetDataTable("select exchangecode, parametername, parametervalue, pendingvalue, madeby from exchangeparameter where exchangecode = :exch and pendingvalue is not null order by parametername",
                Param(":exch", vExchangecode));
            mResult = changes.Rows.Count + " change(s) awaiting check";
            return ToZipFile(changes);
        }

        /// <summary>The exchanges whose code starts with, or name holds, vCriteria.</summary>
        public clsZipFile GetExchangeParameterCode(string vCriteria, out string mResult)
        {
            // A code match must be a case-insensitive prefix, while a name match may fall
            // anywhere; blank criteria makes the pattern "%", which matches every code.
            var codes = GetDataTable("select exchangecode, exchangename from exchangemaster where exchangecode ilike :c || '%' or strpos(lower(exchangename), lower(:c)) > 0 order by exchangecode",
                Param(":c", vCriteria ?? ""));
            mResult = codes.Rows.Count + " exchange(s)";
            return ToZipFile(codes);
        }

        /// <summary>Saves the checked rows as changes awaiting the checker. Values of the parameters named (comma-separated) in
        /// vCnvrtFlds_02YN go 0 to Y and 2 to N; in vCnvrtFlds_YN20, Y to 2 and N to 0.</summary>
        public string SetExchangeParameterCkrMkr(List<getExchangeParameterCheckerMaker> vExchangeParameterCkrMkrList, string vCnvrtFlds_02YN, string vCnvrtFlds_YN20, int naspuniqueid, out string gMessage)
        {
            int saved = 0;
            // Only checked rows are saved; a null list throws from Where.
            foreach (var row in vExchangeParameterCkrMkrList.Where(r => r.Checked))
            {
                // A parameter named in both lists takes the 02YN mapping.
                string value = Named(vCnvrtFlds_02YN, row.ParameterName) ? Convert(row.ParameterValue, "02YN") : Named(vCnvrtFlds_YN20, row.ParameterName) ? Convert(row.ParameterValue, "YN20") : row.ParameterValue;
                // The upsert sets only pendingvalue, makerid and madeby, leaving parametervalue as
                // it was.
                saved += ExecuteNonQuery("insert into exchangeparameter (exchangecode, parametername, pendingvalue, makerid, madeby) values (:exch, :name, :value, :maker, :usr) " +
                    "on conflict (exchangecode, parametername) do update set pendingvalue = excluded.pendingvalue, makerid = excluded.makerid, madeby = excluded.madeby",
                    Param(":exch", row.ExchangeCode), Param(":name", row.ParameterName), Param(":value", value), Param(":maker", naspuniqueid), Param(":usr", User?.UserName));
            }
            return gMessage = saved + " change(s) saved for checking";
        }

        static bool Named(string fields, string name)
        {
            // A null list names nothing, and matching ignores spaces and case, so "a, B" names
            // "b".
            return (fields ?? "").Split(',').Any(f => f.Trim().Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>map "abXY": a to X, b to Y; other values stay.</summary>
        static string Convert(string value, string map)
        {
            // Only one-character values are looked up, and only among the first two characters of
            // map. With "02YN", "2" is found at 1 and becomes map[3], "N"; "5", longer values and
            // null come back unchanged.
            int i = value?.Length == 1 ? map.IndexOf(value, 0, 2, StringComparison.OrdinalIgnoreCase) : -1;
            return i < 0 ? value : map[i + 2].ToString();
        }
    }
}
