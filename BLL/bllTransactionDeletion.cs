using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllTransactionDeletion : bllBase
    {
        public bllTransactionDeletion(modUser user) : base(user)
        {
        }

        // TODO getClientlisttable (MasterService.GetCllistTable in DayToDayService.cs)
        public clsZipFile getClientlisttable(string tcCashstring, string tcFostring, string CalledFrom, string lcFilter)
        {
            throw new NotImplementedException();
        }

        // TODO getTransactionData (MasterService.GetTranasactionData in DayToDayService.cs)
        public clsZipFile getTransactionData(string Cashsettlementfilter, string Fosettlementfilter, DateTime tdStartdate, string Clientfilter, string Scripfilter, int tnInstitutionalmarker, string Transactiontype, string Excashsettlementfilter, string ExFosettlementfilter, string tchecklockstatus, string tcTradesource)
        {
            throw new NotImplementedException();
        }

        // TODO setDelteFileName (MasterService.SetDeleteTransaction in DayToDayService.cs)
        public string setDelteFileName(string lcFileName)
        {
            throw new NotImplementedException();
        }
    }
}
