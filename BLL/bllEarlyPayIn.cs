using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllEarlyPayIn : bllBase
    {
        public bllEarlyPayIn(modUser user) : base(user)
        {
        }

        // TODO ExportEarlyPayin (MasterService.ExportEarlyPayin in QweryDataService.cs)
        public List<clsZipFile> ExportEarlyPayin(string tcXmlfile, string tcDpCode, int tnSpeedeformat, int tnActualpayin, int tnDirectexport, DateTime tdExecutiondate, int tnNsdledpm, string tcDepository, int tnTransnet, DateTime tdPreviousexecutiondate, bool tlPrincipaltoearlypayin, string tcTransfercriteria, int tnPrefixformat, string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer, int tnEasiformat, int tnDailyscripmaster, DateTime tdTransactiondate, int tnSLBMrevpaying, string tcDematsettlementfilter, string tcExchange, string Operation)
        {
            throw new NotImplementedException();
        }

        // TODO GetNotionalfile (MasterService.GetNotionalfile in QweryDataService.cs)
        public string GetNotionalfile(string filename)
        {
            throw new NotImplementedException();
        }
    }
}
