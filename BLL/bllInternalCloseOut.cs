/*
 * For one exchange, book type and settlement, works out each client's undelivered net sale per
 * scrip and saves internal close-out rows against that settlement.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllInternalCloseOut : bllBase
    {
        public bllInternalCloseOut(modUser user) : base(user)
        {
        }

        public string SaveinternalCloseOut(List<InternalCloseOutDetails> listinternalCloseOut, modInternalCloseOutparam param)
        {
            // One insert runs for each list row and the affected counts are summed, so an empty
            // list reports "0 close-out(s) saved"; every row is stored with type 'I'.
            return listinternalCloseOut.Sum(row => ExecuteNonQuery(@"insert into closeout values (default, :firm, 'I', :ex, :bt, :st, :cl, :sc, :qty, :rate)", Param(":firm", User?.FirmNumber), Param(":ex", param.ExchangeCode), Param(":bt", param.BookTypeCode),
                Param(":st", param.SettlementNo), Param(":cl", row.ClientCode), Param(":sc", row.ScripCode), Param(":qty", row.Quantity), Param(":rate", row.Rate))) + " close-out(s) saved";
        }

        /// <summary>
        /// Appended to each branch of the union, so trades, demat receipts and close-outs are all
        /// limited by the same four parameters.
        /// </summary>
        const string Of = " where firmnumber = :firm and exchangecode = :ex and booktypecode = :bt and settlementno = :st";

        /// <summary>Short deliveries: each client's net sale of a scrip less its demat in and close-outs.</summary>
        public clsZipFile getInternalCloseOutDetails(modInternalCloseOutparam param)
        {
            // Worked example: a trade of -100 (a sale) adds +100, a demat receipt of 60 subtracts
            // 60, and a close-out of 20 subtracts 20, leaving 20 listed; a net buy or a fully
            // covered sale sums to zero or less and is dropped.
            return ToZipFile(GetList<InternalCloseOutDetails>("select clientcode, scripcode, sum(q) as quantity from (select clientcode, scripcode, -quantity as q from trades" + Of +
                " union all select clientcode, scripcode, -quantity from dematinout" + Of + " and trantype = 'I' union all select clientcode, scripcode, -quantity from closeout" + Of +
                ") x group by 1, 2 having sum(q) > 0 order by 1, 2",
                Param(":firm", User?.FirmNumber), Param(":ex", param.ExchangeCode), Param(":bt", param.BookTypeCode), Param(":st", param.SettlementNo)));
        }
    }
}
