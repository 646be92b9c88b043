/*
 * Finds clients' short deliveries and matches them to clients due to receive the same scrip, and
 * turns uploaded files into CSV exports. Positions computes each client's net quantity per scrip
 * and settlement from trades plus demat moves. Both shortage queries build on it with a :setl key
 * list that Key makes from the filter and the chosen settlement. FileRows reads an upload into a
 * table of text columns, which the export methods reshape and pass to WriteReportFile.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllShortageAllocation : bllBase
    {
        public bllShortageAllocation(modUser user) : base(user)
        {
        }

        /// <summary>pos: each client's net position per scrip in the settlements of :setl (exchange|book type|settlement keys), with demat moves; negative is short.</summary>
        internal const string Positions = @"with pos as (select t.exchangecode, t.booktypecode, t.settlementno, t.clientcode, t.scripcode, sum(t.q) as netqty from (
 select exchangecode, booktypecode, settlementno, clientcode, scripcode, quantity as q from trades where firmnumber = :firm
 union all select exchangecode, booktypecode, settlementno, clientcode, scripcode, case trantype when 'I' then quantity else -quantity end from dematinout where firmnumber = :firm and kind = 'D') t
 where " + bllTransactionDeletion.SettlementIn + " group by 1, 2, 3, 4, 5 having sum(t.q) <> 0)";

        /// <summary>An upload's lines as text rows; only lines whose first value is in filter (comma-separated), if any.</summary>
        internal static DataTable FileRows(string fileName, string columns, string filter = "")
        {
            // Filter entries are compared as written, without trimming, against the trimmed first
            // value of each line; an empty filter keeps every line.
            string[] keep = (filter ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            var table = new DataTable("Table");
            // The column list fixes both the names and the order in which a line's values are
            // placed.
            foreach (string column in columns.Split(','))
                table.Columns.Add(column);
            // Take drops values beyond the column count: with seven columns, a line of nine values
            // keeps its first seven. A shorter line leaves its trailing columns empty.
            foreach (string[] line in ReadUpload(fileName))
                if (keep.Length == 0 || keep.Contains(line[0].Trim()))
                    table.Rows.Add(line.Take(table.Columns.Count).Select(v => (object)v.Trim()).ToArray());
            return table;
        }

        static string Key(string filter, string exchange, string bookType, int settlement)
        {
            // Exchange "E", book "B" and settlement 5 give the key "E|B|5", which Keys merges with
            // the filter's keys.
            return bllTransactionDeletion.Keys(filter, exchange + "|" + bookType + "|" + settlement);
        }

        public clsZipFile ExportIntMktShort(string FileName)
        {
            return WriteReportFile(FileRows(FileName, "clientcode,scripcode,shortqty,exchangecode,booktypecode,settlementno,quantity"), "", "IntMktShort.csv", null);
        }

        public clsZipFile GetInternalCode(string InternalCode)
        {
            // Case-insensitive prefix match on the client code; an empty code lists every client.
            return ToZipFile(GetDataTable("select clientcode, clientname from clientmaster where firmnumber = :firm and clientcode ilike :code || '%' order by clientcode",
                Param(":firm", User.FirmNumber), Param(":code", InternalCode ?? "")));
        }

        public clsZipFile GetShortageXMLFile(string FileName, string FilePath, string FilterCriteria, string tcInternalcode, DateTime tdPayoutdate)
        {
            // The FilterCriteria list keeps only uploaded lines whose scrip code, the first value,
            // is in the list.
            DataTable rows = FileRows(FileName, "scripcode,shortclient,receiveclient,quantity,rate,payoutdate,internalcode", FilterCriteria);
            foreach (DataRow row in rows.Rows)
            {
                // The date and internal code read from the file are overwritten on every row by
                // the arguments.
                row["payoutdate"] = tdPayoutdate.ToString("dd/MM/yyyy");
                row["internalcode"] = tcInternalcode;
            }
            return WriteReportFile(rows, FilePath, "ShortageAllocation.csv", null);
        }

        /// <summary>The short deliveries per scrip of the settlements and products filtered set against the clients due to receive, in client order.</summary>
        public clsZipFile InternalMarketShortage(string SettlementFilter, string Exchange, string BookType, int Settlement, int AllowReduction, string InternalCode, string tcProductfilter, DateTime tdMarketdate, out string[] RoleButton)
        {
            // The Replace below adds the product filter only to the trades branch of Positions, so
            // demat moves count for every product. A product list of '', after its spaces are
            // removed, keeps every product.
            RoleButton = RoleButtons("ShortageAllocation");
            // Within each scrip and side, upto is a running total in client order, so each client
            // holds the interval (upto-qty, upto]. A shortage is paired with every receiver whose
            // interval overlaps it, and the quantity is the overlap's length. For example, shorts
            // A 5 and B 3 hold (0,5] and (5,8], and receiver C 6 holds (0,6], so A–C gets 5 and
            // B–C gets 6-5=1. The internal client is left out. The rate is the scrip's latest CM
            // trade on or before the market date, with the highest tradeid breaking ties, and is
            // null when there is none.
            return ToZipFile(GetDataTable(Positions.Replace("from trades where firmnumber = :firm", "from trades where firmnumber = :firm and (:prod = '' or productcode = any(string_to_array(:prod, ',')))") +
                @", p as (select clientcode, scripcode, abs(netqty) as qty, netqty < 0 as short,
 sum(abs(netqty)) over (partition by scripcode, netqty < 0 order by clientcode) as upto from pos where clientcode <> :internal)
select s.scripcode, s.clientcode as shortclient, r.clientcode as receiveclient, least(s.upto, r.upto) - greatest(s.upto - s.qty, r.upto - r.qty) as quantity, px.rate
  from p s join p r on r.scripcode = s.scripcode and not r.short and least(s.upto, r.upto) > greatest(s.upto - s.qty, r.upto - r.qty)
  left join lateral (select rate from trades where firmnumber = :firm and scripcode = s.scripcode and segment = 'CM' and tradedate <= :md order by tradedate desc, tradeid desc limit 1) px on true
 where s.short order by 1, 2, 3", Param(":firm", User.FirmNumber), Param(":setl", Key(SettlementFilter, Exchange, BookType, Settlement)), Param(":internal", InternalCode ?? ""),
                Param(":md", tdMarketdate.Date), Param(":prod", (tcProductfilter ?? "").Replace(" ", ""))));
        }

        /// <summary>The short clients with what they are due to receive of the scrip on other exchanges.</summary>
        public clsZipFile getInterMktShort(string SettlementFilter, string Exchange, string BookType, int Settlement, out string[] RoleButton)
        {
            RoleButton = RoleButtons("ShortageAllocation");
            // Each short position in the chosen exchange, book type and settlement is paired with
            // the same client's long positions in the same scrip on another exchange. The quantity
            // is the smaller of the two: short 10 against a receipt of 4 gives 4, and against 15
            // gives 10.
            return ToZipFile(GetDataTable(Positions + @" select s.clientcode, s.scripcode, -s.netqty as shortqty, r.exchangecode, r.booktypecode, r.settlementno, least(-s.netqty, r.netqty) as quantity
  from pos s join pos r on r.clientcode = s.clientcode and r.scripcode = s.scripcode and r.netqty > 0 and r.exchangecode <> s.exchangecode
 where s.netqty < 0 and s.exchangecode = :exch and s.booktypecode = :book and s.settlementno = :settl order by 1, 2, 4",
                Param(":firm", User.FirmNumber), Param(":setl", Key(SettlementFilter, Exchange, BookType, Settlement)), Param(":exch", Exchange ?? ""), Param(":book", BookType ?? ""), Param(":settl", Settlement)));
        }
    }
}
