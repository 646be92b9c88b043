using System;
using System.Linq;
using Model;

namespace BLL.DayToDay.Demat_Stock_Transfer
{
    /// <summary>Requests to move sold stock from clients' demat accounts: POA (dpinstruction kind Q), non-POA (N, which block the client's
    /// funds at quantity × rate) and offers for sale (S). An exchange code that is blank (or null, as SOAP gives an omitted one) means all.</summary>
    public class bllCustodialTradesPOARequest : bllBase
    {
        public bllCustodialTradesPOARequest(modUser user) : base(user)
        {
        }

        const string Blocked = "(select coalesce(sum(quantity * rate), 0) from dpinstruction b where b.firmnumber = :firm and b.clientcode = {0} and b.kind = 'N' and b.status = 'R')";

        /// <summary>The client's ledger balance (when asked to check it), the funds its open non-POA requests block, and what is left in credit.</summary>
        public clsZipFile CheckLedgerBalance(string cClientCode, bool IsCheckLedgerBalance, string cOptionType)
        {
            return ToZipFile(GetDataTable("select c.clientcode, c.clientname, x.balance, x.blocked, -x.balance - x.blocked as available from clientmaster c, lateral (select " +
                "case when :chk then (select coalesce(sum(amount), 0) from ledger l where l.firmnumber = c.firmnumber and l.clientcode = c.clientcode) else 0 end as balance, " +
                string.Format(Blocked, "c.clientcode") + " as blocked) x where c.firmnumber = :firm and c.clientcode = :cl",
                Param(":chk", IsCheckLedgerBalance), Param(":firm", User?.FirmNumber), Param(":cl", (cClientCode ?? "").Trim())));
        }

        public clsZipFile GetExchangeList(string mFilterString, string vOptionType)
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster where exchangecode ilike :f || '%' or exchangename ilike '%' || :f || '%' order by 1",
                Param(":f", (mFilterString ?? "").Trim())));
        }

        public clsZipFile GetNonPOABlockFunds()
        {
            return ToZipFile(GetDataTable("select clientcode, sum(quantity * rate) as blocked from dpinstruction where firmnumber = :firm and kind = 'N' and status = 'R' group by clientcode order by 1",
                Param(":firm", User?.FirmNumber)));
        }

        /// <summary>The offers for sale of the date and exchange (scrips comma-separated, all when empty) written to the exchange's file; ExportDataView, the same rows.</summary>
        public clsZipFile OfferForSellExport(DateTime dPOADate, string cScripfilter, string vExchangeCode, string vExchangeOperation, out clsZipFile ExportDataView)
        {
            var rows = Offers(dPOADate, cScripfilter, vExchangeCode);
            ExportDataView = ToZipFile(rows);
            return WriteReportFile(rows, "OFS_" + (vExchangeCode ?? "").Trim() + "_" + dPOADate.ToString("yyyyMMdd") + ".csv", "OFS.csv", null);
        }

        System.Data.DataTable Offers(DateTime date, string scrips, string exchange)
        {
            return GetDataTable("select instructionid, clientcode, scripcode, exchangecode, quantity, rate from dpinstruction where firmnumber = :firm and kind = 'S' and requestdate = :d " +
                "and (:ex = '' or exchangecode = :ex) and (:sc = '' or scripcode = any(string_to_array(:sc, ','))) order by instructionid",
                Param(":firm", User?.FirmNumber), Param(":d", date.Date), Param(":ex", (exchange ?? "").Trim()), Param(":sc", (scrips ?? "").Replace(" ", "")));
        }

        /// <summary>The scrips traded on the date whose code (angle 1) or name starts with the main string and whose name holds the sub-string.</summary>
        public clsZipFile getCompanyList(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdTransactiondate)
        {
            return ToZipFile(GetDataTable("select s.scripcode, s.scripname, s.isin from scripmaster s where exists (select 1 from trades t where t.firmnumber = :firm and t.scripcode = s.scripcode " +
                "and t.tradedate = :d) and (case when :angle = 1 then s.scripcode else s.scripname end) ilike :m || '%' and s.scripname ilike '%' || :s || '%' order by 1",
                Param(":firm", User?.FirmNumber), Param(":d", tdTransactiondate.Date), Param(":angle", tnAngleselection), Param(":m", (tcMainstring ?? "").Trim()), Param(":s", (tcSubstring ?? "").Trim())));
        }

        public clsZipFile getCustodialTradesNonPOARequest(DateTime dPOADate, string cClientFilter, string cScripFilter, DateTime tdFinanceDate, string OptionName, string vExchangeCode)
        {
            return Sales(false, dPOADate, dPOADate, cClientFilter, cScripFilter, tdFinanceDate, vExchangeCode ?? " ", 0);
        }

        public clsZipFile getCustodialTradesPOARequest(DateTime dPOADate, string cScripfilter, DateTime tdFinancedate, string cCutOffTime, string OptionName, DateTime? dEndDate, string vExchangeCode, int tnIncludePledgestocks)
        {
            return Sales(true, dPOADate, dEndDate ?? dPOADate, "", cScripfilter, tdFinancedate, vExchangeCode ?? " ", tnIncludePledgestocks);
        }

        /// <summary>POA (or non-POA) clients' sales from start to end by scrip and exchange: the quantity sold, the stock held (with the pledged stock when asked),
        /// the quantity already requested, and the ledger balance as of the finance date.</summary>
        clsZipFile Sales(bool poa, DateTime start, DateTime end, string clients, string scrips, DateTime financeDate, string exchange, int withPledged)
        {
            return ToZipFile(GetDataTable(@"select t.clientcode, t.scripcode, t.exchangecode, -sum(t.quantity) as soldqty,
       (select coalesce(sum(case when d.trantype = 'I' then d.quantity else -d.quantity end), 0) from dematinout d where d.firmnumber = t.firmnumber and d.clientcode = t.clientcode and d.scripcode = t.scripcode and d.transdate <= :ed)
       + case when :pl = 1 then (select coalesce(sum(p.quantity), 0) from pledgestock p where p.firmnumber = t.firmnumber and p.clientcode = t.clientcode and p.scripcode = t.scripcode and not p.unmarked) else 0 end as heldqty,
       (select coalesce(sum(r.quantity), 0) from dpinstruction r where r.firmnumber = t.firmnumber and r.clientcode = t.clientcode and r.scripcode = t.scripcode and r.kind in ('Q', 'N') and r.requestdate between :sd and :ed) as requestedqty,
       (select coalesce(sum(l.amount), 0) from ledger l where l.firmnumber = t.firmnumber and l.clientcode = t.clientcode and l.voucherdate <= :fd) as ledgerbalance
  from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode and c.poa = :poa
 where t.firmnumber = :firm and t.quantity < 0 and t.tradedate between :sd and :ed and (:ex = '' or t.exchangecode = :ex)
   and (:cl = '' or t.clientcode = any(string_to_array(:cl, ','))) and (:sc = '' or t.scripcode = any(string_to_array(:sc, ',')))
 group by t.firmnumber, t.clientcode, t.scripcode, t.exchangecode order by 1, 2, 3",
                Param(":ed", end.Date), Param(":pl", withPledged), Param(":sd", start.Date), Param(":fd", financeDate.Date), Param(":poa", poa), Param(":firm", User?.FirmNumber),
                Param(":ex", exchange.Trim()), Param(":cl", (clients ?? "").Replace(" ", "")), Param(":sc", (scrips ?? "").Replace(" ", ""))));
        }

        /// <summary>Lines "client|scrip|exchange|quantity|rate": POA (or non-POA) requests of the date, due by the end date, the cut-off time noted.</summary>
        public string setCustodialTradesPOARequest(string tcPoaxmlfile, DateTime tdPoadate, DateTime? dEndDate, string cCutOffTime, bool IsNonPOA)
        {
            int rows = ReadUpload(tcPoaxmlfile).Sum(f => Save(IsNonPOA ? "N" : "Q", f[0], f[1], f[2], f[3], f.Length > 4 ? f[4] : "0", tdPoadate, dEndDate ?? tdPoadate, cCutOffTime));
            return rows + (IsNonPOA ? " non-POA" : " POA") + " request(s) saved";
        }

        /// <summary>Lines "client|scrip|quantity|rate": offers for sale on the exchange; the date's offers there.</summary>
        public clsZipFile setOfferForSaleRequest(string tcPoaxmlfile, DateTime tdPoadate, string vExchangeCode, string vOptionType)
        {
            foreach (string[] f in ReadUpload(tcPoaxmlfile))
                Save("S", f[0], f[1], (vExchangeCode ?? "").Trim(), f[2], f.Length > 3 ? f[3] : "0", tdPoadate, tdPoadate, vOptionType);
            return ToZipFile(Offers(tdPoadate, "", vExchangeCode));
        }

        int Save(string kind, string client, string scrip, string exchange, string quantity, string rate, DateTime date, DateTime executionDate, string remarks)
        {
            return ExecuteNonQuery("insert into dpinstruction (firmnumber, kind, clientcode, scripcode, exchangecode, quantity, rate, requestdate, executiondate, remarks) " +
                "values (:firm, :kind, :cl, :sc, :ex, :q, :r, :d, :xd, :rm)", Param(":firm", User?.FirmNumber), Param(":kind", kind), Param(":cl", client), Param(":sc", scrip),
                Param(":ex", exchange), Param(":q", decimal.Parse(quantity)), Param(":r", decimal.Parse(rate)), Param(":d", date.Date), Param(":xd", executionDate.Date), Param(":rm", (object)remarks ?? DBNull.Value));
        }
    }
}
