using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllOffsetDrCr : bllBase
    {
        public bllOffsetDrCr(modUser user) : base(user)
        {
        }

        /// <summary>Journals each client's balance to asOf (of client; '' all; SEBI MTF only when mtf; up to limit when above 0) to account at date,
        /// a voucher a client numbered prefix and a number. The rows posted.</summary>
        internal DataTable Post(string prefix, string account, string client, DateTime asOf, DateTime date, string narration, bool mtf, decimal limit)
        {
            return GetDataTable(@"with b as (select clientcode, sum(amount) a from ledger join clientmaster c using (firmnumber, clientcode) where firmnumber = :firm
  and voucherdate <= :asof and clientcode <> :acc and :cl in ('', clientcode) and (not :mtf or c.sebimtf) group by 1 having sum(amount) <> 0 and (:lim <= 0 or abs(sum(amount)) <= :lim)),
n as (select b.*, :pre || ((select coalesce(max(entryid), 0) from ledger) + row_number() over (order by clientcode)) no from b)
insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, amount, narration)
select :firm, :year, no, 'JV', :vd, clientcode, -a, :nar from n union all select :firm, :year, no, 'JV', :vd, :acc, a, :nar from n returning voucherno, clientcode, amount",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear), Param(":asof", asOf.Date), Param(":vd", date.Date), Param(":acc", account ?? ""),
                Param(":cl", client ?? ""), Param(":mtf", mtf), Param(":lim", limit), Param(":pre", prefix), Param(":nar", narration ?? ""));
        }

        /// <summary>Offsets the SEBI MTF clients' balances; the rows posted, also as a file.</summary>
        public clsZipFile SebiMtfOffsetdrcr(OffDeCrExeParm vGetOffDeCrExeParm, out clsZipFile tcOutputfile)
        {
            OffDeCrExeParm p = vGetOffDeCrExeParm;
            DataTable rows = Post("MT", p.OffsetAccount, p.ClientCode, p.VoucherDate, p.VoucherDate, p.Narration, true, 0);
            tcOutputfile = WriteReportFile(rows, "SebiMtfOffset" + getFileName() + ".csv", "", null);
            return ToZipFile(rows);
        }

        /// <summary>The option's offset accounts (postingaccount of that module).</summary>
        public clsZipFile getOffsetDrCrDetails(string OptionName)
        {
            return ToZipFile(GetDataTable("select chargecode, accountcode from postingaccount where firmnumber = :firm and module = :opt order by 1",
                Param(":firm", User?.FirmNumber), Param(":opt", OptionName ?? "")));
        }

        /// <summary>The clients but the offset account whose code or name holds SubString, with balances.</summary>
        public clsZipFile ClientDatatable(string ctxtOffsetac, string SubString)
        {
            return ToZipFile(GetDataTable(@"select c.clientcode, c.clientname, coalesce(sum(l.amount), 0) as balance from clientmaster c left join ledger l using (firmnumber, clientcode)
 where firmnumber = :firm and clientcode <> :acc and clientcode || ' ' || clientname ilike '%' || :sub || '%' group by 1, 2 order by 1",
                Param(":firm", User?.FirmNumber), Param(":acc", ctxtOffsetac ?? ""), Param(":sub", SubString ?? "")));
        }

        /// <summary>Offsets each listed client's balance to its voucher date; the vouchers posted.</summary>
        public List<OffDeCrExeParm> Offsetdrcrexepr(List<OffDeCrExeParm> vGetOffDeCrExeParm)
        {
            return vGetOffDeCrExeParm.SelectMany(p => Post("OF", p.OffsetAccount, p.ClientCode, p.VoucherDate, p.VoucherDate, p.Narration, false, 0).Select()
                .Where(r => !r[1].Equals(p.OffsetAccount)).Select(r => new OffDeCrExeParm { ClientCode = r[1] + "", OffsetAccount = p.OffsetAccount,
                    VoucherDate = p.VoucherDate, Narration = p.Narration, VoucherNo = r[0] + "", Amount = -(decimal)r[2] })).ToList();
        }

        /// <summary>Deletes the year's vouchers (of type Option; '' any) of tcStarVou's series from tcStarVou to tcEndVou, compared right-aligned (OF99 before OF100).</summary>
        public String SPBulkVouchDel(string tcStarVou, string tcEndVou, string Option)
        {
            return ExecuteNonQuery("delete from ledger where firmnumber = :firm and financialyear = :year and :opt in ('', vouchertype) and rtrim(voucherno, '0123456789') = rtrim(:s, '0123456789') and lpad(voucherno, 30) between lpad(:s, 30) and lpad(:e, 30)",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear), Param(":opt", Option ?? ""), Param(":s", tcStarVou), Param(":e", tcEndVou)) + " voucher row(s) deleted";
        }

        /// <summary>Reverses at the voucher date, once, each settlement's postings of other years (of the client; '' all): a file each, or an error.</summary>
        public List<clsZipFile> ExecYearSpanreverse(OffDeCrExeParm vGetOffDeCrExeParm, List<getSettlementMaster> _lstSettel, out List<String> lstError)
        {
            var files = new List<clsZipFile>();
            lstError = new List<string>();
            foreach (getSettlementMaster s in _lstSettel)
            {
                clsZipFile file = ToZipFile(GetDataTable(@"insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, exchangecode, booktypecode, settlementno, amount, narration)
select firmnumber, :year, 'RV' || entryid, 'JV', :vd, clientcode, exchangecode, booktypecode, settlementno, -amount, :nar from ledger l where firmnumber = :firm and exchangecode = :ex
 and booktypecode = :bt and settlementno = :st and financialyear <> :year and :cl in ('', clientcode) and not exists (select 1 from ledger r where r.voucherno = 'RV' || l.entryid)
returning voucherno, clientcode, amount", Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear), Param(":vd", vGetOffDeCrExeParm.VoucherDate.Date),
                    Param(":nar", vGetOffDeCrExeParm.Narration ?? ""), Param(":ex", s.ExchangeCode), Param(":bt", s.BookTypeCode), Param(":st", s.SettlementNo), Param(":cl", vGetOffDeCrExeParm.ClientCode ?? "")));
                if (file == null)
                    lstError.Add("Settlement " + s.SettlementNo + ": nothing to reverse");
                else
                    files.Add(file);
            }
            return files;
        }

        /// <summary>The exchanges of the segment Option ('' all).</summary>
        public clsZipFile ExchangeMaster(string Option)
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster where :opt in ('', segment) order by 1", Param(":opt", Option ?? "")));
        }

        /// <summary>Sets nil brokerage on the listed clients' trades (codes, comma-separated).</summary>
        public String NilBrokerage(string NilBrokerage)
        {
            return ExecuteNonQuery("update trades set brokerage = 0 where firmnumber = :firm and brokerage <> 0 and clientcode = any(string_to_array(replace(:codes, ' ', ''), ','))",
                Param(":firm", User?.FirmNumber), Param(":codes", NilBrokerage ?? "")) + " trade(s) set to nil brokerage";
        }
    }
}
