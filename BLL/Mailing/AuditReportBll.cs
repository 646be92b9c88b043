/*
 * Returns the firm's mail audit rows for one audited table, and the list of its operators, as
 * DataTable bytes from Serialization.Server. The three public report methods differ only in the
 * table name they pass to Audit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL.Mailing
{
    public class AuditReportBll : bllBase
    {
        public AuditReportBll(modUser modUser) : base(modUser)
        {
        }

        public byte[] getAuditReportRulesToDeliver(DateTime stDate, DateTime EndDate, string Operator)
        {
            return Audit("rulestodeliver", stDate, EndDate, Operator);
        }

        public byte[] getAuditReportUsUkJobSetting(DateTime stDate, DateTime EndDate, string Operator)
        {
            return Audit("mailjobmaster", stDate, EndDate, Operator);
        }

        public byte[] getAuditReportDomicileCountryLookUp(DateTime stDate, DateTime EndDate, string Operator)
        {
            return Audit("domicilecountry", stDate, EndDate, Operator);
        }

        public byte[] gtOperator()
        {
            return Serialization.Server.Serialize(GetDataTable("select distinct operator from mailaudit where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>The firm's audit rows of the table from st to end (dates), of the operator (blank: all).</summary>
        byte[] Audit(string table, DateTime st, DateTime end, string op)
        {
            // The upper bound is midnight after end and is exclusive, so all of the end day
            // counts; e.g. the same day for st and end covers exactly that day.
            return Serialization.Server.Serialize(GetDataTable(@"select auditdate, operator, action, detail from mailaudit where tablename = :t and firmnumber = :firm
 and auditdate >= :st and auditdate < :end and :op in ('', operator) order by auditid", Param(":t", table), Param(":firm", User.FirmNumber),
                Param(":st", st.Date), Param(":end", end.Date.AddDays(1)), Param(":op", op ?? "")));
        }
    }
}
