/*
 * Works out, per client and scrip, how many bought shares of the chosen settlements still sit in
 * the beneficiary pool, whether they may be moved to the client, and records such moves. The
 * public report methods map their long parameter lists onto a settlement list, a firm filter, a
 * ledger date, a haircut and a threshold. They call Shares and pass the table to Result, which
 * zips it and can also write a CSV. Shares joins per-client ledger and holding-value rows, keyed
 * by firm and client, onto a trade query and then sets transferqty on each row. Moves recorded in
 * bentransfer through Record or bentocliinsert are subtracted by the next Shares query, so each
 * recording lowers what later reports offer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Beneficiary (pool) to client share transfers. Files are '|' lines: settlements "exchange|booktype|settlement";
    /// transfers "exchange|booktype|settlement|client|scrip|quantity" (bentocliinsert's: "client|scrip|quantity").</summary>
    public class bllBenToClient : bllBase
    {
        public bllBenToClient(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Builds "exchange|booktype|settlement" from the first three fields of each uploaded row,
        /// with spaces removed, and joins the rows with commas. For example, rows [A, N, 101, …]
        /// and [B, R, 7] give "A|N|101,B|R|7". A blank file name gives "" without reading anything.
        /// </summary>
        static string SettlementsIn(string fileName)
        {
            return string.IsNullOrWhiteSpace(fileName) ? "" : string.Join(",", ReadUpload(fileName).Select(f => string.Join("|", f.Take(3)).Replace(" ", "")));
        }

        /// <summary>Each client's net bought quantity per scrip in the settlements (of the branches, exchanges, product given; clients whose code, angle 1 name, starts with main and holds sub), and transferqty, the quantity to move from the pool: all of it when the
        /// ledger debit up to finUpto (with includeMargin, plus the purchase value) is at most ignoreAmount or covered by the holding value after the haircut; else none.</summary>
        internal DataTable Shares(string settlements, string firms, DateTime finUpto, double haircut, double ignoreAmount, bool includeMargin, string branches = "", string exchanges = "", string product = "", int angle = 0, string main = "", string sub = "")
        {
            // With angle 1 the main and sub filters match the client name, otherwise the client
            // code. col is spliced into the SQL text, but only ever as one of these two literals.
            string col = angle == 1 ? "c.clientname" : "c.clientcode";
            // A blank filter falls back to the login's firm. Otherwise spaces and single quotes
            // are stripped so the comma list splits cleanly in string_to_array.
            firms = string.IsNullOrWhiteSpace(firms) ? User.FirmNumber : firms.Replace(" ", "").Replace("'", "");
            // Maps "firm|client" to that client's risk row. If two rows share a key, the later one
            // overwrites the earlier.
            var balances = new Dictionary<string, DataRow>();
            foreach (DataRow row in RiskFactorRows(firms, "", finUpto, haircut).Rows)
                balances[row["firmnumber"] + "|" + row["clientcode"]] = row;
            // Sums bought quantity per firm, exchange, book type, settlement, client, name, email
            // and scrip, then subtracts what bentransfer already moved for the same key.
            // MAX(b.moved) is used because the joined b row repeats on every trade row. Only
            // positive remainders are kept, ordered by client then scrip. purchasevalue covers all
            // the trades and is not reduced by the moved quantity. Empty branch, exchange or
            // product filters match everything. main must be a case-insensitive prefix and sub a
            // substring; "" for either matches all.
            DataTable rows = GetDataTable("SELECT t.firmnumber, t.exchangecode, t.booktypecode, t.settlementno, t.clientcode, c.clientname, c.email, t.scripcode, SUM(t.quantity) - COALESCE(MAX(b.moved), 0) AS quantity, " +
                "SUM(t.quantity * t.rate) AS purchasevalue, 0.0 AS ledgerbalance, 0.0 AS stockafterhaircut, 0.0 AS transferqty FROM trades t JOIN clientmaster c ON c.firmnumber = t.firmnumber AND c.clientcode = t.clientcode " +
                "LEFT JOIN (SELECT firmnumber, exchangecode, booktypecode, settlementno, clientcode, scripcode, SUM(quantity) AS moved FROM bentransfer GROUP BY 1, 2, 3, 4, 5, 6) b " +
                "ON (b.firmnumber, b.exchangecode, b.booktypecode, b.settlementno, b.clientcode, b.scripcode) = (t.firmnumber, t.exchangecode, t.booktypecode, t.settlementno, t.clientcode, t.scripcode) " +
                "WHERE t.firmnumber = ANY(string_to_array(:firms, ',')) AND " + bllTransactionDeletion.SettlementIn + " AND t.tradedate <= :upto " +
                "AND (:br = '' OR c.branchcode = ANY(string_to_array(:br, ','))) AND (:ex = '' OR t.exchangecode = ANY(string_to_array(:ex, ','))) AND (:prod = '' OR t.productcode = :prod) AND " + col + " ILIKE :main || '%' AND " + col + " ILIKE '%' || :sub || '%' GROUP BY 1, 2, 3, 4, 5, 6, 7, 8 HAVING SUM(t.quantity) - COALESCE(MAX(b.moved), 0) > 0 ORDER BY 5, 8",
                Param(":firms", firms), Param(":setl", settlements), Param(":upto", finUpto.Date),
                Param(":br", bllTransactionDeletion.Keys(branches)), Param(":ex", bllTransactionDeletion.Keys(exchanges)), Param(":prod", product), Param(":main", main ?? ""), Param(":sub", sub ?? ""));
            foreach (DataRow row in rows.Rows)
            {
                // A client with no risk row gets a zero debit and a zero holding value.
                DataRow balance;
                balances.TryGetValue(row["firmnumber"] + "|" + row["clientcode"], out balance);
                decimal debit = balance == null ? 0 : (decimal)balance["ledgerbalance"], value = balance == null ? 0 : (decimal)balance["stockafterhaircut"];
                row["ledgerbalance"] = debit;
                row["stockafterhaircut"] = value;
                // With includeMargin, the purchase value counts as extra debit before the test
                // below.
                debit += includeMargin ? (decimal)row["purchasevalue"] : 0;
                // All or nothing: the full remaining quantity transfers when the debit is at most
                // ignoreAmount or at most the holding value after the haircut; otherwise 0. For
                // example, with debit 5000, value 8000 and ignore 1000, the whole quantity moves.
                // With value 3000 it becomes 0.
                row["transferqty"] = debit <= (decimal)ignoreAmount || debit <= value ? row["quantity"] : 0m;
            }
            return rows;
        }

        /// <summary>The rows zipped; with a file name, also written there.</summary>
        internal static clsZipFile Result(DataTable rows, string excelFile)
        {
            // The report writer gets a copy, so nothing it does to its table changes the rows that
            // ToZipFile zips.
            if (!string.IsNullOrWhiteSpace(excelFile))
                WriteReportFile(rows.Copy(), excelFile, "BenToClient.csv", null);
            return ToZipFile(rows);
        }

        /// <summary>
        /// Inserts one bentransfer row per array (exchange, booktype, settlement, client, scrip,
        /// quantity) for the login's firm and returns the total affected count. The settlement must
        /// parse as an int and the quantity as an invariant-culture decimal. A bad field or a short
        /// array throws, and rows already inserted by earlier calls stay in place.
        /// </summary>
        internal int Record(IEnumerable<string[]> transfers, DateTime transferDate, string reason, string entryDoneAt)
        {
            int rows = 0;
            foreach (string[] f in transfers)
                rows += ExecuteNonQuery("INSERT INTO bentransfer (firmnumber, exchangecode, booktypecode, settlementno, clientcode, scripcode, quantity, transferdate, reason, entrydoneat, username) " +
                    "VALUES (:firm, :exch, :book, :settl, :client, :scrip, :qty, :tdate, :reason, :at, :usr)", Param(":firm", User.FirmNumber), Param(":exch", f[0].Trim()), Param(":book", f[1].Trim()),
                    Param(":settl", int.Parse(f[2])), Param(":client", f[3].Trim()), Param(":scrip", f[4].Trim()), Param(":qty", decimal.Parse(f[5], System.Globalization.CultureInfo.InvariantCulture)),
                    Param(":tdate", transferDate.Date), Param(":reason", reason ?? ""), Param(":at", entryDoneAt ?? ""), Param(":usr", User.UserName));
            return rows;
        }

        /// <summary>
        /// Copies the first six fields of each uploaded row into a six-column text table and writes
        /// it as BenToClient.csv, without touching the database.
        /// </summary>
        public clsZipFile BentoClExpExcl(string tcXmlFile, string lcFileName)
        {
            var table = new DataTable();
            foreach (string caption in new[] { "Exchange", "BookType", "Settlement", "Client", "Scrip", "Quantity" })
                table.Columns.Add(caption);
            foreach (string[] f in ReadUpload(tcXmlFile))
                table.Rows.Add(f.Take(6).ToArray());
            return WriteReportFile(table, lcFileName, "BenToClient.csv", null);
        }

        public clsZipFile beneficiarytoclient(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnAngleselection, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, int tnHaircut, DateTime tdTransferdate, DateTime tdPayoutdate, DateTime tdTodaydate, DateTime tdHoldingupto, DateTime tdExecutiondate, string tcBendetails, string tcBackend, Int16 tnDisplayledgerbalances, Int16 tnClearbalance, Int16 tnIgnorefirmnumber, Int16 tnIncludefobal, string tcBranchFilter, string tcStatus, Int16 tnProcessrequest, string tcDematdetails, string tcDpid, string tcBencolldetails, string tcGrossdetails, int tnIncludemargin, string tcFirmfilter, int tnMarformula, string ExcelFileName, int tnIsincheck, DateTime tdPledgedate, int tnTransfermodeclearance, string tcOption, string tcBenidxmlfile, int tnDonotSquareoff, int tnShortageAcoss, int tnOnlyCuspaaccount, int tnReleasevirtualentries)
        {
            // Uses the single settlement formed from the exchange, book type and number. The firm
            // and branch filters pass through, and the integer threshold and haircut widen to
            // double.
            return Result(Shares(tcExchangecode + "|" + tcBooktypecode + "|" + tnSettlement, tcFirmfilter, tdFinupto, tnHaircut, tnIgnoreamount, tnIncludemargin == 1, tcBranchFilter), ExcelFileName);
        }

        /// <summary>The settlements paying out on TranDate; POADate the working day before it, FinDrCr the latest pay-in date of those settlements (the ledger date), dd/MM/yyyy.</summary>
        public clsZipFile bentoclientDetails(DateTime TranDate, string Option, string lcSubOption, out string POADate, out string FinDrCr)
        {
            // poadate is the latest of the seven days before the date that is Monday to Friday
            // (isodow below 6) and not a holiday; it is null if none qualifies. findrcr is the
            // largest pay-in date across all returned rows and repeats on every row.
            DataTable rows = GetDataTable("SELECT exchangecode, booktypecode, settlementno, payindate, payoutdate, (SELECT MAX(d)::date FROM generate_series(CAST(:d AS date) - 7, CAST(:d AS date) - 1, interval '1 day') d " +
                "WHERE EXTRACT(isodow FROM d) < 6 AND d::date NOT IN (SELECT holidaydate FROM holidaymaster)) AS poadate, MAX(payindate) OVER () AS findrcr FROM settlementmaster WHERE firmnumber = :firm AND payoutdate = :d ORDER BY 1, 2, 3",
                Param(":d", TranDate.Date), Param(":firm", User.FirmNumber));
            // Reads the column from the first row, which is enough because both values are the
            // same on every row. Returns "" when there are no rows or the value is null.
            Func<string, string> first = column => rows.Rows.Count == 0 || rows.Rows[0].IsNull(column) ? "" : ((DateTime)rows.Rows[0][column]).ToString("dd/MM/yyyy");
            POADate = first("poadate");
            FinDrCr = first("findrcr");
            return ToZipFile(rows);
        }

        public clsZipFile bentocliformula(DateTime tdFinupto, Int16 tnIncludefobal, DateTime tdEffectivedate, int tnIgnorefirmnumber, int tnProductselection, int tnProductcode, int tnClearbalance, DateTime tdHoldingupto, double tnHaircut, DateTime tdPoadate, DateTime tdPayoutdate, string tcXmlFile, string tcReqXmlfile, string tcDematdetails, int tnIgnorevalfactor, double tnIgnoreamount, double tnStockholddr, string tcFirmFilter, bool tlRequested, string ExcelFileName, int tnExcludeMutualfund, int tnPoaEffectivedate, DateTime tdPoaEffectivedate, int tnIncludemargin, int tnIncludecollateral, int tnAddPurchasehaircut, int tnExcludespanfortimes, int tnOnlyFinance, int tnIgnorepursales, int tnValfactorfirst, int tnTransfermodeclearance, DateTime tdSpandate, bool tnCusaccount, string lcOptionName, int tnAscendingorder, int tnchkExcludeSEBIMTFLedger, int tnIncludecashmargin, int tnIgnorePartialdelivery, int tnOnlyCuspaaccount, int tnReleasevirtualentries)
        {
            // Takes its settlements from the uploaded file. The product filter applies only when
            // tnProductselection is 1.
            return Result(Shares(SettlementsIn(tcXmlFile), tcFirmFilter, tdFinupto, tnHaircut, tnIgnoreamount, tnIncludemargin == 1, "", "", tnProductselection == 1 ? tnProductcode.ToString() : ""), ExcelFileName);
        }

        /// <summary>Records the transfers of the file ("client|scrip|quantity" lines) from the settlement's pool.</summary>
        public string bentocliinsert(string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdExecutiondate, string tcReasonfortransfer, DateTime tdTransferdate, string tcXmlFile, int tnMarformula, string tcOption, DateTime tdTodaydate, bool tlGeneratepledgerequest, bool tlGenerateonlyotp)
        {
            // Prepends the exchange, book type and settlement to each uploaded
            // "client|scrip|quantity" row so that Record gets its six fields. tcOption is stored
            // as entrydoneat.
            int rows = Record(ReadUpload(tcXmlFile).Select(f => new[] { tcExchcode, tcBooktypecode, tnSettlement.ToString() }.Concat(f).ToArray()), tdTransferdate, tcReasonfortransfer, tcOption);
            return rows + " transfer(s) recorded";
        }

        /// <summary>As bentocliformula, with the ledger up to the cash pay-in date, of the exchanges in tcExchangeFilter and the clients main and sub pick; the login's firm with tnLoginfirm 1.</summary>
        public clsZipFile bentoclimarginformula(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, string tcMainstring, string tcSubstring, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, string tcDatacriteria, string tcFirmnumber, int tnBalancemargin, int tnProductgroup, int tnLoginfirm, string tcSeries, int tnClitypeusd, int tnProdtypeusd, int tnBdrcodeusd, int tnClicatusd, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, int tnIncludemargin, DateTime tdCommoditydate, string tcComFirmnumber, double tnSchemeper, int tnDelayedpaycharges, int tnDpcharges, DateTime tdDpstartdate, DateTime tdDpenddate, double tnBentopoolcharge, double tnIntercharge, double tnOffmarket, DateTime tdMarketdate, int tnInpercentage, int tnBothside, int tnPerscriponlyonce, string tcDematfilter, int tnIgnoremaxlogic, int tnExcludepoa, string tcXmlFile, string tcReqXmlfile, bool tlRequested, string ExcelFileName, int tnSpanchargecode, int tnFuturereceipt, int tnExcludeSuspendedscrip, DateTime tdSpandate, int tnIgnorePoabenefitflag, int tnTransfermodeclearance, int tnIgnorecusaaccount, int tnage, int tnIgnorePOAValuation, int tnDeducttodayqty, DateTime tdPoadate, int tnIgnoreFundedstocks, int tnExcludeSebimtfledgerbalance, int tnFastmethod, int tnIntradaymargin, int tnMembernetMargin, string[] _value, int tninterestnetmethod)
        {
            // With ignoreAmount fixed at 0, a row transfers only when its debit is zero or less,
            // or is covered by the holding value after the haircut. The ledger date is the cash
            // pay-in date.
            return Result(Shares(SettlementsIn(tcXmlFile), tnLoginfirm == 1 ? User.FirmNumber : tcFirmFilter, tdCashpayindate, tnHaircut, 0, tnIncludemargin == 1, "", tcExchangeFilter, "", tnAngleselection, tcMainstring, tcSubstring), ExcelFileName);
        }
    }
}
