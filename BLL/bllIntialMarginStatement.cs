using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllIntialMarginStatement : bllBase
    {
        public bllIntialMarginStatement(modUser user) : base(user)
        {
        }

        // TODO LoadIntiakMarginGrid (MasterService.getIntialMarginGrid in QweryDataService.cs)
        public clsZipFile LoadIntiakMarginGrid(InitialMarginParam tcInitialMarginParam)
        {
            throw new NotImplementedException();
        }

        // TODO getClientList (MasterService.getIntialMarginClientlist in QweryDataService.cs)
        public clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Fostring, string _StartClientCode, string _EndClientCode, string _StartClientName, string _EndClientName, string _ClientFilter)
        {
            throw new NotImplementedException();
        }

        // TODO getDosInitialmargin (MasterService.getDosInitialmargin in QweryDataService.cs)
        public clsZipFile getDosInitialmargin(InitialMarginParam tcInitialMarginParam, string tcfilename, int tncopies, int tnFileType, string OptionTyp, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO getExchProductDetails (MasterService.getExchProductDetails in QweryDataService.cs)
        public clsZipFile getExchProductDetails(DateTime tdTransactiondate)
        {
            throw new NotImplementedException();
        }
    }
}
