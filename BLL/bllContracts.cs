/*
 * Builds contract-note listings from one day's trades for the session firm. Filter assembles the
 * shared FROM and WHERE text and adds its parameters to a list that the caller owns. Each public
 * method first puts its own parameters in that list and appends its own conditions to the clause.
 * It then either aggregates per client through Due or selects detail rows. Results come back as
 * zip files, and some are also written as report files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllContracts : bllBase
    {
        public bllContracts(modUser user) : base(user)
        {
        }

        /// <summary>Lists comma-separated, settlements EXCH|BOOK|SETTL; bounced: the mail failed.</summary>
        string Filter(List<OracleParameter> b, DateTime date, string clients, string setl, int bounced, int entire, double start, double end, int ignSub, int ignE, int ignFam, int ignInst, string from = "", string to = "")
        {
            // Filter's parameters go into the caller's list, so that same list must be passed to
            // the query that uses the returned clause. Null clients, from and to become empty
            // strings, which switch their tests off.
            b.AddRange(new[] { Param(":firm", User.FirmNumber), Param(":d", date.Date), Param(":cl", clients ?? ""), Param(":setl", setl), Param(":bo", bounced), Param(":en", entire), Param(":cs", start),
                Param(":ce", end), Param(":is", ignSub), Param(":ie", ignE), Param(":if", ignFam), Param(":ii", ignInst), Param(":sc", from ?? ""), Param(":ec", to ?? "") });
            // A numeric flag of 0 disables its test. Otherwise, bounced keeps only clients whose
            // email has a log entry with sendstatus 'N' sent that day. ignSub and ignFam drop
            // clients with a remisier or a family code. ignE drops contract mode 'E' but keeps
            // null modes, and ignInst keeps only instmark 0. entire = 1 skips the contract-number
            // range. A non-empty from keeps client codes between from and to.
            return " FROM trades t JOIN clientmaster c ON c.firmnumber = t.firmnumber AND c.clientcode = t.clientcode WHERE t.firmnumber = :firm AND t.tradedate = :d AND " + bllTransactionDeletion.SettlementIn +
                " AND (:cl = '' OR t.clientcode" + Any + ":cl, ','))) AND (:bo = 0 OR EXISTS (SELECT 1 FROM emaillog e WHERE e.firmnumber = t.firmnumber AND e.sendstatus = 'N' AND e.sentat::date = :d " +
                "AND e.toaddress = c.email)) AND (:en = 1 OR t.contractno BETWEEN :cs AND :ce) AND (:is = 0 OR c.remissiercode IS NULL) AND (:ie = 0 OR c.contractmode IS DISTINCT FROM 'E') " +
                "AND (:if = 0 OR c.familycode IS NULL) AND (:ii = 0 OR t.instmark = 0) AND (:sc = '' OR t.clientcode BETWEEN :sc AND :ec)";
        }

        /// <summary>
        /// Opens a comma-list membership test whose two parentheses the caller closes.
        /// "t.clientcode" + Any + ":cl, ','))" reads t.clientcode = ANY(string_to_array(:cl, ',')),
        /// and one more ")" ends the enclosing OR group.
        /// </summary>
        const string Any = " = ANY(string_to_array(";

        /// <summary>
        /// Aggregates the filtered trades into one row per client and segment: first and last
        /// contract number, trade count, turnover (sum of absolute quantity times rate) and
        /// brokerage. It must run after Filter has filled b.
        /// </summary>
        DataTable Due(List<OracleParameter> b, string where, int merge, int angle, string name)
        {
            b.Add(Param(":nm", name ?? ""));
            // merge = 1 puts an empty segment in column 3, so grouping by columns 1 and 3 folds
            // all of a client's segments into one row. angle = 1 sorts by client name, anything
            // else by client code. An empty name matches every client through '%%'.
            return GetDataTable("SELECT t.clientcode, max(c.clientname) AS clientname, " + (merge == 1 ? "''" : "t.segment") + " AS segment, min(t.contractno) AS firstcontract, max(t.contractno) AS lastcontract, " +
                "count(*) AS trades, sum(abs(t.quantity) * t.rate) AS turnover, sum(t.brokerage) AS brokerage" + where + " AND c.clientname ILIKE '%' || :nm || '%' GROUP BY 1, 3 ORDER BY " + (angle == 1 ? 2 : 1), b.ToArray());
        }

        public clsZipFile Contclifilter(string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCashClientFilter, string tcFutureClientFilter, string tcDigitalClientFilter, string tcNameFilter)
        {
            // :dc lists clients to leave out. An empty value gives an empty array, so the NOT ANY
            // test excludes nobody.
            var b = new List<OracleParameter> { Param(":dc", tcDigitalClientFilter ?? "") };
            // Either print-bounced or only-failures switches on the bounced test, since 0 | 1 = 1.
            // This listing passes no settlement filter and 0 for ignoring institutional trades.
            string where = Filter(b, tdTransactiondate, bllTransactionDeletion.Keys(tcClientfilter, tcCashClientFilter, tcFutureClientFilter), "", tnPrintbouncedcontract | tnOnlyfailures, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, 0) +
                " AND NOT t.clientcode" + Any + ":dc, ','))";
            return ToZipFile(Due(b, where, 0, tnAnglselection, tcNameFilter));
        }

        public clsZipFile Contdigitalclifilter(DateTime tdTransactiondate, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter, string tcDigitalprovider, int tnPrintonlybounced, int tnPrintonlyFailures, string tcCashsettlementfilter, string tcFosettlementfilter, int tnIgnoreeconfirm, int tnIgnoreFamily, int tnMergecontract, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, string tcContractselfilter, int tnIgnoresubbroker, string tcFileLocation, int tnIgnoreinstitution, int tnSegment, int tnOnlyQrcodeclients, int tnOnlycommodityclients)
        {
            // An empty provider accepts every client. Segment 0 means all, 1 means CM and any
            // other value means FO. A nonzero commodity flag keeps clients whose comma-separated
            // segments name an exchange marked 'COM' in exchangemaster.
            var b = new List<OracleParameter> { Param(":pr", tcDigitalprovider ?? ""), Param(":sg", tnSegment), Param(":oc", tnOnlycommodityclients) };
            string where = Filter(b, tdTransactiondate, tcClientfilter, bllTransactionDeletion.Keys(tcCashsettlementfilter, tcFosettlementfilter), tnPrintonlybounced | tnPrintonlyFailures, tnEntirecontract,
                tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tnIgnoreinstitution) + " AND :pr IN ('', c.stpprovider) AND (:sg = 0 OR t.segment = CASE :sg WHEN 1 THEN 'CM' ELSE 'FO' END)" +
                " AND (:oc = 0 OR EXISTS (SELECT 1 FROM exchangemaster e WHERE e.segment = 'COM' AND e.exchangecode" + Any + "c.segments, ','))))";
            // The rows are written as a CSV at tcFileLocation, with digitalcontracts.csv as the
            // given name.
            return WriteReportFile(Due(b, where, tnMergecontract, tnAngleselection, tcClientnamefilter), tcFileLocation, "digitalcontracts.csv", "");
        }

        public clsZipFile derivativescontract(string tcExchangecode, string tcBooktypecode, string tcGroupName, int tnSettlement, string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine, string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, string tcStartClientCode, string tcEndClientCode, string ReportType, List<getSettlementMaster> _SelectedSettle, int tnIgnoreinstitution, out DataSet ds, out string vXmlFileName)
        {
            var b = new List<OracleParameter> { Param(":scr", tcScripfilter ?? "") };
            // The settlement filter is formed by bllTransactionDeletion.Keys from the selected
            // settlements plus, when tnSettlement is above zero, one more key
            // exchange|book|settlement built from the single choice.
            string setl = bllTransactionDeletion.Keys(bllTransactionDeletion.Keys(_SelectedSettle), tnSettlement > 0 ? tcExchangecode + "|" + tcBooktypecode + "|" + tnSettlement : "");
            // Only FO trades come back. tnSortorder = 1 sorts by scrip and then the first column;
            // otherwise angle 1 sorts by client name and any other angle by client code.
            DataTable rows = GetDataTable("SELECT t.*, c.clientname, t.quantity * t.rate AS value" +
                Filter(b, tdTransactiondate, tcClientfilter, setl, tnPrintbouncedcontract | tnOnlyfailures, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm,
                tnIgnoreFamily, tnIgnoreinstitution, tcStartClientCode, tcEndClientCode) + " AND t.segment = 'FO' AND (:scr = '' OR t.scripcode" + Any + ":scr, ','))) ORDER BY " +
                (tnSortorder == 1 ? "t.scripcode, 1" : tnAnglselection == 1 ? "c.clientname" : "t.clientcode"), b.ToArray());
            ds = new DataSet();
            // The DataSet gets a copy, which leaves rows free of any DataSet for the later calls;
            // a DataTable can belong to only one DataSet.
            ds.Tables.Add(rows.Copy());
            // The XML name is the written file's ZipName, or an empty string when WriteReportFile
            // returns null.
            vXmlFileName = WriteReportFile(rows.Copy(), Guid.NewGuid() + ".xml", "", "")?.ZipName ?? "";
            return ToZipFile(rows);
        }

        public clsZipFile MergedContract(string tcCashsettlementfilter, string tcFosettlementfilter, string tcSettlementfilter, string tcLedgerfilter, string tcDigitalfilter, string tcContractFilter, string tcBillChargesFilter, string tcClientfilter, string tcExchangefilter, DateTime tdTransactiondate, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine, string tcExchangeOperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, double tnStartcontractno, double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, int tnIgnoreinstitution, string tcStartClientCode, string tcEndClientCode, string tcDeliverystatus, int tnPrintatHo, out DataSet ds, out List<string> lstFiles, out string vXmlFileName, out string VOpenPosFile, bool tlLastTradetime, out string VFinanceBalFile, int tnClubbedmastersettings)
        {
            // The exchange, scrip, ledger (:lf) and contract filters are comma lists, and an empty
            // one means no filter. Contract numbers are matched as text.
            var b = new List<OracleParameter> { Param(":ex", tcExchangefilter ?? ""), Param(":scr", tcScripfilter ?? ""), Param(":lf", tcLedgerfilter ?? ""), Param(":cn", tcContractFilter ?? "") };
            // net is the negated value less all charges. Quantity 10 at rate 100 with brokerage 5
            // and no other charges gives -1005; a sale of -10 at the same rate gives 995. balance
            // uses :d, which only Filter registers; Filter runs while this string is built, so :d
            // is in b before the query runs.
            DataTable rows = GetDataTable("SELECT t.*, " +
                "-t.quantity * t.rate - t.brokerage - t.servicetax - t.trxcharges - t.sebifees - t.stampduty AS net, (SELECT sum(l.amount) FROM ledger l WHERE l.firmnumber = t.firmnumber " +
                "AND l.clientcode = t.clientcode AND l.voucherdate <= :d AND (:lf = '' OR l.clientcode" + Any + ":lf, ',')))) AS balance" + Filter(b, tdTransactiondate, tcClientfilter, bllTransactionDeletion.Keys(tcCashsettlementfilter, tcFosettlementfilter, tcSettlementfilter),
                tnPrintbouncedcontract | tnOnlyfailures, tnEntirecontract, tnStartcontractno, tnEndcontractno, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, tnIgnoreinstitution, tcStartClientCode, tcEndClientCode) +
                " AND (:ex = '' OR t.exchangecode" + Any + ":ex, ','))) AND (:scr = '' OR t.scripcode" + Any + ":scr, ','))) AND (:cn = '' OR t.contractno::text" + Any + ":cn, ','))) ORDER BY " +
                (tnSortorder == 1 ? "t.scripcode, 1" : "t.clientcode, 1"), b.ToArray());
            ds = new DataSet();
            // Here rows itself joins the DataSet; the report tables below are written from copies.
            ds.Tables.Add(rows);
            // Three tables are written as GUID-named CSV files in a fixed order: all rows, the FO
            // rows alone, and the distinct client and balance pairs (one per client, since balance
            // is per client). A file that is not written gives an empty name.
            lstFiles = new[] { rows, new DataView(rows, "segment = 'FO'", "", DataViewRowState.CurrentRows).ToTable(), new DataView(rows).ToTable(true, "clientcode", "balance") }
                .Select(t => WriteReportFile(t.Copy(), Guid.NewGuid() + ".csv", "", "")?.ZipName ?? "").ToList();
            // The list order decides which output gets which name: index 0 is the full file, 1 the
            // FO file and 2 the balance file.
            vXmlFileName = lstFiles[0];
            VOpenPosFile = lstFiles[1];
            VFinanceBalFile = lstFiles[2];
            return ToZipFile(rows);
        }
    }
}
