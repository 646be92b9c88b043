/*
 * Maintains user groups with their menus, users and password profiles, plus their approval and
 * audit reports. Each change runs through SaveByAction, which is given insert, update and delete
 * statements, and the message it returns is then logged by Audit. Changed groups and added or
 * changed users are set to approved = 'N' until UpdateUserApproval sets 'Y'. Database logins
 * follow usermaster through setuserlogin, which is called either via SetLogin or inside the user
 * update SQL.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Groups, users and password profiles, their approval and audit reports; logins are database roles (account.setuserlogin).</summary>
    public class bllGroupMenuRoleUser : bllBase
    {
        public bllGroupMenuRoleUser(modUser user) : base(user)
        {
        }

        /// <summary>
        /// This is expression-bodied, so every use creates a new parameter bound to the logged-in
        /// user's firm.
        /// </summary>
        OracleParameter Firm => Param(":firm", User.FirmNumber);

        static string Flag(string value)
        {
            // Only the first character after trimming counts, case-insensitively: Y, 1 or T give
            // "Y", so "yes" and "true" are Y. Anything else gives "N", including null or empty
            // input, because FirstOrDefault then yields '\0', which IndexOf does not find.
            return "Y1T".IndexOf(char.ToUpperInvariant((value ?? "").Trim().FirstOrDefault())) >= 0 ? "Y" : "N";
        }

        static object Day(string value)
        {
            DateTime day;
            // The value is parsed in en-GB order, day before month, and the time part is dropped.
            // Text that is null or cannot be parsed becomes DBNull, so the column is stored as
            // NULL.
            return DateTime.TryParse(value, CultureInfo.GetCultureInfo("en-GB"), DateTimeStyles.None, out day) ? (object)day.Date : DBNull.Value;
        }

        void Audit(string table, string code, string userAction, string detail)
        {
            // Writes one auditdatabase row per call. The operation is the character from
            // UserActionOf, and newvalue holds the result message, with null stored as "".
            ExecuteNonQuery("insert into auditdatabase (firmnumber, operator, tablename, accountcode, operation, newvalue) values (:firm, :usr, :t, :code, :op, :v)",
                Firm, Param(":usr", User.UserName), Param(":t", table), Param(":code", code), Param(":op", UserActionOf(userAction).ToString()), Param(":v", detail ?? ""));
        }

        void SetLogin(string login, string password, string lockFlag, object until, char action)
        {
            // The until value is cast to date inside SQL, so DBNull still binds. The action
            // character is whatever the caller passes: D, A and P here, and E inside the user
            // update SQL.
            ExecuteScalar("select setuserlogin(:login, :pw, :lck, cast(:until as date), :act)", Param(":login", login), Param(":pw", password ?? ""), Param(":lck", lockFlag),
                Param(":until", until), Param(":act", action.ToString()));
        }

        public clsZipFile getGroupDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Group Master");
            return ToZipFile(GetDataTable("select groupid, groupname, profilename, softwaretype, approved from usergroup order by groupid"));
        }

        public clsZipFile getMenuRoleDetails(string tcGroupID)
        {
            // A null id is bound as "", so it matches only a group whose id is empty.
            return ToZipFile(GetDataTable("select groupid, menuname from usergroupmenu where groupid = :g order by menuname", Param(":g", tcGroupID ?? "")));
        }

        /// <summary>GroupMenuRole: the group's menus, comma-separated; a group added or changed awaits approval.</summary>
        public string UpdateInsertGroup(string GroupMenuRole, string lcGroupID, string lcGroupName, string lcProfile, string lcSoftwareType, string UserAction)
        {
            // One parameter set serves all three statements; the delete uses only :g.
            var values = new[] { Param(":g", lcGroupID ?? ""), Param(":n", lcGroupName), Param(":p", lcProfile), Param(":s", lcSoftwareType) };
            // On insert, an existing group id is left as it is. An update resets approval to 'N'.
            string message = SaveByAction("Group " + lcGroupID, UserAction, "insert into usergroup (groupid, groupname, profilename, softwaretype) values (:g, :n, :p, :s) on conflict do nothing",
                "update usergroup set groupname = :n, profilename = :p, softwaretype = :s, approved = 'N' where groupid = :g", "delete from usergroup where groupid = :g", values);
            // Menus are rewritten only when the message ends in "ed". Every menu row is deleted
            // first, then the distinct, trimmed, non-blank names are inserted: " A, B,,A" gives A
            // and B. After a delete the group row is gone, so the exists check inserts nothing and
            // the group ends with no menus.
            if (message.EndsWith("ed"))
                ExecuteNonQuery("delete from usergroupmenu where groupid = :g; insert into usergroupmenu select distinct :g, trim(m) from unnest(string_to_array(:menus, ',')) m " +
                    "where trim(m) <> '' and exists (select 1 from usergroup where groupid = :g)", Param(":g", lcGroupID ?? ""), Param(":menus", GroupMenuRole ?? ""));
            // The audit row is written whatever the outcome, carrying the message.
            Audit("usergroup", lcGroupID, UserAction, message);
            return message;
        }

        public clsZipFile getUserGroupRoleDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("User Master");
            // The left join keeps users whose group row is missing, with a null group name and
            // profile.
            return ToZipFile(GetDataTable(@"select u.groupid, g.groupname, g.profilename, u.username, u.fullname, u.department, u.branchcode, u.locked, u.approved
 from usermaster u left join usergroup g on g.groupid = u.groupid where u.firmnumber = :firm order by u.groupid, u.username", Firm));
        }

        /// <summary>Adds, changes or deletes the user's row and its database login (locked: NOLOGIN; ldToDate: last valid day).</summary>
        public string UserDetailsUpdate(string lcUserID, string lcUserName, string lcDepartment, string lcPassExpired, string lcPassword, string lcGroupID, string lcLock, string lcBranch, string lcPSID, string lcEmailID, string lcLoginStatus, string lcUserIDStatus, string ldFromDate, string ldToDate, string lcProfileName, string UserAction, string lcFirm, double lnMobile, string lcDormant, string ldDormantdate)
        {
            char action = UserActionOf(UserAction);
            // On delete, the database login is dropped before the row. If setuserlogin throws, the
            // usermaster row stays.
            if (action == 'D')
                SetLogin(lcUserID, "", "", DBNull.Value, 'D');
            // columns and values must stay in the same order, because both the insert and the
            // update's row assignment pair them by position.
            const string columns = "fullname, department, passexpired, groupid, locked, branchcode, psid, emailid, loginstatus, useridstatus, fromdate, todate, profilename, firmnumber, mobile, dormant, dormantdate";
            const string values = ":nm, :dept, :exp, :grp, :lck, :br, :psid, :mail, :ls, :us, :fd, :td, :prof, :firm, :mob, :dor, :dd";
            // A blank lcFirm falls back to the user's firm. In the update, an empty password keeps
            // employeepass and passchangedate; otherwise both change, the date becoming today. The
            // login is then refreshed with action 'E' from the new lock flag and to-date.
            string message = SaveByAction("User " + lcUserID, UserAction,
                "insert into usermaster (username, employeepass, approved, " + columns + ") values (:id, :pw, 'N', " + values + ") on conflict do nothing",
                "update usermaster set (" + columns + ") = (" + values + "), approved = 'N', employeepass = coalesce(nullif(:pw, ''), employeepass), " +
                "passchangedate = case when :pw = '' then passchangedate else current_date end where username = :id; select setuserlogin(:id, :pw, :lck, cast(:td as date), 'E') from usermaster where username = :id",
                "delete from usermaster where username = :id", Param(":id", lcUserID ?? ""), Param(":nm", lcUserName), Param(":dept", lcDepartment), Param(":exp", Flag(lcPassExpired)),
                Param(":pw", lcPassword ?? ""), Param(":grp", lcGroupID), Param(":lck", Flag(lcLock)), Param(":br", lcBranch), Param(":psid", lcPSID), Param(":mail", lcEmailID),
                Param(":ls", lcLoginStatus), Param(":us", lcUserIDStatus), Param(":fd", Day(ldFromDate)), Param(":td", Day(ldToDate)), Param(":prof", lcProfileName),
                Param(":firm", string.IsNullOrEmpty(lcFirm) ? User.FirmNumber : lcFirm), Param(":mob", lnMobile), Param(":dor", Flag(lcDormant)), Param(":dd", Day(ldDormantdate)));
            // The login is created only after an add that reports success. If setuserlogin fails,
            // the new row is deleted and the exception rethrown, so no user is left without a
            // login, and no audit row is written.
            if (action == 'A' && message.EndsWith("ed"))
                try { SetLogin(lcUserID, lcPassword, Flag(lcLock), Day(ldToDate), action); }
                catch { ExecuteNonQuery("delete from usermaster where username = :id", Param(":id", lcUserID)); throw; }
            Audit("usermaster", lcUserID, UserAction, message);
            return message;
        }

        public clsZipFile getUserAprrovDetails()
        {
            // Pending users of this firm only.
            return ToZipFile(GetDataTable("select username, fullname, department, groupid, profilename, branchcode, createddate from usermaster where firmnumber = :firm and approved = 'N' order by username", Firm));
        }

        public clsZipFile getGroupApprovDetails()
        {
            // Unlike users, pending groups are not limited to the firm.
            return ToZipFile(GetDataTable("select groupid, groupname, profilename, softwaretype from usergroup where approved = 'N' order by groupid"));
        }

        /// <summary>Approves the users, groups or profiles (tcOptionName: User, Group or Profile) whose codes UserlvlAppro lists, comma-separated.</summary>
        public string UpdateUserApproval(string UserlvlAppro, string tcOptionName)
        {
            // The first letter picks the table: G for groups, P for profiles, anything else (blank
            // or "User" included) for users. Only the user update is restricted to the firm.
            string option = (tcOptionName ?? "").Trim().ToUpperInvariant();
            string sql = option.StartsWith("G") ? "update usergroup set approved = 'Y' where groupid = any(:codes)"
                : option.StartsWith("P") ? "update passwordprofile set approved = 'Y' where profileid = any(:codes)"
                : "update usermaster set approved = 'Y' where firmnumber = :firm and username = any(:codes)";
            // Codes are trimmed and blanks dropped, so " u1, ,u2" gives u1 and u2. An empty list
            // matches no row.
            string[] codes = (UserlvlAppro ?? "").Split(',').Select(c => c.Trim()).Where(c => c != "").ToArray();
            // The affected row count is returned as text, for example "2 approved".
            return ExecuteNonQuery(sql, Firm, Param(":codes", codes)) + " approved";
        }

        /// <summary>Appru: 'Y' approved profiles only, 'N' those awaiting approval, else all.</summary>
        public clsZipFile getProfileDetails(string Appru, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Profile Master");
            // Any value other than Y or N, blank included, turns the approval filter off.
            return ToZipFile(GetDataTable("select * from passwordprofile where :ap not in ('Y', 'N') or approved = :ap order by profileid", Param(":ap", (Appru ?? "").Trim().ToUpperInvariant())));
        }

        public string ProfileDetailsUpdate(string lcprofileid, string lcfaillogattempt, string lcpwdlifetime, string lcpwdreusetime, string lcpwdreusemax, string lcpwdlocktime, string lcpwdgracetime, string lcapproved, Int32 lnminpswlength, string lcconcurrentsession, string UserAction)
        {
            const string columns = "faillogattempt, pwdlifetime, pwdreusetime, pwdreusemax, pwdlocktime, pwdgracetime, approved, minpswlength, concurrentsession";
            const string values = ":fail, :life, :reuse, :rmax, :lock, :grace, :appr, :minlen, :conc";
            // Unlike groups and users, a profile's approved flag comes from the caller through
            // Flag.
            string message = SaveByAction("Profile " + lcprofileid, UserAction, "insert into passwordprofile (profileid, " + columns + ") values (:id, " + values + ") on conflict do nothing",
                "update passwordprofile set (" + columns + ") = (" + values + ") where profileid = :id", "delete from passwordprofile where profileid = :id",
                Param(":id", lcprofileid ?? ""), Param(":fail", lcfaillogattempt), Param(":life", lcpwdlifetime), Param(":reuse", lcpwdreusetime), Param(":rmax", lcpwdreusemax),
                Param(":lock", lcpwdlocktime), Param(":grace", lcpwdgracetime), Param(":appr", Flag(lcapproved)), Param(":minlen", lnminpswlength), Param(":conc", lcconcurrentsession));
            Audit("passwordprofile", lcprofileid, UserAction, message);
            return message;
        }

        /// <summary>ChkDate 'Y' (or 1, true): only the rows of DtFrom to DtTo.</summary>
        DataTable Dated(string sql, string ChkDate, DateTime DtFrom, DateTime DtTo, string table = "")
        {
            // :all is 0 when ChkDate flags Y, which applies the range; otherwise it is 1 and every
            // row is returned. table is bound as :t for the audit query.
            return GetDataTable(sql, Firm, Param(":all", Flag(ChkDate) == "Y" ? 0 : 1), Param(":from", DtFrom.Date), Param(":to", DtTo.Date), Param(":t", table));
        }

        public clsZipFile UserReportDeatails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            // createddate is cast to a date, so entries at any hour of DtTo are included.
            return ToZipFile(Dated(@"select username, fullname, department, groupid, profilename, branchcode, emailid, mobile, locked, passexpired, fromdate, todate, createddate from usermaster
 where firmnumber = :firm and (:all = 1 or createddate::date between :from and :to) order by username", ChkDate, DtFrom, DtTo));
        }

        public clsZipFile GroupProfileReportDetails()
        {
            // Groups are joined to profiles by profile name against profile id. A group with no
            // matching profile is still listed, with null profile columns.
            return ToZipFile(GetDataTable("select g.groupid, g.groupname, g.softwaretype, p.* from usergroup g left join passwordprofile p on p.profileid = g.profilename order by g.groupid"));
        }

        clsZipFile AuditRows(string table, string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            // tablename selects the rows that Audit wrote for one table.
            return ToZipFile(Dated(@"select auditdate, operator, accountcode code, operation, newvalue from auditdatabase where firmnumber = :firm and tablename = :t
 and (:all = 1 or auditdate::date between :from and :to) order by auditdate", ChkDate, DtFrom, DtTo, table));
        }

        public clsZipFile AuditProfileDetails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            return AuditRows("passwordprofile", ChkDate, DtFrom, DtTo);
        }

        public clsZipFile UserAuditRepDeatails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            return AuditRows("usermaster", ChkDate, DtFrom, DtTo);
        }

        public clsZipFile GroupAuditRepDetails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            return AuditRows("usergroup", ChkDate, DtFrom, DtTo);
        }

        public clsZipFile UserLoginRepDetails(string ChkDate, DateTime DtFrom, DateTime DtTo)
        {
            // Users who have never logged in are left out; the latest login comes first.
            return ToZipFile(Dated(@"select username, fullname, branchcode, lastlogin from usermaster where firmnumber = :firm and lastlogin is not null
 and (:all = 1 or lastlogin::date between :from and :to) order by lastlogin desc", ChkDate, DtFrom, DtTo));
        }

        /// <summary>Sets the login's own new password and clears its expiry.</summary>
        public string UpdatePasswordExpired(string cConfirmPassword)
        {
            // An empty password is rejected before the login is touched.
            if (string.IsNullOrEmpty(cConfirmPassword))
                return "Password is required";
            // The login password is changed first. If that throws, usermaster keeps its old
            // password and expiry flag.
            SetLogin(User.UserName, cConfirmPassword, "", DBNull.Value, 'P');
            ExecuteNonQuery("update usermaster set passexpired = 'N', employeepass = :pw, passchangedate = current_date where username = :usr", Param(":pw", cConfirmPassword), Param(":usr", User.UserName));
            return "Password changed";
        }

        /// <summary>The login's row: name|full name|department|group|profile|branch|e-mail|password expired|locked.</summary>
        public string GetUserLoginDetails()
        {
            // array_to_string turns nulls into "", so all nine fields keep their positions. When
            // there is no row, Convert.ToString gives "".
            return Convert.ToString(ExecuteScalar("select array_to_string(array[username, fullname, department, groupid, profilename, branchcode, emailid, passexpired, locked], '|', '') from usermaster where username = :usr",
                Param(":usr", User.UserName)));
        }

        public string getDisclaimer()
        {
            return Convert.ToString(ExecuteScalar("select disclaimer from multicompany where firmnumber = :firm", Firm));
        }

        /// <summary>Posts tcMessage (when not blank) and gives back today's chat, a "HH:mm sender: message" line each.</summary>
        public string GetChatMessage(string tcMessage)
        {
            // Blank messages are not posted; others are stored trimmed.
            if (!string.IsNullOrWhiteSpace(tcMessage))
                ExecuteNonQuery("insert into chatmessage (sender, message) values (:usr, :msg)", Param(":usr", User.UserName), Param(":msg", tcMessage.Trim()));
            // Only messages sent since the start of the current date are returned, joined by
            // newlines in send order. No messages gives "".
            return Convert.ToString(ExecuteScalar("select string_agg(to_char(sentat, 'HH24:MI') || ' ' || sender || ': ' || message, chr(10) order by sentat) from chatmessage where sentat >= current_date"));
        }
    }
}
