/*
 * Serves the operator-security screens: the firm's users, an operator's branch settings, his Ie
 * users with machines and brokerage codes, screen rights and sub-branch log-ins. Every read runs a
 * parameterized query through Rows. All reads but GetDBAUserDetails scope it to the signed-in
 * user's firm through Firm. Each of the three save methods upserts one row keyed by firm and
 * operator (plus Ie user or branch code), so a repeat save overwrites rather than duplicates, and
 * each returns a message naming what was saved.
 */
using System;
using System.Linq;
using System.Reflection;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllBranchOpSecurity : bllBase
    {
        public bllBranchOpSecurity(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Evaluated on each use, so each query builds its :firm parameter from the user's firm
        /// number at that moment; a null User throws here.
        /// </summary>
        OracleParameter Firm => Param(":firm", User.FirmNumber);

        /// <summary>
        /// Shared by the read methods: runs the query with the given parameters and zips the
        /// resulting table.
        /// </summary>
        clsZipFile Rows(string sql, params OracleParameter[] parameters)
        {
            return ToZipFile(GetDataTable(sql, parameters));
        }

        /// <summary>The firm's users; those with rights on the screen tcCalledFor when it is given.</summary>
        public clsZipFile GetDBAUsers(string tcCalledFor)
        {
            // A null or empty tcCalledFor becomes '', which makes the exists test moot and returns
            // every user of the firm; otherwise only users with a firmrights row for that menu
            // name appear.
            return Rows("select u.username, u.employeeid, u.lastlogin from usermaster u where u.firmnumber = :firm and (:screen = '' or exists (select 1 from firmrights r " +
                "where r.firmnumber = u.firmnumber and r.username = u.username and r.menuname = :screen)) order by 1", Firm, Param(":screen", tcCalledFor ?? ""));
        }

        public clsZipFile GetDBAUserDetails(string tcfirmnumber, string tcOperator)
        {
            // Firm and operator both come from the arguments, not the user, and all columns are
            // returned, so the columns follow the table as it stands.
            return Rows("select * from userbranchmaster where firmnumber = :f and operator = :op", Param(":f", tcfirmnumber), Param(":op", tcOperator));
        }

        public clsZipFile GetIeuser(string lcOperator)
        {
            return Rows("select ieuser, allowlogin, brokcode from ieusermaster where firmnumber = :firm and operator = :op order by 1", Firm, Param(":op", lcOperator));
        }

        public clsZipFile GetIeBrok(string lcOperator)
        {
            // Inner join: an Ie user whose code has no brokeragerate row is left out, and a code
            // with several rates yields one row per rate.
            return Rows("select i.ieuser, r.code, r.kind, r.exchangecode, r.brokerage, r.minbrokerage from ieusermaster i join brokeragerate r on r.firmnumber = i.firmnumber " +
                "and r.code = i.brokcode where i.firmnumber = :firm and i.operator = :op order by 1, 2, 3, 4", Firm, Param(":op", lcOperator));
        }

        /// <summary>The firm's whole brokerage master; assigned marks the codes of lcOperator's Ie users.</summary>
        public clsZipFile GetEntireBrokMast(string lcOperator)
        {
            return Rows("select r.code, r.kind, r.exchangecode, r.slot, r.brokerage, r.minbrokerage, exists (select 1 from ieusermaster i where i.firmnumber = r.firmnumber " +
                "and i.operator = :op and i.brokcode = r.code) assigned from brokeragerate r where r.firmnumber = :firm order by 1, 2, 3, 4", Firm, Param(":op", lcOperator));
        }

        public clsZipFile GetMachconfigure(string lcOperator)
        {
            // Same rows as GetIeuser, plus the machine columns that UpdateIeuserMaster writes.
            return Rows("select ieuser, computername, ipaddress, macaddress, brokcode, allowlogin from ieusermaster where firmnumber = :firm and operator = :op order by 1", Firm, Param(":op", lcOperator));
        }

        /// <summary>Saves the operator's row of the firm: one column a parameter, named without its tc/tn/td prefix (tcVpnLogin: vpnuser).</summary>
        public string UpdateUserBranchMaster(string tcOperator, string tcAccountcodeprefix, int tnAllowldlogin, string tcBiosvendor, string tcBiosversion, int tnEntirebranch, string tcBranchcode, string tcComputername, string tcDnsserveripaddress, string tcFileextension, string tcFloppydriveno, string tcIpaddress, int tnIpfilter, string tcLogincreatedby, string tcMacaddress, string tcMainboardname, string tcMainboardserialno, string tcMainboardversion, string tcMotherboardmanufacturer, string tcNetworkcarddescription, int tnVpnLogin, string tcVpnLogin, DateTime tdBiosdate, int tnCdrompresent, int tnDealer, int tnDrivecapacity, int tnFamily, int tnIntroducer, int tnLargediskspace, int tnLddiet, int tnLogicaldrivecapacity, int tnMemorysize, int tnOsbuild, int tnOstype, int tnOsversion, int tnProcessorspeed, int tnRelationshipcode, int tnSubfamily, int tnSubho, int tnTeamleader, int tnStandardversion, string tcSoftwareType, string tcString, string tcString2, string tcFirmFilter, string tcBrokString, string tcEmail, string tcMobileno, string tcEmailpdf, string tcWhatsappPdf, int tnDealeraccesscontrol)
        {
            // Values are paired with column names by position, so this array must follow the
            // parameter order exactly; a parameter added or moved without the same change here
            // saves values into the wrong columns. tdBiosdate is stored as its date only.
            object[] values = { tcOperator, tcAccountcodeprefix, tnAllowldlogin, tcBiosvendor, tcBiosversion, tnEntirebranch, tcBranchcode, tcComputername, tcDnsserveripaddress, tcFileextension,
                tcFloppydriveno, tcIpaddress, tnIpfilter, tcLogincreatedby, tcMacaddress, tcMainboardname, tcMainboardserialno, tcMainboardversion, tcMotherboardmanufacturer,
                tcNetworkcarddescription, tnVpnLogin, tcVpnLogin, tdBiosdate.Date, tnCdrompresent, tnDealer, tnDrivecapacity, tnFamily, tnIntroducer, tnLargediskspace, tnLddiet,
                tnLogicaldrivecapacity, tnMemorysize, tnOsbuild, tnOstype, tnOsversion, tnProcessorspeed, tnRelationshipcode, tnSubfamily, tnSubho, tnTeamleader, tnStandardversion,
                tcSoftwareType, tcString, tcString2, tcFirmFilter, tcBrokString, tcEmail, tcMobileno, tcEmailpdf, tcWhatsappPdf, tnDealeraccesscontrol };
            // Column names come from the parameter names by reflection: the two-letter prefix is
            // cut and the rest lower-cased, so tnAllowldlogin writes allowldlogin. tcVpnLogin is
            // mapped apart because tnVpnLogin already yields vpnlogin. Renaming a parameter
            // renames the column written.
            string[] columns = MethodBase.GetCurrentMethod().GetParameters().Select(p => p.Name == "tcVpnLogin" ? "vpnuser" : p.Name.Substring(2).ToLowerInvariant()).ToArray();
            // The first column is operator, part of the conflict key, so Skip(1) leaves it out of
            // the update list; firmnumber comes only from the appended Firm parameter, and null
            // values go as DBNull.
            ExecuteNonQuery("insert into userbranchmaster (firmnumber, " + string.Join(", ", columns) + ") values (:firm, " + string.Join(", ", columns.Select(c => ":" + c)) +
                ") on conflict (firmnumber, operator) do update set " + string.Join(", ", columns.Skip(1).Select(c => c + " = excluded." + c)),
                columns.Select((c, i) => Param(":" + c, values[i] ?? DBNull.Value)).Concat(new[] { Firm }).ToArray());
            return "Branch settings of " + tcOperator + " saved";
        }

        public string UpdateIeuserMaster(Machconfigure o, string lcOperator)
        {
            // Null machine fields and brokerage code are stored as empty strings; a repeat save
            // for the same Ie user overwrites them.
            ExecuteNonQuery("insert into ieusermaster (firmnumber, operator, ieuser, computername, ipaddress, macaddress, brokcode, allowlogin) values (:firm, :op, :ie, :pc, :ip, :mac, :brok, :allow) " +
                "on conflict (firmnumber, operator, ieuser) do update set computername = excluded.computername, ipaddress = excluded.ipaddress, macaddress = excluded.macaddress, " +
                "brokcode = excluded.brokcode, allowlogin = excluded.allowlogin", Firm, Param(":op", lcOperator), Param(":ie", o.IeUser), Param(":pc", o.ComputerName ?? ""),
                Param(":ip", o.IpAddress ?? ""), Param(":mac", o.MacAddress ?? ""), Param(":brok", o.BrokCode ?? ""), Param(":allow", o.AllowLogin));
            return "Ie user " + o.IeUser + " of " + lcOperator + " saved";
        }

        public string UpdateIeSubBranchMaster(string lcOperator, string lcBranchcode, string lcAllowldlogin)
        {
            // Saving again for the same operator and branch changes only allowldlogin, stored as
            // the text given.
            ExecuteNonQuery("insert into branchoperator (firmnumber, operator, branchcode, allowldlogin) values (:firm, :op, :br, :allow) on conflict (firmnumber, operator, branchcode) " +
                "do update set allowldlogin = excluded.allowldlogin", Firm, Param(":op", lcOperator), Param(":br", lcBranchcode), Param(":allow", lcAllowldlogin));
            return "Log-in of " + lcOperator + " on " + lcBranchcode + " set to " + lcAllowldlogin;
        }

        /// <summary>The master screens of the software type, each with whether tcOperator may view it in the firm.</summary>
        public clsZipFile getMasterDetails(string tcSoftwareType, string tcOperator)
        {
            // The left join keeps screens without a rights row and reports them as false.
            return Rows("select m.mastername, coalesce(r.allowview, false) allowview from softwaremaster m left join firmrights r on r.firmnumber = :firm and r.username = :op " +
                "and r.menuname = m.mastername where m.softwaretype = :sw order by 1", Firm, Param(":op", tcOperator), Param(":sw", tcSoftwareType));
        }

        /// <summary>The firm's branches to pick sub-branches from, each with lcOperator's log-in flag (null when he has no row).</summary>
        public clsZipFile GetSubCodesDetails(string lcOperator)
        {
            return Rows("select b.branchcode, b.branchname, o.allowldlogin from branchmaster b left join branchoperator o on o.firmnumber = b.firmnumber and o.branchcode = b.branchcode " +
                "and o.operator = :op where b.firmnumber = :firm order by 1", Firm, Param(":op", lcOperator));
        }
    }
}
