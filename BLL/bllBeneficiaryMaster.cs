using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBeneficiaryMaster : bllBase
    {
        public bllBeneficiaryMaster(modUser user) : base(user)
        {
        }

        // TODO BeneficiaryMasterDetails (MasterService.BeneficiaryMasterDetails in MasterService.3.svc.cs)
        public clsZipFile BeneficiaryMasterDetails()
        {
            throw new NotImplementedException();
        }

        // TODO GetBeneficiaryDetails (MasterService.GetBeneficiaryDetails in MasterService.3.svc.cs)
        public string GetBeneficiaryDetails(BeneficiaryMasterParam vBeneficiaryMasterParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetBeneficiaryMaster (MasterService.GetBeneficiaryMaster in MasterService.3.svc.cs)
        public clsZipFile GetBeneficiaryMaster(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcBendpid, string lcBendpcode, string tcOptionType, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SearchBeneficiaryMaster (MasterService.SearchBeneficiaryMaster in MasterService.3.svc.cs)
        public clsZipFile SearchBeneficiaryMaster(string lcSearchstring, string lcSubString)
        {
            throw new NotImplementedException();
        }
    }
}
