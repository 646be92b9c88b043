using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllmutualfundSM : bllBase
    {
        public bllmutualfundSM(modUser user) : base(user)
        {
        }

        // TODO getMFscripexchange (MasterService.getMFscripexchange in MasterService.cs)
        public clsZipFile getMFscripexchange(modmutualfundSM vmutualfsm)
        {
            throw new NotImplementedException();
        }
    }
}
