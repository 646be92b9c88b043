/*
 * Lists cheque receipts in a date range whose drawn account is not one of the client's registered
 * bank accounts.
 */
using System;
using Model;

namespace BLL
{
    public class BLLThirdPartyChq : bllBase
    {
        public BLLThirdPartyChq(modUser user) : base(user)
        {
        }

        /// <summary>Receipts by cheque drawn on an account not the client's own; bounced ones when lnReversal is 1.</summary>
        public clsZipFile getThirdPartychequedetails(DateTime ldStartDate, DateTime ldEndDate, int lnReversal)
        {
            // Receipts are the negative-amount, non-cash-bank ledger rows with a cheque number and
            // a drawn account, shown with their sign flipped. lnReversal 1 lets bounced receipts
            // in beside the others, flagged in reversed, and any other value leaves them out.
            return ToZipFile(GetDataTable(@"SELECT l.voucherno, l.voucherdate, l.clientcode, c.clientname, l.chequeno, l.drawnaccount, -l.amount AS amount, l.bounced AS reversed
  FROM ledger l JOIN clientmaster c ON c.firmnumber = l.firmnumber AND c.clientcode = l.clientcode
 WHERE l.firmnumber = :firm AND l.voucherdate BETWEEN :d1 AND :d2 AND NOT l.cashbank AND l.amount < 0 AND l.chequeno IS NOT NULL AND l.drawnaccount IS NOT NULL
   AND NOT EXISTS (SELECT 1 FROM clientbankaccount a WHERE a.firmnumber = l.firmnumber AND a.clientcode = l.clientcode AND a.accountno = l.drawnaccount)
   AND (:rev = 1 OR NOT l.bounced) ORDER BY l.voucherdate, l.voucherno",
                Param(":firm", User.FirmNumber), Param(":d1", ldStartDate.Date), Param(":d2", ldEndDate.Date), Param(":rev", lnReversal)));
        }
    }
}
