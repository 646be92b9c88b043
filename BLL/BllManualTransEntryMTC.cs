using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BllManualTransEntryMTC : bllBase
    {
        public BllManualTransEntryMTC(modUser user) : base(user)
        {
        }

        // TODO CompanyForExchange_Booktype (MasterService.CompanyForExchange_Booktype in DayToDayService.3.svc.cs)
        public clsZipFile CompanyForExchange_Booktype(string tcExchangecode, string tcBooktypecode, int tnFullstkcode, string tcDbfalias, int tnIndexorder, int tnDatasessionid, string tcMainstring, int tnAngleselection)
        {
            throw new NotImplementedException();
        }

        // TODO SaveManualTransEntry (MasterService.SaveManualTransEntry in DayToDayService.3.svc.cs)
        public string SaveManualTransEntry(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcManualEntryFile, string tcOperation, DateTime tdTransactiondate, string tcFilepath, string tcBooktype, int tnConvertqtystring, string tcMembercode, bool tlClienttoclient)
        {
            throw new NotImplementedException();
        }

        // TODO getCheckLockStatus (MasterService.getCheckLockStatus in DayToDayService.3.svc.cs)
        public int getCheckLockStatus(string tcFieldname, string tcExchange, string tcBooktypecode, int tnVallan, string tcDbfalias, DateTime tdFinancedate, bool tlFinance)
        {
            throw new NotImplementedException();
        }

        // TODO getClientList (MasterService.getMTCClientList in DayToDayService.3.svc.cs)
        public clsZipFile getClientList(string tcMainstring, string tcOption)
        {
            throw new NotImplementedException();
        }

        // TODO getClientNetRate (MasterService.ClientNetRateDtls in DayToDayService.3.svc.cs)
        public string getClientNetRate(string tcExchcode, string tcExchangeoperation, string tcBooktypecode, int tnProductcode, string tcClientcode, string tcInternalclientcode, string tcScripcode, DateTime tdTransactiondate, string tcBuyselltype, double tnMarketrate, double tnStrikeprice, string tcInstrumenttype, double tnQuantity)
        {
            throw new NotImplementedException();
        }

        // TODO getMasterDtls (MasterService.getMasterDtls in DayToDayService.3.svc.cs)
        public clsZipFile getMasterDtls()
        {
            throw new NotImplementedException();
        }
    }
}
