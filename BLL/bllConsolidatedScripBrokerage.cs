using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllConsolidatedScripBrokerage : bllBase
    {
        public bllConsolidatedScripBrokerage(modUser user) : base(user)
        {
        }

        // TODO GetConsolidatedBrokAllBrowse (MasterService.GetConsolidatedBrokAllBrowse in MasterService.5.svc.cs)
        public clsZipFile GetConsolidatedBrokAllBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetConsolidatedBrokAllUpdate (MasterService.GetConsolidatedBrokAllUpdate in MasterService.5.svc.cs)
        public string GetConsolidatedBrokAllUpdate(ConsolidatedScripBrkParam vConsScripParam1, ConsolidatedScripBrkParam vConsScripParam11, ConsolidatedScripBrkParam vConsScripParam2, ConsolidatedScripBrkParam vConsScripParam22, ConsolidatedScripBrkParam vConsScripParam3, ConsolidatedScripBrkParam vConsScripParam33, ConsolidatedScripBrkParam vConsScripParam4, ConsolidatedScripBrkParam vConsScripParam44, ConsolidatedScripBrkParam vConsScripParam5, ConsolidatedScripBrkParam vConsScripParam55, ConsolidatedScripBrkParam vConsScripParam6, ConsolidatedScripBrkParam vConsScripParam66, string UserAction, string tcOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetConsolidatedBrokAllView (MasterService.GetConsolidatedBrokAllView in MasterService.5.svc.cs)
        public clsZipFile GetConsolidatedBrokAllView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            vCount = default(int);
            vMaxBrok = default(double);
            RoleButton = default(string[]);
            RoleButton2 = default(string[]);
            RoleButton3 = default(string[]);
            RoleButton4 = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetConsolidatedScripBrkBrowse (MasterService.GetConsolidatedScripBrkBrowse in MasterService.5.svc.cs)
        public clsZipFile GetConsolidatedScripBrkBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string lcDeviceNM, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetConsolidatedScripBrokerageUpdate (MasterService.GetConsolidatedScripBrokerageUpdate in MasterService.5.svc.cs)
        public string GetConsolidatedScripBrokerageUpdate(ConsolidatedScripBrkParam vConsolidatedScripBrkParam, string UserAction, string tcOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetConsolidatedScripView (MasterService.GetConsolidatedScripView in MasterService.5.svc.cs)
        public clsZipFile GetConsolidatedScripView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string tcOptionType, string lcDeviceNM, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            vCount = default(int);
            vMaxBrok = default(double);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetDosConsolidatedScripBrokerage (MasterService.GetDosConsolidatedScripBrokerage in MasterService.5.svc.cs)
        public clsZipFile GetDosConsolidatedScripBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, ref string p_OutputType)
        {
            throw new NotImplementedException();
        }

        // TODO GetInstrumentBrokAllBrowse (MasterService.GetInstrumentBrokAllBrowse in MasterService.5.svc.cs)
        public clsZipFile GetInstrumentBrokAllBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetInstrumentBrokAllUpdate (MasterService.GetInstrumentBrokAllUpdate in MasterService.5.svc.cs)
        public string GetInstrumentBrokAllUpdate(ConsolidatedScripBrkParam vConsScripParam1, ConsolidatedScripBrkParam vConsScripParam2, ConsolidatedScripBrkParam vConsScripParam3, ConsolidatedScripBrkParam vConsScripParam4, ConsolidatedScripBrkParam vConsScripParam5, ConsolidatedScripBrkParam vConsScripParam6, ConsolidatedScripBrkParam vConsScripParam11, ConsolidatedScripBrkParam vConsScripParam22, ConsolidatedScripBrkParam vConsScripParam33, ConsolidatedScripBrkParam vConsScripParam44, ConsolidatedScripBrkParam vConsScripParam55, ConsolidatedScripBrkParam vConsScripParam66, string UserAction, string tcOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetInstrumentBrokAllView (MasterService.GetInstrumentBrokAllView in MasterService.5.svc.cs)
        public clsZipFile GetInstrumentBrokAllView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            vCount = default(int);
            vMaxBrok = default(double);
            RoleButton = default(string[]);
            RoleButton2 = default(string[]);
            RoleButton3 = default(string[]);
            RoleButton4 = default(string[]);
            throw new NotImplementedException();
        }
    }
}
