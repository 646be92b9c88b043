/*
 * Lists the firm's settlements whose trading period, pay-in date or pay-out date matches a given
 * date, optionally for one segment, and offers the date categories that choose between these
 * tests.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class BLLSettlementDetails : bllBase
    {
        public BLLSettlementDetails(modUser user) : base(user)
        {
        }

        /// <summary>The firm's settlements of the segment ('' all) whose date of the category falls on the date: T trading period, P pay-in, O pay-out.</summary>
        public clsZipFile getSettlementDetails(string tcDateCategory, DateTime tdTransactionDate, string tcSegment)
        {
            // Only the first letter of the category counts, upper-cased: "pay-in" or "p" reads as
            // pay-in and "O" as pay-out. Anything else, including empty or "T", tests for a date
            // from start to end inclusive.
            return ToZipFile(GetDataTable(@"select s.exchangecode, e.segment, s.booktypecode, s.settlementno, s.startdate, s.enddate, s.payindate, s.payoutdate
from settlementmaster s join exchangemaster e on e.exchangecode = s.exchangecode
where s.firmnumber = :firm and (:seg = '' or e.segment = :seg)
and case upper(left(:cat, 1)) when 'P' then s.payindate = :d when 'O' then s.payoutdate = :d else :d between s.startdate and s.enddate end
order by s.exchangecode, s.booktypecode, s.settlementno",
                Param(":firm", User.FirmNumber), Param(":seg", tcSegment ?? ""), Param(":cat", tcDateCategory ?? ""), Param(":d", tdTransactionDate.Date)));
        }

        /// <summary>The date categories getSettlementDetails takes.</summary>
        public clsZipFile GetDataCategory()
        {
            // The table is built in memory with no query, and each code is the first letter
            // getSettlementDetails tests.
            var table = new DataTable("category");
            table.Columns.Add("categorycode");
            table.Columns.Add("categoryname");
            table.Rows.Add("T", "Trading date");
            table.Rows.Add("P", "Pay-in date");
            table.Rows.Add("O", "Pay-out date");
            return ToZipFile(table);
        }
    }
}
