/*
 * Builds transaction-book registers and instruction lists from SQL over trades, ledger, demat,
 * POA, pledge, margin and charge tables, and saves uploaded lines. Private builders hold each
 * query. Public methods hand the result to ToZipFile for the screen or to Print for a file, so a
 * screen and its printout share one query. The shared fragments and the helpers F, Key, From and P
 * keep the firm filter and the :firm, :from, :to binds alike across queries. Uploads are read with
 * ReadUpload, then inserted, upserted or passed to bllPOAPayin or bllBenToClient.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace BLL
{
    /// <summary>Filters: comma-separated codes (settlements exchange|booktype|settlement), empty for all. Files: exchange|booktype|settlement|client|scrip|quantity lines.</summary>
    public class bllTransactionBook : bllBase
    {
        public bllTransactionBook(modUser user) : base(user)
        {
        }

        /// <summary>Lines: client|scrip|quantity.</summary>
        public string saveSEBIMtfOTP(string cTradexmlfile, string tcMachineIP, string tcDoneAt, ModPledOTSave _param)
        {
            // Each element is one uploaded line split into fields. f[2] goes through
            // decimal.Parse, so a non-numeric quantity throws FormatException, and a line with
            // fewer than three fields throws IndexOutOfRangeException.
            var lines = ReadUpload(cTradexmlfile);
            foreach (string[] f in lines)
                ExecuteNonQuery("insert into sebimtfotp values (:firm, current_date, :code, :scrip, :qty, :otp, :ip, :at, :usr)", Param(":firm", User.FirmNumber),
                    Param(":code", f[0]), Param(":scrip", f[1]), Param(":qty", decimal.Parse(f[2])), Param(":otp", _param.Otp),
                    Param(":ip", tcMachineIP), Param(":at", tcDoneAt), Param(":usr", User.UserName));
            // The count is of lines read, one insert per line; the OTP, machine IP and done-at
            // values are the same on every row.
            return lines.Count + " OTP confirmation(s) saved";
        }

        /// <summary>
        /// Expression-bodied, so each use calls Param again and every query gets its own parameter
        /// object.
        /// </summary>
        OracleParameter Firm => Param(":firm", User.FirmNumber);
        /// <summary>
        /// SIn needs :setl bound, and EB is the exchange|booktype text that the eb filter matches.
        /// Bal is left open: callers append an as-of bind and a closing parenthesis, as in Bal +
        /// ":settle)". That yields the negated sum of the client's ledger amounts up to that date,
        /// or 0 when there are none.
        /// </summary>
        const string SIn = bllTransactionDeletion.SettlementIn, EB = "t.exchangecode || '|' || t.booktypecode", Bal = "(SELECT COALESCE(-sum(amount), 0) FROM ledger l WHERE l.firmnumber = :firm AND l.clientcode = c.clientcode AND l.voucherdate <= ";
        /// <summary>
        /// C5 is the five-column key used for netting. DpOf takes the table alias as {0}, joins the
        /// client's default DP account and ends in WHERE, so callers continue with " AND ...". An
        /// empty :dep keeps all rows, NSDL keeps DP ids starting IN, and any other value keeps the
        /// rest. A client with no default account drops out once :dep is set.
        /// </summary>
        const string C5 = "exchangecode, booktypecode, settlementno, clientcode, scripcode", DpOf = " LEFT JOIN clientdpaccount a ON a.firmnumber = :firm AND a.clientcode = {0}.clientcode AND a.isdefault WHERE (:dep = '' OR (a.dpid LIKE 'IN%') = (upper(:dep) = 'NSDL'))";
        static string K(params string[] f) => bllTransactionDeletion.Keys(f);
        /// <summary>
        /// An empty bind means no filter; otherwise the column must equal one item of the comma
        /// list. Example: F("t.clientcode", "cl") with :cl = "A1,B2" keeps clients A1 and B2 only.
        /// </summary>
        static string F(string column, string bind) => " AND (:" + bind + " = '' OR " + column + " = ANY(string_to_array(:" + bind + ", ',')))";
        /// <summary>
        /// Gives exchange|booktype|settlement for the alias, the same shape as settlement filter
        /// keys, so rows of different tables can be matched on one text value.
        /// </summary>
        static string Key(string t) => t + ".exchangecode || '|' || " + t + ".booktypecode || '|' || " + t + ".settlementno";
        /// <summary>
        /// Ends in "AND " so the caller appends the first condition. The inner join drops rows
        /// whose client has no clientmaster row.
        /// </summary>
        static string From(string table) => " FROM " + table + " t JOIN clientmaster c USING (firmnumber, clientcode) WHERE t.firmnumber = :firm AND ";
        /// <summary>
        /// :firm, :from and :to always come first, then the extras; single-day callers pass the
        /// same date as both ends.
        /// </summary>
        OracleParameter[] P(DateTime from, DateTime to, params OracleParameter[] more) => new[] { Firm, Param(":from", from), Param(":to", to) }.Concat(more).ToArray();
        static clsZipFile Print(DataTable rows, string file, int type, string name, out string output, int copies) => PrintFile(rows, file, type, name, null, out output, null, copies);

        /// <summary>Trades of the settlements from..to; type B buys, S sales; group: totals by those columns.</summary>
        DataTable Sauda(int angle, string setl, string exchBook, DateTime from, DateTime to, string type, string where = "true", string group = null, params OracleParameter[] more)
        {
            // The type test reads only the first letter: B keeps positive quantities, S keeps zero
            // and negative ones, and anything else, including empty, keeps all. Angle 1 sorts by
            // client name, any other angle by client code, then by trade id.
            string sql = "SELECT t.*, c.clientname, t.quantity * t.rate tradevalue" + From("trades") + SIn + F(EB, "eb") + " AND t.tradedate BETWEEN :from AND :to AND (upper(left(:type, 1)) NOT IN ('B', 'S') OR (upper(left(:type, 1)) = 'B') = (t.quantity > 0)) AND " + where + " ORDER BY " + (angle == 1 ? "c.clientname" : "t.clientcode") + ", t.tradeid";
            // With group set, the detail query becomes a subquery totalled by those columns.
            // Turnover sums absolute trade values so buys and sales both add. Example: group
            // "clientcode" gives one row per client with trade count, turnover and brokerage.
            return GetDataTable(group == null ? sql : "SELECT " + group + ", count(*) trades, sum(abs(tradevalue)) turnover, sum(brokerage) brokerage FROM (" + sql + ") t GROUP BY " + group + " ORDER BY " + group, P(from, to, new[] { Param(":setl", K(setl)), Param(":eb", K(exchBook)), Param(":type", type ?? "") }.Concat(more).ToArray()));
        }

        /// <summary>
        /// Only trades of the one date are read. An empty :g keeps every exchange/book pair;
        /// otherwise the pair must belong to one of the listed groups in exchbookgroup.
        /// </summary>
        DataTable Baskets(string groups, string clients, DateTime date) => GetDataTable("SELECT clientcode, clientname, exchangecode, booktypecode, count(DISTINCT scripcode) scrips, sum(abs(quantity * rate)) tradevalue, sum(brokerage) brokerage" + From("trades") + "tradedate = :from" + F("clientcode", "cl") + " AND (:g = '' OR EXISTS (SELECT 1 FROM exchbookgroup g WHERE g.firmnumber = t.firmnumber AND g.exchangecode = t.exchangecode AND g.booktype = t.booktypecode" + F("g.groupcode", "g") + ")) GROUP BY 1, 2, 3, 4 ORDER BY 1, 3", P(date, date, Param(":cl", K(clients)), Param(":g", K(groups))));

        /// <summary>
        /// Screen version with the caller's exchange-group and client filters.
        /// </summary>
        public clsZipFile Basket(string tcExchgroupvallan, string tcClientfilter, DateTime tdTransactiondate) => ToZipFile(Baskets(tcExchgroupvallan, tcClientfilter, tdTransactiondate));

        /// <summary>
        /// tcfilename wins, and tcFilename is used only when it is null. The printed basket has no
        /// group or client filter.
        /// </summary>
        public clsZipFile getDosBasket(string tcFilename, DateTime tdTransactiondate, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType) => Print(Baskets("", "", tdTransactiondate), tcfilename ?? tcFilename, tnFileType, "Basket", out p_OutputType, tncopies);

        /// <summary>
        /// All trades of the single date, with no settlement, exchange/book or type filter, ordered
        /// by client code.
        /// </summary>
        public clsZipFile getTransactionDetails(DateTime tdTransactiondate, string Optiontyp) => ToZipFile(Sauda(0, "", "", tdTransactiondate, tdTransactiondate, ""));

        /// <summary>The date's trades (tcselection 1: DtStartDate..DtEndDate; tlIgnoreDate: all); flags leave out non-zero brokerage, NRI, SEBI MTF.</summary>
        public clsZipFile getSaudaregisterRefresh(int tnAngleselection, string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdTransactiondate, string Option, int tnZeroBrokerage, DateTime DtStartDate, DateTime DtEndDate, bool tlIgnoreDate, int tcselection, int tnIgnoreLMS, int tnIgnoreNRI, int tnIgnoreSEBIMTF, SauRegParam _SauRegParam, int tnIgnoreNRIUCC, DateTime dtSpandate)
        {
            // tlIgnoreDate opens the range fully. Otherwise tcselection 1 uses
            // DtStartDate..DtEndDate, and any other value uses the single transaction date for
            // both ends.
            DateTime from = tlIgnoreDate ? DateTime.MinValue : tcselection == 1 ? DtStartDate : tdTransactiondate, to = tlIgnoreDate ? DateTime.MaxValue.Date : tcselection == 1 ? DtEndDate : tdTransactiondate;
            // The two settlement filters merge into one key list. Each flag set to 1 adds a limit:
            // only zero brokerage, no NRI clients, no SEBI MTF clients. The client and scrip
            // filters bind empty text when the parameter object is null.
            return ToZipFile(Sauda(tnAngleselection, K(tcCashsettlementfilter, tcFosettlementfilter), "", from, to, "", "(:zero <> 1 OR t.brokerage = 0) AND (:nri <> 1 OR NOT c.isnri) AND (:mtf <> 1 OR NOT c.sebimtf)" + F("t.clientcode", "cl") + F("t.scripcode", "sc"), null, Param(":zero", tnZeroBrokerage), Param(":nri", tnIgnoreNRI), Param(":mtf", tnIgnoreSEBIMTF), Param(":cl", K(_SauRegParam?.ClientFilter)), Param(":sc", K(_SauRegParam?.ScripFilter))));
        }

        /// <summary>
        /// Totals run from tdStartdate with no end date and are grouped per settlement, and per
        /// client as well when angle is 1. The transaction type still picks buys or sales.
        /// </summary>
        public clsZipFile getBrokerage(List<getSettlementMaster> _Settlement, DateTime tdStartdate, int tnAngleselection, string tcTransactiontype) => ToZipFile(Sauda(0, bllTransactionDeletion.Keys(_Settlement), "", tdStartdate, DateTime.MaxValue.Date, tcTransactiontype, "true", "exchangecode, booktypecode, settlementno" + (tnAngleselection == 1 ? ", clientcode" : "")));

        /// <summary>
        /// With tnOnlyError 1, only trades whose brokerage exceeds the MaxBrokerage percent of
        /// trade value remain, and none remain when that percent is 0 or less. Example: 100 shares
        /// at 50 is 5000, so at 2.5 percent the limit is 125 and brokerage of 130 is listed.
        /// </summary>
        public clsZipFile getDosSaudaregister(int tnAngleselection, string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdTransactiondate, string tcExchBooktyp, string tcTrnsactionType, int tnFileType, int tncopies, string tcfilename, string OptionType, int tnZeroBrokerage, out string p_OutputType, int tnOnlyError, DateTime tdVardate) => Print(Sauda(tnAngleselection, K(tcCashsettlementfilter, tcFosettlementfilter), tcExchBooktyp, tdTransactiondate, tdTransactiondate, tcTrnsactionType, "(:zero <> 1 OR t.brokerage = 0) AND (:err <> 1 OR :max > 0 AND t.brokerage > abs(t.quantity * t.rate) * :max / 100)", null, Param(":zero", tnZeroBrokerage), Param(":err", tnOnlyError), Param(":max", MaxBrokerage())), tcfilename, tnFileType, "SaudaRegister", out p_OutputType, tncopies);

        /// <summary>
        /// Runs on the DtStartDate..DtEndDate range, with the exchange/book and type filters that
        /// the caller passes.
        /// </summary>
        public clsZipFile getDosDailyTransaction(int tnAngleselection, string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdTransactiondate, string tcExchBooktyp, string tcTrnsactionType, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType, DateTime DtStartDate, DateTime DtEndDate) => Print(Sauda(tnAngleselection, K(tcCashsettlementfilter, tcFosettlementfilter), tcExchBooktyp, DtStartDate, DtEndDate, tcTrnsactionType), tcfilename, tnFileType, "DailyTransaction", out p_OutputType, tncopies);

        /// <summary>type R/I receipts, D/O deliveries; zoom: each entry, else totals.</summary>
        DataTable Demat(string setl, string type, DateTime from, DateTime to, string scrips, string clients, bool zoom)
        {
            // The appended space keeps k[0] valid when the type is null or empty.
            string k = (type ?? "").Trim().ToUpper() + " ";
            return GetDataTable("SELECT " + (zoom ? "t.*, c.clientname" : "clientcode, clientname, scripcode, trantype, sum(quantity) quantity") + From("dematinout") + "kind = 'D' AND " + SIn + " AND transdate BETWEEN :from AND :to AND (:k = '' OR trantype = :k)" + F("clientcode", "cl") + F("scripcode", "sc") + (zoom ? " ORDER BY transid" : " GROUP BY 1, 2, 3, 4 ORDER BY 1, 3, 4"), P(from, to, Param(":setl", K(setl)), Param(":k", "RI".Contains(k[0]) ? "I" : "DO".Contains(k[0]) ? "O" : ""), Param(":cl", K(clients)), Param(":sc", K(scrips))));
        }

        public clsZipFile getDematregister(string tcSettlementfilter, string tcTransactiontype, DateTime tdStartdate, DateTime tdEnddate, string tcScripfilter, string tcClientfilter, bool IsZoom) => ToZipFile(Demat(tcSettlementfilter, tcTransactiontype, tdStartdate, tdEnddate, tcScripfilter, tcClientfilter, IsZoom));

        public clsZipFile getDosDematregister(string tcSettlementfilter, string tcTransactiontype, DateTime tdTransactiondate, DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, string OptionType, string tcScripfilter, string tcClientfilter, bool IsZoom, out string p_OutputType) => Print(Demat(tcSettlementfilter, tcTransactiontype, tdStartdate, tdEnddate, tcScripfilter, tcClientfilter, IsZoom), tcfilename, tnFileType, "DematRegister", out p_OutputType, tncopies);

        /// <summary>
        /// The kinds text is matched as a comma list: "N" alone serves the NBFC registers, and
        /// "M,B,N,O,P" serves imported POA stock.
        /// </summary>
        DataTable Poa(string kinds, string setl, string exchBook, DateTime from, DateTime to) => GetDataTable("SELECT t.*, c.clientname" + From("poatransfer") + "kind = ANY(string_to_array(:kinds, ',')) AND " + SIn + F(EB, "eb") + " AND poadate BETWEEN :from AND :to ORDER BY transferid", P(from, to, Param(":kinds", kinds), Param(":setl", K(setl)), Param(":eb", K(exchBook))));

        public clsZipFile getNBFCRegister(string tcSettlementfilter, DateTime tdStartdate, DateTime tdEnddate) => ToZipFile(Poa("N", tcSettlementfilter, "", tdStartdate, tdEnddate));

        public clsZipFile getDosNBFCRegister(DateTime tdTransactionDate, string tcExchangBooktype, string tcSettlementfilter, DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType) => Print(Poa("N", tcSettlementfilter, tcExchangBooktype, tdStartdate, tdEnddate), tcfilename, tnFileType, "NBFCRegister", out p_OutputType, tncopies);

        /// <summary>
        /// No settlement or exchange/book filter; only the poadate range limits rows.
        /// </summary>
        public clsZipFile getImportedPOAStk(DateTime tdStartdate, DateTime tdEnddate) => ToZipFile(Poa("M,B,N,O,P", "", "", tdStartdate, tdEnddate));

        /// <summary>
        /// px takes each scrip's rate from its latest trade up to :to, with the highest trade id
        /// breaking ties. Notional P/L values the net quantity at that rate, less net cost, and
        /// HAVING drops closed positions. Example: buy 100 at 50 and sell 40 at 55 leave 60, worth
        /// 3300 at 55 against 2800 net cost, so 500.
        /// </summary>
        DataTable Notional(string setl, string exchBook, DateTime from, DateTime to) => GetDataTable("SELECT clientcode, scripcode, sum(quantity) netqty, sum(quantity * rate) netvalue, lastrate, sum(quantity) * lastrate - sum(quantity * rate) notionalpl FROM trades t JOIN (SELECT DISTINCT ON (scripcode) scripcode, rate lastrate FROM trades WHERE tradedate <= :to ORDER BY scripcode, tradedate DESC, tradeid DESC) px USING (scripcode) WHERE firmnumber = :firm AND " + SIn + F(EB, "eb") + " AND tradedate BETWEEN :from AND :to GROUP BY 1, 2, 5 HAVING sum(quantity) <> 0 ORDER BY 1, 2", P(from, to, Param(":setl", K(setl)), Param(":eb", K(exchBook))));

        public clsZipFile getNotionalRegister(string tcSettlementfilter, DateTime tdStartdate, DateTime tdEnddate) => ToZipFile(Notional(tcSettlementfilter, "", tdStartdate, tdEnddate));

        public clsZipFile getDosNotionalRegister(DateTime tdTransactionDate, string tcExchangBooktype, string tcSettlementfilter, DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType) => Print(Notional(tcSettlementfilter, tcExchangBooktype, tdStartdate, tdEnddate), tcfilename, tnFileType, "NotionalRegister", out p_OutputType, tncopies);

        DataTable Pledges(DateTime from, DateTime to, string order, int onlyError)
        {
            // The space keeps o[0] valid for empty order text; C sorts by client first, S by scrip
            // first, anything else by instruction id alone.
            string o = (order ?? "").Trim().ToUpper() + " ";
            // Only P and U instructions are read; onlyError 1 keeps just rows with status J.
            return GetDataTable("SELECT t.*, c.clientname" + From("dpinstruction") + "kind IN ('P', 'U') AND requestdate BETWEEN :from AND :to AND (:err <> 1 OR status = 'J') ORDER BY " + (o[0] == 'C' ? "clientcode, " : o[0] == 'S' ? "scripcode, " : "") + "instructionid", P(from, to, Param(":err", onlyError)));
        }

        /// <summary>
        /// The screen version uses no ordering key and no error filter.
        /// </summary>
        public clsZipFile getPledgeRegister(DateTime tdStartdate, DateTime tdEnddate) => ToZipFile(Pledges(tdStartdate, tdEnddate, "", 0));

        public clsZipFile getDosPledgeRegister(DateTime tdStartdate, DateTime tdEnddate, string tcOrderDataby, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_Output, int tnOnlyError) => Print(Pledges(tdStartdate, tdEnddate, tcOrderDataby, tnOnlyError), tcfilename, tnFileType, "PledgeRegister", out p_Output, tncopies);

        /// <summary>Lines: client|scrip|quantity|DRF number.</summary>
        public string SaveDematReqRegister(string tcDematReqFile, DateTime tdTransactiondate, string OptionType)
        {
            // Each field position becomes one array bind (:c, :s, :q, :d), and unnest pairs them
            // row by row. A line missing a field gets an empty string in that position.
            var lines = ReadUpload(tcDematReqFile);
            // The request date reaches the insert as :from through P, and the returned text starts
            // with ExecuteNonQuery's result.
            return ExecuteNonQuery("INSERT INTO dematrequest (firmnumber, clientcode, scripcode, quantity, drfno, requestdate) SELECT :firm, c, s, q::numeric, d, :from FROM unnest(:c, :s, :q, :d) u(c, s, q, d)", P(tdTransactiondate, tdTransactiondate, new[] { "c", "s", "q", "d" }.Select((n, i) => Param(":" + n, lines.Select(f => f.Length > i ? f[i] : "").ToArray())).ToArray())) + " demat request(s) saved";
        }

        /// <summary>
        /// Every request dated in the range, ordered by request id.
        /// </summary>
        public clsZipFile getDematRequestRegister(DateTime tdStartdate, DateTime tdEnddate) => ToZipFile(GetDataTable("SELECT t.*, c.clientname" + From("dematrequest") + "requestdate BETWEEN :from AND :to ORDER BY requestid", P(tdStartdate, tdEnddate)));

        /// <summary>
        /// Moves every request of the firm in status P to I; the text starts with the update's
        /// result.
        /// </summary>
        public string SavePendingtoInProcess() => ExecuteNonQuery("UPDATE dematrequest SET status = 'I' WHERE firmnumber = :firm AND status = 'P'", Firm) + " demat request(s) moved to in process";

        /// <summary>
        /// With :all 1 the left join keeps clients that have no margin in the range, showing 0 and
        /// no date; otherwise only clients with margin rows remain. Credit is taken as of :settle,
        /// and a non-empty :ex keeps clients whose comma-separated segments hold it.
        /// </summary>
        DataTable Margins(DateTime from, DateTime to, int allClients, DateTime settle, string exchange) => GetDataTable("SELECT c.clientcode, c.clientname, m.margindate, COALESCE(m.marginamount, 0) marginamount, " + Bal + ":settle) creditbalance FROM clientmaster c LEFT JOIN clientmargin m ON m.firmnumber = c.firmnumber AND m.clientcode = c.clientcode AND m.margindate BETWEEN :from AND :to WHERE c.firmnumber = :firm AND (:all = 1 OR m.clientcode IS NOT NULL) AND (:ex = '' OR :ex = ANY(string_to_array(c.segments, ','))) ORDER BY 1, 3", P(from, to, Param(":all", allClients), Param(":settle", settle), Param(":ex", exchange ?? "")));

        public clsZipFile getMargindetails(DateTime tdStartdate, DateTime tdEnddate, string OptionTyp, int tnAllclients, DateTime dtdateofsettle, string tcExchangeoperation) => ToZipFile(Margins(tdStartdate, tdEnddate, tnAllclients, dtdateofsettle, tcExchangeoperation));

        /// <summary>
        /// The printout lists only clients with margin, takes credit as of the end date, and
        /// applies no segment filter.
        /// </summary>
        public clsZipFile getDosMargin(DateTime tdStartdate, DateTime tdEnddate, int tnFileType, int tncopies, string tcfilename, string OptionType, out string p_OutputType) => Print(Margins(tdStartdate, tdEnddate, 0, tdEnddate, ""), tcfilename, tnFileType, "Margin", out p_OutputType, tncopies);

        /// <summary>Credit (also in the commodity firm) plus margin (tnMargin 1) plus collateral after haircut; tnSummaryfile 1: ExpFileName holds the sums only.</summary>
        public clsZipFile getCashEquivalentBalance(DateTime tdStartdate, DateTime tdEnddate, int tnMargin, int tnCustodian, out string XMLFileName, out string ExpFileName, int tnNewformat, int tnSummaryfile, string tcCommodityfirmnumber, int tnExcludepro, string tcOption, int tnIncludefdrandepi, int tnOnlcommodityclients, string tcExchangeOperation, int tnGrossDebtorsCreditors, int tnEPN80, int tnExcludedvptrades, int tnIncludeMTFcashmargin)
        {
            // Credit sums the client's ledger rows of this firm and of the :cf firm within the
            // dates, optionally for one exchange; :mg 0 zeroes the margin term. Collateral is
            // approved value less its haircut percent, e.g. 1000 at 20 gives 800. With :oc 1, only
            // clients with ledger rows in the :cf firm count. Clients whose three parts are all
            // zero are left out.
            DataTable rows = GetDataTable("SELECT *, creditbalance + margin + collateral cashequivalent FROM (SELECT clientcode, clientname, (SELECT COALESCE(-sum(amount), 0) FROM ledger l WHERE l.firmnumber IN (:firm, :cf) AND l.clientcode = c.clientcode AND voucherdate BETWEEN :from AND :to AND (:ex = '' OR exchangecode = :ex)) creditbalance, :mg * " + string.Format(bllPOAPayin.Margin, "c", ":to") +
                " margin, (SELECT COALESCE(sum(value * (1 - haircut / 100)), 0) FROM cashequivalent e WHERE e.firmnumber = :firm AND e.clientcode = c.clientcode AND approved) collateral FROM clientmaster c WHERE firmnumber = :firm AND (:cust <> 1 OR custodiancode IS NOT NULL) AND (:xp <> 1 OR NOT proaccount) AND (:oc <> 1 OR EXISTS (SELECT 1 FROM ledger l WHERE l.firmnumber = :cf AND l.clientcode = c.clientcode))) r WHERE creditbalance <> 0 OR margin <> 0 OR collateral <> 0 ORDER BY 1", P(tdStartdate, tdEnddate, Param(":cf", tcCommodityfirmnumber ?? ""), Param(":ex", tcExchangeOperation ?? ""), Param(":mg", tnMargin), Param(":cust", tnCustodian), Param(":oc", tnOnlcommodityclients), Param(":xp", tnExcludepro)));
            // One GUID-based stem names both files, so the XML and CSV of a run pair up and
            // separate runs get different names.
            string name = "CashEquivalent_" + Guid.NewGuid().ToString("N");
            // Each writer gets a copy, so nothing done to its table reaches rows; a null result
            // leaves the out name null.
            XMLFileName = WriteReportFile(rows.Copy(), name + ".xml", "", null)?.ZipName;
            // With tnSummaryfile 1 the CSV keeps only clientcode and cashequivalent.
            ExpFileName = WriteReportFile(tnSummaryfile == 1 ? rows.DefaultView.ToTable(false, "clientcode", "cashequivalent") : rows.Copy(), name + ".csv", "", null)?.ZipName;
            // The screen always gets the full rows, whatever tnSummaryfile is.
            return ToZipFile(rows);
        }

        /// <summary>Credit as of tdTrandate above the margin, and stock as of tdEndDate, per client (of batch tnBatchnumber).</summary>
        public clsZipFile geFundSecurtiClient(DateTime tdTrandate, DateTime tdVoucherDate, int tnBatchnumber, string tcClientcode, DateTime tdEndDate, bool IsRaiseException) => ToZipFile(GetDataTable(HoldingsSql + ", sv AS (SELECT clientcode, sum(netqty * lastrate) securities FROM pos JOIN px USING (scripcode) WHERE netqty > 0 GROUP BY 1) SELECT r.*, GREATEST(creditbalance - margin, 0) fundrelease, COALESCE(securities, 0) securities FROM (SELECT clientcode, clientname, " + Bal + ":from) creditbalance, " +
                string.Format(bllPOAPayin.Margin, "c", ":from") + " margin FROM clientmaster c WHERE firmnumber = :firm AND (:clients = '' OR clientcode = :clients) AND (:batch = 0 OR EXISTS (SELECT 1 FROM paymentrequest p WHERE p.firmnumber = :firm AND p.clientcode = c.clientcode AND batchno = :batch))) r LEFT JOIN sv USING (clientcode) WHERE creditbalance > 0 ORDER BY 1", P(tdTrandate, tdEndDate, Param(":firms", User.FirmNumber), Param(":exchanges", ""), Param(":clients", tcClientcode ?? ""), Param(":asof", tdEndDate), Param(":batch", tnBatchnumber))));

        /// <summary>
        /// Returns the actualsettlement rows stored for this client and date, the table that
        /// SaveSebiExcep writes.
        /// </summary>
        public clsZipFile getImageSEBI(DateTime tdTrandate, string ClientCode) => ToZipFile(GetDataTable("SELECT * FROM actualsettlement WHERE firmnumber = :firm AND transactiondate = :from AND clientcode = :cl", P(tdTrandate, tdTrandate, Param(":cl", ClientCode ?? ""))));

        public clsZipFile getBouncedRecordsPDF(List<ModSebiFlushClient> listsebi)
        {
            // Reads bounced ledger entries of the listed clients, ordered by client and then by
            // the date text. A null list binds an empty array.
            DataTable rows = GetDataTable("SELECT to_char(voucherdate, 'DD/MM/YYYY'), clientcode, clientname, voucherno, amount, narration" + From("ledger") + "bounced AND clientcode = ANY(:cl) ORDER BY 2, 1", Firm, Param(":cl", listsebi?.Select(c => c.ClientCode).ToArray() ?? new string[0]));
            // When nothing matches, including an empty or null list, no file is made and the
            // caller gets null.
            if (rows.Rows.Count == 0)
                return null;
            // Keeps a font resolver already set and otherwise installs the failsafe one before any
            // XFont is made.
            GlobalFontSettings.FontResolver = GlobalFontSettings.FontResolver ?? new PdfSharp.Snippets.Font.FailsafeFontResolver();
            var pdf = new PdfDocument();
            // Draws 60 rows per page, spaced 12 points apart from y = 40. Example: 130 rows make
            // pages starting at rows 0, 60 and 120, the last holding 10 lines.
            for (int i = 0; i < rows.Rows.Count; i += 60)
                using (XGraphics g = XGraphics.FromPdfPage(pdf.AddPage()))
                    for (int j = i; j < Math.Min(i + 60, rows.Rows.Count); j++)
                        g.DrawString(string.Join("   ", rows.Rows[j].ItemArray), new XFont("f", 9), XBrushes.Black, 30, 40 + (j - i) * 12);
            string name = "BouncedRecords_" + Guid.NewGuid().ToString("N") + ".pdf";
            // The file goes under getDownloadPath; only its name is returned in the zip object.
            pdf.Save(getDownloadPath(name));
            return new clsZipFile { ZipName = name };
        }

        /// <summary>POA clients' sales in the settlements that their stock before the date covers, less what went to the pool.</summary>
        public clsZipFile PoaTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDematsettlementfilter, DateTime tdTransactiondate, string tcDepository, string tcOption) => ToZipFile(GetDataTable("SELECT * FROM (SELECT o.*, dpid, beneficiaryid, LEAST(obligation, COALESCE((SELECT sum(quantity) FROM trades h WHERE h.firmnumber = :firm AND h.clientcode = o.clientcode AND h.scripcode = o.scripcode AND tradedate < :from), 0)) - COALESCE((SELECT sum(quantity) FROM poatransfer p WHERE p.firmnumber = :firm AND kind = 'M' AND " + Key("p") + " = " +
                Key("o") + " AND p.clientcode = o.clientcode AND p.scripcode = o.scripcode), 0) quantity FROM (SELECT " + C5 + ", -sum(quantity) obligation FROM trades t WHERE firmnumber = :firm AND (" + Key("t") + " = :key OR " + SIn + ") GROUP BY 1, 2, 3, 4, 5 HAVING sum(quantity) < 0) o" + string.Format(DpOf, "o") + " AND a.poa) r WHERE quantity > 0 ORDER BY clientcode, scripcode", P(tdTransactiondate, tdTransactiondate, Param(":key", tcExchangecode + "|" + tcBooktypecode + "|" + tnSettlement), Param(":setl", "," + K(tcDematsettlementfilter)), Param(":dep", tcDepository ?? ""))));

        /// <summary>
        /// Uploaded lines are recorded as kind M, with today's date for both dates; the returned
        /// text starts with Record's result.
        /// </summary>
        public string PoaTransferadd(string tcInstructionxmlfile, string tcOption) => new bllPOAPayin(User).Record("M", ReadUpload(tcInstructionxmlfile), DateTime.Today, DateTime.Today, "", "", tcOption, "", "") + " POA transfer(s) saved";

        /// <summary>
        /// n nets quantity per settlement, client and scrip, carrying that settlement's pay-in and
        /// pay-out dates. Each positive net f pairs with a negative net d of the same client and
        /// scrip and moves the smaller side, e.g. +100 against -60 gives 60. DpOf makes :dep a
        /// required bind, and the caller's condition follows "AND f.netqty &gt; 0 AND".
        /// </summary>
        DataTable Inter(string where, params OracleParameter[] binds) => GetDataTable("WITH n AS (SELECT " + C5 + ", sum(quantity) netqty, payindate, payoutdate FROM trades JOIN settlementmaster USING (firmnumber, exchangecode, booktypecode, settlementno) WHERE firmnumber = :firm GROUP BY 1, 2, 3, 4, 5, 7, 8) SELECT " + Key("f") + " fromsettlement, " + Key("d") + " tosettlement, f.clientcode, f.scripcode, LEAST(f.netqty, -d.netqty) quantity, dpid, beneficiaryid FROM n f JOIN n d ON d.clientcode = f.clientcode AND d.scripcode = f.scripcode AND d.netqty < 0" + string.Format(DpOf, "f") + " AND f.netqty > 0 AND " + where + " ORDER BY 3, 4, 1", new[] { Firm }.Concat(binds).ToArray());

        /// <summary>Purchases paid out between the dates, less bentransfer; across 1: netted over settlements; ignoreauction: no A... book types.</summary>
        public clsZipFile Autoholdsettlementinstruction(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreArstatus, DateTime tdExecutiondate, string tcDepository, int tnAcrossExchange, int tnIgnoreauction) => ToZipFile(GetDataTable("SELECT * FROM (SELECT n.*, CASE WHEN :across = 1 THEN LEAST(quantity, sum(quantity) OVER (PARTITION BY clientcode, scripcode)) ELSE quantity END transferqty, :ex executiondate FROM (SELECT t.exchangecode, t.booktypecode, t.settlementno, t.clientcode, t.scripcode, sum(quantity) - COALESCE((SELECT sum(b.quantity) FROM bentransfer b WHERE b.firmnumber = :firm AND " +
                Key("b") + " = " + Key("t") + " AND b.clientcode = t.clientcode AND b.scripcode = t.scripcode), 0) quantity, dpid, beneficiaryid FROM trades t JOIN settlementmaster s USING (firmnumber, exchangecode, booktypecode, settlementno)" + string.Format(DpOf, "t") + " AND t.firmnumber = :firm AND payoutdate BETWEEN :from AND :to AND (:auc <> 1 OR booktypecode NOT LIKE 'A%') GROUP BY 1, 2, 3, 4, 5, 7, 8) n) r WHERE transferqty > 0 ORDER BY clientcode, scripcode", P(tdStartdate, tdEnddate, Param(":ex", tdExecutiondate), Param(":dep", tcDepository ?? ""), Param(":across", tnAcrossExchange), Param(":auc", tnIgnoreauction))));

        /// <summary>
        /// Inter adds Firm itself, so Skip(1) drops P's :firm and keeps :from, :to and the rest.
        /// d's pay-in must fall on or after the execution date, and across 0 pairs settlements only
        /// within one exchange.
        /// </summary>
        public clsZipFile getInterSettleDelivery(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreArstatus, DateTime tdExecutiondate, string tcDepository, int tnAcrossExchange) => ToZipFile(Inter("f.payoutdate BETWEEN :from AND :to AND d.payindate >= :ex AND (:across = 1 OR d.exchangecode = f.exchangecode)", P(tdStartdate, tdEnddate, Param(":ex", tdExecutiondate), Param(":across", tnAcrossExchange), Param(":dep", tcDepository ?? "")).Skip(1).ToArray()));

        /// <summary>
        /// The hold-to-beneficiary flag only chooses the label passed to bllBenToClient.Record.
        /// </summary>
        public string SaveAutoholdtransfer(string tcXmlFilename, DateTime tdTransactiondate, bool tbtransferholdtoBen, DateTime tdExecutiondate) => new bllBenToClient(User).Record(ReadUpload(tcXmlFilename), tdExecutiondate, tbtransferholdtoBen ? "Hold to beneficiary" : "Hold transfer", "") + " transfer(s) saved";

        /// <summary>Cash settlements' purchases against demat and physical ones' sales; gross pay-in depositories left out.</summary>
        public clsZipFile Intersettlementinstruction(string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, DateTime tdExecutiondate, string tcDematLesssettlementfilter, int tnCdslGrossPayin, int tnNsdlGrosspayin, int tnBenTransfer, int tnPoaTransfer) => ToZipFile(Inter(Key("f") + " = ANY(string_to_array(:fk, ',')) AND " + Key("d") + " = ANY(string_to_array(:dk, ',')) AND NOT " + Key("d") +
                " = ANY(string_to_array(:less || ',', ',')) AND (d.payindate IS NULL OR d.payindate >= :ex) AND NOT COALESCE(dpid LIKE 'IN%' AND :nsdl = 1 OR dpid NOT LIKE 'IN%' AND :cdsl = 1, false)", Param(":fk", K(tcCashsettlementfilter)), Param(":dk", K(tcDematsettlementfilter, tcPhysicalsettlementfilter)), Param(":less", K(tcDematLesssettlementfilter)), Param(":ex", tdExecutiondate), Param(":nsdl", tnNsdlGrosspayin), Param(":cdsl", tnCdslGrossPayin), Param(":dep", "")));

        /// <summary>
        /// File name and date come from the parameter object, and the lines go to
        /// bllBenToClient.Record labelled Inter settlement.
        /// </summary>
        public string SaveAutointersettleinst(ModBreakupParamSC _Param) => new bllBenToClient(User).Record(ReadUpload(_Param.FileName), _Param.TransDate, "Inter settlement", "") + " inter-settlement instruction(s) saved";

        /// <summary>
        /// Builds one settlement key from the three parts and reads that date's trades, optionally
        /// for one segment. The result is written through WriteReportFile rather than ToZipFile.
        /// </summary>
        public clsZipFile FoTradeconfirmation(string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcTradefile, string tcBooktype, string tcExchangeOperation) => WriteReportFile(Sauda(0, tcExchangecode + "|" + tcBooktypecode + "|" + tnSettlement, "", tdTransactiondate, tdTransactiondate, "", "(:seg = '' OR t.segment = :seg)", null, Param(":seg", tcExchangeOperation ?? "")), tcTradefile, "FoTradeConfirmation.csv", null);

        /// <summary>
        /// Reads charges whose period overlaps from..to; a null todate is open-ended. Credit is
        /// taken as of tdTransactiondate. With onlyError 1, only charges the credit does not cover
        /// remain, e.g. credit 400 against an amount of 500.
        /// </summary>
        public clsZipFile Subscriptionchargesstatus(DateTime tdTransactiondate, DateTime tdStartdate, DateTime tdEnddate, DateTime tdMarketdate, string tcOptiontyp, int tnOnlyError, int tnAddmethod, string tcSelection, DateTime tdVardate) => ToZipFile(GetDataTable("SELECT * FROM (SELECT t.*, clientname, " + Bal + ":td) creditbalance" + From("subscriptioncharge") + "fromdate <= :to AND (todate IS NULL OR todate >= :from)" + F("clientcode", "cl") + ") r WHERE :err <> 1 OR creditbalance < amount ORDER BY clientcode, chargecode", P(tdStartdate, tdEnddate, Param(":td", tdTransactiondate), Param(":cl", K(tcSelection)), Param(":err", tnOnlyError))));

        /// <summary>Lines: client|remarks.</summary>
        public clsZipFile SaveSebiExcep(ModBreakupParamSC _Param)
        {
            var lines = ReadUpload(_Param.FileName);
            // Upserts one remark per client for the date, so a client already stored for that date
            // gets its remarks replaced. RETURNING * makes the saved rows the result, and a line
            // holding only a client code stores an empty remark.
            return ToZipFile(GetDataTable("INSERT INTO actualsettlement (firmnumber, transactiondate, clientcode, remarks) SELECT :firm, :from, * FROM unnest(:cl, :r) ON CONFLICT (firmnumber, transactiondate, clientcode) DO UPDATE SET remarks = excluded.remarks RETURNING *", P(_Param.TransDate, _Param.TransDate, Param(":cl", lines.Select(f => f[0]).ToArray()), Param(":r", lines.Select(f => f.Length > 1 ? f[1] : "").ToArray()))));
        }

        /// <summary>
        /// Ledger amounts up to the date are split by the :cash and :fo exchange lists; an exchange
        /// in both lists counts in both columns but once in the net. Amounts keep the ledger's
        /// sign, unlike Bal's negated sum.
        /// </summary>
        public clsZipFile cashplusfonetoutstandingposition(ModNetPosParam _param) => ToZipFile(GetDataTable("SELECT clientcode, clientname, sum(CASE WHEN exchangecode = ANY(string_to_array(:cash, ',')) THEN amount ELSE 0 END) cashbalance, sum(CASE WHEN exchangecode = ANY(string_to_array(:fo, ',')) THEN amount ELSE 0 END) fobalance, sum(amount) netbalance" + From("ledger") + "voucherdate <= :to AND exchangecode = ANY(string_to_array(:cash || ',' || :fo, ','))" + F("clientcode", "cl") + " GROUP BY 1, 2 ORDER BY 1", P(_param.AsOnDate, _param.AsOnDate, Param(":cash", K(_param.CashExchanges)), Param(":fo", K(_param.FoExchanges)), Param(":cl", K(_param.ClientFilter)))));
    }
}
