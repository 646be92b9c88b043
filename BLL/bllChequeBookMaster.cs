using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllChequeBookMaster : bllBase
    {
        public bllChequeBookMaster(modUser user) : base(user)
        {
        }

        // TODO GetChqBookDetails (MasterService.GetChqBookDetails in MasterService.svc.cs)
        public string GetChqBookDetails(GetChequeBookMaster param, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO GetbllChqBookLoad (MasterService.GetbllChqBookLoad in MasterService.svc.cs)
        public clsZipFile GetbllChqBookLoad(int? RecordNum, bool AllRecords, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getBankListSearch (MasterService.getBankListTableSearch in MasterService.svc.cs)
        public clsZipFile getBankListSearch(string str2)
        {
            throw new NotImplementedException();
        }

        // TODO getBankName (MasterService.getBankName in MasterService.svc.cs)
        public clsZipFile getBankName()
        {
            throw new NotImplementedException();
        }

        // TODO getChequeDosFile (MasterService.getChequeDosFile in MasterService.svc.cs)
        public clsZipFile getChequeDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            throw new NotImplementedException();
        }

        // TODO getWholeChequeBookbll (MasterService.getWholeChequeBook in MasterService.svc.cs)
        public clsZipFile getWholeChequeBookbll(string tcOptionType)
        {
            throw new NotImplementedException();
        }
    }
}
