using System.Collections.Generic;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>The beneficiary (depository holding) file: lines dpid|beneficiary id|ISIN|quantity.</summary>
    public class bllBeneficiaryupload : bllBase
    {
        public bllBeneficiaryupload(modUser user) : base(user)
        {
        }

        /// <summary>The text of a file in the download folder, for uploadrows(); empty when no name is given.</summary>
        /// <summary>The file's rows with the client of each DP account; Remarks says why a row can't be booked.</summary>
        public clsZipFile GetBeneficiarydet(string tcXmlfile)
        {
            return ToZipFile(GetList<Beneficiaryupload>(@"select f[1] dpid, f[2] beneficiaryid, f[3] isin, a.clientcode, CAST(f[4] AS numeric) quantity,
 case when a.clientcode is null then 'Client not mapped' when not exists (select 1 from scripmaster s where s.isin = f[3]) then 'ISIN not found' end remarks
 from uploadrows(:f) u left join clientdpaccount a on a.firmnumber = :firm and a.dpid = f[1] and a.beneficiaryid = f[2] order by n",
                Param(":f", FileText(tcXmlfile)), Param(":firm", User.FirmNumber)));
        }

        public clsZipFile GetBendpdet()
        {
            return ToZipFile(GetDataTable("select dpcode, dpname, depository, dpid from dpmaster where firmnumber = :firm order by dpcode", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Books each mapped holding as a demat receipt of its client on the first selected exchange that lists the ISIN.</summary>
        public string Executebentoclinsert(string tcXmlfile, List<BenExchlist> _listExch)
        {
            string exchanges = string.Join(",", (_listExch ?? new List<BenExchlist>()).Where(e => e.Selected).Select(e => e.ExchangeCode));
            int rows = ExecuteNonQuery(@"insert into dematinout (firmnumber, kind, exchangecode, transdate, clientcode, scripcode, trantype, quantity, dpid, beneficiaryid, source)
 select distinct on (u.n) :firm, 'D', s.exchangecode, current_date, a.clientcode, s.scripcode, 'I', CAST(f[4] AS numeric), f[1], f[2], 'BEN'
 from uploadrows(:f) u join clientdpaccount a on a.firmnumber = :firm and a.dpid = f[1] and a.beneficiaryid = f[2]
 join scripmaster s on s.isin = f[3] and s.exchangecode = any(string_to_array(:ex, ',')) order by u.n, array_position(string_to_array(:ex, ','), s.exchangecode)",
                Param(":f", FileText(tcXmlfile)), Param(":firm", User.FirmNumber), Param(":ex", exchanges));
            return rows + " holdings booked";
        }

        /// <summary>Keeps the invalid rows under the option; gives all the option's kept rows.</summary>
        public clsZipFile SaveInvalidBenficRecords(List<Beneficiaryupload> objlstbenup, string lcOption)
        {
            foreach (Beneficiaryupload row in objlstbenup ?? new List<Beneficiaryupload>())
                ExecuteNonQuery("insert into beninvalid values (:firm, :opt, :dp, :ben, :isin, :qty, :rem)", Param(":firm", User.FirmNumber), Param(":opt", lcOption),
                    Param(":dp", row.DpId), Param(":ben", row.BeneficiaryId), Param(":isin", row.Isin), Param(":qty", row.Quantity), Param(":rem", row.Remarks));
            return ToZipFile(GetList<Beneficiaryupload>("select dpid, beneficiaryid, isin, quantity, remarks from beninvalid where firmnumber = :firm and optionname = :opt",
                Param(":firm", User.FirmNumber), Param(":opt", lcOption)));
        }

        public clsZipFile CheckClientcode(string tcClientcode)
        {
            return ToZipFile(GetDataTable(@"select c.clientcode, c.clientname, c.branchcode, a.dpid, a.beneficiaryid from clientmaster c
 left join clientdpaccount a on a.firmnumber = c.firmnumber and a.clientcode = c.clientcode where c.firmnumber = :firm and c.clientcode = :cl",
                Param(":firm", User.FirmNumber), Param(":cl", tcClientcode ?? "")));
        }

        public clsZipFile getcompanydetails()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname, financialyear from multicompany where firmnumber = :firm", Param(":firm", User.FirmNumber)));
        }
    }
}
