/*
 * Supplies the beneficiary-charges screen with its book-type and saved-setup lists, and
 * bllInsertData charges clients for demat transfers. It reads uncharged dematinout rows through a
 * second instance logged into the DP source and works out each client's charge. It then posts one
 * journal with an offsetting line and stamps the charged rows with the voucher so a later run
 * skips them. The journal and the optional ledger re-tag go through this instance, while the demat
 * read and the stamp go through the DP instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllBeneficaryCharges : bllBase
    {
        public bllBeneficaryCharges(modUser user) : base(user)
        {
        }

        /// <summary>The book types of the exchange for the firm (the login's when none), from its book type groups and settlements.</summary>
        public clsZipFile BookTypeCode(string ExchCode, string FirmNumber)
        {
            // UNION drops duplicates, so a book type found in both the groups and the settlements
            // appears once. A blank firm means the login's firm.
            return ToZipFile(GetDataTable("SELECT booktype AS booktypecode FROM exchbookgroup WHERE firmnumber = :firm AND exchangecode = :exch " +
                "UNION SELECT booktypecode FROM settlementmaster WHERE firmnumber = :firm AND exchangecode = :exch ORDER BY 1",
                Param(":firm", string.IsNullOrWhiteSpace(FirmNumber) ? User.FirmNumber : FirmNumber), Param(":exch", ExchCode)));
        }

        public clsZipFile bllBenChargesFill(string pOptionName)
        {
            // Returns the saved rates for the login's firm and the option, ordered by exchange
            // then book type.
            return ToZipFile(GetDataTable("SELECT exchangecode, booktypecode, chargerate, minimumcharge FROM benchargesetup WHERE firmnumber = :firm AND optionname = :opt ORDER BY 1, 2",
                Param(":firm", User.FirmNumber), Param(":opt", pOptionName)));
        }

        /// <summary>Charges each client for its uncharged demat rows of the period (read with the DP login): the rate of the row's transfer type
        /// (P ben-to-pool, I inter-depository, O off-market) a row, or a scrip once, or that % of the value; one journal, the rows marked with it.</summary>
        public void bllInsertData(BenCharParam param, string scheduleId, string fileGenerate, ref string functionName, ref clsZipFile zipFile, ref string errorCode, ref string errorMessage, ref string returnThrow)
        {
            BenCharParam p = param;
            var dp = new bllBeneficaryCharges(User);
            // All dematinout reads and updates below go through dp, which uses the DP login from
            // the parameters.
            dp.UseLogin(p.tcRakshaksqluser, p.tcRakshaksqlpassword, p.tcRakshaksqlsource);
            // The inner query groups by client, scrip and transfer type, and also by transid
            // unless :once is 1, so the flat rate applies per row or once per scrip. With :pct 1
            // the rate is a percentage of quantity × the latest market rate on or before :mkt,
            // with a missing rate counting as 0. For example, 200 shares at 50 with a pool rate of
            // 0.1 give 10. The outer query totals per client, rounds to 2, keeps positive totals
            // and collects the transids. Without :both only trantype 'O' rows count, and
            // depositories are split on '+'.
            DataTable rows = dp.GetDataTable("select clientcode, round(sum(charge)::numeric, 2) as charge, string_agg(ids, ',') as ids from (select x.clientcode, string_agg(x.transid::text, ',') as ids, " +
                "case x.transfertype when 'P' then :pool when 'I' then :inter else :off end * case when :pct = 1 then sum(x.quantity) * coalesce(max(r.rate), 0) / 100 else 1 end as charge " +
                "from dematinout x join clientmaster c using (firmnumber, clientcode) left join lateral (select rate from marketrate m where m.firmnumber = x.firmnumber and m.scripcode = x.scripcode " +
                "and m.ratedate <= :mkt order by m.ratedate desc limit 1) r on true where x.firmnumber = :firm and x.transdate between :d1 and :d2 and x.transfertype in ('P', 'I', 'O') " +
                "and x.benvoucher is null and (:both = 1 or x.trantype = 'O') and (:poa = 0 or not c.poa) and (:active = 0 or c.active) and (:dps = '' or x.depository = any(string_to_array(:dps, '+'))) " +
                "group by x.clientcode, x.scripcode, x.transfertype, case when :once = 1 then 0 else x.transid end) y group by clientcode having sum(charge) > 0 order by 1",
                Param(":pool", p.tnBentopoolcharge), Param(":inter", p.tnIntercharge), Param(":off", p.tnOffmarket), Param(":pct", p.tnInpercentage), Param(":mkt", p.tdMarketdate.Date),
                Param(":firm", User.FirmNumber), Param(":d1", p.tdStartdate.Date), Param(":d2", p.tdEnddate.Date), Param(":both", p.tnBothside), Param(":poa", p.tnExcludePOA),
                Param(":active", p.tnActiveclients), Param(":dps", (p.tcDematfilter ?? "").Replace(" ", "")), Param(":once", p.tnPerscriponlyonce));
            functionName = "bllInsertData";
            // errorCode "1" means nothing to charge. The "No beneficiary charges" message stands
            // unless a journal is posted.
            errorCode = rows.Rows.Count == 0 ? "1" : "0";
            errorMessage = "No beneficiary charges from " + p.tdStartdate.ToString("dd/MM/yyyy") + " to " + p.tdEnddate.ToString("dd/MM/yyyy");
            returnThrow = "";
            if (rows.Rows.Count == 0)
                return;
            string text = string.Join(" ", p.tcNarrationline1, p.tcNarrationline2, p.tcNarrationline3, p.tcNarrationline4).Trim();
            // One line per client carrying its charge, plus an offset line with the negated total,
            // so the journal nets to zero.
            var lines = rows.Rows.Cast<DataRow>().Select(r => Tuple.Create((string)r["clientcode"], (decimal)r["charge"], text, false)).ToList();
            lines.Add(Tuple.Create(p.tcOffsetaccount, -lines.Sum(l => l.Item2), text, false));
            // The voucher number Post returns is kept in returnThrow and used to tag ledger rows
            // and to stamp the demat rows.
            returnThrow = new bllCashBankPayDetails(User).Post(null, "JV", p.tdJournaldate, lines, null, p.tcSeriescode, null, null, p.tcExchcode);
            // A special JV moves the voucher's ledger rows to the given book type and settlement.
            if (p.tcSpecialjv == "Y")
                ExecuteNonQuery("update ledger set booktypecode = :book, settlementno = :settl where firmnumber = :firm and voucherno = :no",
                    Param(":book", p.tcSpecialbooktypecode), Param(":settl", p.tnSpecialvallan), Param(":firm", User.FirmNumber), Param(":no", returnThrow));
            // Joins every client's transid list into one comma list cast to int[]. Stamping
            // benvoucher takes these rows out of the "benvoucher is null" filter on later runs.
            dp.ExecuteNonQuery("update dematinout set benvoucher = :no where transid = any(string_to_array(:ids, ',')::int[])", Param(":no", returnThrow), Param(":ids", string.Join(",", rows.Rows.Cast<DataRow>().Select(r => r["ids"]))));
            errorMessage = "Journal " + returnThrow + " posted for " + rows.Rows.Count + " client(s)";
            // The CSV is written only when both flags are "Y", and it is named after the voucher.
            if (fileGenerate == "Y" && p.tcFileGenerate == "Y")
                zipFile = WriteReportFile(rows.DefaultView.ToTable(false, "clientcode", "charge"), "", "BenCharges_" + returnThrow + ".csv", null);
        }
    }
}
