using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllBankMaster : bllBase
    {
        public bllBankMaster(modUser user) : base(user)
        {
        }

        // TODO GetNotesPrefix (MasterService.GetBankMasterLoad in MasterService.2.svc.cs)
        public clsZipFile GetNotesPrefix(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetBankMaster (MasterService.SetBankMaster in MasterService.2.svc.cs)
        public string SetBankMaster(string Oowncode, string Fibsacct, string Address1, string Address2, string Address3, string City, int Pincode, int AccountNoLength, string RTGSBankName, string PaymentMode, string UserAction, string CODINBANKCODE, string CLIENCODE, int NMAPPING, int NDUALMAPPING, int NATOMBANK, string CATOMBANKCODE, string CCOMMONIFSCCODE, string CALPHACC, string CASBABANK, int nrtgsamount)
        {
            throw new NotImplementedException();
        }

        // TODO getBankSearch (MasterService.getBankSearch in MasterService.2.svc.cs)
        public clsZipFile getBankSearch(string lcSearchFilter)
        {
            throw new NotImplementedException();
        }
    }
}
