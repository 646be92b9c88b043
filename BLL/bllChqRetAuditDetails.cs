/*
 * Lists the audit rows that SaveChqRetDetails writes under table name 'chequereturn', for the
 * firm, a date range and a client.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllChqRetAuditDetails : bllBase
    {
        public bllChqRetAuditDetails(modUser user) : base(user)
        {
        }

        /// <summary>The cheque returns saved in the dates, of the client ('' all).</summary>
        public clsZipFile getChqRetAuditDetails(modChqRetDetailsparam param)
        {
            // Casting auditdate to a date includes the whole last day. newvalue holds the return
            // code that was saved.
            return ToZipFile(GetDataTable("select auditdate, operator, operation, accountcode, voucherno, voucherdate, newvalue as returncode from auditdatabase " +
                "where firmnumber = :firm and tablename = 'chequereturn' and auditdate::date between :sd and :ed and :client in ('', accountcode) order by auditdate",
                Param(":firm", User.FirmNumber), Param(":sd", param.FromDate.Date), Param(":ed", param.ToDate.Date), Param(":client", param.ClientCode ?? "")));
        }
    }
}
