using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllNoDeliveryMarking : bllBase
    {
        public bllNoDeliveryMarking(modUser user) : base(user)
        {
        }

        /// <summary>The trades of the settlements (exchange|booktype|settlement keys) with their no-delivery mark: tnAngleSelection 1 only marked, 2 only unmarked, else all.</summary>
        public clsZipFile NoDelGridData(string ExchBookTypeSettle, int tnAngleSelection, string tcOptionName, DateTime vTransactionDate)
        {
            return ToZipFile(GetDataTable("SELECT t.tradeid, t.tradedate, t.clientcode, t.scripcode, t.quantity, t.rate, t.nodelivery FROM trades t WHERE t.firmnumber = :firm AND " +
                bllTransactionDeletion.SettlementIn + " AND (:angle NOT IN (1, 2) OR t.nodelivery = (:angle = 1)) ORDER BY t.tradeid",
                Param(":firm", User.FirmNumber), Param(":setl", bllTransactionDeletion.Keys(ExchBookTypeSettle)), Param(":angle", tnAngleSelection)));
        }

        /// <summary>Sets the mark of the trades listed, "tradeid|1" to mark and "tradeid|0" to clear, separated by commas or lines.</summary>
        public string UpdateDelMark(string NoDelivery, string tcOptionName)
        {
            int rows = 0;
            foreach (string[] item in (NoDelivery ?? "").Split(new[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(i => i.Split('|')))
                rows += ExecuteNonQuery("UPDATE trades SET nodelivery = :mark WHERE firmnumber = :firm AND tradeid = :id",
                    Param(":mark", item.Length < 2 || "1YT".Contains(item[1].Trim().ToUpper().FirstOrDefault())), Param(":firm", User.FirmNumber), Param(":id", int.Parse(item[0])));
            return rows + " trade(s) updated";
        }
    }
}
