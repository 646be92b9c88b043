/*
 * Tests user-account operations of the add-on service: password recovery, single sign-on and
 * per-user settings. C calls an operation with a login and V reads its scalar result. B
 * Base64-decodes that result and deserializes it, and T unzips a result table. U prefixes user
 * ad3u1's id, name and firm to any extra arguments. SignInHelp recovers the sent codes from the
 * mail folder of the run.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Model.Login;
using Xunit;

namespace Tests
{
    public class AddonUsersTests
    {
        const string Svc = "Services/AddonService.svc";

        static XElement C(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);
        static string V(string op, params object[] a) => C(op, a).Value(op + "Result");
        static object B(string op, params object[] a) => Serialization.Server.Deserialize(Convert.FromBase64String(V(op, a)));
        static DataTable T(string op) => C(op).Unzip<DataTable>(op + "Result");
        static object[] U(params object[] a) => new object[] { "cUserID", "ad3u1", "cUserName", "AD3 One", "cFirmNumber", "01" }.Concat(a).ToArray();

        [Fact]
        public void SignInHelp()
        {
            Site.Sql(@"delete from usermaster where username = 'ad3u1'; delete from usercode where username = 'ad3u1';
 insert into usermaster (username, firmnumber, fullname, emailid, mobile) values ('ad3u1', '01', 'AD3 One', 'ad3u1@x.test', 9300);
 select setuserlogin('ad3u1', 'Ad3old#1', 'N', null, 'A'); insert into usercode values ('ad3u1', 'T', 'AD3t', now() + interval '1h')");
            // An e-mail address not on file for the user must get a reply starting with "User".
            Assert.StartsWith("User", V("SendForgetPassword", U("cEmailID", "x@x.test")));
            // The six-character OTP is read from the reply, skipping its first three characters.
            string otp = V("SendOTP", U("cOtpMedium", OtpMedium.Email)).Substring(3, 6);
            // The address is sent in a different case from the stored one, and the verification
            // code must still be issued.
            string code = C("SendForgetPassword", U("cEmailID", "AD3U1@x.test", "cSendingFrom", "Email")).Value("vVerificationCode");
            var mail = Directory.GetFiles(Site.DownloadFile("../../../.run/mail")).Select(File.ReadAllText).Where(m => m.Contains("ad3u1@x.test"));
            // Each code must appear in some mail to the user, as " is " followed by the code.
            foreach (string s in new[] { code, otp })
                Assert.Contains(mail, m => m.Contains(" is " + s));
            // The OTP must be refused as a reset code; the verification code from
            // SendForgetPassword must be accepted.
            Assert.StartsWith("Invalid", V("SetUserPassword", U("cPassword", "Ad3new#2", "cVerificationCode", otp)));
            Assert.EndsWith("changed", V("SetUserPassword", U("cPassword", "Ad3new#2", "cVerificationCode", code)));
            Assert.Contains("Ad3new#2ad3u1", V("ABMSingleSign", "Token", "AD3t", "ABMFirmNo", "01"));
            // This call passes the new password instead of the standard login, so the mobile 9300
            // comes back only if the change was stored.
            Assert.Contains("9300", Site.Call(Svc, "GetUserDetails", new modUser { UserName = "ad3u1", Password = "Ad3new#2", DataString = Site.DataString }, U()).Value);
        }

        [Fact]
        public void UserSettings()
        {
            Site.Sql(@"delete from uitemplate where templatename like 'AD3%'; insert into uitemplate values (9301, 'AD3A'), (9302, 'AD3B');
 delete from reportlayout where reportname like 'AD3%'; insert into reportlayout (reportid, reportname, username) values (93, 'AD3x', 'x');
 delete from frontendpref where clientcode like 'AD3%'; insert into frontendpref values ('AD3', 'AD3C2', 'X', 'I', 'p')");
            V("UserConfig", "UserConfig", new modUserConfig { Theme = "AD3", FontSize = 9 });
            // The config is saved and then read back as a serialized object, and FontSize 9 must
            // survive.
            Assert.Equal(9, ((modUserConfig)B("getUserConfigDetails")).FontSize);
            V("UpdateSelectedTemplate", "ID", 9302, "lcAction", "Select");
            // After selecting 9302, exactly one template must be flagged as selected.
            Assert.Equal(9302, Assert.Single(T("GetAllTemplates").Select("selected"))[0]);
            V("SaveDefSetting", "mParam", new LayoutSC { ReportID = 93, ReportName = "AD3r", LayoutData = "AD3g" });
            // The layout saved under report 93 comes back by option name and id. The report list
            // must then show the new name AD3r.
            Assert.Equal("AD3g", ((LayoutSC)B("GetFormDefaultParam", "cOptionName", "AD3r", "nReportCode", 93)).LayoutData);
            Assert.Equal("AD3r", Assert.Single(T("GetReportSettings").Select("reportname like 'AD3%'"))[1]);
            V("SaveData", "mTempSetting", new ModFEPreferenceDetails { ClientCode = "AD3C1", ExchangeCode = "X", InstrumentCode = "I", Preference = "AD3p" }, "UserAction", "Add");
            // A single AD3 row is expected, holding the added preference AD3p in column 3.
            Assert.Equal("AD3p", Assert.Single(T("GetFrontendTempData").Select("clientcode like 'AD3%'"))[3]);
            Assert.Equal("Fenra Securities", T("GetCompanyMastertDetails").Rows[0][1]);
        }
    }
}
