using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllExchangeParameterList : bllBase
    {
        public bllExchangeParameterList(modUser user) : base(user)
        {
        }

        // TODO GetExchangeCode (MasterService.GetExchangeCode in MasterService.svc.cs)
        public clsZipFile GetExchangeCode(out string mResult, string tcOptionType, out string[] RoleButton)
        {
            mResult = default(string);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetExchangeParameter (MasterService.SetExchangeParameter in MasterService.svc.cs)
        public string SetExchangeParameter(getExchangeParameterList vExchangeParameterList, out string gMessage)
        {
            gMessage = default(string);
            throw new NotImplementedException();
        }

        // TODO getExchangeparameterchkmkr (MasterService.getExchangeparameterchkmkr in MasterService.svc.cs)
        public clsZipFile getExchangeparameterchkmkr(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend, string tcDbfalias, string tcExchangecode, string tcOperation, string OptionCheck)
        {
            throw new NotImplementedException();
        }
    }
}
