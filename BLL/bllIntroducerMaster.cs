using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllIntroducerMaster : bllBase
    {
        public bllIntroducerMaster(modUser user) : base(user)
        {
        }

        // TODO GetIntroducerMaster (MasterService.GetIntroducerMaster in MasterService.6.svc.cs)
        public clsZipFile GetIntroducerMaster(int? vRecordnumber, bool AllRecords, string vCourierCode, string tcOptionType, out int vCount)
        {
            vCount = default(int);
            throw new NotImplementedException();
        }

        // TODO SetIntroducerMaster (MasterService.SetIntroducerMaster in MasterService.6.svc.cs)
        public string SetIntroducerMaster(FullIntroducerMaster vIntroducerParam, string UserAction, out string gMessage)
        {
            gMessage = default(string);
            throw new NotImplementedException();
        }
    }
}
