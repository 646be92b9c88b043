using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllInternalCloseOut : bllBase
    {
        public bllInternalCloseOut(modUser user) : base(user)
        {
        }

        // TODO SaveinternalCloseOut (MasterService.SaveinternalCloseOut in DayToDayService.5.svc.cs)
        public string SaveinternalCloseOut(List<InternalCloseOutDetails> listinternalCloseOut, modInternalCloseOutparam param)
        {
            throw new NotImplementedException();
        }

        // TODO getInternalCloseOutDetails (MasterService.getInternalCloseOutDetails in DayToDayService.5.svc.cs)
        public clsZipFile getInternalCloseOutDetails(modInternalCloseOutparam param)
        {
            throw new NotImplementedException();
        }
    }
}
