using System;
using System.Data;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBrokTally : bllBase
    {
        public bllBrokTally(modUser user) : base(user)
        {
        }

        // TODO SaveAutobooktypetransfer (MasterService.SaveAutobooktypetransfer in QweryDataService.cs)
        public string SaveAutobooktypetransfer(string tcDelFilename, string tcToBeDelFilename, DateTime tdExecutionDate, DateTime tdDoExecutionDate, DateTime tdTransactionDate)
        {
            throw new NotImplementedException();
        }

        // TODO getAutobooktypetransfer (MasterService.getAutobooktypetransfer in QweryDataService.cs)
        public clsZipFile getAutobooktypetransfer(int tnAngleSelection, string tcMainDematsettlementfilter, string tcCashsettlementfilter, string tcNodelsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string tcExCashSettlementfilter, out string tcFileName1, out string tcFileName2, DateTime tdTransactionDate)
        {
            tcFileName1 = default(string);
            tcFileName2 = default(string);
            throw new NotImplementedException();
        }

        // TODO getBranchDetails (MasterService.getBranchDetails in QweryDataService.cs)
        public clsZipFile getBranchDetails(int tnOptionType, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getBrokTally (MasterService.getBrokTally in QweryDataService.cs)
        public clsZipFile getBrokTally(DateTime tdTransactiondate, string tcBillfilter, string tcLedgerfilter, string tcBranchfilter, int tnAngleselection, string tcCashfilter, string tcFofilter, int tnIncludecustodian)
        {
            throw new NotImplementedException();
        }

        // TODO getBrokTallyDosFile (MasterService.getBrokTallyDosFile in QweryDataService.cs)
        public clsZipFile getBrokTallyDosFile(BrokTallyCriteria objBrokTallyCriteria)
        {
            throw new NotImplementedException();
        }

        // TODO getBrokTallydt (MasterService.GetBrokTallyReportName in QweryDataService.cs)
        public DataTable getBrokTallydt(DateTime tdTransactiondate, string tcBillfilter, string tcLedgerfilter, string tcBranchfilter, int tnAngleselection, string tcCashfilter, string tcFofilter, int tnIncludecustodian)
        {
            throw new NotImplementedException();
        }

        // TODO getExchObligationData (MasterService.getExchObligationData in QweryDataService.cs)
        public clsZipFile getExchObligationData(List<string> loExchange, List<string> loSegmentPermitted, List<string> loExchangeOperation, DateTime tdStartDate, DateTime tdEndDate, int tnIncludeCustodian, int tnTransactiontype, List<string> WapOperation)
        {
            throw new NotImplementedException();
        }

        // TODO getExchObligationDetails (MasterService.getExchObligationDetails in QweryDataService.cs)
        public clsZipFile getExchObligationDetails()
        {
            throw new NotImplementedException();
        }
    }
}
