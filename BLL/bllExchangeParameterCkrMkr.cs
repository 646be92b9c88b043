using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllExchangeParameterCkrMkr : bllBase
    {
        public bllExchangeParameterCkrMkr(modUser user) : base(user)
        {
        }

        // TODO GetExchangeParameterCkrMkr (MasterService.GetExchangeParameterCkrMkr in MasterService.svc.cs)
        public clsZipFile GetExchangeParameterCkrMkr(string vExchangecode, out string mResult)
        {
            mResult = default(string);
            throw new NotImplementedException();
        }

        // TODO GetExchangeParameterCode (MasterService.GetExchangeParameterCode in MasterService.svc.cs)
        public clsZipFile GetExchangeParameterCode(string vCriteria, out string mResult)
        {
            mResult = default(string);
            throw new NotImplementedException();
        }

        // TODO SetExchangeParameterCkrMkr (MasterService.SetExchangeParameterCkrMkr in MasterService.svc.cs)
        public string SetExchangeParameterCkrMkr(List<getExchangeParameterCheckerMaker> vExchangeParameterCkrMkrList, string vCnvrtFlds_02YN, string vCnvrtFlds_YN20, int naspuniqueid, out string gMessage)
        {
            gMessage = default(string);
            throw new NotImplementedException();
        }
    }
}
