/*
 * Builds contract-note data from a firm's trades. Settlements lists settlement masters by segment
 * and date overlap, leaving out keys already chosen, and getSettle and getDerSett expose it for
 * non-FO and FO. Range and Dates give the distinct clients or trade dates of a period. Rows, the
 * shared query, fills the # slot of each caller's SQL with the trades join, the settlement filter
 * and switchable client, bounce, sub-broker, e-confirm and family filters, binding the caller's
 * parameters ahead of the common ones. GenerateContract and derivativescontractPDF write its
 * result to files and return it zipped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class BLLContractFileGen : bllBase
    {
        public BLLContractFileGen(modUser user) : base(user)
        {
        }

        /// <summary>
        /// A settlement is kept when its segment test matches fo. A from of DateTime.MinValue sets
        /// :any, which drops the period test; otherwise it must start on or before to and end on or
        /// after from. Rows whose exchange|book|settlement key is in the list built from less are
        /// excluded.
        /// </summary>
        List<getSettlementMaster> Settlements(bool fo, DateTime from, DateTime to, List<getSettlementMaster> less) => GetList<getSettlementMaster>("select s.* from settlementmaster s join " +
            "exchangemaster using (exchangecode) where firmnumber = :firm and (segment = 'FO') = :fo and (:any or startdate <= :to and enddate >= :from) and exchangecode || '|' || " +
            "booktypecode || '|' || settlementno <> all(string_to_array(:x, ',')) order by 2, 3, 4", Param(":firm", User.FirmNumber), Param(":fo", fo), Param(":any", from == DateTime.MinValue),
            Param(":from", from.Date), Param(":to", to.Date), Param(":x", bllTransactionDeletion.Keys(less)));

        /// <summary>
        /// MinValue dates switch the period test off, so non-FO settlements of every period are
        /// candidates.
        /// </summary>
        public clsZipFile getSettle() => ToZipFile(Settlements(false, DateTime.MinValue, DateTime.MinValue, null));

        /// <summary>
        /// The same list is both zipped and handed back through derSettlements; settlements in
        /// lstFinalSettle are left out.
        /// </summary>
        public clsZipFile getDerSett(DateTime startDate, DateTime endDate, List<getSettlementMaster> lstFinalSettle, out List<getSettlementMaster> derSettlements) =>
            ToZipFile(derSettlements = Settlements(true, startDate, endDate, lstFinalSettle));

        /// <summary>
        /// Starts with a space and ends with "and ", so a caller appends its next condition
        /// directly; c is joined on firm and client code.
        /// </summary>
        const string Trades = " from trades t join clientmaster c using (firmnumber, clientcode) where firmnumber = :firm and ";

        /// <summary>
        /// E.g. Range("clientcode") yields one row per distinct client that traded between :d1 and
        /// :d2, sorted.
        /// </summary>
        string Range(string column) => "select distinct " + column + Trades + "tradedate between :d1 and :d2 order by 1";

        OracleParameter[] Dates(DateTime from, DateTime to) => new[] { Param(":firm", User.FirmNumber), Param(":d1", from.Date), Param(":d2", to.Date) };

        public clsZipFile GetClient(DateTime startDate, DateTime endDate) => ToZipFile(GetList<ContractFileGenerationSc>(Range("clientcode"), Dates(startDate, endDate)));

        public clsZipFile GetDateRange(DateTime startDate, DateTime endDate) => ToZipFile(GetDataTable(Range("tradedate"), Dates(startDate, endDate)));

        /// <summary>1 when the firm trades commodities; the out is the user's folder.</summary>
        public int getCommodity(out string tcProfileDownLoadFldr, string tcFirmNumber = "")
        {
            tcProfileDownLoadFldr = new bllDigitallySignedReports(User).getUserProfDownldLoctn();
            // sign turns any count into 0 or 1, e.g. 7 commodity settlements give 1 and none gives
            // 0; an empty firm argument falls back to the user's firm.
            return Convert.ToInt32(ExecuteScalar("select sign(count(*)) from settlementmaster join exchangemaster using (exchangecode) where segment = 'COM' and firmnumber = :firm",
                Param(":firm", string.IsNullOrEmpty(tcFirmNumber) ? User.FirmNumber : tcFirmNumber)));
        }

        /// <summary>#: the from and where of the filtered trades.</summary>
        DataTable Rows(string sql, List<getSettlementMaster> settlements, string clients, int bounced, int ignSub, int ignE, int ignFam, params OracleParameter[] more) => GetDataTable(
            "select tradeid, tradedate, contractno, clientcode, clientname, exchangecode, segment, scripcode, quantity, rate, brokerage" + sql.Replace("#", Trades + bllTransactionDeletion.SettlementIn +
            " and (:cl = '' or clientcode = any(string_to_array(:cl, ','))) and (:bo = 0 or email in (select toaddress from emaillog where sendstatus = 'N')) and (:is = 0 or remissiercode is null)" +
            " and (:ie = 0 or contractmode is distinct from 'E') and (:if = 0 or familycode is null)"), more.Concat(new[] { Param(":firm", User.FirmNumber), Param(":cl", clients ?? ""),
            Param(":setl", bllTransactionDeletion.Keys(settlements)), Param(":bo", bounced), Param(":is", ignSub), Param(":ie", ignE), Param(":if", ignFam) }).ToArray());

        /// <summary>The rows, FO open positions and balances, named after ReportLocation.</summary>
        public clsZipFile GenerateContract(DateTime startDate, DateTime endDate, List<getSettlementMaster> lstFinalSettle, List<ContractFileGenerationSc> lstFinalClient, int tnIgnoreinstitution, int tnIgnoresubbroker, int tnPrintbouncedcontract, int tnOnlyfailures, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcDigitalprovider, string tcreportLoc, int tnOnlyEConfirm, string ReportLocation, int tnAnglselection, int tnGSTContract, int tnEnableclearcorp, out List<string> VFilePaths, out string vXmlFilePath, out string datPath, out string VOpenPosFile, out string VFinanceBalFile, int tnClubbedmastersettings)
        {
            // netqty sums quantity per exchange, client and scrip over all selected rows, and
            // balance sums the client's ledger up to the end date. Ordering uses clientname
            // (column 5) when tnAnglselection is 1, else clientcode, then tradeid. Bounce and
            // failure flags are OR-ed, so 0|1 = 1 and either flag switches on the bounced-email
            // filter. A null client list joins to "", which disables the client filter.
            DataTable rows = Rows(", sum(quantity) over (partition by exchangecode, clientcode, scripcode) as netqty, (select sum(amount) from ledger l " +
                "where l.firmnumber = :firm and l.clientcode = c.clientcode and voucherdate <= :d2) as balance # and tradedate between :d1 and :d2 and (:ii = 0 or not isinstitution) and " +
                "(:oe = 0 or contractmode = 'E') order by " + (tnAnglselection == 1 ? 5 : 4) + ", 1", lstFinalSettle, string.Join(",", lstFinalClient?.Select(c => c.ClientCode) ?? new string[0]),
                tnPrintbouncedcontract | tnOnlyfailures, tnIgnoresubbroker, tnIgnoreeconfirm, tnIgnoreFamily, Param(":ii", tnIgnoreinstitution), Param(":oe", tnOnlyEConfirm),
                Param(":d1", startDate.Date), Param(":d2", endDate.Date));
            string name = SafeFileName(ReportLocation, "Contract");
            // vXmlFilePath keeps the bare name; only the write goes through getDownloadPath.
            rows.WriteXml(getDownloadPath(vXmlFilePath = name + ".xml"));
            // The names go in order XML, pipe-separated .dat, open positions, balances. Because
            // netqty repeats on each trade row of a pair, the distinct ToTable collapses them: a
            // client with FO trades of +10 and -4 in one scrip gives one line with 6. Balances
            // collapse to one line per client the same way.
            VFilePaths = new List<string> { vXmlFilePath, (datPath = WriteExportFile(name + ".dat", rows, "|", false).ZipName),
                (VOpenPosFile = WriteExportFile(name + "_Open.csv", new DataView(rows) { RowFilter = "segment = 'FO' and netqty <> 0" }.ToTable(true, "clientcode", "scripcode", "netqty"), ",", true).ZipName),
                (VFinanceBalFile = WriteExportFile(name + "_Balance.csv", new DataView(rows).ToTable(true, "clientcode", "balance"), ",", true).ZipName) };
            // The same rows are returned zipped, whatever files were written.
            return ToZipFile(rows);
        }

        /// <summary>The FO trades of the settlements listed, as XML.</summary>
        public clsZipFile derivativescontractPDF(List<getSettlementMaster> lstFinalClient, string tcClientfilter, int tnPrintbouncedcontract, int tnOnlyfailures, int tnAnglselection, bool tlContbillcombine, string tcScripfilter, int tnSortorder, int tnEntirecontract, Double tnStartcontractno, Double tnEndcontractno, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcCliinstfilter, string tcStartClientCode, string tcEndClientCode, out List<string> vXmlFileName)
        {
            // Only FO rows. An empty scrip filter or start client code disables that filter, and
            // :en = 1 skips the contract-number range. tnSortorder 1 puts scripcode (column 8)
            // first. The settlement list arrives as lstFinalClient and feeds :setl.
            DataTable rows = Rows("# and segment = 'FO' and (:scr = '' or scripcode = any(string_to_array(:scr, ','))) and (:en = 1 or contractno between :cs and :ce) and (:sc = '' or clientcode between :sc and :ec)" +
                " order by " + (tnSortorder == 1 ? "8, " : "") + (tnAnglselection == 1 ? 5 : 4) + ", 1", lstFinalClient, tcClientfilter, tnPrintbouncedcontract | tnOnlyfailures, tnIgnoresubbroker, tnIgnoreeconfirm,
                tnIgnoreFamily, Param(":scr", tcScripfilter ?? ""), Param(":en", tnEntirecontract), Param(":cs", tnStartcontractno), Param(":ce", tnEndcontractno),
                Param(":sc", tcStartClientCode ?? ""), Param(":ec", tcEndClientCode ?? ""));
            // A fresh GUID name gives each call its own XML file; that single name is returned in
            // the out list.
            rows.WriteXml(getDownloadPath((vXmlFileName = new List<string> { Guid.NewGuid() + ".xml" })[0]));
            return ToZipFile(rows);
        }
    }
}
