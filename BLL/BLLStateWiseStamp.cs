using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class BLLStateWiseStamp : bllBase
    {
        public BLLStateWiseStamp(modUser user) : base(user)
        {
        }

        // TODO InsertUpdateComDet (MasterService.InsertUpdateComDet in MasterService.cs)
        public string InsertUpdateComDet(List<StateWiseStampSC> lstDetails)
        {
            throw new NotImplementedException();
        }

        // TODO SetStateWiseStamp (MasterService.SetStateWiseStamp in MasterService.cs)
        public string SetStateWiseStamp(List<StateWiseStampSC> lstState, string ExchCode, string lClientDet)
        {
            throw new NotImplementedException();
        }

        // TODO getDisplayJvInvoicenumber (MasterService.getDisplayJvInvoicenumber in MasterService.cs)
        public clsZipFile getDisplayJvInvoicenumber(string tcState, string tcFromDate, string tcToDate)
        {
            throw new NotImplementedException();
        }

        // TODO getGenerateJvInvoicenumber (MasterService.getGenerateJvInvoicenumber in MasterService.cs)
        public string getGenerateJvInvoicenumber(string tcState, string tcFromDate, string tcToDate)
        {
            throw new NotImplementedException();
        }

        // TODO getStateWiseStamp (MasterService.getStateWiseStamp in MasterService.cs)
        public clsZipFile getStateWiseStamp(string ExchCode, string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getcommodityDet (MasterService.getcommodityDet in MasterService.cs)
        public clsZipFile getcommodityDet(string tcExch, string tcState, string tcSearchCode)
        {
            throw new NotImplementedException();
        }
    }
}
