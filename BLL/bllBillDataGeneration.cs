using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBillDataGeneration : bllBase
    {
        public bllBillDataGeneration(modUser user) : base(user)
        {
        }

        // TODO CreateXMLfile (MasterService.CreateXMLfile in QweryDataService.cs)
        public clsZipFile CreateXMLfile(byte[] objByte)
        {
            throw new NotImplementedException();
        }

        // TODO ExecuteProcedures (MasterService.ExecuteProcedures in QweryDataService.cs)
        public string ExecuteProcedures(BillDataGenerationEntity objBillDataGenerationEntity, bool tlPost)
        {
            throw new NotImplementedException();
        }

        // TODO Execute_ContractNumber (MasterService.Execute_ContractNumber in QweryDataService.cs)
        public void Execute_ContractNumber(List<BillDataGenerationEntity> objBillDataGenerationEntity)
        {
            throw new NotImplementedException();
        }

        // TODO getBillPrefix (MasterService.getBillPrefix in QweryDataService.cs)
        public clsZipFile getBillPrefix(string _MainFilter, string _SubFilter, int _AngleSelection)
        {
            throw new NotImplementedException();
        }

        // TODO getClientInfo (MasterService.getClientInfo in QweryDataService.cs)
        public clsZipFile getClientInfo(string _Filter, int _AngleSelection)
        {
            throw new NotImplementedException();
        }

        // TODO getJVDetails (MasterService.getJVDetails in QweryDataService.cs)
        public clsZipFile getJVDetails(string _FilterCriteria)
        {
            throw new NotImplementedException();
        }

        // TODO getSavedSettlements (MasterService.getSavedSettlements in QweryDataService.cs)
        public clsZipFile getSavedSettlements()
        {
            throw new NotImplementedException();
        }

        // TODO getSelectionDetails (MasterService.getSelectionDetails in QweryDataService.cs)
        public clsZipFile getSelectionDetails(string lcSeriesTag, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getSettlementMaster (MasterService.getSettlementmaster in QweryDataService.cs)
        public clsZipFile getSettlementMaster(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, out int nCommodity)
        {
            nCommodity = default(int);
            throw new NotImplementedException();
        }
    }
}
