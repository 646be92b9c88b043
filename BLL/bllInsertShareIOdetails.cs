using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllInsertShareIOdetails : bllBase
    {
        public bllInsertShareIOdetails(modUser user) : base(user)
        {
        }

        // TODO SaveInsertPhysical (MasterService.SaveInsertPhysical in DayToDayService.5.svc.cs)
        public string SaveInsertPhysical(List<DistinctiveNumbrs> listDistinctiveDet, modInsertShareIOdetailsparam param)
        {
            throw new NotImplementedException();
        }

        // TODO getScripwisedetails (MasterService.getScripwisedetails in DayToDayService.5.svc.cs)
        public clsZipFile getScripwisedetails(string ScripCode)
        {
            throw new NotImplementedException();
        }
    }
}
