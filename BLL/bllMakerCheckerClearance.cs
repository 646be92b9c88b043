using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllMakerCheckerClearance : bllBase
    {
        public bllMakerCheckerClearance(modUser user) : base(user)
        {
        }

        // TODO InsertMakerChecker (MasterService.InsertMakerChecker in DayToDayService.5.svc.cs)
        public string InsertMakerChecker(int indeleteanswer, string icjvdetail)
        {
            throw new NotImplementedException();
        }

        // TODO getJVCheckerMakerData (MasterService.getJVCheckerMakerData in DayToDayService.5.svc.cs)
        public clsZipFile getJVCheckerMakerData(modMakerCheckerClearanceparam param)
        {
            throw new NotImplementedException();
        }
    }
}
