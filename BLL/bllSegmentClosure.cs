/*
 * Lists the firm's segment closures, either for a date range or in full as a CSV report, from one
 * shared query.
 */
using System;
using Model;

namespace BLL
{
    public class bllSegmentClosure : bllBase
    {
        /// <summary>
        /// The left join keeps closures whose client is missing from clientmaster, with a null
        /// name. Callers append "and ..." after the firm test.
        /// </summary>
        const string Closures = "select s.clientcode, c.clientname, s.exchange, s.closuredate, s.reason from segmentclosure s left join clientmaster c using (firmnumber, clientcode) " +
            "where s.firmnumber = :firm";

        public bllSegmentClosure(modUser user) : base(user)
        {
        }

        /// <summary>The clients' segments closed from startDate to endDate, both included.</summary>
        public clsZipFile GetClientListTable(DateTime startDate, DateTime endDate)
        {
            // Both dates are cut to midnight, so closures dated endDate are included. Rows are
            // ordered by closure date, client and exchange.
            return ToZipFile(GetDataTable(Closures + " and s.closuredate between :d1 and :d2 order by 4, 1, 3",
                Param(":firm", User?.FirmNumber), Param(":d1", startDate.Date), Param(":d2", endDate.Date)));
        }

        /// <summary>The closure document: every segment closure, written to SegmentClosure.csv.</summary>
        public clsZipFile getSegmentClosureDocument()
        {
            return WriteReportFile(GetDataTable(Closures + " order by 1, 3", Param(":firm", User?.FirmNumber)), "SegmentClosure.csv", "SegmentClosure.csv",
                "Client Code,Client Name,Exchange,Closure Date,Reason");
        }
    }
}
