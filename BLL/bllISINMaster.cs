using System.Collections.Generic;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllISINMaster : bllBase
    {
        const string Columns = "select isin, companyname, securitytype, facevalue from isinmaster";

        public bllISINMaster(modUser user) : base(user)
        {
        }

        public string ExProcISINMast(ISINMasterParam vGetProcISINMasterParam, string UserAction)
        {
            return SaveByAction("ISIN " + vGetProcISINMasterParam.Isin, UserAction,
                "insert into isinmaster (isin, companyname, securitytype, facevalue) values (:isin, :name, :type, :fv) on conflict do nothing",
                "update isinmaster set companyname = :name, securitytype = :type, facevalue = :fv where isin = :isin",
                "delete from isinmaster where isin = :isin",
                Param(":isin", vGetProcISINMasterParam.Isin), Param(":name", vGetProcISINMasterParam.CompanyName),
                Param(":type", vGetProcISINMasterParam.SecurityType), Param(":fv", vGetProcISINMasterParam.FaceValue));
        }

        /// <summary>Print file of the ISINs selected: all (chkEntAcc 1), company names starting with a letter from ctxtAlphaSelFrom to ctxtAlphaSelTo (redAlpha 1),
        /// names from ctxtCompNamFrom to ctxtCompNamTo (redRange 1), or the ISINs listed comma-separated in UDSstr (redUds 1); ordered by name when chkAlphaSel is 1,
        /// else by ISIN. tnFileType 2 writes XML, else CSV; p_OutputType says which.</summary>
        public clsZipFile GetDosISINMaster(string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int tncopies, int tnFileType, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, string tcFirmname, out string p_OutputType)
        {
            var binds = new List<OracleParameter>();
            string where = Selection(binds, "left(companyname, 1)", "companyname", "isin", ctxtAlphaSelFrom, ctxtAlphaSelTo, ctxtCompNamFrom, ctxtCompNamTo, UDSstr, redAlpha, redRange, redUds, chkEntAcc);
            DataTable rows = GetDataTable(Columns + " where " + where + (chkAlphaSel == 1 ? " order by companyname" : " order by isin"), binds.ToArray());
            return PrintFile(rows, tcfilename, tnFileType, "IsinMaster", "ISIN,Company,Security Type,Face Value", out p_OutputType, tcFirmname, tncopies);
        }

        /// <summary>The ISINs whose code or company name holds tcMainstring (all when blank).</summary>
        public clsZipFile GetISINMasterDetails(string tcMainstring, out string[] RoleButton)
        {
            RoleButton = RoleButtons("ISIN Master");
            return ToZipFile(GetDataTable(Columns + " where isin ilike :s or companyname ilike :s order by isin", Param(":s", "%" + (tcMainstring ?? "").Trim() + "%")));
        }

        /// <summary>Companies to pick from: names starting with tcMainstring when tnAngleselection is 1, else names holding it.</summary>
        public clsZipFile Getcompanylisttbl(int tnAngleselection, string tcMainstring)
        {
            string pattern = (tnAngleselection == 1 ? "" : "%") + (tcMainstring ?? "").Trim() + "%";
            return ToZipFile(GetDataTable("select companyname, isin from isinmaster where companyname ilike :s order by companyname, isin", Param(":s", pattern)));
        }
    }
}
