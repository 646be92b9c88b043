using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllPledgeeMaster : bllBase
    {
        public bllPledgeeMaster(modUser user) : base(user)
        {
        }

        // TODO GetPledgeeDetails (MasterService.GetPledgeeDetails in MasterService.svc.cs)
        public string GetPledgeeDetails(SCGetPledgeeMaster vPledgeeParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetPledgeeMaster (MasterService.getPledgeeMaster in MasterService.svc.cs)
        public clsZipFile GetPledgeeMaster(int? RecordNum, bool AllRecords, string tcCalledFor, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getPledgeeDosFile (MasterService.getPledgeeDosFile in MasterService.svc.cs)
        public clsZipFile getPledgeeDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            throw new NotImplementedException();
        }
    }
}
