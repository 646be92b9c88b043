/*
 * Lists every firm with its registration details from rakshakact and upserts those details, one
 * row per firm.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllRakshakAct : bllBase
    {
        public bllRakshakAct(modUser user) : base(user) { }

        public clsZipFile getFirmDetails()
        {
            // The left join keeps firms without registration details, with null fields.
            return ToZipFile(GetDataTable("select firmnumber, firmname, registrationno, registrationdate, remarks from multicompany left join rakshakact using (firmnumber) order by 1"));
        }

        public clsZipFile SaveRakshakDetails(List<RakshakActSC> lstRakshak)
        {
            // Each item is upserted on firmnumber, and the stored rows are returned. A null list
            // throws.
            return ToZipFile(lstRakshak.SelectMany(r => GetList<RakshakActSC>(@"insert into rakshakact values (:firm, :no, :d, :rem) on conflict (firmnumber)
 do update set registrationno = :no, registrationdate = :d, remarks = :rem returning *", Param(":firm", r.FirmNumber), Param(":no", r.RegistrationNo), Param(":d", r.RegistrationDate), Param(":rem", r.Remarks))).ToList());
        }
    }
}
