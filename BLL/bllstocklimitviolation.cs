using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllstocklimitviolation : bllBase
    {
        public bllstocklimitviolation(modUser user) : base(user)
        {
        }

        // TODO GetFirm (MasterService.getStocklimitMaster in QweryDataService.cs)
        public clsZipFile GetFirm(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getNBFCScripExpo (MasterService.getStockLimitViolation in QweryDataService.cs)
        public clsZipFile getNBFCScripExpo(string tcfirmnumber, DateTime tdPOAdate, int tnIgnorefirm, string tcNBFCfirmnumber, int tnAscendingorder, string tcOrderwise)
        {
            throw new NotImplementedException();
        }

        // TODO getStocklimitViolationDosFile (MasterService.getStockLimitVioDosFile in QweryDataService.cs)
        public clsZipFile getStocklimitViolationDosFile(string tcfirmnumber, DateTime tdPOAdate, int tnIgnorefirm, string tcNBFCfirmnumber, string txtfilename, int tnCopies, string tcCompanyname, int tnAscenorder, string tcOrderwise, double tnTurnover, string tcOutputType, string tcPoadate)
        {
            throw new NotImplementedException();
        }
    }
}
