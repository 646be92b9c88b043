/*
 * Stores one configuration row per firm, inserting it or, when the firm already has one,
 * overwriting every field.
 */
using Model;

namespace BLL
{
    public class bllSystemConfigure : bllBase
    {
        public bllSystemConfigure(modUser user) : base(user)
        {
        }

        /// <summary>Saves the firm's configuration (the login's firm when none is given).</summary>
        public string SetSystemConfiguration(modSystemConfigure vSystemConfigure)
        {
            // An empty or null firm number falls back to the login's firm.
            string firm = string.IsNullOrEmpty(vSystemConfigure.FirmNumber) ? User.FirmNumber : vSystemConfigure.FirmNumber;
            // The conflict on firmnumber turns a repeated save into an update, so saving twice
            // leaves one row holding the latest values.
            ExecuteNonQuery(@"insert into systemconfigure values (:firm, :server, :ftp, :smtp, :port, :mail) on conflict (firmnumber) do update
 set serverpath = :server, ftppath = :ftp, smtpserver = :smtp, smtpport = :port, emailid = :mail", Param(":firm", firm), Param(":server", vSystemConfigure.ServerPath),
                Param(":ftp", vSystemConfigure.FtpPath), Param(":smtp", vSystemConfigure.SmtpServer), Param(":port", vSystemConfigure.SmtpPort), Param(":mail", vSystemConfigure.EmailID));
            return "System configuration of firm " + firm + " saved";
        }
    }
}
