using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BLLDalvezoCMView : bllBase
    {
        public BLLDalvezoCMView(modUser user) : base(user)
        {
        }

        // TODO getClientDetailView (MasterService.getClientDetailView in MasterService.8.svc.cs)
        public clsZipFile getClientDetailView(ModClient client)
        {
            throw new NotImplementedException();
        }

        // TODO getClientView (MasterService.getClientView in MasterService.8.svc.cs)
        public clsZipFile getClientView()
        {
            throw new NotImplementedException();
        }
    }
}
