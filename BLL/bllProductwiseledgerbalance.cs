/*
 * Reports ledger balances: per product for one client and period, and clients whose old debits are
 * still unpaid. The unpaid list is written to a pipe-separated file, which getSaveAgeViolation
 * later reads back into ageviolation.
 */
using System;
using Model;

namespace BLL
{
    public class bllProductwiseledgerbalance : bllBase
    {
        public bllProductwiseledgerbalance(modUser user) : base(user)
        {
        }

        public clsZipFile getClientlist()
        {
            return ToZipFile(ClientPickList(0, "", ""));
        }

        public clsZipFile getprodwiseledgbalance(DateTime tdstartdate, DateTime tdEnddate, string tcClientcode)
        {
            // Entries with no product are grouped under product code 0 with a null name. The
            // balance is the signed sum of amounts.
            return ToZipFile(GetDataTable(@"select :cl clientcode, coalesce(l.productcode, 0) productcode, p.productname, sum(l.amount) balance from ledger l left join productmaster p on p.productcode = l.productcode
 where l.firmnumber = :firm and l.clientcode = :cl and l.voucherdate between :sd and :ed group by 2, 3 order by 2",
                Param(":firm", User.FirmNumber), Param(":cl", tcClientcode ?? ""), Param(":sd", tdstartdate.Date), Param(":ed", tdEnddate.Date)));
        }

        /// <summary>Debits older than tnAgeAbove days still unpaid (the smaller of the old balance and today's), also as client|amount lines.</summary>
        public clsZipFile getAgeViolation(int tnAgeAbove, out string tcFileName)
        {
            // Takes the smaller of the balance as of tnAgeAbove days ago and the current balance.
            // For example, 500 owed back then and 200 overall now gives 200. Clients with no
            // entries that old get 0, and only positive amounts are kept.
            var rows = GetDataTable(@"select * from (select clientcode, least(coalesce(sum(amount) filter (where voucherdate <= current_date - :age), 0), sum(amount)) amount from ledger
 where firmnumber = :firm group by 1) a where amount > 0 order by 1",
                Param(":firm", User.FirmNumber), Param(":age", tnAgeAbove));
            // A fresh GUID name is used on each call; pass it to getSaveAgeViolation to store the
            // rows.
            tcFileName = "age_" + Guid.NewGuid().ToString("N") + ".txt";
            WriteExportFile(tcFileName, rows, "|", false);
            return ToZipFile(rows);
        }

        public string getSaveAgeViolation(string tcFileName)
        {
            // The first field of each line is the client and the second is the amount cast to
            // numeric, recorded under today's date. The count of inserted rows is returned.
            int rows = ExecuteNonQuery("insert into ageviolation select :firm, current_date, f[1], cast(f[2] as numeric) from uploadrows(:f)",
                Param(":firm", User.FirmNumber), Param(":f", FileText(tcFileName)));
            return rows + " saved";
        }
    }
}
