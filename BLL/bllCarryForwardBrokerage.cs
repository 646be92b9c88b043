using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCarryForwardBrokerage : bllBase
    {
        public bllCarryForwardBrokerage(modUser user) : base(user)
        {
        }

        // TODO GetCarryForwardBrokerageBrowse (MasterService.GetCarryForwardBrokerageBrowse in MasterService.5.svc.cs)
        public clsZipFile GetCarryForwardBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetCarryForwardBrokerageUpdate (MasterService.GetCarryForwardBrokerageUpdate in MasterService.5.svc.cs)
        public string GetCarryForwardBrokerageUpdate(CarryForwardBrokerageParam vCarryForwardBrokerageParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetCarryForwardBrokerageView (MasterService.GetCarryForwardBrokerageView in MasterService.5.svc.cs)
        public clsZipFile GetCarryForwardBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetDosCarryForwardBrokerage (MasterService.GetDosCarryForwardBrokerage in MasterService.5.svc.cs)
        public clsZipFile GetDosCarryForwardBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, ref string p_OutputType)
        {
            throw new NotImplementedException();
        }
    }
}
