/*
 * Loads, saves and prints the risk profiles of the user's firm, each with three B and three A
 * haircut levels. Profiles is the one query behind both the paged screen load and the printed
 * file, so both show the same columns in the same order. SetRiskProfile sends add, change and
 * delete through SaveByAction with one shared parameter set.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllRiskProfileMaster : bllBase
    {
        public bllRiskProfileMaster(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The columns must stay in the order of the heading line in getRiskProfileDosFile, which
        /// names them one for one.
        /// </summary>
        DataTable Profiles()
        {
            return GetDataTable("select riskprofilecode, bhaircutlevel1, bhaircutlevel2, bhaircutlevel3, ahaircutlevel1, ahaircutlevel2, ahaircutlevel3 " +
                "from riskprofile where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber));
        }

        /// <summary>
        /// Role buttons are looked up by tcCalledFor and the screen name before the rows are paged
        /// from RecordNum, with count set by PagedLoad.
        /// </summary>
        public clsZipFile GetRiskProfile(int? RecordNum, bool AllRecords, string tcCalledFor, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcCalledFor, "Risk Profile Master");
            return PagedLoad(Profiles(), RecordNum, AllRecords, out count);
        }

        /// <summary>Saves a profile's haircut levels (B and A, three each) by UserAction.</summary>
        public string SetRiskProfile(int RiskProfileCode, double BHairCutlevel1, double BHairCutlevel2, double BHairCutlevel3, double AHairCutlevel1, double AHairCutlevel2, double AHairCutlevel3, string UserAction)
        {
            // The insert lists no columns, so its values follow the table's column order; a code
            // already present is left unchanged by on conflict do nothing rather than overwritten.
            return SaveByAction("Risk profile " + RiskProfileCode, UserAction, "insert into riskprofile values (:firm, :code, :b1, :b2, :b3, :a1, :a2, :a3) on conflict do nothing",
                "update riskprofile set bhaircutlevel1 = :b1, bhaircutlevel2 = :b2, bhaircutlevel3 = :b3, ahaircutlevel1 = :a1, ahaircutlevel2 = :a2, ahaircutlevel3 = :a3 where firmnumber = :firm and riskprofilecode = :code",
                "delete from riskprofile where firmnumber = :firm and riskprofilecode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", RiskProfileCode), Param(":b1", BHairCutlevel1), Param(":b2", BHairCutlevel2),
                Param(":b3", BHairCutlevel3), Param(":a1", AHairCutlevel1), Param(":a2", AHairCutlevel2), Param(":a3", AHairCutlevel3));
        }

        public clsZipFile getRiskProfileDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            return PrintFile(Profiles(), tcOutputFileName, 1, "riskprofile", "Profile,B Haircut 1,B Haircut 2,B Haircut 3,A Haircut 1,A Haircut 2,A Haircut 3", out _, tcCompnayName, tnNoOfCopies);
        }
    }
}
