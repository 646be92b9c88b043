/*
 * Works out each client's margin shortfall and hands it out as reports, letters and lists. A
 * single parameterised query gives, per client, the margin due, ledger credit, collateral and
 * pledged stock, plus the shortfall left after them, under eleven on/off switches and several
 * client filters. Each public method calls it with its own switch array and dates. It then returns
 * the rows, writes them to a report file, keeps only clients in shortfall, or draws a PDF letter
 * for each such client. The switch array's positions are bound as :s0 to :s10, so its order must
 * match the query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace BLL
{
    public class bllMarginStatus : bllBase
    {
        public bllMarginStatus(modUser user) : base(user)
        {
        }

        /// <summary>Per client as of asOf: the latest margin due (clientmargin); its ledger credit (credits dated up to t1 too; with sw[0] only reconciled credits);
        /// approved cash-equivalent collateral after haircut; stock pledged for margin, with sw[1] POA stock moved to the pool up to pool, with sw[2] personal stock
        /// (openingstock X), at the last rate up to market (at the client's scrip valuation % with sw[3]); shortfall = margin less credit, collateral and stock.
        /// Clients: codes listed, code (angle 1: name) starting with main and holding sub, name holding name, with ledger rows from since, of the digital provider;
        /// leaving out e-contract (sw[4]), institution (sw[7]), custodial (sw[8]), SEBI MTF (sw[9]), commodity (sw[10]) clients; only bounced cheques (sw[5]) or failed mails (sw[6]).</summary>
        DataTable Status(int[] sw, DateTime asOf, DateTime t1, DateTime market, DateTime pool, string exchange, string clients, string main, string sub, string name, int angle,
            DateTime since = default(DateTime), string provider = "")
        {
            // Angle 1 makes main and sub match the client name instead of the code, and orders the
            // result by name. Main is a prefix match, while sub and name match anywhere, and null
            // filters act as empty ones that match everything. An empty client list leaves codes
            // unrestricted, and since left at its default skips the ledger-activity test.
            string col = angle == 1 ? "c.clientname" : "c.clientcode";
            // Credit is the negated ledger sum, so credit entries (negative amounts) count as
            // positive. The later t1 date extends only those credit entries, and sw[0] drops
            // unreconciled credits while debits always count. An empty exchange matches every
            // exchange code. Collateral worth 1000 with a 20 haircut counts as 800, and a scrip
            // without a valuation row counts at 100%. Shortfall is floored at 0: a margin due of
            // 1000 against credit 300, collateral 200 and stock 600 gives 0, not -100. Clients
            // with zero margin due are dropped.
            return GetDataTable(@"with s as (select c.clientcode, c.clientname, c.email,
 coalesce((select marginamount from clientmargin m where m.firmnumber = c.firmnumber and m.clientcode = c.clientcode and m.margindate <= :d order by m.margindate desc limit 1), 0) margindue,
 -coalesce((select sum(amount) from ledger l where l.firmnumber = c.firmnumber and l.clientcode = c.clientcode and :ex in ('', l.exchangecode)
   and (l.voucherdate <= :d or l.amount < 0 and l.voucherdate <= :t1) and (:s0 = 0 or l.amount > 0 or l.reconciled)), 0) credit,
 coalesce((select round(sum(value * (1 - haircut / 100)), 2) from cashequivalent q where q.firmnumber = c.firmnumber and q.clientcode = c.clientcode and q.approved and :ex in ('', q.exchangecode)), 0) collateral,
 coalesce((select round(sum(k.quantity * coalesce((select rate from trades t where t.scripcode = k.scripcode and t.segment = 'CM' and t.tradedate <= :mkt order by t.tradedate desc, t.tradeid desc limit 1), 0)
   * case when :s3 = 1 then coalesce((select valuation from scripvaluation v where v.firmnumber = c.firmnumber and v.clientcode = c.clientcode and v.scripcode = k.scripcode), 100) / 100 else 1 end), 2)
   from (select scripcode, quantity from pledgestock p where p.firmnumber = c.firmnumber and p.clientcode = c.clientcode and p.marginaccount and not p.unmarked
   union all select scripcode, quantity from poatransfer p where :s1 = 1 and p.firmnumber = c.firmnumber and p.clientcode = c.clientcode and p.kind = 'B' and p.poadate <= :pool
   union all select scripcode, quantity from openingstock o where :s2 = 1 and o.firmnumber = c.firmnumber and o.clientcode = c.clientcode and o.kind = 'X') k), 0) stock
 from clientmaster c where c.firmnumber = :firm and (cardinality(:cl) = 0 or c.clientcode = any(:cl)) and " + col + " ilike :main || '%' and " + col + @" ilike '%' || :sub || '%'
 and c.clientname ilike '%' || :nm || '%' and (:prov = '' or c.contractmode = 'E' and c.stpprovider = :prov) and (:s4 = 0 or coalesce(c.contractmode, '') <> 'E')
 and (:s7 = 0 or not c.isinstitution) and (:s8 = 0 or c.custodiancode is null) and (:s9 = 0 or not c.sebimtf)
 and (:s10 = 0 or not exists (select 1 from exchangemaster e where e.segment = 'COM' and e.exchangecode = any(string_to_array(c.segments, ','))))
 and (:since = '0001-01-01' or exists (select 1 from ledger x where x.firmnumber = c.firmnumber and x.clientcode = c.clientcode and x.voucherdate between :since and :d))
 and (:s5 = 0 or exists (select 1 from ledger b where b.firmnumber = c.firmnumber and b.clientcode = c.clientcode and b.bounced))
 and (:s6 = 0 or exists (select 1 from emaillog e where e.firmnumber = c.firmnumber and e.toaddress = c.email and e.sendstatus = 'N')))
select *, round(greatest(margindue - credit - collateral - stock, 0), 2) shortfall from s where margindue <> 0 order by " + (angle == 1 ? "2" : "1"),
                new[] { Param(":firm", User.FirmNumber), Param(":d", asOf.Date), Param(":t1", t1.Date), Param(":mkt", market.Date), Param(":pool", pool.Date), Param(":since", since.Date),
                    Param(":ex", exchange ?? ""), Param(":cl", bllBeneficiaryHolding.Codes(clients)), Param(":main", main ?? ""), Param(":sub", sub ?? ""), Param(":nm", name ?? ""),
                    Param(":prov", provider ?? "") }.Concat(sw.Select((v, i) => Param(":s" + i, v))).ToArray());
        }

        static DataTable Short(DataTable rows)
        {
            // Because the query floors shortfall at 0, this keeps exactly the clients who still
            // owe. ToTable builds a new table and leaves the input intact.
            return new DataView(rows, "shortfall > 0", "", DataViewRowState.CurrentRows).ToTable();
        }

        /// <summary>One margin-call letter (PDF) per client in shortfall; their file names.</summary>
        public string[] GetDataMarginexcircallPDF(int tnLatestcircular, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate, DateTime tdBentopooldate, int tnAngleselection, string tcClientfilter, int tnIncludePoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate, int tnClearbalance, int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, string tcClientNameFilter, int tnExcludeeconfirm, string FileMiddleName, int tnCustomreport, string reportTypeName, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, int tnMasterAsAddition, int tnBenToPoolActual, int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock, int tnSegment, int tnPersonalvalfactor, int tnUseAgreementNumber, int tnExcludecommodityclients, int tnIgnoreSEBIMTF, int tnEarlyPayinatfullvalue, int tnTransfermodeclearance)
        {
            // The order follows the query's switches sw[0] to sw[10]. tnEntireexchange 1 blanks
            // the exchange so that every exchange counts.
            var sw = new[] { tnClearbalance, tnIncludePoastocks, tnPersonalstocks, tnScripvarmargin, tnExcludeeconfirm, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tnIgnorecusaaccount, tnIgnoreSEBIMTF, tnExcludecommodityclients };
            DataTable rows = Short(Status(sw, tdEnddate, tdT1receiptsdate, tdMarketdate, tdBentopooldate, tnEntireexchange == 1 ? "" : tcExchangetype, tcClientfilter, tcMainstring, tcSubstring, tcClientNameFilter, tnAngleselection));
            // The font resolver is process-wide, so one is registered only when none is set yet,
            // before any XFont is created.
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
            return rows.Rows.Cast<DataRow>().Select(r =>
            {
                // Named from FileMiddleName and the client code, e.g. MarginCall_Q1_C01.pdf for Q1
                // and C01.
                string file = SafeFileName("MarginCall_" + FileMiddleName + "_" + r["clientcode"] + ".pdf", "MarginCall.pdf");
                var pdf = new PdfDocument();
                XGraphics g = XGraphics.FromPdfPage(pdf.AddPage());
                var font = new XFont("Arial", 10);
                // Three heading lines are followed by the five amounts as "name: value". Line i is
                // drawn at x 40, y 50 + 16i, so shortfall, the eighth line, sits at y 162. A null
                // report type prints as empty.
                string[] lines = new[] { reportTypeName, r["clientcode"] + " " + r["clientname"], "As of " + tdEnddate.ToString("dd/MM/yyyy") }
                    .Concat("margindue,credit,collateral,stock,shortfall".Split(',').Select(c => c + ": " + r[c])).ToArray();
                for (int i = 0; i < lines.Length; i++)
                    g.DrawString(lines[i] ?? "", font, XBrushes.Black, 40, 50 + 16 * i);
                // Each letter is saved in the download path, and the method returns the bare file
                // names in the query's order.
                pdf.Save(getDownloadPath(file));
                return file;
            }).ToArray();
        }

        /// <summary>The margin status rows; vXmlFileName the file holding them, ClientDet the clients in shortfall, loCompanyDetails the firm's name.</summary>
        public clsZipFile Marginexcircall(int tnLatestcircular, DateTime tdEnddate, string tcMainstring, string tcSubstring, string tcClispecfilter, DateTime tdTodaydate, DateTime tdBentopooldate, int tnAngleselection, string tcClientfilter, int tnIncludePoastocks, int tnScripvarmargin, int tnPersonalstocks, DateTime tdT1receiptsdate, int tnClearbalance, int tnEntireexchange, string tcExchangetype, DateTime tdMarketdate, DateTime tdVardate, int tnMasterstock, string tcClientNameFilter, int tnExcludeeconfirm, string FileMiddleName, int tnCustomreport, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, int tnMasterAsAddition, int tnBenToPoolActual, int tnIgnorecusaaccount, DateTime tdBentopoolenddate, int tnIncludelasclientstock, out List<string> vXmlFileName, out clsZipFile ClientDet, out string loCompanyDetails, int tnSegment, int tnPersonalvalfactor, int tnUseAgreementNumber, int tnExcludecommodityclients, int tnIgnoreSEBIMTF, int tnEarlyPayinatfullvalue, int tnTransfermodeclearance)
        {
            var sw = new[] { tnClearbalance, tnIncludePoastocks, tnPersonalstocks, tnScripvarmargin, tnExcludeeconfirm, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, tnIgnorecusaaccount, tnIgnoreSEBIMTF, tnExcludecommodityclients };
            DataTable rows = Status(sw, tdEnddate, tdT1receiptsdate, tdMarketdate, tdBentopooldate, tnEntireexchange == 1 ? "" : tcExchangetype, tcClientfilter, tcMainstring, tcSubstring, tcClientNameFilter, tnAngleselection);
            // A copy is handed to the writer, so the rows returned below stay apart from the table
            // written.
            clsZipFile file = WriteReportFile(rows.Copy(), "MarginStatus_" + FileMiddleName + ".csv", "MarginStatus.csv", null);
            // An empty list, not null, when no file comes back.
            vXmlFileName = file == null ? new List<string>() : new List<string> { file.ZipName };
            ClientDet = ToZipFile(Short(rows));
            // Convert.ToString turns a missing firm name (null or DBNull) into an empty string.
            loCompanyDetails = Convert.ToString(ExecuteScalar("select firmname from multicompany where firmnumber = :firm", Param(":firm", User.FirmNumber)));
            return ToZipFile(rows);
        }

        /// <summary>The clients in shortfall on the date who have a mail address.</summary>
        public clsZipFile GetMarginEmailDetails(DateTime tdTransDate)
        {
            // All eleven switches are off and the same date fills every date input, so no client
            // filters apply and credits dated after the date are not counted.
            DataTable rows = Short(Status(new int[11], tdTransDate, tdTransDate, tdTransDate, tdTransDate, "", "", "", "", "", 0));
            return ToZipFile(new DataView(rows, "email <> ''", "", DataViewRowState.CurrentRows).ToTable());
        }

        public clsZipFile Margincsvexport(int tnDatasessionid, string tcBackend, DateTime tdEnddate, DateTime tdTodaydate, DateTime tdBentopooldate, DateTime tdMarketdate, DateTime tdVardate, string tcFilepath, out string tcCsvfile, int tnScripvarmargin, int tnIgnoreSEBIMTF)
        {
            // Position 1 is on, so POA stock moved to the pool up to tdBentopooldate is always
            // valued. The credit date equals tdEnddate, so no early credits count.
            clsZipFile file = WriteReportFile(Status(new[] { 0, 1, 0, tnScripvarmargin, 0, 0, 0, 0, 0, tnIgnoreSEBIMTF, 0 }, tdEnddate, tdEnddate, tdMarketdate, tdBentopooldate, "", "", "", "", "", 0),
                tcFilepath, "MarginStatus.csv", null);
            // An empty name when no file is written.
            tcCsvfile = file == null ? "" : file.ZipName;
            return file;
        }

        /// <summary>The clients with a margin on the date and ledger rows from tdTranlessdate; p_ClientCntActiveFdr the active ones among them.</summary>
        public clsZipFile MarginClientList(DateTime tdTodaydate, DateTime tdTranlessdate, int tnAngleNumber, string tcClientfilter, string tcClientNameFilter, int tnExcludeeconfirm, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, DateTime tdVardate, int tnSegment, out int p_ClientCntActiveFdr, int tnExcludecommodityclients, int tnIgnoreSEBIMTF)
        {
            // tdTranlessdate is passed as since, so only clients with ledger rows from that date
            // to tdTodaydate appear. No stock or reconciliation switch is on.
            DataTable rows = Status(new[] { 0, 0, 0, 0, tnExcludeeconfirm, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, 0, tnIgnoreSEBIMTF, tnExcludecommodityclients },
                tdTodaydate, tdTodaydate, tdTodaydate, tdTodaydate, "", tcClientfilter, "", "", tcClientNameFilter, tnAngleNumber, tdTranlessdate);
            // Counts the active clients among the returned codes; no rows gives an empty array and
            // a count of 0.
            p_ClientCntActiveFdr = Convert.ToInt32(ExecuteScalar("select count(*) from clientmaster where firmnumber = :firm and active and clientcode = any(:cl)",
                Param(":firm", User.FirmNumber), Param(":cl", rows.Rows.Cast<DataRow>().Select(r => (string)r["clientcode"]).ToArray())));
            return ToZipFile(rows);
        }

        /// <summary>As MarginClientList, for the e-contract clients of the digital provider, written to tcFilepath.</summary>
        public clsZipFile Marginclientdigitallist(DateTime tdTransactiondate, DateTime tdTranlessdate, int tnAngleselection, int tnDatasessionid, string tcClientfilter, string tcClientnamefilter, int tnExcludeeconfirm, string tcDigitalprovider, string tcFilepath, string ExistingZipFileName, int tnPrintonlybounced, int tnPrintonlyFailures, int tnIgnoreinstitution, DateTime tdVardate, int tnSegment, int tnExcludecommodityclients, int tnIgnoreSEBIMTF)
        {
            // A non-empty provider limits the rows to e-contract clients of that provider; an
            // empty one applies no such limit.
            return WriteReportFile(Status(new[] { 0, 0, 0, 0, tnExcludeeconfirm, tnPrintonlybounced, tnPrintonlyFailures, tnIgnoreinstitution, 0, tnIgnoreSEBIMTF, tnExcludecommodityclients },
                tdTransactiondate, tdTransactiondate, tdTransactiondate, tdTransactiondate, "", tcClientfilter, "", "", tcClientnamefilter, tnAngleselection, tdTranlessdate, tcDigitalprovider ?? ""), tcFilepath, "MarginDigital.csv", null);
        }

        /// <summary>The firm's margin-status declarations (setup parameters named MarginStatusDeclaration...) of the year; DownLoadLocation the download folder.</summary>
        public clsZipFile MarginStatusDeclarationDet(out string DownLoadLocation)
        {
            DownLoadLocation = getDownloadPath();
            // Matches parameter names starting with MarginStatusDeclaration in any case, for the
            // user's financial year only.
            return ToZipFile(GetDataTable("select parametername, parametervalue from setupparameters where firmnumber = :firm and financialyear = :fy and parametername ilike 'MarginStatusDeclaration%' order by 1",
                Param(":firm", User.FirmNumber), Param(":fy", User.FinancialYear)));
        }
    }
}
