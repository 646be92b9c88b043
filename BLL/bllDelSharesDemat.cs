using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllDelSharesDemat : bllBase
    {
        public bllDelSharesDemat(modUser user) : base(user)
        {
        }

        // TODO getClientList (MasterService.getDelSharesClList in QweryDataService.cs)
        public clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, DateTime tdPoadate)
        {
            throw new NotImplementedException();
        }

        // TODO getDelSharesDemat (MasterService.getDelSharesDemat in QweryDataService.cs)
        public clsZipFile getDelSharesDemat(DelSharesDematCriteria objDelSharesDematCriteria)
        {
            throw new NotImplementedException();
        }

        // TODO getDelSharesDematDosFile (MasterService.getDelSharesDematDosFile in QweryDataService.cs)
        public clsZipFile getDelSharesDematDosFile(string Clientcodes, DelSharesDematCriteria objDelSharesDematCriteria)
        {
            throw new NotImplementedException();
        }
    }
}
