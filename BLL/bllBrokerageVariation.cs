using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllBrokerageVariation : bllBase
    {
        public bllBrokerageVariation(modUser user) : base(user)
        {
        }

        // TODO SaveBrokVariatn (MasterService.SaveBrokVariatn in MasterService.cs)
        public string SaveBrokVariatn(string fileName)
        {
            throw new NotImplementedException();
        }

        // TODO SaveExtraVariatn (MasterService.SaveExtraVariatn in MasterService.cs)
        public string SaveExtraVariatn(string fileName)
        {
            throw new NotImplementedException();
        }

        // TODO getBrokCode (MasterService.getBrokCode in MasterService.cs)
        public clsZipFile getBrokCode()
        {
            throw new NotImplementedException();
        }

        // TODO getClientBrokDetails (MasterService.getClientBrokDetails in MasterService.cs)
        public clsZipFile getClientBrokDetails(modBrokerageVariation param)
        {
            throw new NotImplementedException();
        }

        // TODO getExtraChargesCode (MasterService.getExtraChargesCode in MasterService.cs)
        public clsZipFile getExtraChargesCode()
        {
            throw new NotImplementedException();
        }

        // TODO getproductCode (MasterService.getpoductCode in MasterService.cs)
        public clsZipFile getproductCode(string tcOptionType, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
