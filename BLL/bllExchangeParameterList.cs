/*
 * Handles exchange parameters. It lists exchanges by segment with a count message, saves one named
 * value of an exchange by upsert, and searches an exchange's parameters by substring of name and
 * value. These queries key parameters by exchange and name, not by firm.
 */
using Model;

namespace BLL
{
    public class bllExchangeParameterList : bllBase
    {
        public bllExchangeParameterList(modUser user) : base(user)
        {
        }

        /// <summary>The exchanges of the segment tcOptionType names (all when empty); mResult counts them.</summary>
        public clsZipFile GetExchangeCode(out string mResult, string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Exchange Parameter");
            // tcOptionType is compared with the segment; null or empty returns every exchange.
            var codes = GetDataTable("select exchangecode, exchangename, segment from exchangemaster where :type = '' or segment = :type order by exchangecode", Param(":type", tcOptionType ?? ""));
            mResult = codes.Rows.Count + " exchange(s)";
            return ToZipFile(codes);
        }

        public string SetExchangeParameter(getExchangeParameterList vExchangeParameterList, out string gMessage)
        {
            // A second save of the same exchange and name replaces only the stored value.
            ExecuteNonQuery("insert into exchangeparameter (exchangecode, parametername, parametervalue) values (:exch, :name, :value) " +
                "on conflict (exchangecode, parametername) do update set parametervalue = excluded.parametervalue",
                Param(":exch", vExchangeParameterList.ExchangeCode), Param(":name", vExchangeParameterList.ParameterName), Param(":value", vExchangeParameterList.ParameterValue));
            // The assignment puts the message in gMessage and also returns it, so both carry the
            // same text.
            return gMessage = "Parameter " + vExchangeParameterList.ParameterName + " of " + vExchangeParameterList.ExchangeCode + " saved";
        }

        /// <summary>The exchange's parameters whose names hold tcMainstring and values hold tcSubstring.</summary>
        public clsZipFile getExchangeparameterchkmkr(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend, string tcDbfalias, string tcExchangecode, string tcOperation, string OptionCheck)
        {
            // strpos above 0 is a case-insensitive contains test, and an empty search text is
            // found at position 1, so blank strings match every parameter. A null value counts as
            // '' and so matches only a blank tcSubstring.
            return ToZipFile(GetDataTable("select exchangecode, parametername, parametervalue, pendingvalue from exchangeparameter where exchangecode = :exch " +
                "and strpos(lower(parametername), lower(:main)) > 0 and strpos(lower(coalesce(parametervalue, '')), lower(:sub)) > 0 order by parametername",
                Param(":exch", tcExchangecode), Param(":main", tcMainstring ?? ""), Param(":sub", tcSubstring ?? "")));
        }
    }
}
