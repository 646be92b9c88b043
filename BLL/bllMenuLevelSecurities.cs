/*
 * Reads the logged-in user's menu rights in the current firm together with the firm's session
 * limit for the financial year, and lists the user's software install records.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllMenuLevelSecurities : bllBase
    {
        public bllMenuLevelSecurities(modUser user) : base(user)
        {
        }

        public clsZipFile MenuLevel(out int SessionLimit)
        {
            // max() with coalesce gives '0' when no SessionLimit row exists. A stored value that
            // is not integer text makes Convert.ToInt32 throw.
            SessionLimit = Convert.ToInt32(ExecuteScalar("select coalesce(max(parametervalue), '0') from setupparameters where firmnumber = :firm and financialyear = :year and parametername = 'SessionLimit'",
                Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear ?? "")));
            return ToZipFile(GetDataTable("select menuname, allowview, allowadd, allowedit, allowdelete from firmrights where firmnumber = :firm and username = :usr order by menuname",
                Param(":firm", User.FirmNumber), Param(":usr", User.UserName)));
        }

        public List<SoftwareInstallRecord> CheckSoftwareInstalled(out string IsSoftwareUsed)
        {
            List<SoftwareInstallRecord> rows = GetList<SoftwareInstallRecord>("select username, computername, ipaddress, installdate, otpverified from softwareinstall where username = :usr order by installdate",
                Param(":usr", User.UserName));
            // "Y" as soon as any install row exists for the user, otherwise "N".
            IsSoftwareUsed = rows.Count > 0 ? "Y" : "N";
            return rows;
        }
    }
}
