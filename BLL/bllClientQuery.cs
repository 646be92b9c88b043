using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllClientQuery : bllBase
    {
        public bllClientQuery(modUser user) : base(user)
        {
        }

        // TODO ClientQuerySave (MasterService.ClientQuerySave in MasterService.6.svc.cs)
        public void ClientQuerySave(string lcFileName)
        {
            throw new NotImplementedException();
        }

        // TODO getClientQryIndDet (MasterService.getClientQryIndDet in MasterService.6.svc.cs)
        public clsZipFile getClientQryIndDet(string OptName)
        {
            throw new NotImplementedException();
        }

        // TODO getClientQueryDetails (MasterService.getClientQueryDetails in MasterService.6.svc.cs)
        public clsZipFile getClientQueryDetails(string countryname)
        {
            throw new NotImplementedException();
        }

        // TODO getQueryDetails (MasterService.getQueryDetails in MasterService.6.svc.cs)
        public clsZipFile getQueryDetails(byte[] listObj, int nchkbranch, string tcBranchcode, int nchkclientcode, string ctxtFromClient, string ctxtToClient, string cFirmnumber, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, string tcImportclientlist, int tnEntireDate, DateTime lcStartDate, DateTime lcEndDate, string Option, out string[] FileList, int tnEntirefamily, string tcStartfamilycode, string tcEndFamilycode)
        {
            FileList = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getQueryDetailsTest (MasterService.getQueryDetailsTest in MasterService.6.svc.cs)
        public clsZipFile getQueryDetailsTest()
        {
            throw new NotImplementedException();
        }
    }
}
