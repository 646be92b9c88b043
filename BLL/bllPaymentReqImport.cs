/*
 * Imports payment requests for the user's firm and financial year from an uploaded file in a
 * single insert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllPaymentReqImport : bllBase
    {
        public bllPaymentReqImport(modUser user) : base(user)
        {
        }

        /// <summary>Adds the file's "client|amount|remarks" payment requests; tnIgnorepay 1 skips clients with a request still pending.</summary>
        public clsZipFile getPaymentRequestImport(string tcFilename, int tnIgnorepay, string lcmainfilename)
        {
            // PostgreSQL arrays are 1-based, so f[1], f[2] and f[3] are the client, amount and
            // remarks of a line. With :ign 0 every line is inserted. The returning clause gives
            // back only the rows actually added.
            return ToZipFile(GetDataTable(@"insert into paymentrequest (firmnumber, financialyear, clientcode, amount, remarks, optioncalled)
 select :firm, :fy, u.f[1], cast(u.f[2] as numeric), u.f[3], 'PaymentReqImport' from uploadrows(:f) u
 where :ign = 0 or not exists (select 1 from paymentrequest p where p.firmnumber = :firm and p.clientcode = u.f[1] and p.status = 'P') returning clientcode, amount, remarks",
                Param(":firm", User.FirmNumber), Param(":fy", User.FinancialYear), Param(":f", FileText(tcFilename)), Param(":ign", tnIgnorepay)));
        }
    }
}
