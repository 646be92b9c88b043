/*
 * Exports brokerage and GST totals per client and exchange for a date range as a CSV file, and
 * lists the firm's ad hoc amounts over a date range.
 */
using System;
using Model;

namespace BLL
{
    public class bllScsigstexport : bllBase
    {
        public bllScsigstexport(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Totals are grouped by client, name, GSTIN and exchange; the left join keeps clients with
        /// no GST account row for their state, who get a null GSTIN. The file name carries both
        /// dates as yyyyMMdd.
        /// </summary>
        public clsZipFile getscsigstexp(DateTime tdStarddate, DateTime tdEnddate) => WriteReportFile(GetDataTable("select clientcode, clientname, gstin, exchangecode, sum(brokerage) as brokerage, " +
            "sum(servicetax) as gst from trades join clientmaster c using (firmnumber, clientcode) left join stategstaccount g on g.firmnumber = c.firmnumber and statecode = state where " +
            "c.firmnumber = :firm and tradedate between :d1 and :d2 group by 1, 2, 3, 4 order by 1, 4", Param(":firm", User.FirmNumber), Param(":d1", tdStarddate.Date), Param(":d2", tdEnddate.Date)),
            "ScsiGst_" + tdStarddate.ToString("yyyyMMdd") + "_" + tdEnddate.ToString("yyyyMMdd") + ".csv", "", null);

        /// <summary>
        /// Both dates are cut to their date part, and between includes both ends.
        /// </summary>
        public clsZipFile getClientAdhocDtls(DateTime tdStarddate, DateTime tdEnddate) => ToZipFile(GetDataTable("select adhocdate, optionname, clientcode, clientname, stockhold, amount from " +
            "adhocamount join clientmaster using (firmnumber, clientcode) where firmnumber = :firm and adhocdate between :d1 and :d2 order by 1, 3", Param(":firm", User.FirmNumber),
            Param(":d1", tdStarddate.Date), Param(":d2", tdEnddate.Date)));
    }
}
