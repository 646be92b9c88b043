/*
 * Supports reconciling a bank's ledger by hand. GetMannualRecoDetails lists the still unreconciled
 * rows in a date range, and SaveMannualRecoDetails marks the chosen entry ids reconciled under one
 * clearance date. The other methods are lookups for banks, months and a bank's clients. Ledger,
 * bank and client queries are limited to a firm, and the month list is not.
 */
using System;
using System.Linq;
using Model;
using Model.TransactionModel;

namespace BLL
{
    /// <summary>A bank's ledger rows (clientcode = the bank code) reconciled by hand: a save file has a ledger entryid on each line.</summary>
    public class BllManualReconciliation : bllBase
    {
        public BllManualReconciliation(modUser user) : base(user)
        {
        }

        public clsZipFile GetMannualRecoDetails(MannualBankRecoParam MannualBankParam, string tcBankcode)
        {
            return ToZipFile(GetDataTable("select entryid, voucherno, voucherdate, chequeno, amount, narration from ledger where firmnumber = :firm and clientcode = :bank " +
                "and not reconciled and voucherdate between :sd and :ed order by voucherdate, entryid",
                Param(":firm", User?.FirmNumber), Param(":bank", tcBankcode), Param(":sd", MannualBankParam.FromDate.Date), Param(":ed", MannualBankParam.ToDate.Date)));
        }

        public string SaveMannualRecoDetails(string tcBankrecoxmlfile, string vBankCode, DateTime vClearenceDate)
        {
            // Only the first field of each line is read. A non-integer there throws before
            // anything is updated.
            int[] ids = ReadUpload(tcBankrecoxmlfile).Select(line => int.Parse(line[0])).ToArray();
            // Because of the firm and bank conditions, ids belonging to another bank or firm stay
            // unchanged and are not counted. Ids that are already reconciled take the new date.
            int rows = ExecuteNonQuery("update ledger set reconciled = true, clearancedate = :cd where firmnumber = :firm and clientcode = :bank and entryid = any(:ids)",
                Param(":firm", User?.FirmNumber), Param(":bank", vBankCode), Param(":ids", ids), Param(":cd", vClearenceDate.Date));
            return rows + " row(s) reconciled";
        }

        public clsZipFile getBankDetails()
        {
            return ToZipFile(GetDataTable("select bankcode, bankname from bankmaster where firmnumber = :firm order by bankcode", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>Each month from January of the start year to December of the end year: its name, number and year.</summary>
        public clsZipFile getMonthYearDetails(int tnStartYear, int tnEndYear)
        {
            // For example, a start year and end year one apart give 24 rows. An end year before
            // the start year gives none.
            return ToZipFile(GetDataTable("select to_char(m, 'FMMonth') as monthname, extract(month from m)::int as month, extract(year from m)::int as year " +
                "from generate_series(make_date(:sy, 1, 1), make_date(:ey, 12, 1), interval '1 month') m", Param(":sy", tnStartYear), Param(":ey", tnEndYear)));
        }

        public clsZipFile getClientSec(string tcBankCode)
        {
            // A null bank code binds as empty.
            return ToZipFile(GetDataTable("select clientcode, clientname, bankaccount from clientmaster where firmnumber = :firm and bankcode = :bank order by clientcode",
                Param(":firm", User?.FirmNumber), Param(":bank", tcBankCode ?? "")));
        }
    }
}
