using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllAMLProfileMaster : bllBase
    {
        public bllAMLProfileMaster(modUser user) : base(user)
        {
        }

        // TODO GetbllAMLLoad (MasterService.GetAMLLoad in MasterService.svc.cs)
        public clsZipFile GetbllAMLLoad(int? RecordNum, bool AllRecords, string tcCalledFor, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetbllAMLProfileOpr (MasterService.GetAMLProfileCodeeOpr in MasterService.svc.cs)
        public clsZipFile GetbllAMLProfileOpr(GetAMLProfileCode vAMLParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getAMLDosFile (MasterService.getAMLDosFile in MasterService.svc.cs)
        public clsZipFile getAMLDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            throw new NotImplementedException();
        }
    }
}
