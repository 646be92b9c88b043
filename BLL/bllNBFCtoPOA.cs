using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllNBFCtoPOA : bllBase
    {
        public bllNBFCtoPOA(modUser user) : base(user)
        {
        }

        // TODO SaveBentoBen (MasterService.SaveBentoBen in DayToDayService.5.svc.cs)
        public string SaveBentoBen(string fileName, bool tlProductwiseentry)
        {
            throw new NotImplementedException();
        }

        // TODO SaveNBFCtoPOA (MasterService.SaveNBFCtoPOA in DayToDayService.5.svc.cs)
        public string SaveNBFCtoPOA(string fileName)
        {
            throw new NotImplementedException();
        }

        // TODO getBentoBendetails (MasterService.getBentoBendetails in DayToDayService.5.svc.cs)
        public clsZipFile getBentoBendetails(List<BranchHoldDetails> filterBranchcode, modNBFCtoPOAparam param)
        {
            throw new NotImplementedException();
        }

        // TODO getNBFCtoPOAdetails (MasterService.getNBFCtoPOAdetails in DayToDayService.5.svc.cs)
        public clsZipFile getNBFCtoPOAdetails(modNBFCtoPOAparam param)
        {
            throw new NotImplementedException();
        }
    }
}
