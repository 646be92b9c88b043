using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllValidateBillDataGeneration : bllBase
    {
        public bllValidateBillDataGeneration(modUser user) : base(user)
        {
        }

        // TODO GlobalBillDataGeneration (MasterService.GlobalBillDataGeneration in QweryDataService.cs)
        public string GlobalBillDataGeneration(List<BillDataGenerationEntity> _objBillDataGenerationEntity)
        {
            throw new NotImplementedException();
        }

        // TODO ValidateBillDataGeneration (MasterService.ValidateBillDataGeneration in QweryDataService.cs)
        public string ValidateBillDataGeneration(BillDataGenerationEntity _objBillDataGenerationEntity, bool tlPost)
        {
            throw new NotImplementedException();
        }
    }
}
