using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Reflection;
using Model;

namespace BLL
{
    public class bllCheckSettingOption : bllBase
    {
        public bllCheckSettingOption(modUser user) : base(user)
        {
        }

        /// <summary>Checks the appSetting named vParam by the form of its value: an FTP or HTTP address, a mail address, host:port, else a folder.</summary>
        public string CheckingDependencies(string vParam)
        {
            string value = WebConfigVal(User, vParam) ?? "";
            string type = value.StartsWith("ftp:") ? "FtpPath" : value.StartsWith("http") ? "WCFService" : value.Contains("@") ? "Email" : value.Contains(":") ? "PortNo" : "SeverMapPath";
            return vParam + ": " + (value == "" ? "not set" : Check(type, value) ?? "OK");
        }

        /// <summary>Checks the settings whose SettingType (the name of a flag) is flagged; the others are left out.</summary>
        public clsZipFile getCheckSettingOptions(List<modCheckSettingOption> settingoptions, bool FtpPath, bool Email, bool SeverMapPath, bool WCFDuplexService, bool WCFService, bool AppDependencies, bool PortNo)
        {
            var on = new[] { FtpPath ? "FtpPath" : "", Email ? "Email" : "", SeverMapPath ? "SeverMapPath" : "", WCFDuplexService ? "WCFDuplexService" : "",
                WCFService ? "WCFService" : "", AppDependencies ? "AppDependencies" : "", PortNo ? "PortNo" : "" };
            List<modCheckSettingOption> rows = settingoptions.Where(o => o.SettingType != "" && on.Contains(o.SettingType)).ToList();
            foreach (modCheckSettingOption option in rows)
            {
                option.Result = Check(option.SettingType, option.SettingValue) ?? "OK";
                option.Status = option.Result == "OK";
            }
            return ToZipFile(rows);
        }

        /// <summary>Null when the value answers as its type asks (an FTP or host:port that takes a connection, a mail sent, a folder written to,
        /// an HTTP 200, an assembly loaded), else why not.</summary>
        string Check(string type, string value)
        {
            try
            {
                if (type == "FtpPath" || type == "PortNo")
                {
                    var uri = new Uri(type == "PortNo" ? "tcp://" + value : value);
                    new TcpClient(uri.Host, uri.Port < 0 ? 21 : uri.Port).Close();
                }
                else if (type == "Email")
                    using (var smtp = new SmtpClient(WebConfigVal(User, "SMTPserver"), int.Parse(WebConfigVal(User, "SMTPport"))))
                        smtp.Send(WebConfigVal(User, "FromEmail"), value, "Setting check", "");
                else if (type == "SeverMapPath")
                {
                    string file = Path.Combine(PathCombine(AppDomain.CurrentDomain.BaseDirectory, value), Guid.NewGuid().ToString("N"));
                    File.WriteAllText(file, "");
                    File.Delete(file);
                }
                else if (type == "AppDependencies")
                    Assembly.Load(value);
                else
                {
                    WebRequest request = WebRequest.Create(value);
                    request.Timeout = 10000;
                    request.GetResponse().Close();
                }
                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }
}
