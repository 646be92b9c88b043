/*
 * Sums each client's unposted printing charges with GST and posts them as one journal voucher
 * through bllCashBankPayDetails. It then stamps the charged printingcharge rows with the voucher
 * number, so later runs skip them. POA instructions follow a similar path: each is charged at its
 * exchange's rate and then flagged as charged. Other methods build a journal import file from a
 * supplied list, reconcile dividends against ledger credits, export a client's payment and receipt
 * entries, and post uploaded entries as a journal followed by a bank receipt. Charges and
 * PostJournal share GstColumns, and its positions link each GST code to its result column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Printing charges (printingcharge) and POA instruction charges, posted to clients as journal vouchers.</summary>
    public class bllPrintingcharges : bllBase
    {
        public bllPrintingcharges(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The order matters. Element i of the gstCodes array is bound as :cgst, :sgst, :igst and
        /// :ugst in this order, and its tax is read back from the column with the same name.
        /// </summary>
        static readonly string[] GstColumns = { "cgst", "sgst", "igst", "ugst" };

        /// <summary>Per client, the uncharged copies printed in the period, their charge and its GST at the client's rate for each code (globalcharges);
        /// of the clients on the exchange (segments), and listed in clients, when given.</summary>
        DataTable Charges(DateTime from, DateTime to, string[] gstCodes, string exchange, string clients)
        {
            var binds = new List<OracleParameter> { Param(":firm", User.FirmNumber), Param(":d1", from.Date), Param(":d2", to.Date), Param(":exch", exchange ?? ""), Param(":clients", clients) };
            // The select below refers to all four GST binds, so callers of Charges pass exactly
            // four codes. A null code is bound as "", finds no rate and yields 0 tax.
            binds.AddRange(gstCodes.Select((code, i) => Param(":" + GstColumns[i], code ?? "")));
            // Each GST column is the client's total charge times its globalcharges rate for that
            // code, divided by 100 and rounded to 2 places. For example, a charge of 250.00 at 9
            // gives 22.50, and a client with no rate row gets 0. Only rows without a voucherno in
            // the date range count. An empty exchange or client list switches that filter off. A
            // client whose segments is null passes any exchange, because coalesce substitutes the
            // exchange itself.
            return GetDataTable("select p.clientcode, c.clientname, sum(p.copies) as copies, sum(p.charge) as charge" +
                string.Concat(GstColumns.Select(g => ", round(sum(p.charge) * coalesce((select rate from globalcharges where firmnumber = :firm and clientcode = p.clientcode and chargecode = :" + g + "), 0) / 100, 2) as " + g)) +
                " from printingcharge p join clientmaster c on c.firmnumber = p.firmnumber and c.clientcode = p.clientcode where p.firmnumber = :firm and p.voucherno is null " +
                "and p.printdate between :d1 and :d2 and (:exch = '' or :exch = any(string_to_array(coalesce(c.segments, :exch), ','))) " +
                "and (:clients = '' or p.clientcode = any(string_to_array(:clients, ','))) group by p.clientcode, c.clientname order by 1", binds.ToArray());
        }

        public clsZipFile getPrintingChargesdet(DateTime tdStartdate, DateTime tdEnddate, string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode, string tcUgstchargecode, string tcExchangecode, string tcBooktypecode)
        {
            // Preview of every client's pending charges for the period; nothing is posted or
            // marked.
            return ToZipFile(Charges(tdStartdate, tdEnddate, new[] { tcCgstchargecode, tcSgstchargecode, tcIgstchargecode, tcUgstchargecode }, tcExchangecode, ""));
        }

        /// <summary>One journal: each client debited its charge and GST, account credited the charges, each GST code its GST.</summary>
        string PostJournal(DataTable rows, string[] gstCodes, string account, DateTime date, string series, string exchange, string bookType, params string[] narration)
        {
            string text = string.Join(" ", narration).Trim();
            Func<string, decimal> total = c => rows.Rows.Cast<DataRow>().Sum(r => (decimal)r[c]);
            // Each client line debits its charge plus the GST columns for the given codes. Each
            // GST code line credits the total of its column, and the account line credits the
            // total charge, so the journal nets to zero. Example: a charge of 100 with cgst 9 and
            // sgst 9 gives client +118, the two codes -9 each and the account -100. With no codes,
            // as on the POA path, a client line is just its charge.
            var lines = rows.Rows.Cast<DataRow>().Select(r => Tuple.Create((string)r["clientcode"], (decimal)r["charge"] + gstCodes.Select((g, i) => (decimal)r[GstColumns[i]]).Sum(), text, false))
                .Concat(gstCodes.Select((g, i) => Tuple.Create(g, -total(GstColumns[i]), text, false))).ToList();
            lines.Add(Tuple.Create(account, -total("charge"), text, false));
            // Zero-amount lines are dropped before posting, so a GST code with no tax adds no
            // ledger line. The voucher number that comes back then tags every ledger row of that
            // voucher with the book type; a null book type is stored as "".
            string voucherNo = new bllCashBankPayDetails(User).Post(null, "JV", date, lines.Where(l => l.Item2 != 0).ToList(), null, series, null, null, exchange);
            ExecuteNonQuery("update ledger set booktypecode = :book where firmnumber = :firm and voucherno = :no", Param(":book", bookType ?? ""), Param(":firm", User.FirmNumber), Param(":no", voucherNo));
            return voucherNo;
        }

        /// <summary>Posts the uncharged charges up to the date of the clients the file's lines start with ("client|..."), and marks them charged.</summary>
        public clsZipFile updateprintingchrg(string tcxmlfilename, string tcJvseriescode, string tcDebitac, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, string tcExchcode, string tcBooktype, string tcCgstchargecode, string tcSgstchargecode, string tcIgstchargecode, string tcUgstchargecode)
        {
            // Only the first field of each upload line is used. It is trimmed and comma-joined for
            // the string_to_array filter.
            string clients = string.Join(",", ReadUpload(tcxmlfilename).Select(f => f[0].Trim()));
            string[] codes = { tcCgstchargecode, tcSgstchargecode, tcIgstchargecode, tcUgstchargecode };
            // The period starts in 1900, so every unposted charge up to the journal date is
            // included. An empty upload skips the query.
            DataTable rows = clients == "" ? new DataTable() : Charges(new DateTime(1900, 1, 1), tdJvdate, codes, tcExchcode, clients);
            // Nothing is posted when none of the listed clients has pending charges.
            if (rows.Rows.Count == 0)
                return null;
            string voucherNo = PostJournal(rows, codes, tcDebitac, tdJvdate, tcJvseriescode, tcExchcode, tcBooktype, tcNarration1, tcNarration2, tcNarration3, tcNarration4);
            // The conditions repeat the Charges filter: firm, no voucher, date up to the journal
            // date, and client among those posted. The exchange filter applies to the whole
            // client, so the rows stamped here are exactly the rows that were summed.
            ExecuteNonQuery("update printingcharge set voucherno = :no where firmnumber = :firm and voucherno is null and printdate <= :d and clientcode = any(string_to_array(:clients, ','))",
                Param(":no", voucherNo), Param(":firm", User.FirmNumber), Param(":d", tdJvdate.Date), Param(":clients", string.Join(",", rows.Rows.Cast<DataRow>().Select(r => r["clientcode"]))));
            return ToZipFile(GetDataTable("select voucherno, voucherdate, clientcode, amount, narration from ledger where firmnumber = :firm and voucherno = :no order by entryid",
                Param(":firm", User.FirmNumber), Param(":no", voucherNo)));
        }

        /// <summary>A journal import file (date|series|account|debit|credit|narration): each client debited its amount (tnAmmount when it has none), tcDebitac credited the total.</summary>
        public clsZipFile createjvformat(List<ScReciptImport> mList2, string tcxmlfilename, string tcFilepath, string tcJvseriescode, string tcDebitac, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, double tnAmmount)
        {
            var table = new DataTable();
            foreach (string column in "jvdate,series,account,debit,credit,narration".Split(','))
                table.Columns.Add(column, typeof(object));
            string narration = string.Join(" ", tcNarration1, tcNarration2, tcNarration3, tcNarration4).Trim();
            double total = 0;
            foreach (ScReciptImport row in mList2 ?? new List<ScReciptImport>())
            {
                // An amount of exactly 0 falls back to tnAmmount. With amounts 0 and 50 and
                // tnAmmount 20, the clients are debited 20 and 50 and tcDebitac is credited 70.
                double amount = row.Amount != 0 ? row.Amount : tnAmmount;
                total += amount;
                table.Rows.Add(tdJvdate.Date, tcJvseriescode, row.ClientCode, amount, 0, narration);
            }
            // The balancing credit row is added only when there is at least one client row, so a
            // null or empty list writes a table with no rows.
            if (table.Rows.Count > 0)
                table.Rows.Add(tdJvdate.Date, tcJvseriescode, tcDebitac, 0, total, narration);
            return WriteReportFile(table, tcxmlfilename, "JvFormat.csv", null);
        }

        /// <summary>The uncharged POA instructions (dpinstruction kind Q) of the date and exchange, each charged the exchange's POA rate % of
        /// its value, at least the minimum (benchargesetup); writes their file and posts the charges (tcDebitac credited).</summary>
        public clsZipFile getPoaInstructions(string tcXmlfile, string tcFilepath, DateTime tdTransactiondate, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcDebitac, out string tcOutputfile, out clsZipFile vDatFile)
        {
            // Each charge is quantity × rate × chargerate / 100, raised to minimumcharge and
            // rounded to 2 places. For example, 100 × 250 at 0.05 gives 12.50, which becomes 20 if
            // the minimum is 20. An exchange with no POA setup gives 0, and only setups with an
            // empty booktypecode match.
            DataTable rows = GetDataTable("select d.instructionid, d.depository, d.clientcode, d.scripcode, d.quantity, d.rate, round(greatest(d.quantity * d.rate * coalesce(b.chargerate, 0) / 100, " +
                "coalesce(b.minimumcharge, 0)), 2) as charge from dpinstruction d left join benchargesetup b on b.firmnumber = d.firmnumber and b.optionname = 'POA' and b.exchangecode = d.exchangecode " +
                "and b.booktypecode = '' where d.firmnumber = :firm and d.kind = 'Q' and not d.charged and d.requestdate = :d and (:exch = '' or d.exchangecode = :exch) order by d.instructionid",
                Param(":firm", User.FirmNumber), Param(":d", tdTransactiondate.Date), Param(":exch", tcExchcode ?? ""));
            // The outputs are set before the empty check, so the caller always receives values
            // even when the method returns null.
            tcOutputfile = "";
            vDatFile = null;
            if (rows.Rows.Count == 0)
                return null;
            tcOutputfile = System.IO.Path.ChangeExtension(SafeFileName(tcXmlfile, "PoaInstructions"), ".dat");
            // The export holds only these four columns, separated by pipes.
            vDatFile = WriteExportFile(tcOutputfile, rows.DefaultView.ToTable(false, "depository", "clientcode", "scripcode", "quantity"), "|", false);
            // No GST codes are passed, so each instruction row debits its client with its charge
            // and tcDebitac is credited the total. A client with several instructions gets several
            // lines.
            PostJournal(rows, new string[0], tcDebitac, tdTransactiondate, tcSeriescode, tcExchcode, "", tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4);
            // Only the instruction ids just posted are flagged, so a rerun for the same date finds
            // nothing left to charge.
            ExecuteNonQuery("update dpinstruction set charged = true where instructionid = any(string_to_array(:ids, ',')::int[])",
                Param(":ids", string.Join(",", rows.Rows.Cast<DataRow>().Select(r => r["instructionid"]))));
            return ToZipFile(rows);
        }

        public clsZipFile GetExchangeDetails()
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by 1"));
        }

        /// <summary>Per scrip, the client's dividends against those credited to it.</summary>
        public clsZipFile getDivReconcilation(string tcClientcode, DateTime tdUptoDate) => ToZipFile(GetDataTable("select *, dividend - credited as difference from (select scripcode, scripname, " +
            "sum(amount) as dividend, (select coalesce(-sum(amount), 0) from ledger l where firmnumber = :firm and clientcode = :cl and voucherdate <= :d and narration ilike 'Dividend ' || scripname || '%') " +
            "as credited from poadividend join scripmaster using (scripcode) where firmnumber = :firm and clientcode = :cl and recorddate <= :d group by 1, 2) x order by 1",
            Param(":firm", User.FirmNumber), Param(":cl", tcClientcode), Param(":d", tdUptoDate.Date)));

        public clsZipFile getpaymentrecpt(string tcClientcode, DateTime tdEnddate, out string vFileName)
        {
            // Returns the client's non-cash/bank ledger entries up to the date whose vouchertype
            // ends in P or R.
            DataTable rows = GetDataTable("select clientcode, voucherno, amount, voucherdate from ledger where firmnumber = :firm and clientcode = :cl and voucherdate <= :d and not cashbank and " +
                "vouchertype similar to '%(P|R)' order by entryid", Param(":firm", User.FirmNumber), Param(":cl", tcClientcode), Param(":d", tdEnddate.Date));
            // The file name is built from the client code, and the export's zip name is returned.
            vFileName = WriteExportFile("PayRecpt_" + SafeFileName(tcClientcode, "") + ".txt", rows, "|", false).ZipName;
            return ToZipFile(rows);
        }

        /// <summary>Moves the file's entries to tcDebitac in a journal and receives their total into the bank.</summary>
        public clsZipFile updatepaymententries(string tcxmlfilename, string tcJvseriescode, string tcDebitac, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, DateTime tdJvdate, string tcReceiptseriescode, string tcbankcode, string tcChequenumber, out string vFileName, out string tcRecfile)
        {
            string text = string.Join(" ", tcNarration1, tcNarration2, tcNarration3, tcNarration4).Trim();
            // Field 0 is the account and field 2 the amount, parsed with the invariant culture and
            // negated so that each entry is credited. A malformed amount throws before anything is
            // posted.
            var lines = ReadUpload(tcxmlfilename).Select(f => Tuple.Create(f[0], -decimal.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture), text, false)).ToList();
            // Lines of 100 and 50 become -100 and -50, and tcDebitac is debited 150.
            decimal total = -lines.Sum(l => l.Item2);
            lines.Add(Tuple.Create(tcDebitac, total, text, false));
            var post = new bllCashBankPayDetails(User);
            Func<string, DataTable> voucher = no => GetDataTable("select voucherno, clientcode, amount, chequeno from ledger where voucherno = :no", Param(":no", no));
            // The journal is posted first, then a bank receipt that debits tcbankcode with the
            // total and credits tcDebitac. tcDebitac therefore nets to zero across the two
            // vouchers.
            string jv = post.Post(null, "JV", tdJvdate, lines, null, tcJvseriescode, null, null), br = post.Post(null, "BR", tdJvdate, new[] { Tuple.Create(tcbankcode, total, text, true),
                Tuple.Create(tcDebitac, -total, text, false) }.ToList(), tcChequenumber, tcReceiptseriescode, null, null);
            // Each voucher's ledger lines are written to a comma-separated file named after its
            // voucher number, with the header flag set.
            vFileName = WriteExportFile(jv + ".csv", voucher(jv), ",", true).ZipName;
            tcRecfile = WriteExportFile(br + ".csv", voucher(br), ",", true).ZipName;
            return ToZipFile(voucher(jv));
        }
    }
}
