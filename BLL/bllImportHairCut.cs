using System;
using System.Linq;
using Model;

namespace BLL
{
    public class bllImportHairCut : bllBase
    {
        public bllImportHairCut(modUser user) : base(user)
        {
        }

        /// <summary>Saves the file's "scrip|name" lines as the exchange's inactive scrips.</summary>
        public string GetImportInactScrip(string tcFilename, string tcExch)
        {
            int loaded = ReadUpload(tcFilename).Sum(f => ExecuteNonQuery("insert into inactivescrip values (:exch, :scrip, :name) on conflict (exchangecode, scripcode) do update set scripname = :name",
                Param(":exch", tcExch ?? ""), Param(":scrip", f[0].Trim()), Param(":name", f.Length > 1 ? f[1].Trim() : "")));
            return loaded + " scrip(s) imported";
        }

        public clsZipFile getMemberShipCode(string tcExchange, string p_Error)
        {
            return ToZipFile(GetDataTable("select cexchangecode, cmembershipcode from exchangesetup where firmnumber = :firm and cexchangecode = :ex and cmembershipcode <> ''",
                Param(":firm", User.FirmNumber), Param(":ex", tcExchange ?? "")));
        }

        public clsZipFile GetMasterDetails()
        {
            return ToZipFile(GetDataTable("select 'BANK' kind, bankcode code, bankname name from bankmaster where firmnumber = :firm union all " +
                "select 'NARRATION', narrationcode, narration from narrationmaster where firmnumber = :firm order by 1, 2", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Client rows of the payments the file lists.</summary>
        const string Payments = "from ledger l join uploadrows(:f) u on u.f[1] = l.voucherno where l.firmnumber = :firm and l.amount > 0 and (l.vouchertype like '%P' or l.vouchertype = 'RTGS')";

        public clsZipFile ReversePaymentdet(string tcPaymentfile)
        {
            return ToZipFile(GetDataTable("select l.voucherno, l.clientcode, l.amount " + Payments,
                Param(":f", FileText(tcPaymentfile)), Param(":firm", User.FirmNumber)));
        }

        /// <summary>Reverses the file's payments of tdTransactiondate: a journal from the client to tcDebitAc, a receipt from it to the bank.</summary>
        public clsZipFile Exportpaymentreverse(string tcPaymentfile, string tcDebitAc, string tcJvseriescode, string tcReceiptseriescode, DateTime tdTransactiondate, DateTime tdJvdate,
            string tcJvnarrationcode, string tcJvnarration1, string tcJvnarration2, string tcJvnarration3, string tcJvnarration4, DateTime tdRecdate, string tcRecNarrationcode,
            string tcRecnarration1, string tcRecnarration2, string tcRecnarration3, string tcRecnarration4)
        {
            Func<string, string[], string> narr = (code, lines) => string.Join(" ", lines.Prepend(ExecuteScalar("select narration from narrationmaster where firmnumber = :firm and narrationcode = :c",
                Param(":firm", User.FirmNumber), Param(":c", code ?? "")) as string).Where(t => !string.IsNullOrWhiteSpace(t)));
            return ToZipFile(GetDataTable(@"insert into ledger (firmnumber, voucherno, vouchertype, voucherdate, clientcode, amount, narration, seriescode, cashbank)
 select :firm, x.sr || '-' || l.voucherno, x.vt, x.d, x.code, x.amt, x.narr, x.sr, x.cb from (select l.* " + Payments + @" and l.voucherdate = :td) l
 join ledger b on b.firmnumber = l.firmnumber and b.voucherno = l.voucherno and b.amount < 0 cross join lateral (values ('JV', :js, :jd, l.clientcode, -l.amount, :jn, false),
 ('JV', :js, :jd, :dr, l.amount, :jn, false), ('BR', :rs, :rd, :dr, -l.amount, :rn, false), ('BR', :rs, :rd, b.clientcode, l.amount, :rn, true)) x(vt, sr, d, code, amt, narr, cb)
 returning clientcode, amount, narration", Param(":f", FileText(tcPaymentfile)), Param(":firm", User.FirmNumber), Param(":td", tdTransactiondate.Date),
                Param(":dr", tcDebitAc ?? ""), Param(":js", tcJvseriescode ?? ""), Param(":jd", tdJvdate.Date), Param(":rs", tcReceiptseriescode ?? ""), Param(":rd", tdRecdate.Date),
                Param(":jn", narr(tcJvnarrationcode, new[] { tcJvnarration1, tcJvnarration2, tcJvnarration3, tcJvnarration4 })),
                Param(":rn", narr(tcRecNarrationcode, new[] { tcRecnarration1, tcRecnarration2, tcRecnarration3, tcRecnarration4 }))));
        }

        /// <summary>Marks reversed (R) the payment requests of the file's payments (same client and amount).</summary>
        public string UpdateReversalPayReq(string tcPaymentreversal)
        {
            int rows = ExecuteNonQuery("update paymentrequest p set status = 'R' where p.firmnumber = :firm and (p.clientcode, p.amount) in (select l.clientcode, l.amount " + Payments + ")",
                Param(":f", FileText(tcPaymentreversal)), Param(":firm", User.FirmNumber));
            return rows + " reversed";
        }
    }
}
