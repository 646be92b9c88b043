using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllTerminalBrokerage : bllBase
    {
        public bllTerminalBrokerage(modUser user) : base(user)
        {
        }

        // TODO GetDosTerminalBrokerage (MasterService.GetDosTerminalBrokerage in MasterService.5.svc.cs)
        public clsZipFile GetDosTerminalBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, ref string p_OutputType)
        {
            throw new NotImplementedException();
        }

        // TODO GetTerminalBrokerageBrowse (MasterService.GetTerminalBrokerageBrowse in MasterService.5.svc.cs)
        public clsZipFile GetTerminalBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetTerminalBrokerageUpdate (MasterService.GetTerminalBrokerageUpdate in MasterService.5.svc.cs)
        public string GetTerminalBrokerageUpdate(TerminalBrokerageParam vTerminalBrokerageParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetTerminalBrokerageView (MasterService.GetTerminalBrokerageView in MasterService.4.svc.cs)
        public clsZipFile GetTerminalBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
