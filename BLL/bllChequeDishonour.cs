/*
 * Posts span-shortfall journal entries, lists and exports pledged stock, and lists dishonoured
 * cheque receipts. GetClientPldgeDetails writes the pledge rows to an XML file and returns its
 * name. ExportExcPledgeScrip reads that file back by name, so the pledge list must be fetched
 * before it can be exported. These methods read User.FirmNumber without a null check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllChequeDishonour : bllBase
    {
        public bllChequeDishonour(modUser user) : base(user)
        {
        }

        /// <summary>Journals (SJ when tcSpecialjv is Y) against tcOffsetaccount of OptionName's shortfall % of the listed exchanges' margin beyond
        /// each client's credit, per date; tnOnlyothershort 1 skips what the series already charged.</summary>
        public clsZipFile GetManualSpanJVDet(List<getExchangemaster> lstExchange, DateTime ldStartDate, DateTime ldEndDate, string OptionName, string tcSeriescode, string tcNarrationline1,
            string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, int tnOnlyothershort)
        {
            // For each client and date the charge is (margin − credit) × percent ÷ 100, rounded to
            // 2 places, where credit is minus the ledger balance up to that date, never below 0.
            // Example: margin 10000 and ledger sum −4000 give credit 4000, and 6000 × 5% = 300.
            // Each positive charge posts two rows, +300 to the client and −300 to the offset
            // account, under voucher number series-client. A client with no ledger rows gets
            // credit 0, since greatest ignores nulls. The exchange codes travel as one
            // comma-joined string split by string_to_array, and blank narration lines are dropped.
            return ToZipFile(GetDataTable(@"with s as (select m.clientcode, m.margindate, round((sum(m.amount) - greatest(-(select sum(amount) from ledger l where l.firmnumber = :firm
 and l.clientcode = m.clientcode and l.voucherdate <= m.margindate), 0)) * max(p.shortfallpercent) / 100, 2) charge from marginbreakup m join spanshortfall p on p.chargecode = :opt
 where m.firmnumber = :firm and m.margindate between :sd and :ed and m.exchangecode = any(string_to_array(:ex, ',')) and (:only = 0 or not exists (select 1 from ledger j
 where j.firmnumber = :firm and j.seriescode = :sr and j.clientcode = m.clientcode and j.voucherdate = m.margindate)) group by 1, 2)
insert into ledger (firmnumber, voucherno, vouchertype, voucherdate, clientcode, amount, narration, seriescode)
select :firm, :sr || '-' || s.clientcode, case when :sj = 'Y' then 'SJ' else 'JV' end, s.margindate, x.code, x.amt, :n, :sr
 from s cross join lateral (values (s.clientcode, s.charge), (:off, -s.charge)) x(code, amt) where s.charge > 0 order by s.clientcode returning clientcode, amount",
                Param(":firm", User.FirmNumber), Param(":sd", ldStartDate.Date), Param(":ed", ldEndDate.Date), Param(":ex", string.Join(",", lstExchange.Select(e => e.EXCHANGECODE))),
                Param(":opt", OptionName ?? ""), Param(":only", tnOnlyothershort), Param(":sr", tcSeriescode ?? ""), Param(":sj", tcSpecialjv ?? ""), Param(":off", tcOffsetaccount ?? ""),
                Param(":n", string.Join(" ", new[] { tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4 }.Where(t => !string.IsNullOrWhiteSpace(t))))));
        }

        /// <summary>Pledges up to tdTransdate to pledgees of the exchange flag, at the last cash (CM) trade rate up to tdMarketdate; also as XML.</summary>
        public clsZipFile GetClientPldgeDetails(DateTime tdTransdate, DateTime tdMarketdate, int tnExchangepledge, out string lcXmlFileName)
        {
            // The rate is the latest CM trade on or before the market date, with ties broken by
            // trade id; a scrip with no trade is valued at 0. Unmarked pledges are left out.
            DataTable rows = GetDataTable(@"select p.clientcode, s.isin, s.exchangecode, p.quantity, p.quantity * coalesce((select rate from trades t where t.scripcode = p.scripcode
 and t.segment = 'CM' and t.tradedate <= :md order by t.tradedate desc, t.tradeid desc limit 1), 0) value from pledgestock p join bankpledgemaster b on b.firmnumber = p.firmnumber and b.pledgecode = p.pledgecode
 left join scripmaster s using (scripcode) where p.firmnumber = :firm and b.exchange = :xp and p.pledgedate <= :td and not p.unmarked order by 1, 2",
                Param(":md", tdMarketdate.Date), Param(":firm", User.FirmNumber), Param(":xp", tnExchangepledge), Param(":td", tdTransdate.Date));
            // A fresh GUID name keeps one call's file apart from another's. WriteSchema stores the
            // column types so ReadXml can restore them later.
            lcXmlFileName = "pledge_" + Guid.NewGuid().ToString("N") + ".xml";
            rows.WriteXml(getDownloadPath(lcXmlFileName), XmlWriteMode.WriteSchema);
            return ToZipFile(rows);
        }

        public clsZipFile ExportExcPledgeScrip(DateTime tdTransactiondate, string tcXmlFile, string tcExchangecode, string tcOperation, out clsZipFile vFileDetail)
        {
            var rows = new DataTable();
            // The caller's name passes through SafeFileName before it reaches the download folder.
            rows.ReadXml(getDownloadPath(SafeFileName(tcXmlFile, "")));
            var file = new DataTable();
            foreach (string c in new[] { "operation", "date", "clientcode", "isin", "quantity" })
                file.Columns.Add(c, c == "date" ? typeof(DateTime) : c == "quantity" ? typeof(decimal) : typeof(string));
            // Rows of other exchanges are skipped; Equals on objects means a DBNull exchange code
            // never matches.
            foreach (DataRow r in rows.Rows)
                if (Equals(r["exchangecode"], tcExchangecode))
                    file.Rows.Add(tcOperation, tdTransactiondate.Date, r["clientcode"], r["isin"], r["quantity"]);
            // The same table is written to pledge.txt as comma-separated text and also returned
            // zipped.
            vFileDetail = WriteExportFile("pledge.txt", file, ",", false);
            return ToZipFile(file);
        }

        /// <summary>Cheque receipts returned in the dates, of the client ('' all).</summary>
        public clsZipFile GetChequesDishonour(DateTime tdFromDate, DateTime tdToDate, string tcClientcode, bool tlWebService)
        {
            // Receipts are stored as negative ledger amounts, so the amount is negated to show
            // them as positive. The using join ties each return to its ledger entry.
            DataTable rows = GetDataTable(@"select r.returndate, l.clientcode, c.clientname, c.mobileno, l.chequeno, -l.amount amount, r.returncode from chequereturn r join ledger l using (entryid)
 left join clientmaster c on c.firmnumber = l.firmnumber and c.clientcode = l.clientcode where r.firmnumber = :firm and r.returndate between :sd and :ed and :client in ('', l.clientcode) order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":sd", tdFromDate.Date), Param(":ed", tdToDate.Date), Param(":client", tcClientcode ?? ""));
            // Web-service callers get the rows through SmsFile, which is why the client's mobile
            // number is selected.
            return tlWebService ? SmsFile(rows) : ToZipFile(rows);
        }
    }
}
