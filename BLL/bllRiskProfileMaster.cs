using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllRiskProfileMaster : bllBase
    {
        public bllRiskProfileMaster(modUser user) : base(user)
        {
        }

        // TODO GetRiskProfile (MasterService.GetRiskProfile in MasterService.svc.cs)
        public clsZipFile GetRiskProfile(int? RecordNum, bool AllRecords, string tcCalledFor, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetRiskProfile (MasterService.SetRiskProfile in MasterService.svc.cs)
        public string SetRiskProfile(int RiskProfileCode, double BHairCutlevel1, double BHairCutlevel2, double BHairCutlevel3, double AHairCutlevel1, double AHairCutlevel2, double AHairCutlevel3, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getRiskProfileDosFile (MasterService.getRiskProfileDosFile in MasterService.svc.cs)
        public clsZipFile getRiskProfileDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            throw new NotImplementedException();
        }
    }
}
