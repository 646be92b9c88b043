/*
 * Handles pledged stock for the user's firm. It lists and changes pledgestock rows, nets pledge
 * and unpledge instructions into holdings per pledgee, and proposes and records new pledge
 * instructions from ledger balance, margin and positions. Pledged feeds the unmark and modify
 * screens; Pledges feeds the detail report and its file. Proposal both returns the proposal and,
 * through SaveData, writes each proposed row to dpinstruction. The holdings queries put
 * HoldingsSql in front of their own SQL and also bind :asof, :firms, :exchanges and :clients.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllBusinessIntel : bllBase
    {
        public bllBusinessIntel(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Case and surrounding spaces are ignored, so " yes " and "True" count as on; null, empty,
        /// "0", "N" and anything else count as off.
        /// </summary>
        static bool On(string flag)
        {
            return new[] { "1", "Y", "YES", "TRUE" }.Contains((flag ?? "").Trim().ToUpperInvariant());
        }

        /// <summary>Stock still pledged to the pledgee; empty client or scrip means any; margin-account rows only when asked, and
        /// with clear set only rows with quantity left.</summary>
        DataTable Pledged(string pledge, string client, string scrip, bool margin, bool clear)
        {
            // Unmarked rows are always excluded. (:margin or not marginaccount) keeps
            // margin-account rows only when margin is true, and (quantity > 0 or not :clear) drops
            // rows with no quantity only when clear is true. The pledgee is not optional: an empty
            // code matches only rows whose code is empty.
            return GetDataTable("select pledgeid, pledgecode, clientcode, scripcode, quantity, marginaccount from pledgestock where firmnumber = :firm and not unmarked " +
                "and pledgecode = :pledge and (clientcode = :client or :client = '') and (scripcode = :scrip or :scrip = '') and (:margin or not marginaccount) " +
                "and (quantity > 0 or not :clear) order by pledgeid", Param(":firm", User?.FirmNumber), Param(":pledge", pledge), Param(":client", client ?? ""),
                Param(":scrip", scrip ?? ""), Param(":margin", margin), Param(":clear", clear));
        }

        /// <summary>Moves each row (PledgeId) to its NewPledgeCode.</summary>
        public string SaveModifyPledgeeCode(List<modUnMkPledgeStk> lstUnMkPledgeStk)
        {
            // Each row is updated on its own and the affected counts are summed, so an id that is
            // missing or belongs to another firm adds 0.
            int rows = lstUnMkPledgeStk.Sum(row => ExecuteNonQuery("update pledgestock set pledgecode = :newcode where firmnumber = :firm and pledgeid = :id",
                Param(":newcode", row.NewPledgeCode), Param(":firm", User?.FirmNumber), Param(":id", row.PledgeId)));
            return rows + " pledge row(s) moved";
        }

        public string SaveUnMarkPledgeStock(List<modUnMkPledgeStk> lstUnMkPledgeStk)
        {
            // The "not unmarked" condition makes a repeated unmark count 0, so the message counts
            // only rows newly unmarked; e.g. ids 7, 8, 8 give 2 when both were still marked.
            int rows = lstUnMkPledgeStk.Sum(row => ExecuteNonQuery("update pledgestock set unmarked = true where firmnumber = :firm and pledgeid = :id and not unmarked",
                Param(":firm", User?.FirmNumber), Param(":id", row.PledgeId)));
            return rows + " pledge row(s) unmarked";
        }

        public clsZipFile getUnMarkPledgeStock(string tcPledgeCode, string tcScripCode, string tcincludemarginacc, string tcclearbalance)
        {
            // The client is passed empty, so every client of the pledgee and scrip is listed.
            return ToZipFile(Pledged(tcPledgeCode, "", tcScripCode, On(tcincludemarginacc), On(tcclearbalance)));
        }

        /// <summary>The pledged rows of each pledgee (and client and scrip, where given) the list names.</summary>
        public clsZipFile submodifyPledge(List<modUnMkPledgeStk> lstsubmodifypledge)
        {
            // An empty DataTable takes its columns from the first merge, and later results are
            // appended. An empty list therefore returns a table with no columns.
            var rows = new DataTable();
            foreach (modUnMkPledgeStk row in lstsubmodifypledge)
                rows.Merge(Pledged(row.PledgeCode, row.ClientCode, row.ScripCode, true, false));
            return ToZipFile(rows);
        }

        /// <summary>Per client, scrip and pledgee the pledges (kind P) less unpledges (U) up to the date, at the last rate.</summary>
        DataTable Pledges(DateTime upTo, DateTime marketDate, string pledgees, int entireBranch, string branches, int entireRegion, string regions, int entireZone, string zones)
        {
            // entire == 1 means the whole level, so the filter is bound empty and the SQL's ":x =
            // '' OR" lets every code through. Otherwise the filter goes through
            // bllTransactionDeletion.Keys, and the SQL splits the result at commas. Pledgees
            // always pass 0, so their filter is always keyed.
            Func<int, string, string> list = (entire, filter) => entire == 1 ? "" : bllTransactionDeletion.Keys(filter);
            // P adds quantity and U subtracts it; status 'J' is left out, and the date tested is
            // the execution date, or else the request date. A missing rate counts as 0. HAVING
            // keeps only positive nets: e.g. P 100, P 50 and U 30 give 120, which at rate 12.5 is
            // a value of 1500, while a fully unpledged scrip drops out.
            return GetDataTable(HoldingsSql + @"SELECT i.clientcode, c.clientname, c.branchcode, i.pledgecode, i.scripcode, SUM(CASE kind WHEN 'P' THEN quantity ELSE -quantity END) AS quantity,
 COALESCE(lastrate, 0) AS rate, ROUND(SUM(CASE kind WHEN 'P' THEN quantity ELSE -quantity END) * COALESCE(lastrate, 0), 2) AS value
 FROM dpinstruction i JOIN clientmaster c USING (firmnumber, clientcode) LEFT JOIN px USING (scripcode) LEFT JOIN branchmaster b ON b.firmnumber = c.firmnumber AND b.branchcode = c.branchcode
 LEFT JOIN regionmaster r ON r.firmnumber = b.firmnumber AND r.regioncode = b.regioncode WHERE i.firmnumber = :firms AND kind IN ('P', 'U') AND status <> 'J'
 AND COALESCE(executiondate, requestdate) <= :upto AND (:pledgees = '' OR i.pledgecode = ANY(string_to_array(:pledgees, ','))) AND (:branches = '' OR c.branchcode = ANY(string_to_array(:branches, ',')))
 AND (:regions = '' OR b.regioncode = ANY(string_to_array(:regions, ','))) AND (:zones = '' OR r.zonecode = ANY(string_to_array(:zones, ',')))
 GROUP BY 1, 2, 3, 4, 5, 7 HAVING SUM(CASE kind WHEN 'P' THEN quantity ELSE -quantity END) > 0 ORDER BY 1, 4, 5",
                Param(":asof", marketDate.Date), Param(":firms", User.FirmNumber), Param(":exchanges", ""), Param(":clients", ""), Param(":upto", upTo.Date), Param(":pledgees", list(0, pledgees)),
                Param(":branches", list(entireBranch, branches)), Param(":regions", list(entireRegion, regions)), Param(":zones", list(entireZone, zones)));
        }

        public clsZipFile GetPledgeDetails(DateTime tdHoldingupto, DateTime tdMarketdate, string tcPledgefilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter)
        {
            return ToZipFile(Pledges(tdHoldingupto, tdMarketdate, tcPledgefilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter));
        }

        public clsZipFile getPledgeDtlsDosfile(DateTime tdHoldingupto, DateTime tdMarketdate, string tcPledgefilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, string tcFileName, int tnCopies, string p_OutputType)
        {
            string outputType;
            // Only "XML" selects file type 2; any other value, null included, gives type 1, and
            // the output type PrintFile reports back is discarded.
            return PrintFile(Pledges(tdHoldingupto, tdMarketdate, tcPledgefilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter),
                tcFileName, p_OutputType == "XML" ? 2 : 1, "PledgeDetails", null, out outputType, null, tnCopies);
        }

        public clsZipFile GetBusinessDetails(DateTime tdStartdate, DateTime tdEnddate, double tnOrderamount)
        {
            // Value is the sum of |quantity × rate|, so buys and sells both add to it. Both dates
            // are inclusive, and only clients strictly above tnOrderamount are kept, largest
            // first.
            return ToZipFile(GetDataTable(@"select clientcode, count(*) orders, sum(abs(quantity * rate)) ordervalue from trades
 where firmnumber = :firm and tradedate between :sd and :ed group by 1 having sum(abs(quantity * rate)) > :amt order by 3 desc",
                Param(":firm", User.FirmNumber), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date), Param(":amt", tnOrderamount)));
        }

        /// <summary>Per client the stock to pledge (P), dearest first, to cover its debit (up to capBal) and margin, each scrip up to capScrip;
        /// needing no more than funds or short (noShort): left out. Creditors unpledge (U) what they pledged to the code.</summary>
        DataTable Proposal(DateTime td, DateTime md, DateTime sd, double funds, int margin, int clear, int noShort, double capBal, string code, int creditor, double capScrip, string nonMtf, int poa)
        {
            // Gives one row per client and position, ordered by position value descending within
            // each client, so the loop below spends the need on the dearest scrips first. bal sums
            // the ledger up to td, leaving out bounced vouchers when clear is 1. margin is the
            // latest clientmargin on or before sd, and only when margin is 1. pledged is what is
            // still pledged to the code in that scrip. minqty is the client's smallest net
            // quantity, which is negative when any position is short.
            DataTable rows = GetDataTable(HoldingsSql + @"select c.clientcode, coalesce((select sum(amount) from ledger l where l.firmnumber = :firms and l.clientcode = c.clientcode
 and voucherdate <= :td and not (:clear = 1 and bounced)), 0) bal, case when :im = 1 then coalesce((select marginamount from clientmargin m where m.firmnumber = :firms
 and m.clientcode = c.clientcode and margindate <= :sd order by margindate desc limit 1), 0) else 0 end margin, p.scripcode, p.netqty, coalesce(lastrate, 0) rate,
 coalesce((select sum(quantity) from pledgestock s where s.firmnumber = :firms and not unmarked and pledgecode = :pc and s.clientcode = c.clientcode and s.scripcode = p.scripcode), 0) pledged,
 min(p.netqty) over (partition by c.clientcode) minqty from pos p join clientmaster c using (firmnumber, clientcode) left join px using (scripcode)
 where (:poa = 0 or c.poa) and not (:nonmtf and c.sebimtf) order by 1, p.netqty * coalesce(lastrate, 0) desc",
                Param(":asof", md.Date), Param(":firms", User.FirmNumber), Param(":exchanges", ""), Param(":clients", ""), Param(":td", td.Date), Param(":clear", clear),
                Param(":sd", sd.Date), Param(":pc", code ?? ""), Param(":im", margin), Param(":poa", poa), Param(":nonmtf", On(nonMtf)));
            // Clone copies the columns without the rows; the three added columns hold the action
            // and its quantity and value.
            DataTable result = rows.Clone();
            result.Columns.Add("kind");
            result.Columns.AddRange(new[] { new DataColumn("quantity", typeof(decimal)), new DataColumn("value", typeof(decimal)) });
            // bal, margin and minqty repeat on every row of a client, so the group's first row
            // supplies them.
            foreach (var client in rows.Rows.Cast<DataRow>().GroupBy(r => r[0]))
            {
                DataRow first = client.First();
                // need is the balance, capped at capBal when capBal is positive, plus margin; e.g.
                // bal 50000, capBal 20000 and margin 5000 give 25000.
                decimal bal = (decimal)first["bal"], need = (capBal > 0 ? Math.Min(bal, (decimal)capBal) : bal) + (decimal)first["margin"];
                // A negative balance with creditor set turns the client to unpledging instead of
                // pledging.
                bool unpledge = bal < 0 && creditor == 1;
                // A client is worked only when unpledging or when its need exceeds funds, and
                // never when noShort is 1 and any of its positions is short.
                if ((unpledge || need > (decimal)funds) && !(noShort == 1 && (decimal)first["minqty"] < 0))
                    foreach (DataRow r in client)
                    {
                        // An unpledge takes the whole pledged quantity. A pledge takes the need,
                        // capped per scrip at capScrip when that is positive, divides it by the
                        // rate and rounds up, then limits the result to the net quantity held,
                        // which is 0 when short. E.g. need 25000, cap 10000 and rate 300 give
                        // ceil(33.33) = 34, and 40 held allows all 34.
                        decimal rate = (decimal)r["rate"], qty = unpledge ? (decimal)r["pledged"] : need <= 0 || rate <= 0 ? 0
                            : Math.Min(Math.Max((decimal)r["netqty"], 0), Math.Ceiling((capScrip > 0 ? Math.Min(need, (decimal)capScrip) : need) / rate));
                        // The need falls by the value pledged, so later scrips cover only what is
                        // left; e.g. 34 × 300 = 10200 leaves 14800. Once the need reaches 0 or
                        // less, the remaining scrips get 0.
                        need -= unpledge ? 0 : qty * rate;
                        // Lines with no quantity, such as those with a zero rate or nothing
                        // pledged, are not proposed.
                        if (qty > 0)
                            result.Rows.Add(r.ItemArray.Concat(new object[] { unpledge ? "U" : "P", qty, qty * rate }).ToArray());
                    }
            }
            return result;
        }

        public clsZipFile GetPldgeUnPledgeDetails(DateTime tdTransdate, DateTime tdMarketdate, DateTime tdSpandate, double tnfundsrequire, int tnIncludemargin, int tnClearbal,
            int tnExcludeShort, DateTime tcTplus2Date, double tnUptoLedBal, int tnfutureflag, DateTime tdFuturedate, string tcPledgeCode, int tnIncludeCreditor,
            double tnUptoScripVal, int tnIncludeCashmargin, int tnIncludeExpPayout, string tcDPCode, string tcDpID, string OptionName, string tcNonSebiMTF, int tnPoaProcess, DateTime tdPoadate)
        {
            return ToZipFile(Proposal(tdTransdate, tdMarketdate, tdSpandate, tnfundsrequire, tnIncludemargin, tnClearbal, tnExcludeShort, tnUptoLedBal, tcPledgeCode,
                tnIncludeCreditor, tnUptoScripVal, tcNonSebiMTF, tnPoaProcess));
        }

        public string SaveData(DateTime tdTransdate, DateTime tdMarketdate, DateTime tdSpandate, double tnfundsrequire, int tnIncludemargin, int tnClearbal, int tnExcludeShort,
            DateTime tcTplus2Date, double tnUptoLedBal, double tnBrFund, double tnStockValue, int tnfutureflag, DateTime tdFuturedate, string tcPledgeCode, int tnIncludeCreditor,
            double tnUptoScripVal, int tnIncludeCashmargin, int tnIncludeExpPayout, string tcDPCode, string tcDpID, string OptionName, string tcNonSebiMTF, int tnPoaProcess, DateTime tdPoadate)
        {
            // The proposal is recomputed here rather than taken from the screen. One dpinstruction
            // row is inserted per proposed line, carrying kind P or U, the transaction date as the
            // request date and the proposal's rate; the message counts the rows inserted.
            return Proposal(tdTransdate, tdMarketdate, tdSpandate, tnfundsrequire, tnIncludemargin, tnClearbal, tnExcludeShort, tnUptoLedBal, tcPledgeCode,
                tnIncludeCreditor, tnUptoScripVal, tcNonSebiMTF, tnPoaProcess).Rows.Cast<DataRow>().Sum(r => ExecuteNonQuery(@"insert into dpinstruction
 (firmnumber, kind, requestdate, clientcode, scripcode, quantity, rate, pledgecode) values (:firm, :kind, :dt, :cl, :sc, :qty, :rate, :pc)", Param(":firm", User.FirmNumber),
                    Param(":kind", r["kind"]), Param(":dt", tdTransdate.Date), Param(":cl", r[0]), Param(":sc", r["scripcode"]), Param(":qty", r["quantity"]), Param(":rate", r["rate"]), Param(":pc", tcPledgeCode ?? ""))) + " pledge instruction(s) saved";
        }

        public clsZipFile getPledgeCode()
        {
            return ToZipFile(GetDataTable("select pledgeecode, pledgeename, dpid, boid from pledgeemaster order by 1"));
        }
    }
}
