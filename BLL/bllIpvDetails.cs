using System;
using Model;

namespace BLL.DayToDay.General_Deductions
{
    /// <summary>Clients' in-person verification (ipvdetail, document type IPV) and other documents received.</summary>
    public class bllIpvDetails : bllBase
    {
        public bllIpvDetails(modUser user) : base(user)
        {
        }

        const string Columns = "select clientcode, documenttype, receiptdate, mobileno, status, doneby from ipvdetail where firmnumber = :firm and (:cl = '' or clientcode = :cl) and (:st = '' or status = :st) ";

        public clsZipFile GetIpvDetails(DateTime dStartDate, DateTime dEndDate, string cClientCode, string cStatus)
        {
            return ToZipFile(GetDataTable(Columns + "and documenttype = 'IPV' and receiptdate between :sd and :ed order by receiptdate, clientcode",
                Param(":firm", User?.FirmNumber), Param(":cl", (cClientCode ?? "").Trim()), Param(":st", (cStatus ?? "").Trim()), Param(":sd", dStartDate.Date), Param(":ed", dEndDate.Date)));
        }

        /// <summary>The documents received on the date (any date when none is given) of the client, mobile number, type and status (each all when empty).</summary>
        public clsZipFile GetIpvDocumentDetails(DateTime dReceiptDate, string cClientCode, string cMobileNo, string cDocumentType, string cStatus)
        {
            return ToZipFile(GetDataTable(Columns + "and (:d = '0001-01-01' or receiptdate = :d) and (:mob = '' or mobileno = :mob) and (:dt = '' or documenttype = :dt) order by clientcode, documenttype",
                Param(":firm", User?.FirmNumber), Param(":cl", (cClientCode ?? "").Trim()), Param(":st", (cStatus ?? "").Trim()), Param(":d", dReceiptDate.Date),
                Param(":mob", (cMobileNo ?? "").Trim()), Param(":dt", (cDocumentType ?? "").Trim())));
        }

        /// <summary>Lines "client|receiptdate|status|mobileno|documenttype" (IPV when empty) saved, replacing the client's earlier one of that type; the client's IPVs of the period.</summary>
        public clsZipFile SetIpvDetails(DateTime dStartDate, DateTime dEndDate, string cClientCode, string cFileName)
        {
            foreach (string[] f in ReadUpload(cFileName))
                ExecuteNonQuery("insert into ipvdetail values (:firm, :cl, :dt, :d, :mob, :st, :usr) on conflict (firmnumber, clientcode, documenttype) do update set receiptdate = excluded.receiptdate, " +
                    "mobileno = excluded.mobileno, status = excluded.status, doneby = excluded.doneby", Param(":firm", User?.FirmNumber), Param(":cl", f[0]), Param(":d", DateTime.Parse(f[1])),
                    Param(":st", f[2]), Param(":mob", f.Length > 3 ? f[3] : ""), Param(":dt", f.Length > 4 && f[4] != "" ? f[4] : "IPV"), Param(":usr", User?.UserName));
            return GetIpvDetails(dStartDate, dEndDate, cClientCode, "");
        }
    }
}
