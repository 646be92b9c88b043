using Model;

namespace BLL
{
    public class bllTransactionBook : bllBase
    {
        public bllTransactionBook(modUser user) : base(user)
        {
        }

        /// <summary>Lines: client|scrip|quantity.</summary>
        public string saveSEBIMtfOTP(string cTradexmlfile, string tcMachineIP, string tcDoneAt, ModPledOTSave _param)
        {
            var lines = ReadUpload(cTradexmlfile);
            foreach (string[] f in lines)
                ExecuteNonQuery("insert into sebimtfotp values (:firm, current_date, :code, :scrip, :qty, :otp, :ip, :at, :usr)", Param(":firm", User.FirmNumber),
                    Param(":code", f[0]), Param(":scrip", f[1]), Param(":qty", decimal.Parse(f[2])), Param(":otp", _param.Otp),
                    Param(":ip", tcMachineIP), Param(":at", tcDoneAt), Param(":usr", User.UserName));
            return lines.Count + " OTP confirmation(s) saved";
        }
    }
}
