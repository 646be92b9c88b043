using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllCompBookTyp : bllBase
    {
        public bllCompBookTyp(modUser user) : base(user)
        {
        }

        // TODO InsertUpCorierDispatch (MasterService.InsertUpCorierDispatch in MasterService.cs)
        public string InsertUpCorierDispatch(string CourierFile)
        {
            throw new NotImplementedException();
        }

        // TODO getCourierGridDetails (MasterService.getCourierGridDetails in MasterService.cs)
        public clsZipFile getCourierGridDetails(string tcCourierCode, DateTime tdCourierdate)
        {
            throw new NotImplementedException();
        }

        // TODO getCouriermaster (MasterService.getCouriermasterdaytoday in MasterService.cs)
        public clsZipFile getCouriermaster(string tcOrdercriteria, string tcMainstring)
        {
            throw new NotImplementedException();
        }
    }
}
