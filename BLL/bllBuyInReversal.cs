/*
 * Lists and reverses open buy-in closeouts of the user's firm for one exchange and settlement.
 * Open is the condition both methods share, so each sees only kind 'B' rows that have no reversal
 * date yet.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllBuyInReversal : bllBase
    {
        public bllBuyInReversal(modUser user) : base(user)
        {
        }

        const string Open = " where firmnumber = :firm and kind = 'B' and reversaldate is null and ";

        public clsZipFile GetBuyInData(BuyInReversalparam param)
        {
            return ToZipFile(GetDataTable(@"select closeoutid, booktypecode, clientcode, scripcode, quantity, rate, quantity * rate as amount from closeout" + Open + @"exchangecode = :ex and settlementno = :st order by closeoutid",
                Param(":firm", User?.FirmNumber), Param(":ex", param.ExchangeCode), Param(":st", param.SettlementNo)));
        }

        public string SaveBuyinReversal(List<BuyInReversal> listBuyinRev, BuyInReversalparam param)
        {
            // Setting reversaldate takes a row out of Open, so a repeated or already reversed id
            // adds 0 to the count in the message.
            return listBuyinRev.Sum(row => ExecuteNonQuery("update closeout set reversaldate = :d" + Open + "closeoutid = :id",
                Param(":d", param.ReversalDate.Date), Param(":firm", User?.FirmNumber), Param(":id", row.CloseoutId))) + " buy-in(s) reversed";
        }
    }
}
