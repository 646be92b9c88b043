using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBeneficiaryDivAllocation : bllBase
    {
        public bllBeneficiaryDivAllocation(modUser user) : base(user)
        {
        }

        // TODO GetDivAllocation (MasterService.GetDivallocationDet in DayToDayService.3.svc.cs)
        public clsZipFile GetDivAllocation(List<BeneficiaryDivAllocationSC> mList, string tcScripcode, DateTime tdTransactiondt, double tnRatepershare, int tnDebitqtyforDiv, bool tlAllocatebyqty, string tcScripxmlfile)
        {
            throw new NotImplementedException();
        }

        // TODO GetDivPoolAllocation (MasterService.getDivPoolAlloc in DayToDayService.3.svc.cs)
        public clsZipFile GetDivPoolAllocation(string tcScripcode, DateTime tdTransactiondt, double tnRatepershare, DateTime tdEnddate, string tcScripxmlfile)
        {
            throw new NotImplementedException();
        }

        // TODO GetLastseriesnumber (MasterService.GetLastseriesno in DayToDayService.3.svc.cs)
        public clsZipFile GetLastseriesnumber(string tcSeriescode)
        {
            throw new NotImplementedException();
        }

        // TODO GetLockstatus (MasterService.getLockstate in DayToDayService.3.svc.cs)
        public int GetLockstatus(DateTime tdJvdate)
        {
            throw new NotImplementedException();
        }

        // TODO GetMasterDetails (MasterService.Getmaster in DayToDayService.3.svc.cs)
        public clsZipFile GetMasterDetails(string tcMainstring, string tcstring)
        {
            throw new NotImplementedException();
        }

        // TODO GetPOADivAllocation (MasterService.GetPOADivAllocation in DayToDayService.6.svc.cs)
        public clsZipFile GetPOADivAllocation(List<BeneficiaryDivAllocationSC> mList, string tcScripcode, DateTime tdRecorddate, double tnRatepershare, DateTime tdEnddate)
        {
            throw new NotImplementedException();
        }

        // TODO JvExportforBenDiv (MasterService.ExportJVfordivallocation in DayToDayService.3.svc.cs)
        public clsZipFile JvExportforBenDiv(string tcXmlfilename, string tcScripcode, string tcScripname, string tcJvnumber, int tnUseseries, string tcDebitaccode, string tcExchCode, string tcNarraion1, string tcNarraion2, string tcNarraion3, string tcNarraion4, string tcSeriscode, string tcSeriestag, DateTime tdUpdatedt, DateTime tdJvDate, int tnMarkDebitqty, double tnRatepershare, bool tbBeneficiarydiv, bool lbScripimport, string tcTdsaccount, double tnTdsrate)
        {
            throw new NotImplementedException();
        }

        // TODO SavePoaDivalloc (MasterService.SavePoaDivalloc in DayToDayService.6.svc.cs)
        public string SavePoaDivalloc(string tcXmlFile, DateTime tdRecorddate, bool blValiduptodt)
        {
            throw new NotImplementedException();
        }

        // TODO getSearchClientlist (MasterService.GetsearchClient in DayToDayService.3.svc.cs)
        public clsZipFile getSearchClientlist(string tcFirmnumber, string tcFiltercond, string tcBranchFilter, string tcSubstring)
        {
            throw new NotImplementedException();
        }

        // TODO getSearchtdsClientlist (MasterService.GetsearchtdsClient in DayToDayService.3.svc.cs)
        public clsZipFile getSearchtdsClientlist(string tcFirmnumber, string tcFiltercond, string tcBranchFilter, string tcSubstring)
        {
            throw new NotImplementedException();
        }

        // TODO getipoallocation (MasterService.getipoallocation in DayToDayService.6.svc.cs)
        public clsZipFile getipoallocation(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDp29file, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, bool IsNsdl, int IsDP28file, int IsCommonFile)
        {
            throw new NotImplementedException();
        }

        // TODO saveipoalloc (MasterService.saveipoalloc in DayToDayService.6.svc.cs)
        public string saveipoalloc(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcScripcode, string tcXmlFile, DateTime tdTransactiondt, double tnMarketrate)
        {
            throw new NotImplementedException();
        }
    }
}
