/*
 * Lists and saves the firm's eKYC helper file records, one per file type, in ekychelperfile,
 * always scoped to the logged-in user's firm.
 */
using System;
using Model;

namespace BLL
{
    public class bllEkycHelperfile : bllBase
    {
        public bllEkycHelperfile(modUser user) : base(user)
        {
        }

        public clsZipFile GetEkychelperfile()
        {
            return ToZipFile(GetList<Ekychelperfiledetails>("select filetype, filename, remarks from ekychelperfile where firmnumber = :firm order by filetype", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>Adds the firm's helper file of that type, or changes the one there.</summary>
        public string saveEkychelperfiledetails(Ekychelperfiledetails param)
        {
            // The conflict target (firmnumber, filetype) makes a repeated save of a type overwrite
            // its name and remarks, so a firm keeps one row per type; the insert relies on the
            // table's column order.
            ExecuteNonQuery("insert into ekychelperfile values (:firm, :type, :name, :remarks) on conflict (firmnumber, filetype) do update set filename = :name, remarks = :remarks",
                Param(":firm", User?.FirmNumber), Param(":type", param.FileType), Param(":name", param.FileName), Param(":remarks", param.Remarks));
            return "eKYC helper file " + param.FileType + " saved";
        }
    }
}
