using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllTransactionBook : bllBase
    {
        public bllTransactionBook(modUser user) : base(user)
        {
        }

        /// <summary>Records the clients' OTP confirmations of the file's square-off rows "client|scrip|quantity" for the date, with the machine and place.</summary>
        public string saveSEBIMtfOTP(string cTradexmlfile, string tcMachineIP, string tcDoneAt, ModPledOTSave _param)
        {
            var lines = ReadUpload(cTradexmlfile);
            foreach (string[] f in lines)
                ExecuteNonQuery("insert into sebimtfotp values (:firm, :tdate, :code, :scrip, :qty, :otp, :ip, :at, :usr)", Param(":firm", User.FirmNumber), Param(":tdate", _param.TransactionDate.Date),
                    Param(":code", f[0]), Param(":scrip", f[1]), Param(":qty", decimal.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture)), Param(":otp", _param.Otp),
                    Param(":ip", tcMachineIP), Param(":at", tcDoneAt), Param(":usr", User.UserName));
            return lines.Count + " OTP confirmation(s) saved";
        }
    }
}
