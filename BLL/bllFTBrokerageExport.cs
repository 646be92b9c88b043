using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllFTBrokerageExport : bllBase
    {
        public bllFTBrokerageExport(modUser user) : base(user)
        {
        }

        // TODO GetFTBrokerageExport (MasterService.GetFTBrokerageExport in MasterService.svc.cs)
        public clsZipFile GetFTBrokerageExport(DateTime tdStartdate, DateTime tdEnddate, out string lcBrokerageOutputFilename, int tnProducttype, string tcOptionName, out clsZipFile vFileDetail)
        {
            lcBrokerageOutputFilename = default(string);
            vFileDetail = default(clsZipFile);
            throw new NotImplementedException();
        }
    }
}
