/*
 * Reads client-brokerage changes from the audit table and the firm's operator list, each returned
 * zipped.
 */
using Model;

namespace BLL
{
    public class bllAuditClientBrokerage : bllBase
    {
        public bllAuditClientBrokerage(modUser user) : base(user)
        {
        }

        public clsZipFile getAuditClBrok(AuditClBrokerageparam param)
        {
            // A null or empty client or operator switches its filter off, because :cl in ('',
            // accountcode) is then true; otherwise the match is exact.
            return ToZipFile(GetDataTable(@"select auditdate, operator, accountcode, oldvalue, newvalue from auditdatabase
 where firmnumber = :firm and tablename = 'clientbrokerage' and auditdate::date between :sd and :ed
 and :cl in ('', accountcode) and :op in ('', operator) order by 1",
                Param(":firm", User.FirmNumber), Param(":sd", param.StartDate.Date), Param(":ed", param.EndDate.Date), Param(":cl", param.ClientCode ?? ""), Param(":op", param.Operator ?? "")));
        }

        public clsZipFile getusername()
        {
            return ToZipFile(GetDataTable("select username, employeeid from usermaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }
    }
}
