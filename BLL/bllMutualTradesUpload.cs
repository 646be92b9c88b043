/*
 * Books mutual fund trades from an import file and an optional redemption file. Each line goes
 * through bllAutoTransUpload.Book against the first selected settlement, and the booked rows are
 * merged into one zipped table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllMutualTradesUpload : bllBase
    {
        public bllMutualTradesUpload(modUser user) : base(user)
        {
        }

        public clsZipFile getExchangeBooktypeDetails()
        {
            return ToZipFile(GetDataTable("select * from exchangemaster join booktypemaster using (exchangecode) order by 1, 4"));
        }

        /// <summary>Files: "client|scheme|units|nav|type"; redemptions sold; type P and A lines only when flagged.</summary>
        public clsZipFile getMutualTrades(string tcFirmnumber, List<getSettlementMaster> _objSelectionDetail, DateTime ldTransactiondate, string tcImportFile, string tcRedmptionFile, Int32 lnProvisiontrade, Int32 lnallotmenttrade)
        {
            // Only the first selection is used, and an empty list throws here.
            getSettlementMaster s = _objSelectionDetail[0];
            var booked = new DataTable();
            // Redemption lines get an extra "R" field appended, which later marks them for
            // negative units.
            foreach (string[] f in ReadUpload(tcImportFile).Concat(string.IsNullOrEmpty(tcRedmptionFile) ? new string[0][] : ReadUpload(tcRedmptionFile).Select(f => f.Concat(new[] { "R" }).ToArray())))
            {
                // For a four-field redemption line the appended R sits at index 4, so the type is
                // "R". For example, "C1|S1|10|12.5" books -10 units at 12.5.
                string type = f.Length > 4 ? f[4] : "";
                // Type P (provisional) and type A (allotment) lines are skipped unless their flag
                // is 1. Every other type is booked.
                if ((type != "P" || lnProvisiontrade == 1) && (type != "A" || lnallotmenttrade == 1))
                    booked.Merge(new bllAutoTransUpload(User).Book(tcFirmnumber, s.ExchangeCode, "", s.BookTypeCode, s.SettlementNo, ldTransactiondate, type, f[0], f[1],
                        (f.Last() == "R" ? -1 : 1) * bllAutoTransUpload.N(f[2]), bllAutoTransUpload.N(f[3])));
            }
            return ToZipFile(booked);
        }
    }
}
