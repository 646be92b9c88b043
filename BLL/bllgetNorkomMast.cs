/*
 * Fetches the Norkom report through bllService1 for the session's firm and financial year and
 * lists branches with their regions for the report's selection screen.
 */
using System;
using Model;

namespace BLL
{
    public class bllgetNorkomMast : bllBase
    {
        public bllgetNorkomMast(modUser user) : base(user)
        {
        }

        /// <summary>bllService1's Norkom report for the session's firm; tcXmlFileName is its file.</summary>
        public clsZipFile LD_GetNorkomMast(int tnEntireDate, int tnEntireModified, DateTime tdFromDate, DateTime tdToDate, int tnEntireBranch, string tcBrcode, int tnEntireRegion, string tcRegCode, ref string p_Error, out string tcXmlFileName)
        {
            // The firm and financial year come from the session, three other arguments are passed
            // as null, and p_Error is handed on by reference so bllService1's error text reaches
            // the caller.
            clsZipFile file = new bllService1(User).LD_GetNorkomMast(tnEntireDate, tnEntireModified, tdFromDate, tdToDate, tnEntireBranch, tcBrcode, tnEntireRegion, tcRegCode,
                User.FirmNumber, null, null, null, User.FinancialYear, null, ref p_Error);
            // Null when no file was returned.
            tcXmlFileName = file?.ZipName;
            return file;
        }

        /// <summary>The branches and their regions to pick from.</summary>
        public clsZipFile getNorkomMasterDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Norkom Master");
            // A left join, so a branch without a matching region still appears with a null region
            // name.
            return ToZipFile(GetDataTable("select b.branchcode, b.branchname, b.regioncode, r.regionname from branchmaster b left join regionmaster r using (firmnumber, regioncode) where b.firmnumber = :firm order by 1",
                Param(":firm", User.FirmNumber)));
        }
    }
}
