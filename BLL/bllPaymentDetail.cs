using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllPaymentDetail : bllBase
    {
        public bllPaymentDetail(modUser user) : base(user)
        {
        }

        // TODO GetClientDebarred (MasterService.LDClientDebarred in DayToDayService.svc.cs)
        public clsZipFile GetClientDebarred(string tcClientcode, out bool ReplyMessage)
        {
            ReplyMessage = default(bool);
            throw new NotImplementedException();
        }

        // TODO GetPaymentrelease (MasterService.getPaymentRequest in DayToDayService.svc.cs)
        public clsZipFile GetPaymentrelease(string tcClientcode, string tcPannumber, string tcFormStatus)
        {
            throw new NotImplementedException();
        }

        // TODO PaymentReq_Save (MasterService.SetPaymentRequest_Save in DayToDayService.svc.cs)
        public string PaymentReq_Save(string _XmlDocument, string tcEntryDoneAt, string tcRequestedBy, string UserAction, string OptionCalled)
        {
            throw new NotImplementedException();
        }

        // TODO SavePendingtoInProcess (MasterService.LDSave_PaymentPenToInProc in DayToDayService.svc.cs)
        public string SavePendingtoInProcess()
        {
            throw new NotImplementedException();
        }

        // TODO UpdateChangePay (MasterService.LDImport_PaymentRequest in DayToDayService.svc.cs)
        public clsZipFile UpdateChangePay(string cFileName)
        {
            throw new NotImplementedException();
        }

        // TODO UpdateQuery (MasterService.LDUpdateQuery in DayToDayService.svc.cs)
        public clsZipFile UpdateQuery(string tcClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getGridData (MasterService.LDGridData in DayToDayService.svc.cs)
        public clsZipFile getGridData(DateTime FrmDate, DateTime ToDate, string PendingStatus, string tcMainString, string ExcelName, int tnEntirerefno, string tcReferencenumber, string tcClientcode)
        {
            throw new NotImplementedException();
        }
    }
}
