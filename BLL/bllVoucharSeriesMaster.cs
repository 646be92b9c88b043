/*
 * Keeps the firm's voucher number series, one per bank code and voucher type, each with a prefix
 * and a start and end number. ExProcVovSeriesMast saves a series and getVovSeriesMaster lists them
 * all with the screen's role buttons; every query is limited to the session user's firm.
 */
using System;
using Model;

namespace BLL
{
    /// <summary>The voucher number series each of the firm's banks uses for a voucher type.</summary>
    public class bllVoucharSeriesMaster : bllBase
    {
        public bllVoucharSeriesMaster(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Gives SaveByAction an insert, an update and a delete sharing one parameter set, and
        /// UserAction picks among them. The insert does nothing when the firm, bank and type
        /// already have a series, so only the update changes an existing prefix or range.
        /// </summary>
        public string ExProcVovSeriesMast(GetVoucharSeriesParam vGetProcVovSeriesMastExeParm, string UserAction)
        {
            GetVoucharSeriesParam v = vGetProcVovSeriesMastExeParm;
            return SaveByAction("Voucher series " + v.BankCode + " " + v.VoucherType, UserAction,
                "insert into voucherseries (firmnumber, bankcode, vouchertype, prefix, startno, endno) values (:firm, :bank, :type, :prefix, :sno, :eno) on conflict do nothing",
                "update voucherseries set prefix = :prefix, startno = :sno, endno = :eno where firmnumber = :firm and bankcode = :bank and vouchertype = :type",
                "delete from voucherseries where firmnumber = :firm and bankcode = :bank and vouchertype = :type",
                Param(":firm", User?.FirmNumber), Param(":bank", v.BankCode), Param(":type", v.VoucherType), Param(":prefix", v.Prefix),
                Param(":sno", v.StartNo), Param(":eno", v.EndNo));
        }

        /// <summary>The clients holding an account at the bank.</summary>
        public clsZipFile getClientlisttable(string lcBankcode)
        {
            // Distinct, because a client with several accounts at the bank would otherwise be
            // listed once for each account.
            return ToZipFile(GetDataTable("select distinct c.clientcode, c.clientname from clientmaster c join clientbankaccount a on a.firmnumber = c.firmnumber and a.clientcode = c.clientcode"
                + " where c.firmnumber = :firm and a.bankcode = :bank order by c.clientcode", Param(":firm", User?.FirmNumber), Param(":bank", lcBankcode)));
        }

        public clsZipFile getVovSeriesMaster(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Voucher Series Master");
            // The left join keeps a series whose bank code has no bankmaster row, with a null bank
            // name.
            return ToZipFile(GetDataTable("select v.bankcode, b.bankname, v.vouchertype, v.prefix, v.startno, v.endno from voucherseries v left join bankmaster b on b.firmnumber = v.firmnumber and b.bankcode = v.bankcode"
                + " where v.firmnumber = :firm order by v.bankcode, v.vouchertype", Param(":firm", User?.FirmNumber)));
        }
    }
}
