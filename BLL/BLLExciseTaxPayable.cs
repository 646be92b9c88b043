using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BLLExciseTaxPayable : bllBase
    {
        public BLLExciseTaxPayable(modUser user) : base(user)
        {
        }

        // TODO getDetailsForExcise (MasterService.getDetailsForExcise in QweryDataService.cs)
        public clsZipFile getDetailsForExcise(string lcOption)
        {
            throw new NotImplementedException();
        }
    }
}
