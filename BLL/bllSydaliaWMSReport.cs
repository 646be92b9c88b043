/*
 * Exports the clients picked by the report options into three CSV files named by the end date:
 * clients with a PAN, clients without one, and the ledger balances, as of the ledger date, of
 * those with a PAN.
 */
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllSydaliaWMSReport : bllBase
    {
        public bllSydaliaWMSReport(modUser user) : base(user)
        {
        }

        /// <summary>Clients with a PAN to the success file, others to the error file.</summary>
        public clsZipFile SpJavelineexport(ModSydaliaWmsReport ModWMCReport, out clsZipFile SaveFile, out string lcJavellinSuccessFileName, out string lcJavellingErrorFileName, out string lcJavellingLedgerFileName, out string FileStatus)
        {
            var r = ModWMCReport;
            // Inactive clients are included when INACTIVECLIENTS is 'Y'. INENTIREDATE 1 drops the
            // date range; otherwise the range tests the modified date when INMODIFIEDDATE is 1 and
            // the created date if not. The WMS and bank flags, when 'Y', require a WMS DP row or a
            // bank account.
            DataTable clients = GetDataTable("select clientcode, clientname, pan, branchcode, email, mobileno from clientmaster c where firmnumber = :firm and (active or :inactive = 'Y') " +
                "and (:entire = 1 or case when :modified = 1 then modifieddate else createddate end between :start and :end) and (:wms <> 'Y' or exists (select 1 from clientwmsdp " +
                "where firmnumber = c.firmnumber and clientcode = c.clientcode)) and (:bank <> 'Y' or bankaccount is not null) order by 1", Param(":firm", User.FirmNumber), Param(":inactive", r.INACTIVECLIENTS ?? ""),
                Param(":entire", r.INENTIREDATE), Param(":modified", r.INMODIFIEDDATE), Param(":start", r.IDSTARTDATE.Date), Param(":end", r.IDENDDATE.Date), Param(":wms", r.INWMSFLAG ?? ""), Param(":bank", r.INBANKWMSFLAG ?? ""));
            string day = r.IDENDDATE.ToString("ddMMyyyy");
            DataTable good = clients.Clone(), bad = clients.Clone();
            foreach (DataRow row in clients.Rows)
                (row.IsNull("pan") ? bad : good).ImportRow(row);
            SaveFile = WriteExportFile(lcJavellinSuccessFileName = "WMSClients" + day + ".csv", good, ",", true);
            WriteExportFile(lcJavellingErrorFileName = "WMSErrors" + day + ".csv", bad, ",", true);
            // The PAN clients' codes are joined by commas and split again in SQL, so balances are
            // written only for them.
            WriteExportFile(lcJavellingLedgerFileName = "WMSLedger" + day + ".csv", GetDataTable("select clientcode, sum(amount) balance from ledger where firmnumber = :firm and voucherdate <= :d " +
                "and clientcode = any(string_to_array(:codes, ',')) group by 1 order by 1", Param(":firm", User.FirmNumber), Param(":d", r.IDLEDGERDATE.Date),
                Param(":codes", string.Join(",", good.Rows.Cast<DataRow>().Select(x => x[0])))), ",", true);
            FileStatus = good.Rows.Count + " client(s) exported, " + bad.Rows.Count + " in error";
            return ToZipFile(clients);
        }
    }
}
