/*
 * Checks the user, menu, operator-right, theme, profile and mail operations of the SystemSupport
 * service; each test cleans and seeds only the Z3 or z3 rows it uses. C sends an operation with
 * the login and R returns its string result. Col unpacks the result table, keeps the rows whose
 * first column starts with Z3 in any case, and joins one column's values with commas in row order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class SystemSupportMenusTests
    {
        const string Svc = "Services/SystemSupport.svc";
        static XElement C(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);
        static string R(string op, params object[] a) => C(op, a).Value(op + "Result");
        /// <summary>
        /// Upper-casing lets lower-case user names such as z3op pass the same Z3 filter as menu and
        /// client codes.
        /// </summary>
        static string Col(string c, string op, params object[] a) => string.Join(",", C(op, a).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>()
            .Where(r => r[0].ToString().ToUpper().StartsWith("Z3")).Select(r => r[c]));

        [Fact]
        public void LoginAddLockDelete()
        {
            Site.Sql("delete from userrole where rolename like 'Z3%'; insert into userrole values ('fenra', 'Z3R2')");
            // flag sets both the password-expiry switch and the locked switch, so Edit with 1
            // turns both on.
            object[] user(string action, string flag) => new object[] { "RoleList", Site.Packed("Z3R1"), "UserAction", action, "lcUsername", "z3u", "lcPassword", "Z3pw",
                "lcConfPassword", "Z3pw", "icpasswordexpire", flag, "iclocked", flag };
            Assert.Equal("User z3u added", R("ExProcMenuLvlSec", user("Add", "0")));
            Assert.Equal("z3u", Col("username", "getUserDetails", "lcRole", "Z3R1"));
            R("ExProcMenuLvlSec", user("Edit", "1"));
            // The PostgreSQL role for z3u must now refuse login and carry a validity end that is
            // already past.
            Assert.Single(Site.Sql("select 1 from pg_roles where rolname = 'z3u' and not rolcanlogin and rolvaliduntil < now()").Rows);
            Assert.Equal("User z3u deleted", R("ExProcMenuLvlSec", user("Delete", "0")));
        }

        [Fact]
        public void OperatorRights()
        {
            Site.Sql("delete from operatoroption where username like 'z3%'");
            Assert.Equal("2 menu right(s) saved for z3op", R("UpdateInsertMenus", "UserMenu", Site.Upload("z3m", "Z3M1|1", "Z3M2|1"), "lcoperatorName", "z3op", "lcFirm", "01",
                "OptionType", "BO", "tcoptionname", "Z3O1"));
            // Two BO rows for two operators are saved here, with z3op's not allowed; the DP file
            // is saved under a different option type.
            R("SaveOperatorWiseDetail", "tcFilename", Site.Upload("z3s", "z3op|Z3O2|0", "z3p|Z3O1|1"), "OptionType", "BO");
            R("SaveOperatorWiseDetail", "tcFilename", Site.Upload("z3d", "z3op|Z3O3|1"), "OptionType", "DP");
            // Two BO rights are expected for z3op, one allowed and one not, and its DP option
            // stays out.
            Assert.Equal("True,False", Col("allowed", "getOperatorWiseSecurity", "Coperator", "z3op", "OptionType", "BO"));
            // Three BO rows are expected across both operators, with Z3O1 listed once for each
            // operator.
            Assert.Equal("Z3O1,Z3O2,Z3O1", Col("optionname", "getOperatorWiseDetails", "OptionType", "BO"));
        }

        [Fact]
        public void MenusAndDalvezoRights()
        {
            Site.Sql("delete from menumaster where menuname like 'Z3%'; delete from rolemenu where rolename = 'Z3R'; " +
                "delete from usertheme where username in ('fenra', 'z3t'); insert into usertheme values ('z3t', 'Foreground', 'Z3')");
            // Only entries with tile='1' become tiles, Z3D1 and Z3B1, and the two DALVEZO entries
            // make up the Dalvezo menu.
            R("UpdateMenusTiles", "tcXmlfile", Site.Upload("z3x", "<m><r type='DALVEZO' menu='Z3D1' tile='1'/><r type='DALVEZO' menu='Z3D2'/><r type='BO' menu='Z3B1' tile='1'/></m>"));
            Assert.Equal("Z3B1,Z3D1", Col("menuname", "getMenuDetaila", "tilemasterForm", true));
            Assert.Equal("Z3D1,Z3D2", Col("menuname", "getDalvezoMenu"));
            R("UpdateDalvezoMenuSecurity", "CfileName", Site.Upload("z3r", "Z3D1|1"), "CroleID", "Z3R");
            // Only Z3D1 was granted view, so Z3D2 reads False.
            Assert.Equal("True,False", Col("allowview", "getRoleGridDetails", "lcRole", "Z3R", "OpType", "DALVEZO"));
            Assert.Equal("2 theme item(s) saved", R("UpdateTilesThm", "_Param", new Model.Z3.Theme { ["Background"] = new byte[] { 90, 51 }, ["Logo"] = new byte[] { 1, 2 } }));
            var t = C("getBackImgColr");
            // The four values are joined with '|', so the empty foreground shows as two adjacent
            // bars.
            Assert.Equal("Background,Logo|Z3||AQI=", string.Join("|", new[] { "getBackImgColrResult", "mBackground", "mForeground", "MyLogo" }.Select(n => t.Value(n))));
        }

        [Fact]
        public void ProfileAndMailClients()
        {
            // Z3C1 is the only pro account, Z3C2 is the only client mapped to Z3M, and Z3C1 and
            // Z3C3 share family F1 on different branches.
            Site.Sql("delete from operatorprofile where username like 'z3%'; insert into operatorprofile values ('02', 'z3f'); delete from clientmaster where clientcode like 'Z3%';" +
                "insert into clientmaster (firmnumber, clientcode, clientname, branchcode, familycode, email, proaccount) values ('01', 'Z3C1', '', 'B1', 'F1', '@', true), " +
                "('01', 'Z3C2', '', 'B1', 'F2', '@', false), ('01', 'Z3C3', '', 'B2', 'F1', '@', false); insert into emailfaxautomate values ('01', 'Z3C2', 'Z3M') on conflict do nothing");
            R("SaveOperatorWiseProfileSetting", "param", new ModOperatorWiseProfileSetting { UserName = "z3op", ProfileCode = "Z3P", UserAction = "Add" });
            Assert.Equal("Z3P", Col("profilecode", "GetOperatorWiseProfileSettings"));
            Assert.Equal("Z3C1", Col("clientcode", "getProCliDtls", "tcMainstring", "Z3"));
            // Z3C2 is the only client that is both on branch B1 and in emailfaxautomate under Z3M.
            Assert.Equal("Z3C2", Col("clientcode", "getClientdetails", "Calledfrom", "Z3M", "lcBranchfilter", "B1"));
            var list = new[] { "Z3C1", "Z3C2", "Z3C3" }.Select(c => new SendEmailClientDetails { ClientCode = c }).ToList();
            // The family filter is applied to the passed list, so Z3C2, which is in F2, drops out.
            Assert.Equal("Z3C1,Z3C3", Col("clientcode", "getClientFiltereddetails", "lcFamilyfilter", "F1", "listClients", list));
        }

        [Fact]
        public void MailFileAndSettingChecks()
        {
            R("SaveMailBody", "listreports", new[] { "Z3B", "Z3L" }.Select(c => new ReportDetailsEmailSend { ReportCode = c, Body = c + "!", CalledFrom = c }).ToList());
            Assert.Equal("Z3B", Col("reportcode", "getreportdetails", "CalledFrom", "Z3B"));
            Assert.Equal("Z3L!", Col("body", "getReportwiseBody", "RptCode", "Z3L"));
            // A fresh GUID lets the mail search below find this run's message among files left by
            // earlier runs.
            string subject = Guid.NewGuid().ToString();
            R("Serverfileupload", "tcSourcefile", Site.Upload("z3a", "Z3"), "tcFilename", "z3b", "param", new modSendEmail { ToAddress = "z3@x", Subject = subject });
            Assert.Equal("Z3", File.ReadAllLines(Site.DownloadFile("z3b"))[0]);
            // The mail folder is reached by a path relative to the download folder.
            Assert.Contains(Directory.GetFiles(Site.DownloadFile("../../../.run/mail")), f => File.ReadAllText(f).Contains(subject));
            var options = new[] { 2121, 2999 }.Select(p => new modCheckSettingOption { SettingType = "FtpPath", SettingValue = "ftp://127.0.0.1:" + p }).ToList();
            // Status comes back for each option in input order: True for port 2121 and False for
            // 2999.
            Assert.Equal("True,False", string.Join(",", C("getCheckSettingOptions", "settingoptions", options, "FtpPath", true)
                .Unzip<List<modCheckSettingOption>>("getCheckSettingOptionsResult").Select(o => o.Status)));
            Assert.Equal("ftp_path: OK", R("CheckingDependencies", "vParam", "ftp_path"));
        }
    }
}

namespace Model.Z3
{
    /// <summary>The Dictionary&lt;string, byte[]&gt; UpdateTilesThm takes, as a Model type Site.Call serializes.</summary>
    [System.Runtime.Serialization.CollectionDataContract(Namespace = "http://schemas.microsoft.com/2003/10/Serialization/Arrays", ItemName = "KeyValueOfstringbase64Binary")]
    public class Theme : Dictionary<string, byte[]> { }
}
