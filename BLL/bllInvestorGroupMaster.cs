using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllInvestorGroupMaster : bllBase
    {
        public bllInvestorGroupMaster(modUser user) : base(user)
        {
        }

        // TODO GetInvestorGroup (MasterService.GetInvestorGroup in MasterService.2.svc.cs)
        public clsZipFile GetInvestorGroup(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetInvestorGroup (MasterService.SetInvestorGroup in MasterService.2.svc.cs)
        public string SetInvestorGroup(string InvestorGroupID, string InvestorGroupName, string Address, string City, int Pincode, string State, string Country, string Telephone, string Fax, string EmailID, string PanGir, string Mobile, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getInvestorDosFile (MasterService.getInvestorDosFile in MasterService.2.svc.cs)
        public clsZipFile getInvestorDosFile(string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction)
        {
            throw new NotImplementedException();
        }
    }
}
