using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllScanUploadDetails : bllBase
    {
        public bllScanUploadDetails(modUser user) : base(user)
        {
        }

        // TODO GetScanImageDetails (MasterService.GetScanImageDetails in MasterService.8.svc.cs)
        public clsZipFile GetScanImageDetails(getClientListCrietria objGetClientListCrietria)
        {
            throw new NotImplementedException();
        }

        // TODO GetScanUploadMasters (MasterService.getScanUploadMasterDetails in MasterService.8.svc.cs)
        public clsZipFile GetScanUploadMasters(int tnAngleSelection, string tcMainString)
        {
            throw new NotImplementedException();
        }

        // TODO getScanImageUpload (MasterService.GetScanUploadImage in MasterService.8.svc.cs)
        public clsZipFile getScanImageUpload(string Clientcode, string DocumentID)
        {
            throw new NotImplementedException();
        }

        // TODO getScanUpload (MasterService.UdateScanUpload in MasterService.8.svc.cs)
        public string getScanUpload(getClientListCrietria objGetClientListCrietria, string UserAction)
        {
            throw new NotImplementedException();
        }
    }
}
