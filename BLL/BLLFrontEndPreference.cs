using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BLLFrontEndPreference : bllBase
    {
        public BLLFrontEndPreference(modUser user) : base(user)
        {
        }

        // TODO InsertPreferenceDetails (MasterService.InsertPreferenceDetails in MasterService.8.svc.cs)
        public string InsertPreferenceDetails(string fileName)
        {
            throw new NotImplementedException();
        }

        // TODO getInstrumentData (MasterService.getInstrumentData in MasterService.8.svc.cs)
        public clsZipFile getInstrumentData()
        {
            throw new NotImplementedException();
        }

        // TODO getPreferenceData (MasterService.getPreferenceData in MasterService.8.svc.cs)
        public List<clsZipFile> getPreferenceData(string fileName, FEFilterParam oFEFilter, bool applyForAllClient)
        {
            throw new NotImplementedException();
        }
    }
}
