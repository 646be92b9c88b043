using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllWMSDetails : bllBase
    {
        public bllWMSDetails(modUser user) : base(user)
        {
        }

        // TODO WMSUpdateData (MasterService.WMSUpdateData in MasterService.8.svc.cs)
        public string WMSUpdateData(string FileName, string Optiion)
        {
            throw new NotImplementedException();
        }

        // TODO get2or3dpdetails (MasterService.get2or3dpdetails in MasterService.8.svc.cs)
        public clsZipFile get2or3dpdetails(string Clientcode, string Optiion)
        {
            throw new NotImplementedException();
        }

        // TODO getClientlisttable (MasterService.getWMSClientlisttable in MasterService.8.svc.cs)
        public clsZipFile getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            throw new NotImplementedException();
        }
    }
}
