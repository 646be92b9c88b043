using System;
using System.Collections.Generic;
using Model;
using Model.TransactionModel;

namespace BLL
{
    public class BllAutoReconciliation : bllBase
    {
        public BllAutoReconciliation(modUser user) : base(user)
        {
        }

        // TODO GetBankRecoDetails (MasterService.GetBankRecoDetails in DayToDayService.2.svc.cs)
        public clsZipFile GetBankRecoDetails(AutoBankRecoParam autoBankParam, string bankRecoType)
        {
            throw new NotImplementedException();
        }

        // TODO InsertReconcileRecords (MasterService.InsertReconcileRecords in DayToDayService.2.svc.cs)
        public string InsertReconcileRecords(string fileName, string bankCode, string bankRecoType, int tnIgnorecheck, int naspuniqueid)
        {
            throw new NotImplementedException();
        }

        // TODO JvSaveDetails (MasterService.JvSaveDetails in DayToDayService.2.svc.cs)
        public clsZipFile JvSaveDetails(string FileName, string JvSeries, DateTime JvDate, string JvNumber, string JvExchange)
        {
            throw new NotImplementedException();
        }

        // TODO createReceiptImportFile (MasterService.createReceiptImportFile in DayToDayService.2.svc.cs)
        public clsZipFile createReceiptImportFile(string fileName, string bankCode, string bankRecoType, DateTime shortDate, DateTime workingDate, int tnPurpose)
        {
            throw new NotImplementedException();
        }

        // TODO getBankCodeDetails (MasterService.getBankCodeDetails in DayToDayService.2.svc.cs)
        public clsZipFile getBankCodeDetails(string bankRecoType)
        {
            throw new NotImplementedException();
        }

        // TODO getJvDetails (MasterService.getJvDetails in DayToDayService.2.svc.cs)
        public clsZipFile getJvDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getPayoutDateLimit (MasterService.getPayoutDateLimit in DayToDayService.2.svc.cs)
        public List<DateTime> getPayoutDateLimit(string exchangeCode)
        {
            throw new NotImplementedException();
        }
    }
}
