using System;
using System.Globalization;
using Model;

namespace BLL
{
    public class BLLPaymentImport : bllBase
    {
        public BLLPaymentImport(modUser user) : base(user)
        {
        }

        /// <summary>Receipt (R) and payment (P) requests by client and status: count and amount. _RecMIS is a compressed string "from|to|clients": dates yyyy-MM-dd, client codes comma-separated (blank: all).</summary>
        public clsZipFile getRecReqMIS(byte[] _RecMIS)
        {
            string[] s = (Compressor.DecompExecute<string>(_RecMIS, "") + "||").Split('|');
            return ToZipFile(GetDataTable(@"select kind, clientcode, status, count(*) requests, sum(amount) amount from (select 'R' kind, clientcode, status, amount, requestdate from receiptrequest where firmnumber = :firm
 union all select 'P', clientcode, status, amount, requestdate from paymentrequest where firmnumber = :firm) r
 where cast(requestdate as date) between :sd and :ed and (:cl = '' or clientcode = any(string_to_array(:cl, ','))) group by 1, 2, 3 order by 1, 2, 3",
                Param(":firm", User.FirmNumber), Param(":sd", DateTime.Parse(s[0], CultureInfo.InvariantCulture)), Param(":ed", DateTime.Parse(s[1], CultureInfo.InvariantCulture)), Param(":cl", s[2])));
        }
    }
}
