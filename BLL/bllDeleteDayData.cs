/*
 * Lists and deletes a day's trades grouped by date, terminal and side, where quantity above 0
 * counts as a buy 'B' and anything else as a sell 'S'. The grid rows GetDeleteDayData returns come
 * back to ExProcDelDayData. For each row it deletes the matching trades or marks the row skipped.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllDeleteDayData : bllBase
    {
        public bllDeleteDayData(modUser user) : base(user) { }

        /// <summary>Trades per day, terminal and type (B, S); tcFormoption: the segment ('' all).</summary>
        public clsZipFile GetDeleteDayData(DateTime tdStartdate, DateTime tdEnddate, string tcFormoption, string Firmnumber)
        {
            // A trade of -40 counts as 'S' with quantity 40. An empty tcFormoption matches every
            // segment, because the IN list then holds '' and the segment.
            return ToZipFile(GetList<tblDeleteDay>(@"select tradedate, terminalcode, case when quantity > 0 then 'B' else 'S' end trantype, sum(abs(quantity)) quantity
 from trades where firmnumber = :firm and tradedate between :a and :b and :o in ('', segment) group by 1, 2, 3 order by 1, 2, 3",
                Param(":firm", Firmnumber), Param(":a", tdStartdate.Date), Param(":b", tdEnddate.Date), Param(":o", tcFormoption ?? "")));
        }

        /// <summary>Deletes tdStartDate's trades of each row (of TerminalNo and TranType, when given).</summary>
        public List<tblDeleteDay> ExProcDelDayData(List<tblDeleteDay> vDelDemaEntyExParm, DateTime tdStartDate, string TerminalNo, string TranType)
        {
            // An empty TerminalNo or TranType matches every row. A row with a null terminal code
            // matches trades whose terminal is null or ''. The delete covers all segments of that
            // date for the terminal and side, and Remarks gets the count, e.g. "12 trades
            // deleted".
            foreach (tblDeleteDay row in vDelDemaEntyExParm)
                row.Remarks = (string.IsNullOrEmpty(TerminalNo) || TerminalNo == row.TerminalCode) && (string.IsNullOrEmpty(TranType) || TranType == row.TranType)
                    ? ExecuteNonQuery(@"delete from trades where firmnumber = :firm and tradedate = :d and coalesce(terminalcode, '') = :t
 and case when quantity > 0 then 'B' else 'S' end = :tt", Param(":firm", User.FirmNumber), Param(":d", tdStartDate.Date), Param(":t", row.TerminalCode ?? ""),
                        Param(":tt", row.TranType)) + " trades deleted" : "Skipped";
            // The same list is returned, with each row's Remarks filled in.
            return vDelDemaEntyExParm;
        }
    }
}
