using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBrokerageSharing : bllBase
    {
        public bllBrokerageSharing(modUser user) : base(user)
        {
        }

        // TODO GetBrokerageSharingBrowse (MasterService.GetBrokerageSharingBrowse in MasterService.5.svc.cs)
        public clsZipFile GetBrokerageSharingBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetBrokerageSharingUpdate (MasterService.GetBrokerageSharingUpdate in MasterService.5.svc.cs)
        public string GetBrokerageSharingUpdate(BrokerageSharingMasterParam vBrokerageSharingMasterParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetBrokerageSharingView (MasterService.GetBrokerageSharingView in MasterService.5.svc.cs)
        public clsZipFile GetBrokerageSharingView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetDosBrokerageSharing (MasterService.GetDosBrokerageSharing in MasterService.5.svc.cs)
        public clsZipFile GetDosBrokerageSharing(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, ref string p_OutputType)
        {
            throw new NotImplementedException();
        }

        // TODO getNRIFileExpClient (MasterService.getNRIFileExpClient in MasterService.5.svc.cs)
        public clsZipFile getNRIFileExpClient(bool llUCCCategory, string tcFilterString)
        {
            throw new NotImplementedException();
        }
    }
}
