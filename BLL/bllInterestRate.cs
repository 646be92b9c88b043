/*
 * Loads client interest rates for the user's firm from an uploaded file into the interestrate
 * table.
 */
using Model;

namespace BLL
{
    public class bllInterestRate : bllBase
    {
        public bllInterestRate(modUser user) : base(user) { }

        /// <summary>Lines "client|rate".</summary>
        public string UpdateInterestRate(string tcFilename)
        {
            // The join drops lines whose client code is not in the firm's clientmaster; an
            // existing rate is overwritten, and the count covers both inserts and updates.
            return ExecuteNonQuery(@"insert into interestrate select firmnumber, clientcode, cast(f[2] as numeric) from uploadrows(:f) join clientmaster on firmnumber = :firm and clientcode = f[1]
 on conflict (firmnumber, clientcode) do update set rate = excluded.rate", Param(":firm", User.FirmNumber), Param(":f", FileText(tcFilename))) + " interest rates updated";
        }
    }
}
