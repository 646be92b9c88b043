/*
 * Handles password reset, one-time passwords, token sign-in and per-login UI settings and report
 * layouts. NewCode stores a six-digit V code in usercode for fifteen minutes, replacing the
 * login's earlier one, and Send delivers it by mail or SMS. SetUserPassword consumes a matching
 * unexpired code before setting the password, and ABMSingleSign consumes a T token. The settings
 * methods key on Usr.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using Model;
using Model.Login;

namespace BLL
{
    /// <summary>Sign-in help (codes in usercode: V a verification code or OTP, T a sign-in token the back office issued) and a login's own settings.</summary>
    public class bllUserConfig : bllBase
    {
        public bllUserConfig(modUser user) : base(user)
        {
        }

        /// <summary>
        /// A property, so each use builds a fresh parameter. Without a signed-in user it binds the
        /// configured UserName.
        /// </summary>
        Oracle.ManagedDataAccess.Client.OracleParameter Usr => Param(":usr", User?.UserName ?? WebConfigVal(null, "UserName"));

        public ForgetPasswordUser GetUserDetails(string cUserID, string cFirmNumber)
        {
            // Null for an unknown user or firm. The mobile is cast to text so it compares as a
            // string.
            return GetList<ForgetPasswordUser>("select username as userid, fullname as username, emailid, mobile::text as mobileno from usermaster where username = :u and firmnumber = :f",
                Param(":u", cUserID), Param(":f", cFirmNumber)).FirstOrDefault();
        }

        /// <summary>Sends a verification code to the login's own e-mail (cSendingFrom SMS or Mobile: its mobile) when the address or mobile given is the login's.</summary>
        public string SendForgetPassword(string cUserID, string cUserName, string cFirmNumber, string cEmailID, string cMobileNo, string cSendingFrom, out string vVerificationCode)
        {
            ForgetPasswordUser u = GetUserDetails(cUserID, cFirmNumber);
            vVerificationCode = "";
            // One matching channel is enough: e-mail compares ignoring case, mobile exactly. The
            // code then goes to the stored address or mobile, not the values given.
            if (u == null || !(string.Equals(u.EmailID, cEmailID, StringComparison.OrdinalIgnoreCase) || u.MobileNo == cMobileNo))
                return "User details do not match";
            // A medium starting with S or M after upper-casing, such as 'sms' or 'Mobile', selects
            // SMS. Anything else, including null, selects e-mail.
            string medium = (cSendingFrom ?? "").ToUpper();
            vVerificationCode = NewCode(cUserID);
            return "Verification code sent to " + Send(medium.StartsWith("S") || medium.StartsWith("M"), u, "Password reset",
                "Dear " + cUserName + ", your verification code is " + vVerificationCode);
        }

        public string SetUserPassword(string cUserID, string cUserName, string cFirmNumber, string cPassword, string cVerificationCode)
        {
            var u = Param(":u", cUserID);
            // The delete is the check: zero rows means no unexpired V code matches for this login
            // in this firm, and a used code is gone.
            if (ExecuteNonQuery("delete from usercode where username = :u and purpose = 'V' and code = :c and validupto >= now() and exists (select 1 from usermaster where username = :u and firmnumber = :f)",
                u, Param(":c", cVerificationCode ?? ""), Param(":f", cFirmNumber)) == 0)
                return "Invalid or expired verification code";
            // One call runs both statements with the same binds. setuserlogin gets the new
            // password with the login's current locked and todate values, then the stored password
            // and change date are set and passexpired becomes 'N'.
            ExecuteNonQuery("select setuserlogin(username, :pw, locked, todate, 'E') from usermaster where username = :u; " +
                "update usermaster set employeepass = :pw, passchangedate = current_date, passexpired = 'N' where username = :u", Param(":u", cUserID), Param(":pw", cPassword));
            return "Password of " + cUserName + " changed";
        }

        /// <summary>The login's default setting of a report (as SaveDefSetting saves it), serialized.</summary>
        public byte[] GetFormDefaultParam(string cOptionName, int nReportCode)
        {
            LayoutSC setting = GetList<LayoutSC>("select reportid, reportname, layoutdata from reportlayout where reportid = :id and reportname = :name and username = :usr",
                Param(":id", nReportCode), Param(":name", cOptionName), Usr).FirstOrDefault();
            // Null when the login has no saved layout for this report id and name.
            return setting == null ? null : Serialization.Server.Serialize(setting);
        }

        public Dictionary<string, string> SendOTP(string cUserID, string cFirmNumber, OtpMedium cOtpMedium)
        {
            ForgetPasswordUser u = GetUserDetails(cUserID, cFirmNumber);
            if (u == null)
                return new Dictionary<string, string> { { "Error", "User not found" } };
            string code = NewCode(cUserID);
            // The code is returned to the caller as well as sent. Only the SMS medium uses the
            // mobile; every other medium mails.
            return new Dictionary<string, string> { { "OTP", code }, { "SentTo", Send(cOtpMedium == OtpMedium.SMS, u, "One-time password", "Your one-time password is " + code) } };
        }

        /// <summary>The login a sign-in token stands for, in the firm and year given; the token is used up. Null for an unknown or expired token.</summary>
        public modUser ABMSingleSign(string Token, string ABMFirmNo, string ABMFayear)
        {
            // The token row is deleted even when the firm does not match, and then no login is
            // returned. The data string comes from the signed-in user or config, and the year from
            // the argument.
            return GetList<modUser>("with t as (delete from usercode where purpose = 'T' and code = :t and validupto >= now() returning username) " +
                "select u.username, u.employeepass as password, :ds as datastring, u.firmnumber, :fy as financialyear, u.branchcode as branchid from usermaster u join t using (username) where u.firmnumber = :f",
                Param(":t", Token ?? ""), Param(":ds", User?.DataString ?? WebConfigVal(null, "DataString")), Param(":fy", ABMFayear), Param(":f", ABMFirmNo)).FirstOrDefault();
        }

        public void UserConfig(modUserConfig UserConfig)
        {
            // One row per login: the upsert replaces theme and font settings and leaves templateid
            // as it is.
            ExecuteNonQuery("insert into userconfig (username, theme, fontname, fontsize) values (:usr, :th, :fn, :fs) on conflict (username) do update set theme = :th, fontname = :fn, fontsize = :fs",
                Usr, Param(":th", UserConfig.Theme), Param(":fn", UserConfig.FontName), Param(":fs", UserConfig.FontSize));
        }

        public byte[] getUserConfigDetails()
        {
            modUserConfig config = GetList<modUserConfig>("select theme, fontname, fontsize from userconfig where username = :usr", Usr).FirstOrDefault();
            return config == null ? null : Serialization.Server.Serialize(config);
        }

        /// <summary>The firms the login belongs to or has rights in.</summary>
        public clsZipFile GetCompanyMastertDetails()
        {
            // Union drops duplicates, so a firm that is both home and granted appears once.
            return ToZipFile(GetDataTable("select firmnumber, firmname, financialyear from multicompany where firmnumber in (select firmnumber from usermaster where username = :usr " +
                "union select firmnumber from firmrights where username = :usr) order by 1", Usr));
        }

        public clsZipFile GetReportSettings()
        {
            return ToZipFile(GetDataTable("select reportid, reportname, layoutdata, saveddate from reportlayout where username = :usr order by 1, 2", Usr));
        }

        /// <summary>Makes template ID the login's own; lcAction Delete drops it when it is.</summary>
        public void UpdateSelectedTemplate(int ID, string lcAction)
        {
            // Delete clears the template only when it is the one given; any other action sets it,
            // creating the login's row if needed.
            ExecuteNonQuery(UserActionOf(lcAction) == 'D' ? "update userconfig set templateid = null where username = :usr and templateid = :id"
                : "insert into userconfig (username, templateid) values (:usr, :id) on conflict (username) do update set templateid = :id", Usr, Param(":id", ID));
        }

        public clsZipFile GetAllTemplates()
        {
            // Each template appears once, with selected true for the login's current one. Without
            // a userconfig row every template shows false.
            return ToZipFile(GetDataTable("select t.templateid, t.templatename, coalesce(t.templateid = c.templateid, false) as selected from uitemplate t " +
                "left join userconfig c on c.username = :usr order by 1", Usr));
        }

        string NewCode(string user)
        {
            var bytes = new byte[4];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            // The 32-bit value modulo 900000 plus 100000 always lands in 100000..999999, e.g.
            // 1234567 gives 334567 + 100000 = 434567.
            string code = (BitConverter.ToUInt32(bytes, 0) % 900000 + 100000).ToString();
            // The login's earlier V code is deleted first, so only the latest code validates,
            // until fifteen minutes after now().
            ExecuteNonQuery("delete from usercode where username = :u and purpose = 'V'; insert into usercode values (:u, 'V', :c, now() + interval '15 minutes')", Param(":u", user), Param(":c", code));
            return code;
        }

        /// <summary>Mails the text to the login's address, or (sms) posts it to the SMS gateway for its mobile; where it went.</summary>
        string Send(bool sms, ForgetPasswordUser to, string subject, string text)
        {
            // Gateway URL, SMTP server, port and sender come from WebConfigVal. A non-numeric port
            // throws in int.Parse before anything is sent.
            if (sms)
                using (var web = new WebClient())
                    web.UploadValues(WebConfigVal(User, "SMSGateway"), new NameValueCollection { { "mobile", to.MobileNo }, { "message", text } });
            else
                using (var smtp = new SmtpClient(WebConfigVal(User, "SMTPserver"), int.Parse(WebConfigVal(User, "SMTPport"))))
                    smtp.Send(WebConfigVal(User, "FromEmail"), to.EmailID, subject, text);
            // Returns the destination used, which the callers put into their messages.
            return sms ? to.MobileNo : to.EmailID;
        }
    }
}
