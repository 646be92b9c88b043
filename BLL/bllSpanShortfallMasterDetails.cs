using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllSpanShortfallMasterDetails : bllBase
    {
        public bllSpanShortfallMasterDetails(modUser user) : base(user)
        {
        }

        // TODO Chargecodedet (MasterService.Chargecodedet in MasterService.cs)
        public clsZipFile Chargecodedet(string tcChargeCode)
        {
            throw new NotImplementedException();
        }

        // TODO GetDetail (MasterService.GetDetail in MasterService.cs)
        public clsZipFile GetDetail(string tcChargeCode, double lnRecNo, string tcCalledFor, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetSpanshortper (MasterService.SetSpanshortper in MasterService.cs)
        public string SetSpanshortper(ShortFallMasterSC _List, string tcUseraction)
        {
            throw new NotImplementedException();
        }
    }
}
