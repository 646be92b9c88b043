using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllDebarredEntity : bllBase
    {
        public bllDebarredEntity(modUser user) : base(user)
        {
        }

        // TODO GetDebarredAccCriteria (MasterService.getDebarredAccCriteria in MasterService.2.svc.cs)
        public clsZipFile GetDebarredAccCriteria(string searchCriteria)
        {
            throw new NotImplementedException();
        }

        // TODO GetDebarredDetails (MasterService.GetDebarredEntity in MasterService.2.svc.cs)
        public clsZipFile GetDebarredDetails(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO UpdateDebarredEntity (MasterService.UpdateDebarredEntity in MasterService.2.svc.cs)
        public string UpdateDebarredEntity(DebarredEntityParam vDebarredEntity, string useraction)
        {
            throw new NotImplementedException();
        }
    }
}
