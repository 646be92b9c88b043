using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllHolidayMaster : bllBase
    {
        public bllHolidayMaster(modUser user) : base(user)
        {
        }

        // TODO GetHoliday (MasterService.GetHoliday in MasterService.svc.cs)
        public clsZipFile GetHoliday(int? RecordNum, bool AllRecords, string cALLEDfOR, string OptionName, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SetHoliday (MasterService.SetHoliday in MasterService.svc.cs)
        public string SetHoliday(DateTime HoliDate, string HoliDesc, string HoliMarket, string UserAction, string OptionName)
        {
            throw new NotImplementedException();
        }

        // TODO getHolidayDosFile (MasterService.getHolidayDosFile in MasterService.svc.cs)
        public clsZipFile getHolidayDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName, string OptionName)
        {
            throw new NotImplementedException();
        }
    }
}
