using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllPaymentDetermination : bllBase
    {
        public bllPaymentDetermination(modUser user) : base(user)
        {
        }

        // TODO GetExceptionalDealerBranch (MasterService.GetExceptionalDealerBranch in MasterService.2.svc.cs)
        public clsZipFile GetExceptionalDealerBranch(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetPaymentDetermination (MasterService.GetPaymentDetermination in MasterService.2.svc.cs)
        public clsZipFile GetPaymentDetermination(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetExceptionalDealerBranch (MasterService.SetExceptionalDealerBranch in MasterService.2.svc.cs)
        public string SetExceptionalDealerBranch(string FromBranch, string ToBranch, DateTime ValidityDate, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO SetPaymentDetermiantion (MasterService.SetPaymentDetermination in MasterService.2.svc.cs)
        public string SetPaymentDetermiantion(string BranchHOCode, string BankCode, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getBranchCodes (MasterService.getBranchCodes in MasterService.2.svc.cs)
        public clsZipFile getBranchCodes()
        {
            throw new NotImplementedException();
        }

        // TODO getPaymentDosFile (MasterService.getPaymentDosFile in MasterService.2.svc.cs)
        public clsZipFile getPaymentDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            throw new NotImplementedException();
        }

        // TODO getPaymentSearch (MasterService.getPaymentSearch in MasterService.2.svc.cs)
        public clsZipFile getPaymentSearch(string lcSearchFilter)
        {
            throw new NotImplementedException();
        }
    }
}
