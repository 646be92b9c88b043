/*
 * Returns each client's ledger balance up to a date as "client|amount" lines joined by newlines,
 * for one code or for every client when the code is empty or null.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class BLLFinBalances : bllBase
    {
        public BLLFinBalances(modUser user) : base(user)
        {
        }

        public string getFinBal(string AccCode, DateTime startDate, int UseIntCode)
        {
            // The test :code IN ('', clientcode) matches every row when the code is empty.
            return Lines(GetDataTable("select clientcode, sum(amount) from ledger where firmnumber = :firm and voucherdate <= :d and :code in ('', clientcode) group by 1 order by 1",
                Param(":firm", User.FirmNumber), Param(":d", startDate.Date), Param(":code", AccCode ?? "")));
        }

        internal static string Lines(DataTable rows)
        {
            // Decimals use "0.00" with the invariant culture, so 1234.5 becomes "1234.50" with a
            // dot. Other values go through Convert.ToString.
            return string.Join("\n", rows.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Select(v => v is decimal ? ((decimal)v).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(v)))));
        }
    }
}
