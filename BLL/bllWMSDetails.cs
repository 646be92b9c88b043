using System;
using System.Linq;
using Model;

namespace BLL
{
    public class bllWMSDetails : bllBase
    {
        public bllWMSDetails(modUser user) : base(user)
        {
        }

        /// <summary>Saves the file's DP accounts as the clients' DP number Optiion (2 or 3), a line each: client code|DP ID|beneficiary ID.</summary>
        public string WMSUpdateData(string FileName, string Optiion)
        {
            var lines = ReadUpload(FileName);
            int rows = ExecuteNonQuery("insert into clientwmsdp select :firm, c, :dpno, d, b from unnest(:codes, :dpids, :bens) as t(c, d, b) " +
                "on conflict (firmnumber, clientcode, dpno) do update set dpid = excluded.dpid, beneficiaryid = excluded.beneficiaryid",
                Param(":firm", User?.FirmNumber), Param(":dpno", int.Parse(Optiion)), Param(":codes", lines.Select(l => l[0].Trim()).ToArray()),
                Param(":dpids", lines.Select(l => l.Length > 1 ? l[1].Trim() : "").ToArray()), Param(":bens", lines.Select(l => l.Length > 2 ? l[2].Trim() : "").ToArray()));
            return rows + " DP " + Optiion + " detail(s) saved";
        }

        /// <summary>The client's second or third DP account (Optiion 2 or 3; both for anything else).</summary>
        public clsZipFile get2or3dpdetails(string Clientcode, string Optiion)
        {
            int dpNo;
            int.TryParse(Optiion, out dpNo);
            return ToZipFile(GetDataTable("select dpno, dpid, beneficiaryid from clientwmsdp where firmnumber = :firm and clientcode = :code and (:dpno = 0 or dpno = :dpno) order by dpno",
                Param(":firm", User?.FirmNumber), Param(":code", Clientcode), Param(":dpno", dpNo)));
        }

        /// <summary>The clients whose code or name starts with tcMainstring and whose name holds tcSubstring, with their count of WMS DP accounts, by name when
        /// tcOrdercriteria names it (else by code); tnAngleselection 1 only those with WMS DP accounts. The other arguments name the client's own cursor.</summary>
        public clsZipFile getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            return ToZipFile(GetDataTable("select c.clientcode, c.clientname, c.branchcode, count(w.dpno) as wmsdps from clientmaster c left join clientwmsdp w using (firmnumber, clientcode) " +
                "where c.firmnumber = :firm and (c.clientcode ilike :s or c.clientname ilike :s) and c.clientname ilike :sub group by 1, 2, 3 having :sel <> 1 or count(w.dpno) > 0 order by " +
                ((tcOrdercriteria ?? "").ToLower().Contains("name") ? "2" : "1"),
                Param(":firm", User?.FirmNumber), Param(":s", tcMainstring + "%"), Param(":sub", "%" + tcSubstring + "%"), Param(":sel", tnAngleselection)));
        }
    }
}
