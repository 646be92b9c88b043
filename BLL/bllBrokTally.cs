/*
 * Reconciles and reports the firm's trading on given dates. getBrokTallydt sets the brokerage
 * billed on trades against the ledger per branch; the zipped report, the CSV file and VallanTally
 * all build on it. getAutobooktypetransfer picks trades to move and writes deliveries and trade
 * lists as two CSV files; SaveAutobooktypetransfer later reads those files back by name and
 * applies the moves, so it must run second with the names the first returned.
 * getExchObligationData totals pay-in, payout and charges per settlement.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Broker tally, exchange obligation and auto book-type transfer. Filters are comma-separated lists; an empty one takes all.</summary>
    public class bllBrokTally : bllBase
    {
        public bllBrokTally(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Drops null and blank entries, joins the rest with commas and strips every space, so {
        /// "NSE", null, " BSE " } gives "NSE,BSE", and null or all-blank input gives "", which most
        /// queries read as no filter.
        /// </summary>
        static string List(IEnumerable<string> values)
        {
            return string.Join(",", (values ?? new string[0]).Where(v => !string.IsNullOrWhiteSpace(v))).Replace(" ", "");
        }

        /// <summary>Moves the trades listed in tcToBeDelFilename (as getAutobooktypetransfer wrote them) to their new book type and settlement.</summary>
        public string SaveAutobooktypetransfer(string tcDelFilename, string tcToBeDelFilename, DateTime tdExecutionDate, DateTime tdDoExecutionDate, DateTime tdTransactionDate)
        {
            // The deliveries file is only counted, header excluded, for the message. Both names go
            // through SafeFileName before being resolved in the download folder.
            int deliveries = File.ReadAllLines(getDownloadPath(SafeFileName(tcDelFilename, ""))).Length - 1, moved = 0;
            // Each line after the header is read as tradeid, book type and settlement, the order
            // getAutobooktypetransfer writes. A trade is updated only when its date is
            // tdTransactionDate, and moved adds up the rows affected.
            foreach (string[] f in File.ReadAllLines(getDownloadPath(SafeFileName(tcToBeDelFilename, ""))).Skip(1).Select(l => l.Split(',')))
                moved += ExecuteNonQuery("update trades set booktypecode = :book, settlementno = :settl where firmnumber = :firm and tradeid = :id and tradedate = :tdate",
                    Param(":book", f[1]), Param(":settl", int.Parse(f[2])), Param(":firm", User.FirmNumber), Param(":id", int.Parse(f[0])), Param(":tdate", tdTransactionDate.Date));
            return moved + " trades of " + deliveries + " deliveries moved";
        }

        /// <summary>The trades of the date in the source settlements (the other filters) to move into the first settlement of the main demat filter:
        /// tcFileName1 the deliveries (net per client, scrip and settlement), tcFileName2 the trades (tradeid, booktype, settlement).</summary>
        public clsZipFile getAutobooktypetransfer(int tnAngleSelection, string tcMainDematsettlementfilter, string tcCashsettlementfilter, string tcNodelsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string tcExCashSettlementfilter, out string tcFileName1, out string tcFileName2, DateTime tdTransactionDate)
        {
            // All five source filters merge into one comma list; a trade qualifies when its
            // settlement number is in it.
            string sources = List(new[] { tcCashsettlementfilter, tcNodelsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tcExCashSettlementfilter });
            // The target is the first entry of the main demat filter, looked up in
            // settlementmaster on the trade's own exchange, which supplies tobooktype and
            // tosettlement. tnAngleSelection 1 orders by client name, else by client code.
            DataTable rows = GetDataTable("select t.tradeid, s.booktypecode as tobooktype, s.settlementno as tosettlement, t.clientcode, c.clientname, t.scripcode, t.booktypecode, t.settlementno, t.quantity " +
                "from trades t join settlementmaster s on s.firmnumber = t.firmnumber and s.exchangecode = t.exchangecode and s.settlementno = cast(split_part(:main, ',', 1) as integer) " +
                "left join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode where t.firmnumber = :firm and t.tradedate = :tdate " +
                "and t.settlementno = any(cast(string_to_array(:src, ',') as integer[])) order by " + (tnAngleSelection == 1 ? "c.clientname" : "t.clientcode") + ", t.tradeid",
                Param(":main", tcMainDematsettlementfilter ?? ""), Param(":firm", User.FirmNumber), Param(":tdate", tdTransactionDate.Date), Param(":src", sources));
            // ToTable then Clone gives an empty table with just these five columns, in this order,
            // for the net rows.
            DataTable deliveries = rows.DefaultView.ToTable(false, "clientcode", "scripcode", "settlementno", "tosettlement", "quantity").Clone();
            // Nets quantity per client, scrip, source and target settlement; a group that cancels
            // out, say a buy of 100 and a sale of -100, is left out, so only open deliveries are
            // listed.
            foreach (var d in rows.Rows.Cast<DataRow>().GroupBy(r => new { c = r["clientcode"], s = r["scripcode"], n = r["settlementno"], t = r["tosettlement"] }))
                if (d.Sum(r => Convert.ToDecimal(r["quantity"])) != 0)
                    deliveries.Rows.Add(d.Key.c, d.Key.s, d.Key.n, d.Key.t, d.Sum(r => Convert.ToDecimal(r["quantity"])));
            // One timestamp in both names keeps each deliveries file paired with its trades file.
            string stamp = DateTime.Now.ToString("HHmmssfff");
            tcFileName1 = WriteReportFile(deliveries, "", "AutoBookDeliveries" + stamp + ".csv", null)?.ZipName ?? "";
            // These three columns are the ones SaveAutobooktypetransfer parses by position; when
            // WriteReportFile returns null the name comes back empty.
            tcFileName2 = WriteReportFile(rows.DefaultView.ToTable(false, "tradeid", "tobooktype", "tosettlement"), "", "AutoBookTrades" + stamp + ".csv", null)?.ZipName ?? "";
            return ToZipFile(rows);
        }

        public clsZipFile getBranchDetails(int tnOptionType, out string[] RoleButton)
        {
            // Fills RoleButton from the ExchObligation rights; the branch list itself does not
            // depend on them.
            new bllLDClassLibrary(User).CommonRolesDetails("ExchObligation", "ExchObligation", "ExchObligation", out RoleButton);
            return ToZipFile(GetDataTable("select branchcode, branchname, regioncode from branchmaster where firmnumber = :firm order by branchcode", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getBrokTally(DateTime tdTransactiondate, string tcBillfilter, string tcLedgerfilter, string tcBranchfilter, int tnAngleselection, string tcCashfilter, string tcFofilter, int tnIncludecustodian)
        {
            return ToZipFile(getBrokTallydt(tdTransactiondate, tcBillfilter, tcLedgerfilter, tcBranchfilter, tnAngleselection, tcCashfilter, tcFofilter, tnIncludecustodian));
        }

        public clsZipFile getBrokTallyDosFile(BrokTallyCriteria objBrokTallyCriteria)
        {
            BrokTallyCriteria c = objBrokTallyCriteria;
            return WriteReportFile(getBrokTallydt(c.TransactionDate, c.BillFilter, c.LedgerFilter, c.BranchFilter, c.tnAngleselection, c.tcCashfilter, c.tcFofilter, c.tnIncludecustodian),
                "", "BrokTally.csv", "Branch,Branch Name,Billed Brokerage,Ledger Brokerage,Difference");
        }

        /// <summary>Per branch on the date: the brokerage billed on trades of the cash and F&amp;O exchanges listed, against the credits to the
        /// brokerage accounts (tcLedgerfilter) in vouchers of the types in tcBillfilter on those exchanges; custodian clients only with tnIncludecustodian 1.</summary>
        public DataTable getBrokTallydt(DateTime tdTransactiondate, string tcBillfilter, string tcLedgerfilter, string tcBranchfilter, int tnAngleselection, string tcCashfilter, string tcFofilter, int tnIncludecustodian)
        {
            string exchanges = List(new[] { tcCashfilter, tcFofilter });
            // b totals billed brokerage per client branch; l negates the ledger sum, so amounts
            // posted negative count as positive. Example: 500 billed against ledger amounts of
            // -480 gives posted 480 and difference 20. The full join keeps branches found on one
            // side only, the missing total read as 0, and the branch filter applies after the
            // join. tnAngleselection 1 sorts by branch name, else code.
            return GetDataTable("with b as (select c.branchcode, sum(t.brokerage) as billed from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode " +
                "where t.firmnumber = :firm and t.tradedate = :tdate and (:exch = '' or t.exchangecode = any(string_to_array(:exch, ','))) " +
                "and (:cust = 1 or c.custodiancode is null) group by c.branchcode), " +
                "l as (select branchcode, -sum(amount) as posted from ledger where firmnumber = :firm and voucherdate = :tdate and clientcode = any(string_to_array(:acc, ',')) " +
                "and (:bill = '' or vouchertype = any(string_to_array(:bill, ','))) and (:exch = '' or exchangecode = any(string_to_array(:exch, ','))) group by branchcode) " +
                "select coalesce(b.branchcode, l.branchcode) as branchcode, m.branchname, coalesce(b.billed, 0) as billedbrokerage, coalesce(l.posted, 0) as ledgerbrokerage, " +
                "coalesce(b.billed, 0) - coalesce(l.posted, 0) as difference from b full join l on l.branchcode = b.branchcode " +
                "left join branchmaster m on m.firmnumber = :firm and m.branchcode = coalesce(b.branchcode, l.branchcode) " +
                "where :br = '' or coalesce(b.branchcode, l.branchcode) = any(string_to_array(:br, ',')) order by " + (tnAngleselection == 1 ? "2" : "1"),
                Param(":firm", User.FirmNumber), Param(":tdate", tdTransactiondate.Date), Param(":exch", exchanges), Param(":cust", tnIncludecustodian),
                Param(":acc", List(new[] { tcLedgerfilter })), Param(":bill", List(new[] { tcBillfilter })), Param(":br", List(new[] { tcBranchfilter })));
        }

        /// <summary>Per exchange and settlement of trades between the dates: pay-in (buys) and payout (sales) value with charges, and the net
        /// obligation (positive to pay). Exchanges, segments and book types (loExchangeOperation) as listed; tnTransactiontype 1 buys, 2 sales, else both.</summary>
        public clsZipFile getExchObligationData(List<string> loExchange, List<string> loSegmentPermitted, List<string> loExchangeOperation, DateTime tdStartDate, DateTime tdEndDate, int tnIncludeCustodian, int tnTransactiontype, List<string> WapOperation)
        {
            // The quantity sign marks the side: 10 at 50 adds 500 to buyvalue, -4 at 50 adds 200
            // to sellvalue, and obligation nets them with charges (300 plus charges).
            // tnTransactiontype 1 keeps quantity above 0, 2 keeps the rest (zero included), any
            // other value takes all.
            return ToZipFile(GetDataTable("select t.exchangecode, t.segment, t.booktypecode, t.settlementno, sum(greatest(t.quantity, 0) * t.rate) as buyvalue, " +
                "-sum(least(t.quantity, 0) * t.rate) as sellvalue, sum(t.trxcharges + t.sebifees + t.stampduty) as charges, " +
                "sum(t.quantity * t.rate + t.trxcharges + t.sebifees + t.stampduty) as obligation from trades t " +
                "join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode where t.firmnumber = :firm and t.tradedate between :sdate and :edate " +
                "and (:exch = '' or t.exchangecode = any(string_to_array(:exch, ','))) and (:seg = '' or t.segment = any(string_to_array(:seg, ','))) " +
                "and (:book = '' or t.booktypecode = any(string_to_array(:book, ','))) and (:cust = 1 or c.custodiancode is null) " +
                "and (:ttype not in (1, 2) or (:ttype = 1) = (t.quantity > 0)) group by 1, 2, 3, 4 order by 1, 2, 3, 4",
                Param(":firm", User.FirmNumber), Param(":sdate", tdStartDate.Date), Param(":edate", tdEndDate.Date), Param(":exch", List(loExchange)),
                Param(":seg", List(loSegmentPermitted)), Param(":book", List(loExchangeOperation)), Param(":cust", tnIncludeCustodian), Param(":ttype", tnTransactiontype)));
        }

        public clsZipFile getExchObligationDetails()
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by exchangecode"));
        }

        /// <summary>Whether the date's brokerage billed on the exchange's trades tallies with the ledger in every branch.</summary>
        public bool VallanTally(DateTime tdTransactiondate, string tcExchange, int tnIncludecustodian)
        {
            // The last column is the difference, and All over no rows is true, so a date without
            // trades or postings counts as tallied. tcExchange is passed as the cash filter, the
            // other filters empty.
            return getBrokTallydt(tdTransactiondate, "", "", "", 0, tcExchange, "", tnIncludecustodian).Rows.Cast<DataRow>().All(r => Convert.ToDecimal(r[r.Table.Columns.Count - 1]) == 0);
        }
    }
}
