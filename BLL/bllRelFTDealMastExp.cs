/*
 * Exports each dealer with its clients, for one or more firms, to a dated report file, with an
 * optional surveillance flag column.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllRelFTDealMastExp : bllBase
    {
        public bllRelFTDealMastExp(modUser user) : base(user)
        {
        }

        /// <summary>The firms' dealers with their clients opened by the date, with the surveillance flag (Y when tnSurvOnoff 1) when tnSurvFlag is 1.</summary>
        public clsZipFile getRelFTDelMastExport(string tcFilepath, string tcFilename, DateTime tdTransactiondate, string tcFirmfilter, int tnSurvFlag, int tnSurvOnoff, string Optiontyp)
        {
            // An empty tcFirmfilter means the user's firm; otherwise it is a comma list such as
            // '1,3'. Only clients created by the date count, and the inner join leaves out dealers
            // that have none.
            DataTable rows = GetDataTable("select d.firmnumber, d.dealercode, d.dealername, d.branchcode, c.clientcode, case when :so = 1 then 'Y' else 'N' end surveillance from dealermaster d " +
                "join clientmaster c on c.firmnumber = d.firmnumber and c.dealercode = d.dealercode where d.firmnumber = any(string_to_array(:firms, ',')) and c.createddate <= :d order by 1, 2, 5",
                Param(":so", tnSurvOnoff), Param(":firms", string.IsNullOrEmpty(tcFirmfilter) ? User.FirmNumber : tcFirmfilter), Param(":d", tdTransactiondate.Date));
            // The flag is always computed; its column is removed unless tnSurvFlag is 1.
            if (tnSurvFlag != 1)
                rows.Columns.Remove("surveillance");
            return WriteReportFile(rows, tcFilename, "RelDealerMaster_" + tdTransactiondate.ToString("ddMMyyyy") + ".csv", null);
        }
    }
}
