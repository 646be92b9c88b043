/*
 * Tests user administration in the system-support service: groups and their menu roles, password
 * profiles, user logins, and settings such as chat, SMTP and application config. Data is
 * Z2-prefixed, and each test clears its own rows first. Rows keeps only the Z2 values of one
 * result column and returns an empty list when the response has no table. Z2 logs in with a given
 * password and then calls as user z2u1, which checks which password the service currently accepts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class SystemSupportUsersTests
    {
        const string Svc = "Services/SystemSupport.svc";
        /// <summary>
        /// This filter covers only today, so the audit reports return just this run's changes.
        /// </summary>
        static readonly object[] Today = { "ChkDate", "Y", "DtFrom", DateTime.Today, "DtTo", DateTime.Today };
        /// <summary>
        /// Ticks make the password differ on each run and keep it well above eight characters, the
        /// minimum of profile Z2P9.
        /// </summary>
        static readonly string Pw = "Z2pw" + DateTime.Now.Ticks;

        static XElement C(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);
        static string V(string op, params object[] a) => C(op, a).Value(op + "Result");
        static string Z2(string op, string pw, params object[] a) { modUser u = Site.Login(pw); u.UserName = "z2u1"; return Site.Call(Svc, op, u, a).Value(op + "Result"); }

        static List<string> Rows(string op, string col, params object[] a) => (C(op, a).Unzip<DataTable>(op + "Result")?.Rows.Cast<DataRow>() ?? new DataRow[0])
            .Select(r => r[col].ToString()).Where(v => v.ToUpper().StartsWith("Z2")).ToList();

        /// <summary>
        /// Every user is created with profile Z2P9 and with the expiry flag Y.
        /// </summary>
        static string User(string act, string pw, string lck) => V("UserDetailsUpdate", "lcUserID", "z2u1", "lcUserName", "Z2",
            "lcPassExpired", "Y", "lcPassword", pw, "lcGroupID", "Z2G1", "lcLock", lck, "ldToDate", "31/12/2099", "lcProfileName", "Z2P9", "UserAction", act);

        [Fact]
        public void Groups()
        {
            // The firmrights row sets Group Master's first two flags, which match the View and Add
            // buttons asserted below.
            Site.Sql("delete from usergroup where groupid like 'Z2%'; delete from auditdatabase where accountcode like 'Z2%'; insert into firmrights values ('01', 'fenra', 'Group Master', true, true, false, false) on conflict do nothing");
            foreach (string g in new[] { "Z2G1", "Z2G2" })
                Assert.Equal("Group " + g + " added", V("UpdateInsertGroup", "GroupMenuRole", "Z2Tr, Z2Le", "lcGroupID", g, "UserAction", "Add"));
            // After the edit Z2G2 has only Z2Le. Z2G1 keeps both roles, which come back in a
            // different order from the input.
            V("UpdateInsertGroup", "GroupMenuRole", "Z2Le", "lcGroupID", "Z2G2", "UserAction", "Edit");
            Assert.Equal(new[] { "Z2Le", "Z2Tr" }, Rows("getMenuRoleDetails", "menuname", "tcGroupID", "Z2G1"));
            Assert.Equal(new[] { "View", "Add" }, C("getGroupDetails").Element("RoleButton").Elements().Select(e => e.Value));
            // Approving Z2G1 (Z2X does not exist) leaves Z2G2 as the only group awaiting approval.
            V("UpdateUserApproval", "UserlvlAppro", "Z2G1,Z2X", "tcOptionName", "G");
            Assert.Equal(new[] { "Z2G2" }, Rows("getGroupApprovDetails", "groupid"));
            // The two adds and the one edit are expected to produce three audit rows for today.
            Assert.Equal(3, Rows("GroupAuditRepDetails", "code", Today).Count);
        }

        [Fact]
        public void Profiles()
        {
            // Deleting first lets the Add succeed on a rerun. The audit rows this delete creates
            // are cleared by the next statement.
            V("ProfileDetailsUpdate", "lcprofileid", "Z2P1", "UserAction", "Delete");
            Site.Sql("delete from auditdatabase where accountcode like 'Z2P%'; insert into usergroup values ('Z2G3', '', 'Z2P1') on conflict do nothing");
            Assert.Equal("Profile Z2P1 added", V("ProfileDetailsUpdate", "lcprofileid", "Z2P1", "lcfaillogattempt", "3", "lnminpswlength", 8, "UserAction", "Add"));
            // Z2P1 is new, so it is listed among unapproved profiles and not among approved ones.
            Assert.Contains("Z2P1", Rows("getProfileDetails", "profileid", "Appru", "N").Except(Rows("getProfileDetails", "profileid", "Appru", "Y")));
            Assert.Equal("3", C("GroupProfileReportDetails").Unzip<DataTable>("GroupProfileReportDetailsResult").Select("groupid = 'Z2G3'")[0]["faillogattempt"]);
            Assert.Equal(new[] { "Z2P1" }, Rows("AuditProfileDetails", "code", Today));
        }

        [Fact]
        public void UserLogins()
        {
            // Removes a user left by an earlier run and ignores the fault raised when none exists.
            try { User("Delete", "", "N"); } catch (SoapFault) { }
            Site.Sql("delete from auditdatabase where accountcode = 'z2u1'; insert into passwordprofile (profileid, minpswlength) values ('Z2P9', 8) on conflict do nothing");
            // "short" has five characters, fewer than the eight that Z2P9 requires.
            Assert.Throws<SoapFault>(() => User("Add", "short", "N"));
            Assert.Equal("User z2u1 added", User("Add", Pw, "N"));
            // The trailing Y turns to N once the password is changed below.
            Assert.Equal("z2u1|Z2||Z2G1|Z2P9|||Y|N", Z2("GetUserLoginDetails", Pw));
            Assert.Contains("z2u1", Rows("getUserAprrovDetails", "username").Intersect(Rows("UserReportDeatails", "username", Today)).Intersect(Rows("getUserGroupRoleDetails", "username")));
            Assert.Throws<SoapFault>(() => Z2("UpdatePasswordExpired", Pw, "cConfirmPassword", "short"));
            // The confirmed password must pass the same length rule as the rejected "short".
            Z2("UpdatePasswordExpired", Pw, "cConfirmPassword", Pw + "b");
            Assert.EndsWith("|N|N", Z2("GetUserLoginDetails", Pw + "b"));
            User("Edit", "", "Y");
            // With lcLock Y the user can no longer log in, even with the current password.
            Assert.Throws<SoapFault>(() => Z2("GetUserLoginDetails", Pw + "b"));
            Assert.Equal("User z2u1 deleted", User("Delete", "", "N"));
            Assert.Equal(3, Rows("UserAuditRepDeatails", "code", Today).Count);
            // Only Z2L1's last login falls inside the requested date range.
            Site.Sql("delete from usermaster where username like 'Z2L%'; insert into usermaster (username, firmnumber, lastlogin) values ('Z2L1', '01', '2026-03-05'), ('Z2L2', '01', '2026-04-05')");
            Assert.Equal(new[] { "Z2L1" }, Rows("UserLoginRepDetails", "username", "ChkDate", "1", "DtFrom", new DateTime(2026, 3, 1), "DtTo", new DateTime(2026, 3, 9)));
        }

        [Fact]
        public void Settings()
        {
            Assert.StartsWith("Trading in", V("getDisclaimer"));
            Assert.Equal("1", V("GetStronPass"));
            Site.Sql("delete from chatmessage where message like 'Z2%'; insert into chatmessage values (current_date - 1, 'fenra', 'Z2 old')");
            string chat = V("GetChatMessage", "tcMessage", "Z2 hi");
            // Yesterday's message is not returned, and the new message ends the text, prefixed by
            // its sender.
            Assert.True(chat.EndsWith("fenra: Z2 hi") && !chat.Contains("Z2 old"));
            V("SetSystemConfiguration", "vSystemConfigure", new modSystemConfigure { SmtpServer = "Z2smtp", SmtpPort = 2545 });
            Assert.Equal("Z2smtp2545", Site.Sql("select smtpserver || smtpport from systemconfigure").Rows[0][0]);
            Site.Sql("delete from appwebconfig where configkey like 'Z2%'");
            // i % 2 gives keys Z20, Z21 and Z20 for types 7, 7 and 8, so every (type, key) pair is
            // distinct and all three rows are kept.
            var rows = new[] { 7, 7, 8 }.Select((t, i) => new modAppWebConfig { SoftwareType = t, ConfigKey = "Z2" + i % 2, ConfigValue = "v" + i }).ToList();
            Assert.Equal(3, C("SetAppWebConfig", "UpdateDataSource", rows).Unzip<List<modAppWebConfig>>("SetAppWebConfigResult").Count);
            // Type 7 with key Z21 matches only the second row, whose value is v1.
            Assert.Equal("v1", Assert.Single(C("GetAppWebConfig", "nSoftwareType", 7, "cKey", "Z21").Unzip<List<modAppWebConfig>>("GetAppWebConfigResult")).ConfigValue);
        }
    }
}
