using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllAccuredBrok : bllBase
    {
        public bllAccuredBrok(modUser user) : base(user)
        {
        }

        // TODO getAccruedrealized (MasterService.getAccruedrealized in DayToDayService.3.svc.cs)
        public clsZipFile getAccruedrealized(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, DateTime tdStartdate, DateTime tdEnddate, string tcDatacriteria, string tcExchangeoperation, int tnDifference, ref string p_Error)
        {
            throw new NotImplementedException();
        }
    }
}
