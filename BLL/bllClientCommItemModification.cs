using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllClientCommItemModification : bllBase
    {
        public bllClientCommItemModification(modUser user) : base(user)
        {
        }

        // TODO GetAtomPaymentGatewayDetails (MasterService.GetAtomPaymentGatewayDetails in MasterService.7.svc.cs)
        public clsZipFile GetAtomPaymentGatewayDetails()
        {
            throw new NotImplementedException();
        }

        // TODO GetClientCommId (MasterService.GetClientCommID in MasterService.6.svc.cs)
        public clsZipFile GetClientCommId(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetClientCommItemUpdate (MasterService.GetClientCommItemUpdate in MasterService.6.svc.cs)
        public string GetClientCommItemUpdate(modclientcommitemModificationgrd vParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO saveAtomPaymentGateway (MasterService.saveAtomPaymentGateway in MasterService.7.svc.cs)
        public string saveAtomPaymentGateway(ModAtomPaymentGateway param)
        {
            throw new NotImplementedException();
        }
    }
}
