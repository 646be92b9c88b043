/*
 * Serves dashboard queries for clients and for NSDL and CDSL depository accounts, returning each
 * result as a zip file of a data table. Most DP reports share the Dp join text and the DpRows
 * binder, and differ only in the select list, grouping and sort appended to them. NSDL and CDSL
 * entry points call the same helpers with the depository name as a parameter. DpClient and DpParam
 * query every column, then drop those the caller's flags exclude. Firm numbers are often compared
 * with leading zeros stripped, so an integer firm like 7 matches a stored 007.
 */
using System;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>The client dashboard and the DP dashboard. The DP's NSDL and CDSL forms read the same rows: demat in/out (dematinout) and
    /// the DP's ledger (dpledger) of the DP accounts whose dpmaster.depository is the form's.</summary>
    public class bllDashBoard : bllBase
    {
        public bllDashBoard(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Shared FROM and WHERE text: demat rows joined to the firm's DP of kind D and to the
        /// client's account there. A blank :dpid or :boids turns that filter off. :boids is a comma
        /// list, so B1,B2 matches either beneficiary. The trailing space lets callers append "and
        /// ..." directly.
        /// </summary>
        const string Dp = @" from dematinout d join dpmaster m on ltrim(m.firmnumber, '0') = ltrim(:firm, '0') and m.kind = 'D' and m.dpid = d.dpid
 join clientdpaccount a on a.firmnumber = d.firmnumber and a.clientcode = d.clientcode and a.dpid = d.dpid and a.beneficiaryid = d.beneficiaryid
 left join scripmaster s on s.scripcode = d.scripcode where ltrim(d.firmnumber, '0') = ltrim(:firm, '0') and m.depository = :dep
 and d.clientcode between :c1 and :c2 and (:dpid = '' or d.dpid = :dpid) and (:boids = '' or d.beneficiaryid = any(string_to_array(:boids, ','))) ";

        /// <summary>The DP rows of a depository, firm, clients c1 to c2 (c2 blank: c1 alone), DP id and listed beneficiaries (blank: all), between :d1 and :d2.</summary>
        clsZipFile DpRows(string sql, string dep, object firm, string c1, string c2, string dpid, string boids, DateTime d1, DateTime d2)
        {
            // A null c1 becomes '' and a blank c2 repeats c1, so passing only a from-code gives a
            // one-client range. The firm is bound as text to match the ltrim comparisons.
            return ToZipFile(GetDataTable(sql, Param(":firm", firm.ToString()), Param(":dep", dep), Param(":c1", c1 ?? ""), Param(":c2", string.IsNullOrEmpty(c2) ? c1 ?? "" : c2),
                Param(":dpid", dpid ?? ""), Param(":boids", boids ?? ""), Param(":d1", d1), Param(":d2", d2)));
        }

        const string Holding = "select d.clientcode, a.dpid, a.beneficiaryid, d.scripcode, s.isin, sum(case d.trantype when 'I' then d.quantity else -d.quantity end) holding" + Dp +
            "and d.transdate between :d1 and :d2 group by 1, 2, 3, 4, 5";

        /// <summary>
        /// The text ends with "order by ", so each caller must append its sort keys.
        /// </summary>
        const string Transaction = "select d.transdate, d.clientcode, a.beneficiaryid, d.scripcode, s.isin, d.trantype, d.quantity, d.settlementno" + Dp + "and d.transdate between :d1 and :d2 order by ";

        /// <summary>
        /// Gives a running balance per client. The window sums entries in date and entry order
        /// within the range, and the subquery adds everything before :d1. Example: 500 before :d1,
        /// then +200 and -50, give 700 and 650. This text does not include Dp, so it never filters
        /// by DP id or beneficiary.
        /// </summary>
        const string DpLedger = @"select l.voucherdate, l.clientcode, l.narration, l.amount, sum(l.amount) over (partition by l.clientcode order by l.voucherdate, l.entryid)
 + coalesce((select sum(o.amount) from dpledger o where o.firmnumber = l.firmnumber and o.depository = l.depository and o.clientcode = l.clientcode and o.voucherdate < :d1), 0) balance
 from dpledger l where ltrim(l.firmnumber, '0') = ltrim(:firm, '0') and l.depository = :dep and l.clientcode between :c1 and :c2 and l.voucherdate between :d1 and :d2 order by ";

        public clsZipFile NSDLClientWiseHolding(DateTime p_HoldingDate, DateTime p_ClosingDate, string p_FromClientCode, string p_ToClientCode, string p_FinYear, bool p_Ledgerbal, bool p_NoHolding, bool IsNSDL, int vFirmNumber, string vDp_ID, out string vError)
        {
            // Starting at 1900-01-01 makes the holding cumulative up to p_HoldingDate. If
            // p_NoHolding is false, a having that drops zero holdings goes after the group by and
            // before the sort on client and scrip.
            clsZipFile rows = DpRows(Holding + (p_NoHolding ? "" : " having sum(case d.trantype when 'I' then d.quantity else -d.quantity end) <> 0") + " order by 1, 4",
                "NSDL", vFirmNumber, p_FromClientCode, p_ToClientCode, vDp_ID, "", new DateTime(1900, 1, 1), p_HoldingDate);
            // The message is set only when ToZipFile gives null; otherwise vError is empty.
            vError = rows == null ? "No NSDL holding as of " + p_HoldingDate.ToString("dd/MM/yyyy") : "";
            return rows;
        }

        public clsZipFile GetCDSLHolding(int vFirmNumber, string p_FromClientCode, DateTime p_HoldingDate, DateTime p_ClosingDate, string p_FinYear, string p_cBoidMultiple)
        {
            // The empty to-code limits this to one client and the DP id is open. p_cBoidMultiple
            // narrows the rows to the listed beneficiaries, and zero holdings are always dropped.
            return DpRows(Holding + " having sum(case d.trantype when 'I' then d.quantity else -d.quantity end) <> 0 order by 1, 4", "CDSL", vFirmNumber, p_FromClientCode, "", "", p_cBoidMultiple, new DateTime(1900, 1, 1), p_HoldingDate);
        }

        public clsZipFile NSDLClientWiseTransaction(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, string p_FromClientCode, string p_ToClientCode, int p_SortOrder, string p_FinYear, bool p_HoldingLedgerbal, bool p_NoHolding, bool IsNSDL, int vFirmNumber, string vDp_ID, out string vError)
        {
            // p_SortOrder 1 sorts by client then date; any other value sorts by date then client.
            // transid settles ties so rows on the same day keep a stable order.
            clsZipFile rows = DpRows(Transaction + (p_SortOrder == 1 ? "2, 1, d.transid" : "1, 2, d.transid"), "NSDL", vFirmNumber, p_FromClientCode, p_ToClientCode, vDp_ID, "", p_FromTransactionDate, p_ToTransactionDate);
            vError = rows == null ? "No NSDL transactions" : "";
            return rows;
        }

        public clsZipFile GetCDSLTransaction(int vFirmNumber, string p_FromClientCode, DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, string p_FinYear, bool IsCDSL)
        {
            // IsCDSL false reads NSDL rows with the same query. The sort is date, client, then
            // transid.
            return DpRows(Transaction + "1, 2, d.transid", IsCDSL ? "CDSL" : "NSDL", vFirmNumber, p_FromClientCode, "", "", "", p_FromTransactionDate, p_ToTransactionDate);
        }

        public clsZipFile NSDLClientWiseLedger(DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, string p_FromClientCode, string p_ToClientCode, Int64 p_SortOrder, string p_FinancialYear, bool IsNSDL, int vFirmNumber, string vDp_ID, out string vError)
        {
            // Here sort 1 means date then client, the reverse of what 1 means in the transaction
            // report. entryid matches the window order, so the balance column reads in sequence.
            clsZipFile rows = DpRows(DpLedger + (p_SortOrder == 1 ? "1, 2, l.entryid" : "2, 1, l.entryid"), "NSDL", vFirmNumber, p_FromClientCode, p_ToClientCode, "", "", p_FromTransactionDate, p_ToTransactionDate);
            vError = rows == null ? "No NSDL ledger entries" : "";
            return rows;
        }

        public clsZipFile GetCDSLFinancialStatement(int vFirmNumber, string p_FromClientCode, DateTime p_FromTransactionDate, DateTime p_ToTransactionDate, string p_FinancialYear)
        {
            // Sorts by client then date, so each client's running balances come out together.
            return DpRows(DpLedger + "2, 1, l.entryid", "CDSL", vFirmNumber, p_FromClientCode, "", "", "", p_FromTransactionDate, p_ToTransactionDate);
        }

        /// <summary>The client's NSDL instructions (dpinstruction) between the dates, slips p_FormSlipNo to p_ToSlipNo (0: any).</summary>
        public clsZipFile NSDLClientInstructions(string p_ClientCode, DateTime p_FromInstructionDate, DateTime p_ToInstructionDate, int p_FormSlipNo, int p_ToSlipNo, string p_SettlementNo, int p_InstructionsType, string p_FinancialYear, bool IsNSDL, int vFirmNumber, string vDp_ID, out string vError)
        {
            // Only p_ToSlipNo decides the slip filter. A value of 0 means any slip even when
            // p_FormSlipNo is set; 10 to 20 keeps serials 10 through 20. Rows sort by request
            // date, then serial.
            clsZipFile rows = ToZipFile(GetDataTable(@"select requestdate, executiondate, serialno, kind, scripcode, quantity, status from dpinstruction where ltrim(firmnumber, '0') = ltrim(:firm, '0')
 and depository = 'NSDL' and clientcode = :code and requestdate between :d1 and :d2 and (:s2 = 0 or serialno between :s1 and :s2) order by 1, 3",
                Param(":firm", vFirmNumber.ToString()), Param(":code", p_ClientCode ?? ""), Param(":d1", p_FromInstructionDate), Param(":d2", p_ToInstructionDate), Param(":s1", p_FormSlipNo), Param(":s2", p_ToSlipNo)));
            vError = rows == null ? "No NSDL instructions" : "";
            return rows;
        }

        public clsZipFile GetCDSLSlipBookDetails(int vFirmNumber, string p_ClientCode)
        {
            // Books sort by book number, and the depository is fixed to CDSL.
            return ToZipFile(GetDataTable("select booktype, bookno, slipfrom, slipto from slipbookmaster where ltrim(firmnumber, '0') = ltrim(:firm, '0') and depository = 'CDSL' and clientcode = :code order by 2",
                Param(":firm", vFirmNumber.ToString()), Param(":code", p_ClientCode ?? "")));
        }

        /// <summary>The client's details with its DP accounts at the depository (of dpid; blank: any), its holding and DP ledger balance (each left out when
        /// not asked); the signature its scanned document SIGNATURE holds.</summary>
        clsZipFile DpClient(string dep, object firm, string code, bool signature, out byte[] vSignature, out string vError, string dpid = "", bool holding = true, bool ledger = true)
        {
            // holding sums the beneficiary's demat rows over all dates, and ledgerbalance sums the
            // client's DP ledger at this depository. Both are computed for every row and removed
            // afterwards when not wanted.
            DataTable rows = GetDataTable(@"select c.clientcode, c.clientname, c.pan, c.address, c.mobileno, a.dpid, m.dpname, a.beneficiaryid,
 (select coalesce(sum(case d.trantype when 'I' then d.quantity else -d.quantity end), 0) from dematinout d where d.firmnumber = a.firmnumber and d.clientcode = a.clientcode and d.beneficiaryid = a.beneficiaryid) holding,
 (select coalesce(sum(amount), 0) from dpledger l where l.firmnumber = a.firmnumber and l.clientcode = a.clientcode and l.depository = m.depository) ledgerbalance
 from clientdpaccount a join clientmaster c using (firmnumber, clientcode) join dpmaster m on m.firmnumber = a.firmnumber and m.kind = 'D' and m.dpid = a.dpid
 where ltrim(a.firmnumber, '0') = ltrim(:firm, '0') and a.clientcode = :code and m.depository = :dep and (:dpid = '' or a.dpid = :dpid) order by 6, 8",
                Param(":firm", firm.ToString()), Param(":code", code ?? ""), Param(":dep", dep), Param(":dpid", dpid ?? ""));
            // The scan is read only when asked for; a result that is not a byte array leaves
            // vSignature null.
            vSignature = signature ? ExecuteScalar("select image from clientscandocument where ltrim(firmnumber, '0') = ltrim(:firm, '0') and clientcode = :code and documentid = 'SIGNATURE'",
                Param(":firm", firm.ToString()), Param(":code", code ?? "")) as byte[] : null;
            // The message depends only on whether the client has an account at this depository and
            // DP, since it is tested before any column is dropped.
            vError = rows.Rows.Count == 0 ? "Client " + code + " has no " + dep + " account" : "";
            if (!holding)
                rows.Columns.Remove("holding");
            if (!ledger)
                rows.Columns.Remove("ledgerbalance");
            return ToZipFile(rows);
        }

        /// <summary>
        /// NSDL details pass vDp_ID to narrow the result to one DP, and map the holding, ledger and
        /// signature flags straight to DpClient.
        /// </summary>
        public clsZipFile NSDLClientInformation(string p_ClientCode, bool p_IsHolding, bool p_IsTransaction, bool p_IsLedgerBalance, bool p_IsInstruction, bool p_IsFees, bool p_IsSignature, bool p_IsDemat, bool p_IsRemat, string p_FinancialYear, bool IsNSDL, int vFirmNumber, string vDp_ID, bool vCDSLAllHolding, DateTime vCDSLFromDate, DateTime vCDSLToDate, out byte[] vSignature, out string vError)
        {
            return DpClient("NSDL", vFirmNumber, p_ClientCode, p_IsSignature, out vSignature, out vError, vDp_ID, p_IsHolding, p_IsLedgerBalance);
        }

        public clsZipFile CDSLClientInformation(int vFirmNumber, string p_ClientCode, DateTime vCDSLFromDate, DateTime vCDSLToDate, string p_FinancialYear, bool vCDSLAllHolding, out byte[] vSignature)
        {
            string error;
            // CDSL details always fetch the signature and keep both balance columns across all
            // DPs. The no-account message is discarded, so an empty result is the only sign that
            // the client has no account.
            return DpClient("CDSL", vFirmNumber, p_ClientCode, true, out vSignature, out error);
        }

        /// <summary>The client's DP accounts at the depository (tcDpId blank: any), with the DP's name, the financial year and the last holding date, each
        /// only when its flag asks.</summary>
        clsZipFile DpParam(string dep, string dpid, string code, out string vError, bool year, bool dpDetails, bool holdingDates)
        {
            // holdingdate is the latest demat date of the DP across all of its clients, not only
            // this one. The firm is matched exactly here, not with ltrim.
            DataTable rows = GetDataTable(@"select a.clientcode, a.dpid, m.dpname, a.beneficiaryid, :fy financialyear,
 (select max(transdate) from dematinout d where d.firmnumber = a.firmnumber and d.dpid = a.dpid) holdingdate
 from clientdpaccount a join dpmaster m on m.firmnumber = a.firmnumber and m.kind = 'D' and m.dpid = a.dpid
 where a.firmnumber = :firm and a.clientcode = :code and m.depository = :dep and (:dpid = '' or a.dpid = :dpid) order by 2, 4",
                Param(":fy", User?.FinancialYear ?? ""), Param(":firm", User?.FirmNumber), Param(":code", code ?? ""), Param(":dep", dep), Param(":dpid", dpid ?? ""));
            vError = rows.Rows.Count == 0 ? "Client " + code + " has no " + dep + " account" : "";
            // Each flag that is false names its column for removal; a true flag yields null, which
            // is skipped. Example: year true, dpDetails false and holdingDates false remove dpname
            // and holdingdate.
            foreach (string column in new[] { year ? null : "financialyear", dpDetails ? null : "dpname", holdingDates ? null : "holdingdate" })
                if (column != null)
                    rows.Columns.Remove(column);
            return ToZipFile(rows);
        }

        public clsZipFile GetNSDLParam(string Clientcode, bool vIsFinanciaYear, bool vIsDpDetails, bool vIsHoldingDates, out string vError)
        {
            // The NSDL form always lists accounts at every DP.
            return DpParam("NSDL", "", Clientcode, out vError, vIsFinanciaYear, vIsDpDetails, vIsHoldingDates);
        }

        public clsZipFile GetCDSLParam(string tcDpId, string Clientcode, bool vIsFinanciaYear, bool vIsDpDetails, bool vIsHoldingDates, out string vError)
        {
            return DpParam("CDSL", tcDpId, Clientcode, out vError, vIsFinanciaYear, vIsDpDetails, vIsHoldingDates);
        }

        /// <summary>The last date of the firm's CDSL demat rows; a message when there is none.</summary>
        public string GetCDSLClosingDate22(out DateTime vClosingDate)
        {
            // max returns null when the firm has no CDSL row. Null is not a DateTime, so the date
            // falls back to DateTime.MinValue and the message is returned.
            object last = ExecuteScalar("select max(d.transdate) from dematinout d join dpmaster m on m.firmnumber = d.firmnumber and m.kind = 'D' and m.dpid = d.dpid where d.firmnumber = :firm and m.depository = 'CDSL'",
                Param(":firm", User?.FirmNumber));
            vClosingDate = last is DateTime ? (DateTime)last : DateTime.MinValue;
            return last is DateTime ? "" : "No CDSL holding";
        }

        /// <summary>Per client of the criteria (blank: any): its ledger balance up to the date and its turnover on the date.</summary>
        public clsZipFile GetDashBoardSelectionCriteria(modDashBoard vDashBoardCriteria, DateTime dTransactiondate)
        {
            // ledgerbalance counts vouchers up to and including the date. turnover sums
            // abs(quantity * rate) on that date only, so 10 at 100 and -5 at 200 give 2000. A null
            // criteria object, or a blank code or branch, turns that filter off.
            return ToZipFile(GetDataTable(@"select c.clientcode, c.clientname, c.branchcode,
 (select coalesce(sum(amount), 0) from ledger l where l.firmnumber = c.firmnumber and l.clientcode = c.clientcode and l.voucherdate <= :td) ledgerbalance,
 (select coalesce(sum(abs(quantity * rate)), 0) from trades t where t.firmnumber = c.firmnumber and t.clientcode = c.clientcode and t.tradedate = :td) turnover
 from clientmaster c where c.firmnumber = :firm and (:code = '' or c.clientcode = :code) and (:br = '' or c.branchcode = :br) order by 1",
                Param(":td", dTransactiondate.Date), Param(":firm", User?.FirmNumber), Param(":code", vDashBoardCriteria?.ClientCode ?? ""), Param(":br", vDashBoardCriteria?.BranchCode ?? "")));
        }

        /// <summary>The client pick-list, sorted by the column cOrderCriteria names (if any).</summary>
        public clsZipFile GetDashBoradClientListTable(int nAngleSelection, string cOrderCriteria, string cMainString, string cSubString)
        {
            DataTable rows = ClientPickList(nAngleSelection, cMainString, cSubString);
            // A null or unknown column name leaves the pick-list in its own order. ToTable copies
            // the view, so the returned table keeps the sort.
            if (rows.Columns.Contains(cOrderCriteria ?? ""))
                rows.DefaultView.Sort = cOrderCriteria;
            return ToZipFile(rows.DefaultView.ToTable());
        }

        /// <summary>The client's details, with its default DP account (Optype, a depository, picks the account there instead).</summary>
        public clsZipFile GetClientInformation(string vClientCode, string Optype)
        {
            // The lateral subquery takes at most one account per client. When Optype is set, it
            // takes one at that depository; when Optype is blank, it takes the account flagged
            // isdefault, since "and" binds tighter than "or" there. The left join keeps clients
            // with no account, leaving their DP columns null.
            return ToZipFile(GetDataTable(@"select c.clientcode, c.clientname, c.branchcode, c.familycode, c.pan, c.email, c.mobileno, c.address, c.city, c.active, a.dpid, a.beneficiaryid
 from clientmaster c left join lateral (select a.dpid, a.beneficiaryid from clientdpaccount a join dpmaster m on m.firmnumber = a.firmnumber and m.kind = 'D' and m.dpid = a.dpid
 where a.firmnumber = c.firmnumber and a.clientcode = c.clientcode and (m.depository = :op or coalesce(:op, '') = '' and a.isdefault) limit 1) a on true
 where c.firmnumber = :firm and c.clientcode = :code", Param(":op", Optype ?? ""), Param(":firm", User?.FirmNumber), Param(":code", vClientCode ?? "")));
        }

        /// <summary>The client's scanned documents; with no client code, those of the client owning beneficiary vDpBoid.</summary>
        public clsZipFile GetClientImages(string vClientCode, int vFirmNo, string vDpBoid, string vSoftwareType)
        {
            // A blank code falls back to the lowest client code holding the beneficiary id. When
            // two clients share that id, the documents of the smaller code are returned.
            return ToZipFile(GetDataTable(@"select clientcode, documentid, documentname, image, uploaddate from clientscandocument where ltrim(firmnumber, '0') = ltrim(:firm, '0')
 and clientcode = coalesce(nullif(:code, ''), (select min(clientcode) from clientdpaccount where ltrim(firmnumber, '0') = ltrim(:firm, '0') and beneficiaryid = :boid)) order by 2",
                Param(":firm", vFirmNo.ToString()), Param(":code", vClientCode ?? ""), Param(":boid", vDpBoid ?? "")));
        }

        /// <summary>The notes kept on the client in the software (blank: any), latest first.</summary>
        public clsZipFile GetClientNotes(string vClientCode, string vSoftwareType)
        {
            // noteid breaks ties between notes of the same date, so the newest still comes first.
            return ToZipFile(GetDataTable("select notedate, note, softwaretype, username from clientnote where firmnumber = :firm and clientcode = :code and (:sw = '' or softwaretype = :sw) order by notedate desc, noteid desc",
                Param(":firm", User?.FirmNumber), Param(":code", vClientCode ?? ""), Param(":sw", vSoftwareType ?? "")));
        }

        /// <summary>The client's bank accounts (IsBank) and DP accounts (IsDp).</summary>
        public clsZipFile getMiscDetails(string tcClientCode, MISCDetails MISCDataContext)
        {
            // The flags are bound as boolean conditions, so a false flag empties that half of the
            // union; a null context shows both halves. BANK rows sort before DP rows.
            return ToZipFile(GetDataTable(@"select 'BANK' kind, bankcode code, accountno account, isdefault from clientbankaccount where firmnumber = :firm and clientcode = :code and :bank
 union all select 'DP', dpid, beneficiaryid, isdefault from clientdpaccount where firmnumber = :firm and clientcode = :code and :dp order by 1, 2",
                Param(":firm", User?.FirmNumber), Param(":code", tcClientCode ?? ""), Param(":bank", MISCDataContext?.IsBank ?? true), Param(":dp", MISCDataContext?.IsDp ?? true)));
        }

        /// <summary>The NBFC control: each client's ledger balance (to the finance date) and stock (to the POA date, at the market date's rates) of the firms listed
        /// (blank: the user's); without the balances (tnClearbalance 1) or stocks (tnClearstocks 1) that are nil.</summary>
        public clsZipFile Nbfcctrl(int tnClearbalance, int tnClearstocks, string tcFirmFilter, DateTime tdPoadate, DateTime tdFinancedate, DateTime tdMarketdate, int tnTransfermodeclearance, string tcClientcode)
        {
            // Quotes and spaces are stripped from the firm list, so '01', '02' becomes 01,02
            // before RiskFactorRows builds the rows.
            DataTable rows = RiskFactorRows(string.IsNullOrWhiteSpace(tcFirmFilter) ? User?.FirmNumber : tcFirmFilter.Replace("'", "").Replace(" ", ""), "", tdMarketdate, 0, tdFinancedate, tdPoadate);
            // Walking backwards lets RemoveAt drop a row without shifting the rows still to be
            // checked.
            for (int i = rows.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = rows.Rows[i];
                // && binds tighter than ||. A row is dropped when it belongs to another client
                // than tcClientcode, or its balance is zero with tnClearbalance 1, or its stock
                // value is zero with tnClearstocks 1.
                if (!string.IsNullOrEmpty(tcClientcode) && (string)row["clientcode"] != tcClientcode || tnClearbalance == 1 && Convert.ToDecimal(row["ledgerbalance"]) == 0
                    || tnClearstocks == 1 && Convert.ToDecimal(row["stockvalue"]) == 0)
                    rows.Rows.RemoveAt(i);
            }
            return ToZipFile(rows);
        }

        /// <summary>IVR calls between the dates by any of the codes given (all blank: every call).</summary>
        public clsZipFile IVRLogDetails(DateTime tdStartDate, DateTime tdEndDate, string LDClientCode, string CDSLCode, string NSDLCode)
        {
            // The three codes joined are empty only when all three are blank, which turns the code
            // filter off. calltime is cut to its date, so the whole of the end date counts.
            return ToZipFile(GetDataTable(@"select calltime, clientcode, cdslcode, nsdlcode, phoneno, request from ivrlog where firmnumber = :firm and calltime::date between :d1 and :d2
 and (:c || :cd || :nd = '' or clientcode = :c or cdslcode = :cd or nsdlcode = :nd) order by 1",
                Param(":firm", User?.FirmNumber), Param(":d1", tdStartDate.Date), Param(":d2", tdEndDate.Date), Param(":c", LDClientCode ?? ""), Param(":cd", CDSLCode ?? ""), Param(":nd", NSDLCode ?? "")));
        }
    }
}
