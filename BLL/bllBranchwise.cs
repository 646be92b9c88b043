using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBranchwise : bllBase
    {
        public bllBranchwise(modUser user) : base(user)
        {
        }

        // TODO getBranchExpense (MasterService.getBranchwiseExpense in QweryDataService.cs)
        public clsZipFile getBranchExpense(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcFirmfilter, string tcoptnname, string PreFinancialYear)
        {
            throw new NotImplementedException();
        }

        // TODO getDosBranchExpnFile (MasterService.getDosBranchExpen in QweryDataService.cs)
        public clsZipFile getDosBranchExpnFile(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcFirmfilter, string ctxtFileName, int tnCopies, string gcCompanyName, bool gcSetupDate, bool gcSetupTime, string lcReportType, string PreFinancialYear)
        {
            throw new NotImplementedException();
        }

        // TODO getExpenDetails (MasterService.getExpenDetails in QweryDataService.cs)
        public clsZipFile getExpenDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getJournalacctbifur (MasterService.getJournalacctbifur in QweryDataService.cs)
        public clsZipFile getJournalacctbifur(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcMainstring, string tcFirmfilter, string tcGroupcode)
        {
            throw new NotImplementedException();
        }
    }
}
