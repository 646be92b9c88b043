using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllNormalBrokerage : bllBase
    {
        public bllNormalBrokerage(modUser user) : base(user)
        {
        }

        // TODO GetClientSpecTempMast (MasterService.GetClientSpecTempMast in MasterService.cs)
        public string GetClientSpecTempMast(ClientSpecificTemplateMasterSC lstClientSpecTempMastFinal, string UserAction, string tcOptionType, string lcFile)
        {
            throw new NotImplementedException();
        }
    }
}
