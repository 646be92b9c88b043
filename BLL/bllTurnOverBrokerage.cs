using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllTurnOverBrokerage : bllBase
    {
        public bllTurnOverBrokerage(modUser user) : base(user)
        {
        }

        // TODO GetDosTurnOverBrokerage (MasterService.GetDosTurnOverBrokerage in MasterService.5.svc.cs)
        public clsZipFile GetDosTurnOverBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, ref string p_OutputType)
        {
            throw new NotImplementedException();
        }

        // TODO GetTurnOverBrokerageBrowse (MasterService.GetTurnOverBrokerageBrowse in MasterService.5.svc.cs)
        public clsZipFile GetTurnOverBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string tcOptionSelected, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetTurnOverBrokerageUpdate (MasterService.GetTurnOverBrokerageUpdate in MasterService.5.svc.cs)
        public string GetTurnOverBrokerageUpdate(TurnOverBrokerageMasterParam vTurnOverBrokerageMasterParam, string UserAction, string tcOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetTurnoverBrokerageView (MasterService.GetTurnoverBrokerageView in MasterService.5.svc.cs)
        public clsZipFile GetTurnoverBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string lcDevice, string tcOptionType, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
