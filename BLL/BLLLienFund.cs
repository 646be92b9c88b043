/*
 * Lists the client rows of vouchers in which the same client is both debited and credited.
 * getLienFundTransfer runs one ledger query for the user's firm and returns it zipped, optionally
 * limited to clients without a PAN or to transfers between different exchanges.
 */
using System;
using Model;

namespace BLL
{
    public class BLLLienFund : bllBase
    {
        public BLLLienFund(modUser user) : base(user)
        {
        }

        /// <summary>Transfers: a client's rows of a voucher that both debits and credits the client; tnAcrosssegment: between exchanges.</summary>
        public clsZipFile getLienFundTransfer(int lnEntireDate, DateTime ldStartDate, DateTime ldEndDate, string tcBackend, string OptionName, int MissingPan, int tnAcrosssegment)
        {
            // lnEntireDate 1 ignores the date range, and MissingPan nonzero keeps only clients
            // whose PAN is null or empty. The EXISTS clause needs another row of the same voucher
            // and client with the opposite sign. When tnAcrosssegment is nonzero, that row's
            // exchange must also differ, with null counted as empty. Example: +100 on one exchange
            // and -100 on another qualifies in either mode, but both on the same exchange
            // qualifies only with tnAcrosssegment 0.
            return ToZipFile(GetDataTable(@"SELECT l.voucherno, l.voucherdate, l.clientcode, c.clientname, c.pan, l.exchangecode, l.amount, l.narration
  FROM ledger l JOIN clientmaster c ON c.firmnumber = l.firmnumber AND c.clientcode = l.clientcode
 WHERE l.firmnumber = :firm AND (:all = 1 OR l.voucherdate BETWEEN :d1 AND :d2) AND (:nopan = 0 OR COALESCE(c.pan, '') = '')
   AND EXISTS (SELECT 1 FROM ledger o WHERE o.firmnumber = l.firmnumber AND o.voucherno = l.voucherno AND o.clientcode = l.clientcode AND sign(o.amount) = -sign(l.amount)
     AND (:across = 0 OR COALESCE(o.exchangecode, '') <> COALESCE(l.exchangecode, '')))
 ORDER BY l.voucherdate, l.voucherno, l.entryid",
                Param(":firm", User.FirmNumber), Param(":all", lnEntireDate), Param(":d1", ldStartDate.Date), Param(":d2", ldEndDate.Date),
                Param(":nopan", MissingPan), Param(":across", tnAcrosssegment)));
        }
    }
}
