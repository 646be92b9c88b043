/*
 * Builds the per-client bill summary from the ledger and handles the MTF transfer, which lists
 * clients' buys that can move into the MTF product and then moves them with a journal for the
 * funded value. Billsummary runs one grouped ledger query and returns it either zipped or, for the
 * web service, through SmsList; DosBillSum prints a saved summary. The MTF methods share From,
 * which appends its binds to the caller's list and returns the common from/where text. As a
 * result, Candidates lists exactly the set of trades that SaveSebimtfSaudaothertransfer updates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllBillSummary : bllBase
    {
        public bllBillSummary(modUser user) : base(user)
        {
        }

        /// <summary>Per client: the bills ('BL') of the transaction date of the settlements in tcBillsumfilter (blank: all), the other postings (other settlements' bills too) to the ledger date
        /// (JVs when asked; cheques once cleared with tnClearbalance 1), their net, the margin when asked. Web-service form: tcLedgersumfilter names the JVs' settlements, not clients.</summary>
        public clsZipFile Billsummary(string tcBackend, int tnDatasessionid, string tcDbfalias, int tnIncludejv, int tnAngleselection, string tcBillsumfilter, string tcLedgersumfilter, DateTime tdLedgerdate, int tnClearbalance, DateTime tdTransactiondate, int tnIncludefinancialbalance, int tnIncludeMargin, out int nCclposting, int tnIncludefomarginaccount, bool tlWebService = false)
        {
            // Takes the firm's highest softwarebehaviour.ncclposting, or 0 when no row exists.
            nCclposting = Convert.ToInt32(ExecuteScalar("select coalesce(max(ncclposting), 0) from softwarebehaviour where firmnumber = :firm", Param(":firm", User.FirmNumber)));
            // The bill column takes 'BL' postings dated exactly on the transaction date whose
            // settlement number, or exchange|book|settlement key, is in the filter. The ledger
            // column takes every other posting up to the ledger date, so bills of other dates or
            // settlements land there. JVs count only when tnIncludejv is 1, and in web-service
            // form only for the named settlements; with tnClearbalance 1, a cheque counts once it
            // has a clearance date. For example, with filter 101, a BL of 500 on the transaction
            // date plus a receipt of -300 gives 500, -300 and a net of 200.
            DataTable rows = GetDataTable(@"select clientcode, clientname, bill, ledger, bill + ledger net, margin from (select c.clientcode, c.clientname,
    coalesce(sum(l.amount) filter (where l.vouchertype = 'BL' and l.voucherdate = :tdate and (:setts = '' or string_to_array(:setts, ',') && array[l.settlementno::text, concat_ws('|', l.exchangecode, l.booktypecode, l.settlementno)])), 0) bill,
    coalesce(sum(l.amount) filter (where (l.vouchertype <> 'BL' or l.voucherdate <> :tdate or not (:setts = '' or string_to_array(:setts, ',') && array[l.settlementno::text, concat_ws('|', l.exchangecode, l.booktypecode, l.settlementno)])) and l.voucherdate <= :ldate and (l.vouchertype <> 'JV' or :jv = 1 and (:swap = '' or concat_ws('|', l.exchangecode, l.booktypecode, l.settlementno) = any(string_to_array(:swap, ',')))) and (:clear = 0 or l.chequeno is null or l.clearancedate is not null)), 0) ledger,
    case when :margin = 1 then (select marginamount from clientmargin m where m.firmnumber = c.firmnumber and m.clientcode = c.clientcode and margindate <= :ldate order by margindate desc limit 1) end margin
  from clientmaster c join ledger l on l.firmnumber = c.firmnumber and l.clientcode = c.clientcode
 where c.firmnumber = :firm and (:clients = '' or c.clientcode = any(string_to_array(:clients, ','))) group by c.firmnumber, c.clientcode, c.clientname) b
 where bill <> 0 or ledger <> 0 order by case when :angle = 1 then clientname else clientcode end",
                Param(":firm", User.FirmNumber), Param(":tdate", tdTransactiondate.Date), Param(":ldate", tdLedgerdate.Date), Param(":setts", bllShortageDelivery.SettlementKeys(tcBillsumfilter)),
                Param(":jv", tnIncludejv), Param(":clear", tnClearbalance), Param(":margin", tnIncludeMargin), Param(":clients", tlWebService ? "" : tcLedgersumfilter ?? ""),
                Param(":swap", tlWebService ? bllShortageDelivery.SettlementKeys(tcLedgersumfilter) : ""), Param(":angle", tnAngleselection));
            // Web-service callers get SmsList's form of the rows; every other caller gets the
            // zipped table.
            return tlWebService ? SmsList(rows) : ToZipFile(rows);
        }

        /// <summary>The bill summary rows that cZipFileName holds, written under the name calledFor gives.</summary>
        public clsZipFile DosBillSum(string cZipFileName, string calledFor, int tnCopies, string CompName, string TranDate, string LedgerDate)
        {
            // The named file is read from the download area and unpacked as a DataTable. It is
            // printed under six fixed headings that match Billsummary's columns.
            DataTable rows = Compressor.DecompExecute<DataTable>(File.ReadAllBytes(getDownloadPath(SafeFileName(cZipFileName, ""))));
            string outputType;
            return PrintFile(rows, calledFor, 1, "BillSummary", "Client,Name,Bill,Ledger,Net,Margin", out outputType, CompName, tnCopies);
        }

        /// <summary>MTF clients' (clientmaster.sebimtf) buys in the settlement (or the T+1 book's) not yet in the MTF product, of MTF-eligible scrips unless asked;
        /// keys: "client:scrip" pairs to keep (blank: all); direct 1 leaves out direct clients. Its binds are added to binds.</summary>
        string From(List<OracleParameter> binds, int product, string exch, string book, int sett, string t1book, int t1sett, int nonEligible, string keys, int direct)
        {
            // The binds go into the caller's list, so the caller must pass that same list when it
            // runs the SQL. The product is bound as text to compare with productcode.
            binds.AddRange(new[] { Param(":firm", User.FirmNumber), Param(":product", product.ToString()), Param(":exch", exch ?? ""), Param(":book", book ?? ""), Param(":sett", sett),
                Param(":t1book", t1book ?? ""), Param(":t1sett", t1sett), Param(":nonelig", nonEligible), Param(":keys", keys), Param(":direct", direct) });
            // Selects only buys (quantity above 0) of clients flagged sebimtf that are not already
            // in the product, where a null product counts as blank. Trades must be on the
            // exchange, in either the main book and settlement or the T+1 pair. A keys value such
            // as C1:INFY,C2:TCS keeps only those client:scrip pairs.
            return @" from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode join scripmaster s on s.scripcode = t.scripcode
 where t.firmnumber = :firm and c.sebimtf and (:nonelig = 1 or s.mtfeligible) and t.quantity > 0 and coalesce(t.productcode, '') <> :product and t.exchangecode = :exch
   and (t.booktypecode = :book and t.settlementno = :sett or t.booktypecode = :t1book and t.settlementno = :t1sett)
   and (:keys = '' or t.clientcode || ':' || t.scripcode = any(string_to_array(:keys, ',')))
   and (:direct = 0 or t.clientcode not in (select clientcode from directclientmaster where firmnumber = :firm))";
        }

        clsZipFile Candidates(int product, string exch, string book, int sett, string t1book, int t1sett, int nonEligible, int direct = 0)
        {
            // Lists the candidate trades without changing them, with value as quantity times rate.
            // Keys are blank, so every matching trade is listed.
            var binds = new List<OracleParameter>();
            return ToZipFile(GetDataTable("select t.tradeid, t.clientcode, t.scripcode, t.quantity, t.rate, t.quantity * t.rate as value" +
                From(binds, product, exch, book, sett, t1book, t1sett, nonEligible, "", direct) + " order by 2, 1", binds.ToArray()));
        }

        /// <summary>Moves the MTF clients' trades (the file's "client|scrip" lines, else all) to the MTF product and the square-off book and settlement (the T+1 book's
        /// to the T+1 square-off ones), and posts
        /// a journal crediting each client the value funded against the offset account. The rows moved, each with the journal's message.</summary>
        public clsZipFile SaveSebimtfSaudaothertransfer(int tnProductcode, string tcSebimtfxmlfile, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, DateTime tdTransactiondate, int tnIgnoremargincheck, string tcProducttype, string tcCashsettlementfilter, bool tnSaveNormalTrade, DateTime tdPreviousdate, DateTime tdBankpreviousdate, int tnClearBalance, DateTime tdFinancedate, int tnIncludefo, int tnApplyelmonNormalstk, DateTime tdVardate, int tnIncludenormalstk, int tnIncludemarginac, DateTime tdSqoffdate, DateTime tdGlobalstartdate, DateTime tdFundedstockdate, DateTime tdSpandate, int tnIncludemarginbenstocks, DateTime tdPoadate, string tcSebimtfMainxmlfile, int tnStopfurthertransfer, int tnIncludenoneligible, string tcVoucherseries, DateTime tdVoucherdate, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, string tcSeriestag, string tcOffsettaccount, int tnSqoffsebimtffirst, int tnFundedstockatcost, int tnSebimtfinbothexchng, int tnIgnoreIntradayTrades, int tnMarksebimtffirst, int tnIncluderepledge, int tnCtclDefaultSquareoff, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement, int tnControlbuyingpower, int tnExcludedirectclients, int tnUsemarginaccount, int tnMovenormalsaletomtf, DateTime tdTminus1date, int tnTodeliverforsale, int tnIgnorefreestocks)
        {
            // The first two fields of each upload line become one client:scrip key. A blank file
            // name keeps every candidate.
            string keys = string.IsNullOrWhiteSpace(tcSebimtfxmlfile) ? "" : string.Join(",", ReadUpload(tcSebimtfxmlfile).Select(f => f[0].Trim() + ":" + f[1].Trim()));
            // The square-off binds are added first, and From appends the rest to the same list
            // before the update runs.
            var binds = new List<OracleParameter> { Param(":sqexch", tcSqExchangecode ?? ""), Param(":sqbook", tcSqbooktypcode ?? ""), Param(":sqsett", tnSqsettlement),
                Param(":t1sqbook", tcT1Sqbooktypcode ?? ""), Param(":t1sqsett", tnT1Sqsettlement) };
            // A trade in the T+1 book and settlement takes the T+1 square-off book and settlement
            // when those are set; other trades take the square-off values. A blank or zero target
            // keeps the trade's own value. For example, a T+1 trade with t1sqsett 0 and sqsett 55
            // moves to settlement 55.
            const string t1 = "m.booktypecode = :t1book and m.settlementno = :t1sett and ";
            // The returning clause yields each moved row with its values after the move.
            DataTable moved = GetDataTable("update trades m set productcode = :product, exchangecode = coalesce(nullif(:sqexch, ''), m.exchangecode), booktypecode = case when " + t1 +
                ":t1sqbook <> '' then :t1sqbook else coalesce(nullif(:sqbook, ''), m.booktypecode) end, settlementno = case when " + t1 + ":t1sqsett > 0 then :t1sqsett " +
                "when :sqsett > 0 then :sqsett else m.settlementno end where m.tradeid in (select t.tradeid" +
                From(binds, tnProductcode, tcExchangecode, tcBooktypecode, tnSettlement, tcT1Booktypecode, tnT1Settlement, tnIncludenoneligible, keys, tnExcludedirectclients) +
                ") returning m.tradeid, m.clientcode, m.scripcode, m.quantity, m.rate, m.quantity * m.rate as value", binds.ToArray());
            // When nothing moved, no journal is posted and null is returned.
            if (moved.Rows.Count == 0)
                return null;
            // The non-blank narration parts are joined with single spaces.
            string narration = string.Join(" ", new[] { tcNarration1, tcNarration2, tcNarration3, tcNarration4 }.Where(n => !string.IsNullOrWhiteSpace(n)));
            // Sums the funded value per client as invariant-culture text, so the decimal point
            // does not depend on locale. For example, trades of 1000.50 and 500 give 1500.50.
            var funded = moved.Rows.Cast<DataRow>().GroupBy(r => (string)r["clientcode"], r => Convert.ToDecimal(r["value"])).ToDictionary(g => g.Key, g => g.Sum().ToString(CultureInfo.InvariantCulture));
            // Each client gets a line client|0|value, and then the offset account gets
            // offset|total|0. The two sides therefore carry the same total; for example, clients
            // at 1500.50 and 200 give an offset line with 1700.50.
            string journal = new bllCashBankPayDetails(User).JournalProcedure(new JournalParam { VoucherDate = tdVoucherdate, Narration = narration,
                Details = string.Join("\n", funded.Select(g => g.Key + "|0|" + g.Value).Concat(new[] { tcOffsettaccount + "|" + Convert.ToString(moved.Compute("sum(value)", ""), CultureInfo.InvariantCulture) + "|0" })) }, tcVoucherseries);
            // Every moved row carries the message that JournalProcedure returned.
            moved.Columns.Add("voucher");
            foreach (DataRow row in moved.Rows)
                row["voucher"] = journal;
            return ToZipFile(moved);
        }

        public clsZipFile SebimtfSaudaOthtransfer(int tnProductcode, string tcProducttype, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, int tnIgnoremargincheck, int tnSebimtfinboth, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement)
        {
            // Here non-eligible scrips are always left out and direct clients are kept.
            return Candidates(tnProductcode, tcExchangecode, tcBooktypecode, tnSettlement, tcT1Booktypecode, tnT1Settlement, 0);
        }

        public clsZipFile SebimtfSaudatransfer(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, DateTime tdPreviousdate, DateTime tdBankpreviousdate, int tnClearBalance, DateTime tdFinancedate, int tnIncludefo, int tnApplyelmonNormalstk, DateTime tdVardate, int tnIncludenormalstk, int tnIncludemarginac, DateTime tdSqoffdate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, DateTime tdGlobalstartdate, DateTime tdFundedstockdate, DateTime tdSpandate, int tnIncludemarginbenstocks, DateTime tdPoadate, int tnIncludenoneligible, int tnFundedstockatcost, int tnMarksebimtffirst, int tnSebimtfinbothexchng, int tnIncluderepledge, int tnCtclDefaultSquareoff, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement, int tnExcludedirectclients)
        {
            // Gives the same listing as SebimtfSaudaOthtransfer, but uses the caller's eligibility
            // and direct-client choices.
            return Candidates(tnProductcode, tcExchangecode, tcBooktypecode, tnSettlement, tcT1Booktypecode, tnT1Settlement, tnIncludenoneligible, tnExcludedirectclients);
        }
    }
}
