/*
 * Builds POA pay-in work. It works out what POA clients hold free or owe on sale, exports transfer
 * lines with each client's DP account and ISIN, prints slips of recorded transfers, and records
 * moves in poatransfer. The holdings queries prefix HoldingsSql and use its pos and px tables
 * together with the :asof, :firms, :exchanges and :clients binds. Uploaded files come in through
 * ReadUpload: FileSql turns the six fields into array binds read as a table, while Record inserts
 * one row per line. Most public methods only pick a kind and pass their arguments on to these
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>POA stock moved out of clients' demat accounts (poatransfer). Files: "exchange|booktype|settlement|client|scrip|quantity" lines.</summary>
    public class bllPOAPayin : bllBase
    {
        public bllPOAPayin(modUser user) : base(user)
        {
        }

        /// <summary>
        /// A fresh firm parameter is built on each read.
        /// </summary>
        OracleParameter Firm => Param(":firm", User.FirmNumber);

        /// <summary>
        /// {0} is the table alias and {1} the date expression. The margin is the latest
        /// clientmargin amount on or before that date, or 0 when there is none.
        /// </summary>
        internal const string Margin = "COALESCE((SELECT marginamount FROM clientmargin WHERE firmnumber = :firm AND clientcode = {0}.clientcode AND margindate <= {1} ORDER BY margindate DESC LIMIT 1), 0)";

        /// <summary>POA clients' free holdings (net long stock less what poatransfer moved or pledged) at the last rate, with the margin. where: a condition on p, a, s.</summary>
        internal DataTable PoaHoldings(string firm, string clients, DateTime asOf, string where, params OracleParameter[] binds)
        {
            // An empty or blank firm falls back to the user's own firm.
            firm = string.IsNullOrWhiteSpace(firm) ? User.FirmNumber : firm;
            // The holding is netqty less every poatransfer quantity not of kind 'M'. For example,
            // 100 less 30 gives 70, and rows at 0 or below are dropped. transferqty starts equal
            // to the holding. The where argument is placed after AND as written, so it must be a
            // complete condition. Both :firm and :firms carry the firm.
            return GetDataTable(HoldingsSql + "SELECT firmnumber, clientcode, clientname, scripcode, isin, dpid, beneficiaryid, holding, lastrate AS rate, " + string.Format(Margin, "p", ":asof") + @" AS margin,
 holding AS transferqty FROM (SELECT *, netqty - COALESCE((SELECT SUM(quantity) FROM poatransfer WHERE kind <> 'M'
 AND (firmnumber, clientcode, scripcode) = (pos.firmnumber, pos.clientcode, pos.scripcode)), 0) AS holding FROM pos) p JOIN px USING (scripcode) JOIN clientdpaccount a USING (firmnumber, clientcode) JOIN clientmaster c USING (firmnumber, clientcode)
 LEFT JOIN scripmaster s USING (scripcode) WHERE a.poa AND a.isdefault AND holding > 0 AND " + where + " ORDER BY 2, 4",
                new[] { Param(":asof", asOf.Date), Param(":firm", firm), Param(":firms", firm), Param(":exchanges", ""), Param(":clients", clients ?? "") }.Concat(binds).ToArray());
        }

        /// <summary>
        /// Each of the six fields becomes a text array :f0 to :f5, added to the caller's list,
        /// which must then be passed to the query. Two lines give arrays of two elements, so unnest
        /// yields two rows. Every line needs six fields, and quantity stays text.
        /// </summary>
        internal static string FileSql(string file, List<OracleParameter> binds)
        {
            List<string[]> lines = ReadUpload(file);
            string[] names = { "exchangecode", "booktypecode", "settlementno", "clientcode", "scripcode", "quantity" };
            binds.AddRange(names.Select((n, i) => Param(":f" + i, lines.Select(f => f[i].Trim()).ToArray())));
            return "unnest(:f0, :f1, :f2, :f3, :f4, :f5) AS f(" + string.Join(", ", names) + ")";
        }

        /// <summary>
        /// Runs one insert per line and returns the summed affected rows. Only the first six fields
        /// are bound. Empty exchange, book type or settlement becomes null. The "WHERE :v5 &gt; 0"
        /// clause skips zero or negative quantities, so those lines add nothing to the count, and a
        /// non-numeric quantity fails the cast.
        /// </summary>
        internal int Record(string kind, IEnumerable<string[]> lines, DateTime poaDate, DateTime executionDate, string dpid, string benid, string reason, string ip, string at)
        {
            return lines.Sum(f => ExecuteNonQuery("INSERT INTO poatransfer (firmnumber, kind, exchangecode, booktypecode, settlementno, clientcode, scripcode, quantity, poadate, executiondate, targetdpid, targetbenid, reason, " +
                "machineip, entrydoneat, username) SELECT :firm, :kind, NULLIF(:v0, ''), NULLIF(:v1, ''), NULLIF(:v2, '')::int, :v3, :v4, :v5::numeric, :pd, :ed, :dp, :ben, :reason, :ip, :at, :usr " +
                "WHERE :v5::numeric > 0", f.Take(6).Select((v, i) => Param(":v" + i, v.Trim())).Concat(new[] { Firm, Param(":kind", kind), Param(":pd", poaDate.Date),
                Param(":ed", executionDate.Date), Param(":dp", dpid ?? ""), Param(":ben", benid ?? ""), Param(":reason", reason), Param(":ip", ip ?? ""), Param(":at", at ?? ""), Param(":usr", User.UserName) }).ToArray()));
        }

        /// <summary>A transfer file's lines with the client's POA account and ISIN; lines lacking one are left out and named in warning.</summary>
        internal clsZipFile Export(string file, string name, string targetDpid, string targetBen, DateTime executionDate, bool direct, out string warning, out clsZipFile grid)
        {
            // This list must exist before the query, because FileSql appends its array binds to
            // it. Argument order evaluates FileSql before binds.ToArray().
            var binds = new List<OracleParameter> { Firm, Param(":tdp", targetDpid ?? ""), Param(":tben", targetBen ?? ""), Param(":ex", executionDate.Date) };
            DataTable rows = GetDataTable("SELECT f.*, a.dpid, a.beneficiaryid, s.isin, :tdp AS targetdpid, :tben AS targetbenid, :ex AS executiondate FROM " + FileSql(file, binds) +
                " LEFT JOIN clientdpaccount a ON a.firmnumber = :firm AND a.clientcode = f.clientcode AND a.poa AND a.isdefault LEFT JOIN scripmaster s ON s.scripcode = f.scripcode", binds.ToArray());
            // Lines with no default POA account or no ISIN are collected here. They are then
            // removed, so both the file and the grid hold only complete lines.
            DataRow[] bad = rows.Select("dpid IS NULL OR isin IS NULL");
            // When direct is true, a fixed note is added, since nothing is sent from here.
            warning = string.Join("; ", bad.Select(r => r["clientcode"] + " " + r["scripcode"] + ": no POA account or ISIN").Concat(direct ? new[] { "not sent: no depository address" } : new string[0]));
            foreach (DataRow row in bad)
                rows.Rows.Remove(row);
            grid = ToZipFile(rows);
            // The file is named from the name, an underscore and the execution date as yyyyMMdd,
            // with ".csv" appended.
            return WriteReportFile(rows, name + "_" + executionDate.ToString("yyyyMMdd") + ".csv", "poa.csv", null);
        }

        /// <summary>
        /// Lists transfers of one kind and POA date. With dp empty, transfers of clients lacking a
        /// default POA account still appear with a null dpid. With dp given, those transfers drop
        /// out.
        /// </summary>
        internal clsZipFile Slip(string kind, DateTime poaDate, string dpid, string fileName, int fileType, string defaultName, out string outputType, int copies = 1)
        {
            return PrintFile(GetDataTable("SELECT t.*, c.clientname, s.isin, a.dpid, a.beneficiaryid FROM poatransfer t JOIN clientmaster c USING (firmnumber, clientcode) " +
                "LEFT JOIN clientdpaccount a ON a.firmnumber = t.firmnumber AND a.clientcode = t.clientcode AND a.poa AND a.isdefault LEFT JOIN scripmaster s USING (scripcode) " +
                "WHERE t.firmnumber = :firm AND kind = :kind AND poadate = :d AND (:dp = '' OR a.dpid = :dp) ORDER BY transferid",
                Firm, Param(":kind", kind), Param(":d", poaDate.Date), Param(":dp", dpid ?? "")), fileName, fileType, defaultName, null, out outputType, null, copies);
        }

        /// <summary>
        /// dateCondition is inserted as written and must refer to :d.
        /// </summary>
        internal DataTable Settlements(string dateCondition, DateTime date)
        {
            return GetDataTable("SELECT * FROM settlementmaster WHERE firmnumber = :firm AND " + dateCondition + " ORDER BY 1, 2, 3",
                Firm, Param(":d", date.Date));
        }

        public clsZipFile POAPayinDetails(DateTime TranDate, string tcOption)
        {
            // These are the settlements whose pay-in date is TranDate.
            return ToZipFile(Settlements("payindate = :d", TranDate));
        }

        public clsZipFile getDospoatomarketinstruction(string tcFilename, DateTime tdPoadate, string tcDpid, string tcTransfercritieria, DateTime tdExecutiondate, string CheqSeries, int tnFileType, int tncopies, string tcfilename, out string p_OutputType)
        {
            return Slip("M", tdPoadate, tcDpid, tcfilename, tnFileType, "PoaPayinSlip", out p_OutputType, tncopies);
        }

        /// <summary>The companies (scrips) traded on the date whose code (with angle selection 1, name) starts with main and holds sub, as CompanyPickList.</summary>
        public clsZipFile getcompaylist(int tnAngleselection, DateTime tdTransaction, string tcMainstring, string tcSubstring)
        {
            // Angle selection 1 searches by name, and any other value by code. The main string is
            // a prefix and the sub string may sit anywhere, so empty values match all.
            string k = tnAngleselection == 1 ? "scripname" : "scripcode";
            return ToZipFile(GetDataTable("SELECT scripcode, scripname, isin, exchangecode FROM scripmaster WHERE scripcode IN (SELECT scripcode FROM trades WHERE firmnumber = :firm " +
                "AND tradedate = :d) AND " + k + " ILIKE :m || '%' AND " + k + " ILIKE '%' || :s || '%' ORDER BY " + k, Firm, Param(":d", tdTransaction.Date), Param(":m", tcMainstring ?? ""), Param(":s", tcSubstring ?? "")));
        }

        public clsZipFile poaExport(int tnDatasessionid, string tcCertificateSubject, string tcDpid, long tnChequeno, int tnLasclients, string tcBackend, int tnHoldingbalance, string tcPoaFile, DateTime tdExecutiondate, int tnSpicePoa, string tcFilepath, int tnMultidp, int tnDirectexport, int tnNsdledpm, int tnSettlementPocket, string tcTransferto, string tcDepository, int tnPrefixformat, int tnReasoncode, string tcReasondesc, int tnPhysicaltransfer, string tcPoadpid, string tcPoadpcode, string tcPrefix, int tnBatchnumber, int tnOfferforbuy, int tnDireExpLDDp, DateTime tdPoadate, string tcOption, out string WarningMsg, int tnEasiformat, int tnNonpoastocks, int tnTransnetformat, int tnEdisnsdlearlypayin, int tnDirectAPI, int tnMarketHoursPayin, out clsZipFile loGrid, string tcExchangeOperation, string tcDdpiPoaid, string tcDdpiPoacode, int tnUccCompulsory, int tnCommonformat, string tcBooktype)
        {
            // Direct is true when any of the three flags is positive. The file name is tcPrefix,
            // "PoaPayin" and the batch number.
            return Export(tcPoaFile, tcPrefix + "PoaPayin" + tnBatchnumber, tcDpid, tcTransferto, tdExecutiondate, tnDirectAPI + tnDirectexport + tnEdisnsdlearlypayin > 0, out WarningMsg, out loGrid);
        }

        /// <summary>POA clients' net sales due in the settlements, of the DP and scrips when given; transferqty: what the holding and earlier pay-ins leave of it.</summary>
        public clsZipFile poatomarketinstruction(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, DateTime tdPoadate, string tcDpid, int tnProductpickup, string tcDepository, string tcTransfercritieria, string tcBackend, DateTime tdExecutiondate, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorenbfcfirm, string tcNbfcFirmnumber, int tnOnlylasclient, int tnSpicepoa, int tnCheckholding, int multiDP, string tcResponseFile, int tnPoainNbfc, string tcSecuritiesFirmnumber, string OptionName, int tnOfferforbuy, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, string tcOperation, int tnIgnoreSpanclient, DateTime tdTransactiondate, string tcScripfilter, string tcPoadpid, string tcPoadpcode, int tnOnlyFinance, DateTime tdFinancedate, int tnUseallPoaid, string tcEarlyPayinsettlement, int tnNonpoastocks, int tnUsedeemedpayin, int tnUseonlyunpledge, int tnChecksegment, int tnMarketHoursPayin, int tnOtprejectedrecords, DateTime tdOtpdate, int tnIncludepledgestocks, int tnNoTradeupload, string tcFilename, int tnOnlydefaultproduct)
        {
            // Keys joins the three settlement filters into the :setl bind.
            string settlements = bllTransactionDeletion.Keys(tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter);
            // A due row is a net sale in one settlement, meaning negative summed trade quantity,
            // so dueqty is positive. transferqty is GREATEST(LEAST(dueqty, netqty + dueqty) less
            // earlier 'M' transfers of that settlement, 0). For example, dueqty 50, netqty 10 and
            // 20 already moved gives 50 - 20 = 30. A client with no pos row counts as netqty 0.
            // :scrips is a comma list, and empty means all.
            return ToZipFile(GetDataTable(HoldingsSql + @", due AS (SELECT firmnumber, exchangecode, booktypecode, settlementno, clientcode, scripcode, -SUM(quantity) AS dueqty FROM trades t
 WHERE firmnumber = :firms AND " + bllTransactionDeletion.SettlementIn + @" GROUP BY 1, 2, 3, 4, 5, 6 HAVING SUM(quantity) < 0)
SELECT d.*, a.dpid, a.beneficiaryid, COALESCE(p.netqty, 0) + dueqty AS holding, GREATEST(LEAST(dueqty, COALESCE(p.netqty, 0) + dueqty) - (SELECT COALESCE(SUM(quantity), 0) FROM poatransfer m WHERE kind = 'M'
 AND (m.firmnumber, m.exchangecode, m.booktypecode, m.settlementno, m.clientcode, m.scripcode) = (d.firmnumber, d.exchangecode, d.booktypecode, d.settlementno, d.clientcode, d.scripcode)), 0) AS transferqty
 FROM due d JOIN clientdpaccount a USING (firmnumber, clientcode) LEFT JOIN pos p USING (firmnumber, clientcode, scripcode) WHERE a.poa AND a.isdefault AND (:dp = '' OR a.dpid = :dp)
 AND (:scrips = '' OR d.scripcode = ANY(string_to_array(:scrips, ','))) ORDER BY 2, 3, 4, 5, 6",
                Param(":asof", tdPoadate.Date), Param(":firms", User.FirmNumber), Param(":exchanges", ""), Param(":clients", ""), Param(":setl", settlements), Param(":dp", tcDpid ?? ""),
                Param(":scrips", bllTransactionDeletion.Keys(tcScripfilter))));
        }

        public string setPoastkupdate(string tcPoaxmlfile, DateTime tdPoadate)
        {
            // Every line is recorded as kind 'M', with the POA and execution dates both set to
            // tdPoadate and no target account. Only lines with a positive quantity are counted.
            return Record("M", ReadUpload(tcPoaxmlfile), tdPoadate, tdPoadate, "", "", "Pay-in", "", "") + " pay-in(s) marked moved";
        }
    }
}
