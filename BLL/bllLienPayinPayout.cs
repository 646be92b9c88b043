/*
 * Keeps lien pay-in/pay-out rows per firm, client and lien date, and turns ledger balances into
 * lien vouchers and bank files. Asianlien and Hrrtlien each work out per-client amounts in one SQL
 * query and pass the rows to Book, which inserts one ledger voucher per positive amount. Asianlien
 * also books payments for credit balances, returns the booked vouchers compressed through an out
 * list, and writes pipe-separated debit and credit files. Both return the queried rows zipped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class bllLienPayinPayout : bllBase
    {
        public bllLienPayinPayout(modUser user) : base(user) { }

        public clsZipFile LienPayinPayoutDetails(out string NextTrdDate)
        {
            // Takes the earliest of the next 30 days, today excluded, that is Monday to Friday and
            // not in holidaymaster; on a Friday with Monday a holiday, that is Tuesday. If all 30
            // days are excluded, min yields SQL null.
            NextTrdDate = Convert.ToDateTime(ExecuteScalar("select min(d) from (select current_date + generate_series(1, 30) d) g where extract(isodow from d) < 6 and d not in (select holidaydate from holidaymaster)")).ToString("dd/MM/yyyy");
            return ToZipFile(GetDataTable("select * from lienpayinpayout where firmnumber = :firm order by liendate, clientcode", Param(":firm", User.FirmNumber)));
        }

        public void SaveLienGridValue(List<LienPayinPayoutSC> loParam)
        {
            // One upsert per entry, keyed on firm, client and lien date, so an existing or
            // repeated key has its amount and pay type overwritten and the last entry wins. The
            // values are positional, in the order firm, client, date, amount, type.
            foreach (LienPayinPayoutSC r in loParam)
                ExecuteNonQuery("insert into lienpayinpayout values (:firm, :code, :d, :amt, :type) on conflict (firmnumber, clientcode, liendate) do update set lienamount = :amt, paytype = :type",
                    Param(":firm", User.FirmNumber), Param(":code", r.ClientCode), Param(":d", r.LienDate), Param(":amt", r.LienAmount), Param(":type", r.PayType));
        }

        /// <summary>
        /// Books a voucher for each row whose named column is above zero, taking the firm from the
        /// row. The voucher number is series/clientcode and the narration is the lines joined by
        /// spaces and trimmed. Type R negates the amount, so a debit of 500 is stored as -500 while
        /// P stores +500. Returns the inserted voucherno, clientcode and amount rows merged into
        /// one table.
        /// </summary>
        DataTable Book(DataTable rows, string column, string type, string series, DateTime date, string bank, string exchange, params string[] lines)
        {
            var booked = new DataTable("Table");
            foreach (DataRow r in rows.Select(column + " > 0"))
                booked.Merge(GetDataTable(@"insert into ledger (firmnumber, voucherno, vouchertype, voucherdate, clientcode, exchangecode, amount, narration, bankcode)
 values (:firm, :s || '/' || :code, :type, :d, :code, :ex, :amt, :narr, :bank) returning voucherno, clientcode, amount", Param(":firm", r["firmnumber"]),
                    Param(":s", series), Param(":code", r["clientcode"]), Param(":type", type), Param(":d", date), Param(":ex", exchange), Param(":amt", (type == "R" ? -1 : 1) * (decimal)r[column]),
                    Param(":narr", string.Join(" ", lines).Trim()), Param(":bank", bank)));
            return booked;
        }

        /// <summary>Debit balances received from the lien (tcLienfile "client|amount"), credit balances paid.</summary>
        public clsZipFile Asianlien(string tcClientcode, DateTime tdFinancestartdate, DateTime tdFinanceenddate, DateTime tdProjstartdate, DateTime tdProjenddate, DateTime tdProj1startdate, DateTime tdProj1enddate, int tnEntirecompanies, int tnIgnorecredit, string tcBankcode, string tcFilepath, string tcBankformat, DateTime tdTodaydate, string tcPayseries, string tcExchangecode, string tcPaymentline1, string tcPaymentline2, string tcPaymentline3, string tcPaymentline4, DateTime tdVoucherdate, string tcCashbankcode, string tcTransferbankacctno, string tcReceiptline1, string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, string tcCompanybankacctno, string tcLoginname, string tcLoginpassword, string tcServername, string tcDatabasename, string tcRecseries, string tcLienfile, string tcBankBranchcode, int tnIgnoremarginac, string tcFirmFilter, string tcIpaddress, string tcPortnumber, int tnLientodebit, out List<ListContainer> mRecPayContainer, bool tlISO8583, string tcMarkLienFile, bool lbBob, bool lbCanara, int tnPurpose, out string tcDebitfile, out string tcCreditfile, int tnPickupentirelien)
        {
            // The target is "server/database", or null when no server name is given.
            UseLogin(tcLoginname, tcLoginpassword, string.IsNullOrEmpty(tcServername) ? null : tcServername + "/" + tcDatabasename);
            // The balance sums the client's ledger rows that fall in any of the three date ranges;
            // an empty exchange, client or bank code means no filter. Firms are all of them when
            // tnEntirecompanies is 1, else the tcFirmFilter comma list, else the user's firm. For
            // a positive balance tnPickupentirelien wins over tnLientodebit: balance 400 and lien
            // 600 give 600 and 400, and with neither flag set the debit is 400. Credit is the
            // negated negative balance unless tnIgnorecredit is set.
            DataTable rows = GetDataTable(@"select b.*, bankaccount, case when bal <= 0 then 0 when :whole = 1 then coalesce(lien, 0) when :cap = 1 then least(bal, coalesce(lien, 0)) else bal end debit,
 case when bal < 0 and :nocr = 0 then -bal else 0 end credit from (select firmnumber, clientcode, sum(amount) bal from ledger where :ex in ('', exchangecode) and :cl in ('', clientcode)
 and (:all = 1 or firmnumber = any(string_to_array(coalesce(nullif(:firms, ''), :firm), ','))) and (voucherdate between :f1 and :f2 or voucherdate between :p1 and :p2 or voucherdate between :q1 and :q2)
 group by 1, 2) b join clientmaster c using (firmnumber, clientcode) left join (select trim(f[1]) clientcode, cast(f[2] as numeric) lien from uploadrows(:lf)) x using (clientcode)
 where :bank in ('', bankcode) and (:nomg = 0 or clientcode not in (select clientcode from pledgestock p where p.firmnumber = b.firmnumber and marginaccount and not unmarked)) order by 1, 2",
                Param(":whole", tnPickupentirelien), Param(":cap", tnLientodebit), Param(":nocr", tnIgnorecredit), Param(":ex", tcExchangecode ?? ""), Param(":cl", tcClientcode ?? ""),
                Param(":all", tnEntirecompanies), Param(":firms", tcFirmFilter), Param(":firm", User.FirmNumber), Param(":f1", tdFinancestartdate), Param(":f2", tdFinanceenddate),
                Param(":p1", tdProjstartdate), Param(":p2", tdProjenddate), Param(":q1", tdProj1startdate), Param(":q2", tdProj1enddate),
                Param(":lf", FileText(tcLienfile)), Param(":bank", tcBankcode ?? ""), Param(":nomg", tnIgnoremarginac));
            // The list has two entries, in order: payments for credits, then receipts for debits.
            mRecPayContainer = new[] { Book(rows, "credit", "P", tcPayseries, tdVoucherdate, tcCashbankcode, tcExchangecode, tcPaymentline1, tcPaymentline2, tcPaymentline3, tcPaymentline4),
                Book(rows, "debit", "R", tcRecseries, tdVoucherdate, tcCashbankcode, tcExchangecode, tcReceiptline1, tcReceiptline2, tcReceiptline3, tcReceiptline4) }
                .Select(v => new ListContainer { ListItem = Compressor.getCompressByteArray(Serialization.Server.Serialize(v), "") }).ToList();
            // Only the debit name passes through SafeFileName; the credit name is always the dated
            // default.
            tcDebitfile = SafeFileName(tcMarkLienFile, "LienDebit" + tdTodaydate.ToString("ddMMyyyy") + ".txt");
            tcCreditfile = "LienCredit" + tdTodaydate.ToString("ddMMyyyy") + ".txt";
            // Lines read bankaccount|amount|clientcode|purpose, in firm then client order.
            File.WriteAllLines(getDownloadPath(tcDebitfile), rows.Select("debit > 0").Select(r => r["bankaccount"] + "|" + r["debit"] + "|" + r["clientcode"] + "|" + tnPurpose));
            File.WriteAllLines(getDownloadPath(tcCreditfile), rows.Select("credit > 0").Select(r => r["bankaccount"] + "|" + r["credit"] + "|" + r["clientcode"] + "|" + tnPurpose));
            return ToZipFile(rows);
        }

        public clsZipFile Hrrtlien(string tcSegmenttype, DateTime tdFinancedate, DateTime tdTodaydate, string tcExchangecode, DateTime tdVoucherdate, string tcCashbankcode, string tcReceiptline1, string tcReceiptline2, string tcReceiptline3, string tcReceiptline4, string tcRecseries, int tnLientodebit, DateTime tdFinanceplusonedate, int tnPurpose, int tnIgnoresuffix, string param)
        {
            DataTable rows = GetDataTable(@"select b.*, lienamount, case when :cap = 1 then least(bal, coalesce(lienamount, 0)) else bal end debit, :purpose purpose from (select firmnumber, clientcode, sum(amount) bal
 from ledger where firmnumber = :firm and :ex in ('', exchangecode) and voucherdate <= :d
 and (:seg = '' or exchangecode in (select exchangecode from exchangemaster where segment = :seg)) group by 1, 2 having sum(amount) > 0) b
 left join lienpayinpayout x on x.firmnumber = b.firmnumber and x.clientcode = b.clientcode and liendate = :d1 and coalesce(paytype, 'I') = 'I' order by 2", Param(":cap", tnLientodebit), Param(":purpose", tnPurpose),
                Param(":firm", User.FirmNumber), Param(":ex", tcExchangecode ?? ""), Param(":d", tdFinancedate), Param(":seg", tcSegmenttype ?? ""), Param(":d1", tdFinanceplusonedate.Date));
            // The booked vouchers are discarded; the zip returns the query rows.
            Book(rows, "debit", "R", tcRecseries, tdVoucherdate, tcCashbankcode, tcExchangecode, tcReceiptline1, tcReceiptline2, tcReceiptline3, tcReceiptline4);
            return ToZipFile(rows);
        }
    }
}
