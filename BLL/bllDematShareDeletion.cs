using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllDematShareDeletion : bllBase
    {
        public bllDematShareDeletion(modUser user) : base(user)
        {
        }

        // TODO CheckSettlementLockForDelete (MasterService.CheckSettleLock in DayToDayService.svc.cs)
        public string CheckSettlementLockForDelete(List<getSettlementMaster> tcSettlementfilter)
        {
            throw new NotImplementedException();
        }

        // TODO getClientlisttable (MasterService.GetDematShareClientList in DayToDayService.svc.cs)
        public clsZipFile getClientlisttable(string tcCashstring, string tcFostring, string CalledFrom, string lcFilter, string OptionType)
        {
            throw new NotImplementedException();
        }

        // TODO getDematTransactionData (MasterService.GetDematTransactionforDelete in DayToDayService.svc.cs)
        public clsZipFile getDematTransactionData(string tcDematsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcMethod, string tcTrantype, string tcDepository, string tcExcashsettlementfilter, string tchecklockstatus, string Option)
        {
            throw new NotImplementedException();
        }

        // TODO getPhysicalSharesForDelete (MasterService.getPhysicalSharesForDelete in DayToDayService.svc.cs)
        public clsZipFile getPhysicalSharesForDelete(string tcPhysicalsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter)
        {
            throw new NotImplementedException();
        }

        // TODO setDelteFileName (MasterService.DeleteDematShareDeltionFile in DayToDayService.svc.cs)
        public string setDelteFileName(string lcFileName, DateTime tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            throw new NotImplementedException();
        }

        // TODO setPhysicaltradesfordelete (MasterService.setPhysicaltradesfordelete in DayToDayService.svc.cs)
        public string setPhysicaltradesfordelete(string tcXmlFilename, DateTime tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            throw new NotImplementedException();
        }
    }
}
