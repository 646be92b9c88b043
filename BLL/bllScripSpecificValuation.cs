using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllScripSpecificValuation : bllBase
    {
        public bllScripSpecificValuation(modUser user) : base(user)
        {
        }

        // TODO ImportScripFile (MasterService.ImportScripFile in MasterService.cs)
        public string ImportScripFile(string fileName)
        {
            throw new NotImplementedException();
        }

        // TODO Saveclientscripval (MasterService.Saveclientscripval in MasterService.cs)
        public string Saveclientscripval(List<ScripValuationGrid> listScrip)
        {
            throw new NotImplementedException();
        }

        // TODO getScripvaluation (MasterService.getScripvaluation in MasterService.cs)
        public clsZipFile getScripvaluation(ScripSpecificValuationParam param)
        {
            throw new NotImplementedException();
        }
    }
}
