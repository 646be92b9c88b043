/*
 * Computes net demat holdings per client and scrip up to a date, and reads an uploaded margin file
 * into a table.
 */
using System;
using Model;

namespace BLL
{
    public class BLLDematBal : bllBase
    {
        public BLLDematBal(modUser user) : base(user)
        {
        }

        public string getDematBal(string Exch, string grCode, DateTime startDate, int UseIntCode)
        {
            // Inward 'I' quantities add and every other type subtracts, e.g. I 100 and O 40 give
            // 60; zero nets are dropped. Empty exchange or book matches all. With :useint 1 the
            // scrip shows as its smallest derivativemaster internal code, else the scrip code.
            return BLLFinBalances.Lines(GetDataTable("select clientcode, case when :useint = 1 then coalesce((select min(internalcode) from derivativemaster d where d.scripcode = dematinout.scripcode), scripcode) else scripcode end, sum(case when trantype = 'I' then quantity else -quantity end) from dematinout where firmnumber = :firm and transdate <= :d " +
                "and :exch in ('', exchangecode) and :book in ('', booktypecode) group by 1, 2 having sum(case when trantype = 'I' then quantity else -quantity end) <> 0 order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":d", startDate.Date), Param(":exch", Exch ?? ""), Param(":book", grCode ?? ""), Param(":useint", UseIntCode)));
        }

        /// <summary>Lines "client|book type|margin".</summary>
        public clsZipFile getMarginDetails(string FileName, string tcBooktype)
        {
            // bllMarginMoney.FileRows supplies the FROM over the file's lines as l; a non-numeric
            // third field makes the cast fail. An empty book type keeps every line.
            return ToZipFile(GetDataTable("select split_part(l, '|', 1) clientcode, split_part(l, '|', 2) booktype, cast(split_part(l, '|', 3) as numeric) margin" + bllMarginMoney.FileRows +
                " and :b in ('', split_part(l, '|', 2))", Param(":l", FileText(FileName)), Param(":b", tcBooktype ?? "")));
        }
    }
}
