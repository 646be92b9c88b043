using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllQueryFIIConfDetails : bllBase
    {
        public bllQueryFIIConfDetails(modUser user) : base(user)
        {
        }

        // TODO GetQueryFIICheckGet_Details (MasterService.GetQueryFIICheckGet_Details in MasterService.6.svc.cs)
        public clsZipFile GetQueryFIICheckGet_Details(string tcClientCode, string tcSegment, int tnFormatNumber, string tcUserState, out int tnNextFormatNo)
        {
            tnNextFormatNo = default(int);
            throw new NotImplementedException();
        }

        // TODO GetQueryFIIConfMasterUpdate (MasterService.GetQueryFIIConfMasterUpdate in MasterService.6.svc.cs)
        public string GetQueryFIIConfMasterUpdate(QueryFIIConfDetailsParam vQueryFIIConfParam, string filePath, string fileName, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetQueryFIIConfMasterView (MasterService.GetQueryFIIConfMasterView in MasterService.6.svc.cs)
        public clsZipFile GetQueryFIIConfMasterView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string lcSegment, int lnFormatNumber, string tcOptionType, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SearchQueryFIIConfMaster (MasterService.SearchQueryFIIConfMaster in MasterService.6.svc.cs)
        public clsZipFile SearchQueryFIIConfMaster(string lcSearchstring, string lcSubString)
        {
            throw new NotImplementedException();
        }
    }
}
