/*
 * Moves every ledger row of a voucher to the clearance date of the bank's reconciled row when that
 * date falls within the requested range and differs from the voucher date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllBankRecoVoucherDate : bllBase
    {
        public bllBankRecoVoucherDate(modUser user) : base(user)
        {
        }

        /// <summary>Moves each voucher whose bank row (clientcode = the bank) cleared in the dates to its clearance date.</summary>
        public String UpdateBankRecoVoucher(BankRecoVoucherDateRequestSC objBankRecoVoucherDateRequestSC)
        {
            var o = objBankRecoVoucherDateRequestSC;
            // Rows are matched by firm, voucher number, financial year and voucher type, so the
            // bank row moves too. For example, a voucher dated 1 April and cleared on 3 April,
            // with a range of 1 to 5 April, gets all its rows set to 3 April.
            int rows = ExecuteNonQuery("update ledger l set voucherdate = b.clearancedate from ledger b where b.firmnumber = :firm and b.clientcode = :bank and b.reconciled " +
                "and b.clearancedate between :sd and :ed and b.clearancedate <> b.voucherdate and l.firmnumber = b.firmnumber and l.voucherno = b.voucherno " +
                "and l.financialyear = b.financialyear and l.vouchertype = b.vouchertype",
                Param(":firm", User.FirmNumber), Param(":bank", o.BankCode), Param(":sd", o.FromDate.Date), Param(":ed", o.ToDate.Date));
            return rows + " voucher row(s) updated";
        }
    }
}
