/*
 * Proposes, exports and records moves of stock held under power of attorney into the firm's
 * beneficiary account, to cover what clients owe. Proposals does the sizing: it joins each
 * client's ledger balance from RiskFactorRows and the value already moved under kind B with the
 * POA holdings from bllPOAPayin, then walks the holdings while spending each client's remaining
 * need on whole shares. Poabenformula and poatobeninstruction call it with their own filters, and
 * the instruction also writes a pipe-separated file. Export, slip, SMS and margin shortfall work
 * from an uploaded or exported file. setPoastkupdate records the upload as kind B, and a margin
 * file as kind P.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>POA stock moved to the firm's beneficiary account against clients' debits (poatransfer kind B).</summary>
    public class PoaToBenLogic : bllBase
    {
        public PoaToBenLogic(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Each access builds a new bllPOAPayin for the current User, so calls through it keep no
        /// state between them.
        /// </summary>
        bllPOAPayin Payin => new bllPOAPayin(User);

        /// <summary>
        /// PostgreSQL query for the earliest of the next ten days that falls Monday to Friday (ISO
        /// day below 6) and is not in holidaymaster, as DD/MM/YYYY. MIN gives NULL when no day in
        /// that window qualifies.
        /// </summary>
        internal const string NextWorkingDay = "SELECT to_char(MIN(d), 'DD/MM/YYYY') FROM generate_series(current_date + 1, current_date + 10, interval '1 day') d " +
            "WHERE EXTRACT(isodow FROM d) < 6 AND d::date NOT IN (SELECT holidaydate FROM holidaymaster)";

        /// <summary>POA holdings (where: PoaHoldings' condition) with the ledgerbalance; transferqty: while the debit (plus margin) is above ignoreAmount, the shares it needs at the rate after haircut.</summary>
        DataTable Proposals(string firms, DateTime asOf, double haircut, double ignoreAmount, bool includeMargin, string where = "true", params OracleParameter[] binds)
        {
            // An empty filter means the user's own firm. Spaces are stripped, so "01, 02" becomes
            // "01,02" before it is used as a list.
            firms = string.IsNullOrWhiteSpace(firms) ? User.FirmNumber : firms.Replace(" ", "");
            // Keyed "firm|client". ToDictionary throws if RiskFactorRows yields two rows for the
            // same client.
            var balances = RiskFactorRows(firms, "", asOf, haircut).Rows.Cast<DataRow>().ToDictionary(r => r["firmnumber"] + "|" + r["clientcode"], r => (decimal)r["ledgerbalance"]);
            // Per client, the value of stock already transferred under kind B, priced by the px
            // rows from the HoldingsSql prefix. This amount is later subtracted so that the same
            // debit is not covered twice.
            var moved = GetDataTable(HoldingsSql + "SELECT firmnumber || '|' || clientcode AS client, SUM(quantity * lastrate) AS value FROM poatransfer JOIN px USING (scripcode) WHERE kind = 'B' GROUP BY 1",
                Param(":asof", asOf.Date), Param(":firms", firms), Param(":exchanges", ""), Param(":clients", "")).Rows.Cast<DataRow>().ToDictionary(r => (string)r["client"], r => (decimal)r["value"]);
            // The where text and binds go straight to PoaHoldings. Only ledgerbalance is added
            // here, so transferqty must already be a column of the returned table.
            DataTable rows = Payin.PoaHoldings(firms, "", asOf, where, binds);
            rows.Columns.Add("ledgerbalance", typeof(decimal));
            // need carries over from row to row and is spent down across one client's holdings.
            decimal need = 0, balance, value;
            string client = null;
            foreach (DataRow row in rows.Rows)
            {
                // A client with no balance row gets 0, because TryGetValue sets balance to its
                // default.
                balances.TryGetValue(row["firmnumber"] + "|" + row["clientcode"], out balance);
                row["ledgerbalance"] = balance;
                // The assignment inside the comparison stores the new key and tells when it
                // changed, so need is reset only on a client's first row. A client's rows must
                // therefore be adjacent. Worked example: balance 10000, margin 2000 included, 4000
                // already moved, haircut 20 gives need = 10000 + 2000 − 4000 × 0.8 = 8800.
                if (client != (client = row["firmnumber"] + "|" + row["clientcode"]))
                    need = balance + (includeMargin ? (decimal)row["margin"] : 0) - (moved.TryGetValue(client, out value) ? value * (1 - (decimal)haircut / 100) : 0);
                // Continuing the example, rate 500 with haircut 20 gives price 400, and ceil(8800
                // / 400) = 22 shares, capped by a holding of 15. No shares are taken once need is
                // at or below ignoreAmount, or when the price is not positive.
                decimal price = (decimal)row["rate"] * (1 - (decimal)haircut / 100), qty = need <= (decimal)ignoreAmount || price <= 0 ? 0 : Math.Min((decimal)row["holding"], Math.Ceiling(need / price));
                row["transferqty"] = qty;
                // With the figures above, need drops to 8800 − 15 × 400 = 2800 for the next row.
                // Because of the ceiling, need can go negative, and every later row of that client
                // then gets 0.
                need -= qty * price;
            }
            return rows;
        }

        public clsZipFile Poabenformula(int tnDatasessionid, int tnAngleselection, DateTime tdTransactiondate, DateTime tdEffectivedate, DateTime tdFinupto, int tnIgnoreamount, string tcDematsettlementfilter, string tcBackend, short tnDisplayledgerbalances, short tnClearbalance, short tnIgnorefirmnumber, string tcFirmfilter, short tnIncludefobal, string tcBranchFilter, string tcDematdetails, int tnIncludemargin, string tcCashsettlementfilter, double tnHaircut, double tnIgnorevalfactor, string tcXmlFile, DateTime tdPoadate, int tnTransfermodeclearance, DateTime tdSpandate, int tnIgnoreSebimtf)
        {
            // When firm numbers are to be ignored, every firm in multicompany is joined into one
            // comma list. Otherwise the filter text is used, and an empty filter falls back to the
            // user's firm.
            string firms = tnIgnorefirmnumber == 1 ? string.Join(",", GetDataTable("select firmnumber from multicompany").Rows.Cast<DataRow>().Select(r => r[0])) : tcFirmfilter;
            // An empty branch key list selects every branch; otherwise branchcode must be one of
            // the comma-separated keys. :nomtf = 1 leaves out clients flagged sebimtf.
            DataTable rows = Proposals(firms, tdFinupto, tnHaircut, tnIgnoreamount, tnIncludemargin == 1, "(:br = '' or c.branchcode = any(string_to_array(:br, ','))) and (:nomtf <> 1 or not c.sebimtf)",
                Param(":br", bllTransactionDeletion.Keys(tcBranchFilter)), Param(":nomtf", tnIgnoreSebimtf));
            // The ledger balance is shown only on request.
            if (tnDisplayledgerbalances != 1)
                rows.Columns.Remove("ledgerbalance");
            // ToTable copies the view in its sort order, either client name then scrip or the
            // unsorted order.
            rows.DefaultView.Sort = tnAngleselection == 1 ? "clientname, scripcode" : "";
            return ToZipFile(rows.DefaultView.ToTable());
        }

        public clsZipFile Poatobenexport(string tcCertificateSubject, string tcDpid, string tcDepository, string tcPoadepository, string tcPoaXmlfile, DateTime tdExecutiondate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcExchangeOperation, int tnSpicePoa, long tnChequeno, string tcPoadpid, int tnDirectexport, int tnNsdledpm, string tcDpcode, int tnSettlementPocket, string tcLastExportedFile, string tcReasoncode, string tcReasondesc, int tnPhysicaltransfer, int tnPrefixformat, string tcPrefix, string tcPoadpcode, out string WarningMsg)
        {
            // Export goes through bllPOAPayin, using the prefix plus "PoaToBen" as the base file
            // name.
            return Payin.Export(tcPoaXmlfile, tcPrefix + "PoaToBen", tcDpid, tcDpcode, tdExecutiondate, tnDirectexport == 1, out WarningMsg, out _);
        }

        public clsZipFile getDospoatobeninstruction(string tcdwFilename, DateTime tdPoadate, string tcDpid, string tcDepository, DateTime tdExecutiondate, string tcBendpcode, int tnFileType, int tncopies, string tcfilename, int tnExtraLine, out string p_OutputType)
        {
            // Slip is drawn for kind "B" transfers on the POA date.
            return Payin.Slip("B", tdPoadate, tcDpid, tcfilename, tnFileType, "PoaToBenSlip", out p_OutputType, tncopies);
        }

        public clsZipFile poatobenSms(string tcPoabenXmlfile)
        {
            // The list is created first because FileSql appends its own parameters to it before
            // ToArray is called.
            var binds = new List<OracleParameter> { Param(":firm", User.FirmNumber) };
            // One message per client from the uploaded file, for example "Dear name, 10 ABC, 5 XYZ
            // moved to our beneficiary account under your POA", with scrips in code order.
            return ToZipFile(GetDataTable("SELECT c.clientcode, c.mobileno, 'Dear ' || c.clientname || ', ' || string_agg(f.quantity || ' ' || f.scripcode, ', ' ORDER BY f.scripcode) || " +
                "' moved to our beneficiary account under your POA' AS message FROM " + bllPOAPayin.FileSql(tcPoabenXmlfile, binds) +
                " JOIN clientmaster c ON c.firmnumber = :firm AND c.clientcode = f.clientcode GROUP BY 1, 2, c.clientname ORDER BY 1", binds.ToArray()));
        }

        public clsZipFile poatobendetails(out string NextTrdDate)
        {
            // When the query finds no working day, the result is empty text rather than a date.
            NextTrdDate = Convert.ToString(ExecuteScalar(NextWorkingDay));
            return ToZipFile(GetDataTable("SELECT * FROM dpmaster WHERE firmnumber = :firm AND kind = 'D' ORDER BY 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile poatobeninstruction(int tnDatasessionid, DateTime tdPoadate, string tcDpid, int tnProductpickup, string tcDepository, string tcTransfercritieria, string tcBackend, DateTime tdExecutiondate, int tnBenapprovedscrips, int tnIlliquidscrips, string tcBendpid, string tcBendpcode, DateTime tdMarketdate, DateTime tdIlldate, string tcExchangecode, out string XmlFileName, string tcBooktypecode, int tnSebimtfapprovedscrips, int tnOnlySebimtfclients, int tnOnlyApprovedScrips, int tnAngleselection, string ImportfileName, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, int tnPeakshortage)
        {
            // Proposals runs for the user's firm on the POA date, with no haircut, no ignore
            // amount and margin included. The two approval flags are ORed, so either one turns on
            // the nbfcapproved filter.
            DataTable rows = Proposals(User.FirmNumber, tdPoadate, 0, 0, true, "(:dp = '' or a.dpid = :dp) and (:appr <> 1 or s.nbfcapproved) and (:mtfs <> 1 or s.mtfeligible) and (:mtfc <> 1 or c.sebimtf)",
                Param(":dp", tcDpid ?? ""), Param(":appr", tnBenapprovedscrips | tnOnlyApprovedScrips), Param(":mtfs", tnSebimtfapprovedscrips), Param(":mtfc", tnOnlySebimtfclients));
            // rows.Select returns a separate array, so rows can be removed while it is looped
            // over. Holdings needing no transfer are dropped.
            foreach (DataRow row in rows.Select("transferqty = 0"))
                rows.Rows.Remove(row);
            rows.DefaultView.Sort = tnAngleselection == 1 ? "clientname, scripcode" : "";
            rows = rows.DefaultView.ToTable();
            // The millisecond timestamp keeps repeated runs from overwriting each other; the name
            // ends in .txt.
            XmlFileName = "poatoben" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            // Each line reads exchange|booktype||client|scrip|quantity, with the third field
            // empty. "0.####" writes 22 as "22" and 2.5 as "2.5".
            File.WriteAllLines(getDownloadPath(XmlFileName), rows.Rows.Cast<DataRow>().Select(r => string.Join("|", tcExchangecode, tcBooktypecode, "", r["clientcode"], r["scripcode"], ((decimal)r["transferqty"]).ToString("0.####"))));
            return ToZipFile(rows);
        }

        public clsZipFile poatobenmarginshortfall(string tcPoaxmlfile, DateTime tdPoadate, int tnSpanshortfall, int tnpeakshortage)
        {
            var binds = new List<OracleParameter> { Param(":firm", User.FirmNumber), Param(":d", tdPoadate.Date) };
            // Per client in the file, stock is valued at the latest CM trade rate on or before the
            // date, or 0 if there is none. Shortfall is margin minus value, floored at 0: a margin
            // of 5000 against 3000 of stock gives 2000, against 6000 gives 0.
            return ToZipFile(GetDataTable("SELECT *, GREATEST(margin - stockvalue, 0) AS shortfall FROM (SELECT clientcode, " + string.Format(bllPOAPayin.Margin, "f", ":d") + " AS margin, SUM(quantity::numeric * COALESCE((SELECT rate FROM trades " +
                "WHERE scripcode = f.scripcode AND segment = 'CM' AND tradedate <= :d ORDER BY tradedate DESC, tradeid DESC LIMIT 1), 0)) AS stockvalue FROM " + bllPOAPayin.FileSql(tcPoaxmlfile, binds) + " GROUP BY 1) x ORDER BY 1",
                binds.ToArray()));
        }

        public void setPoastkupdate(string tcPoaxmlfile, DateTime tdPoadate, string tcPledgeeDpcode, string tcPledgeeDpid, string tcMarginreqfile, string tcMachineIP, string tcEntryDoneAt, DateTime tdExecutiondate)
        {
            // The upload is recorded as kind B first. A margin requirement file, if given, is then
            // recorded as kind P against the pledgee DP.
            Payin.Record("B", ReadUpload(tcPoaxmlfile), tdPoadate, tdExecutiondate, "", "", "POA to beneficiary", tcMachineIP, tcEntryDoneAt);
            if (!string.IsNullOrWhiteSpace(tcMarginreqfile))
                Payin.Record("P", ReadUpload(tcMarginreqfile), tdPoadate, tdExecutiondate, tcPledgeeDpid, tcPledgeeDpcode, "Margin pledge", tcMachineIP, tcEntryDoneAt);
        }
    }
}
