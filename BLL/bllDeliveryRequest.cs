using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllDeliveryRequest : bllBase
    {
        public bllDeliveryRequest(modUser user) : base(user)
        {
        }

        // TODO InsertUpdateDeliveryRequest (MasterService.InsertUpdateDeliveryRequest in DayToDayService.5.svc.cs)
        public string InsertUpdateDeliveryRequest(byte[] deliveryParameter, DeliveryRequestEntity deliveryRequest)
        {
            throw new NotImplementedException();
        }

        // TODO getBranchList (MasterService.getBranchList in DayToDayService.5.svc.cs)
        public clsZipFile getBranchList()
        {
            throw new NotImplementedException();
        }

        // TODO getClient (MasterService.getClient in DayToDayService.5.svc.cs)
        public clsZipFile getClient(string ClientCode, string BranchCode, string OptionCalled, out string ClientExistMessage, out string TransDateCheck)
        {
            ClientExistMessage = default(string);
            TransDateCheck = default(string);
            throw new NotImplementedException();
        }

        // TODO getClientList (MasterService.getClientList in DayToDayService.5.svc.cs)
        public clsZipFile getClientList(string ClientName, string BranchCode)
        {
            throw new NotImplementedException();
        }

        // TODO getDPCodes (MasterService.getDPCodes in DayToDayService.5.svc.cs)
        public clsZipFile getDPCodes(string ClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO getDeliveryRequest (MasterService.getDeliveryRequest in DayToDayService.5.svc.cs)
        public clsZipFile getDeliveryRequest(string ClientCode, DateTime transactiondate, string PanNumber, int tnEntirerefno, string tcReferencenumber)
        {
            throw new NotImplementedException();
        }
    }
}
