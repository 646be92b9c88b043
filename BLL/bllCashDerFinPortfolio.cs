using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCashDerFinPortfolio : bllBase
    {
        public bllCashDerFinPortfolio(modUser user) : base(user)
        {
        }

        // TODO GetCashDerFinPortfolio (MasterService.GetCashDerFinPortfolio in QweryDataService.cs)
        public clsZipFile GetCashDerFinPortfolio(DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdFinancialstartdate, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {
            throw new NotImplementedException();
        }

        // TODO GetClientlisttable (MasterService.GetClientlisttable in QweryDataService.cs)
        public clsZipFile GetClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria, string tcMainstring, string tcSubstring, string tcBackend, string tcFirmfilter)
        {
            throw new NotImplementedException();
        }
    }
}
