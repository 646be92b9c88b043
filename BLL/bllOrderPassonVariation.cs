using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllOrderPassonVariation : bllBase
    {
        public bllOrderPassonVariation(modUser user) : base(user)
        {
        }

        // TODO BulkRemiOrdUpload (MasterService.BulkRemiOrdUpload in MasterService.6.svc.cs)
        public string BulkRemiOrdUpload(string lcFileName, string tcmainfilename)
        {
            throw new NotImplementedException();
        }

        // TODO RemissierOrderUpload (MasterService.RemiserFileUpload in MasterService.6.svc.cs)
        public string RemissierOrderUpload(string lcFileName, string tcmainfilename)
        {
            throw new NotImplementedException();
        }

        // TODO Remissierorderpasson (MasterService.GetRemissierorderpasson in MasterService.6.svc.cs)
        public clsZipFile Remissierorderpasson()
        {
            throw new NotImplementedException();
        }
    }
}
