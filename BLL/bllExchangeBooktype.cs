using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllExchangeBooktype : bllBase
    {
        public bllExchangeBooktype(modUser user) : base(user)
        {
        }

        // TODO GetExchComboDetails (MasterService.getExchBookTypeCombo in MasterService.6.svc.cs)
        public clsZipFile GetExchComboDetails()
        {
            throw new NotImplementedException();
        }

        // TODO GetExchangeBooktype (MasterService.getGroupExchangeBook in MasterService.6.svc.cs)
        public clsZipFile GetExchangeBooktype(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetExchangeBooktypeDetails (MasterService.getGroupExchangeBookDetail in MasterService.6.svc.cs)
        public string GetExchangeBooktypeDetails(getExchangeBooktype vExchParam, string UserAction)
        {
            throw new NotImplementedException();
        }
    }
}
