using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllDerivativeMVM : bllBase
    {
        public bllDerivativeMVM(modUser user) : base(user)
        {
        }

        // TODO GetbllDerivativeMVMLoad (MasterService.GetDerivativeMVMMarginLoad in MasterService.svc.cs)
        public clsZipFile GetbllDerivativeMVMLoad(int? RecordNum, bool AllRecords, string OptionName, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetDerivativeMVMMarginOpr (MasterService.SetDerivativeMVMMarginOpr in MasterService.svc.cs)
        public string SetDerivativeMVMMarginOpr(string exchange, string securitycode, DateTime appdate, double margin, double AdditionalLong, double AdditionalShort, double SpecialLong, double SpecialShort, DateTime ExpiryDate, double ctxtASMmar, string OptionName, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getCompanyName (MasterService.getCompanyName in MasterService.svc.cs)
        public clsZipFile getCompanyName(string SearchFilter)
        {
            throw new NotImplementedException();
        }

        // TODO getMVMDosFile (MasterService.getMVMDosFile in MasterService.svc.cs)
        public clsZipFile getMVMDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            throw new NotImplementedException();
        }

        // TODO getSecurityName (MasterService.getSecurityName in MasterService.svc.cs)
        public clsZipFile getSecurityName(string SecurityCode)
        {
            throw new NotImplementedException();
        }
    }
}
