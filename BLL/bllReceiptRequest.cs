using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllReceiptRequest : bllBase
    {
        public bllReceiptRequest(modUser user) : base(user)
        {
        }

        // TODO BulkEditSave (MasterService.BulkEditSave in DayToDayService.4.svc.cs)
        public void BulkEditSave(string tcXmlFile, DateTime FrmDate, DateTime ToDate, int nUniqAspID)
        {
            throw new NotImplementedException();
        }

        // TODO BulkUpdate (MasterService.BulkUpdate in DayToDayService.4.svc.cs)
        public void BulkUpdate(string StatusCond, string StatusUpdate, DateTime FrmDate, DateTime ToDate, int nUniqAspID, List<ReceiptRequestEntity> _RecReq)
        {
            throw new NotImplementedException();
        }

        // TODO ChangeDeliveryStatus (MasterService.ChangeDeliveryStatus in DayToDayService.4.svc.cs)
        public clsZipFile ChangeDeliveryStatus(string FileName)
        {
            throw new NotImplementedException();
        }

        // TODO GetBankAccount (MasterService.GetBankAccount in DayToDayService.4.svc.cs)
        public clsZipFile GetBankAccount(string ClientCode, out string ClientName, out string PanNo, out string Branchcode)
        {
            ClientName = default(string);
            PanNo = default(string);
            Branchcode = default(string);
            throw new NotImplementedException();
        }

        // TODO GetClientReceiptRequestDetails (MasterService.GetClientReceiptRequestDetails in DayToDayService.4.svc.cs)
        public clsZipFile GetClientReceiptRequestDetails(string ClientCode, int token)
        {
            throw new NotImplementedException();
        }

        // TODO GetReceiptRequest (MasterService.GetReceiptRequest in DayToDayService.4.svc.cs)
        public clsZipFile GetReceiptRequest(DateTime fromdate, DateTime todate, string tcReceiptstatus, string OptionType, string NoofRec, string tcMainString, string ExcelFileName, int tnEntirerefno, string tcReferencenumber, int nUniqAspID)
        {
            throw new NotImplementedException();
        }

        // TODO GetReceiptRequestInitialData (MasterService.GetReceiptRequestInitialData in DayToDayService.4.svc.cs)
        public clsZipFile GetReceiptRequestInitialData(DateTime From, DateTime To, string tcReceiptstatus, string tcFilter)
        {
            throw new NotImplementedException();
        }

        // TODO ImportUpdate (MasterService.ImportUpdate in DayToDayService.4.svc.cs)
        public clsZipFile ImportUpdate(string FileName)
        {
            throw new NotImplementedException();
        }

        // TODO SetReceiptRequest (MasterService.SetReceiptRequest in DayToDayService.4.svc.cs)
        public int SetReceiptRequest(string FileName)
        {
            throw new NotImplementedException();
        }

        // TODO getImage (MasterService.getImage in DayToDayService.4.svc.cs)
        public clsZipFile getImage(string ClientCode, int token)
        {
            throw new NotImplementedException();
        }
    }
}
