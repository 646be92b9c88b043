/*
 * Reads and loads in-person verification and other document records for the login's firm. An empty
 * client, status, mobile or type argument means "any", because each filter is written as ":x in
 * ('', column)". The upload writes every line and then returns the refreshed IPV list for the
 * dates given.
 */
using System;
using Model;

namespace BLL.DayToDay.General_Deductions
{
    public class bllIpvDetails : bllBase
    {
        public bllIpvDetails(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Each ":x in ('', column)" test passes when the argument is empty or equals the column. A
        /// null argument is sent as "", so it matches every row too.
        /// </summary>
        const string Columns = "select * from ipvdetail where firmnumber = :firm and :cl in ('', clientcode) and :st in ('', status) ";

        public clsZipFile GetIpvDetails(DateTime dStartDate, DateTime dEndDate, string cClientCode, string cStatus)
        {
            // Sorts by the fourth and then the second column of ipvdetail, since the query selects
            // "*".
            return ToZipFile(GetDataTable(Columns + "and documenttype = 'IPV' and receiptdate between :sd and :ed order by 4, 2",
                Param(":firm", User?.FirmNumber), Param(":cl", cClientCode ?? ""), Param(":st", cStatus ?? ""), Param(":sd", dStartDate.Date), Param(":ed", dEndDate.Date)));
        }

        public clsZipFile GetIpvDocumentDetails(DateTime dReceiptDate, string cClientCode, string cMobileNo, string cDocumentType, string cStatus)
        {
            // A default DateTime (0001-01-01) for the receipt date turns the date filter off. Any
            // other date must match exactly.
            return ToZipFile(GetDataTable(Columns + "and (:d = '0001-01-01' or receiptdate = :d) and :mob in ('', mobileno) and :dt in ('', documenttype) order by 2, 3",
                Param(":firm", User?.FirmNumber), Param(":cl", cClientCode ?? ""), Param(":st", cStatus ?? ""), Param(":d", dReceiptDate.Date), Param(":mob", cMobileNo ?? ""), Param(":dt", cDocumentType ?? "")));
        }

        /// <summary>Lines: client|date|status|mobile|type.</summary>
        public clsZipFile SetIpvDetails(DateTime dStartDate, DateTime dEndDate, string cClientCode, string cFileName)
        {
            // Each upload line is joined with "|" again and split in SQL into a 1-based array. The
            // insert places f[1] client, f[5] type (IPV when the line has no fifth field), f[2]
            // date, f[4] mobile and f[3] status. An existing client and type pair gets the new
            // date, mobile and status instead.
            foreach (string[] f in ReadUpload(cFileName))
                ExecuteNonQuery("insert into ipvdetail select :firm, f[1], coalesce(f[5], 'IPV'), f[2]::date, f[4], f[3] from string_to_array(:f, '|') f on conflict (firmnumber, clientcode, " +
                    "documenttype) do update set receiptdate = excluded.receiptdate, mobileno = excluded.mobileno, status = excluded.status", Param(":firm", User?.FirmNumber), Param(":f", string.Join("|", f)));
            // The refresh passes an empty status, so it lists every status.
            return GetIpvDetails(dStartDate, dEndDate, cClientCode, "");
        }
    }
}
