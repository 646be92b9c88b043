using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllDeliveryBrokerage : bllBase
    {
        public bllDeliveryBrokerage(modUser user) : base(user)
        {
        }

        // TODO GetDeliveryBrokerageBrowse (MasterService.GetDeliveryBrokerageBrowse in MasterService.4.svc.cs)
        public clsZipFile GetDeliveryBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetDeliveryBrokerageUpdate (MasterService.GetDeliveryBrokerageUpdate in MasterService.4.svc.cs)
        public string GetDeliveryBrokerageUpdate(DeliveryBrokerageParam vDeliveryBrokerageParam, string UserAction, string lcOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetDeliveryBrokerageView (MasterService.GetDeliveryBrokerageView in MasterService.4.svc.cs)
        public clsZipFile GetDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            vCount = default(int);
            vMaxBrok = default(double);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetDosDeliveryBrokerage (MasterService.GetDosDeliveryBrokerage in MasterService.4.svc.cs)
        public clsZipFile GetDosDeliveryBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, ref string p_OutputType)
        {
            throw new NotImplementedException();
        }
    }
}
