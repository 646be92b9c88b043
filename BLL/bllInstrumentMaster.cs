using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllInstrumentMaster : bllBase
    {
        public bllInstrumentMaster(modUser user) : base(user)
        {
        }

        // TODO InsertUpdateChqBox (MasterService.InsertUpdateChqBox in MasterService.cs)
        public string InsertUpdateChqBox(string cboxseries, int nboxfull, int ntotalentriesallowed, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getChequeBounceBoxMaster (MasterService.getChequeBounceBoxMaster in MasterService.cs)
        public clsZipFile getChequeBounceBoxMaster(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
