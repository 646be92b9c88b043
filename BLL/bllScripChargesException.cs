using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllScripChargesException : bllBase
    {
        public bllScripChargesException(modUser user) : base(user)
        {
        }

        // TODO GetScripChgsException (MasterService.GetScripChgsException in MasterService.4.svc.cs)
        public clsZipFile GetScripChgsException(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcExchCode, string lcScripCode, DateTime ldStart_date, string tcOptionType, string tcOption)
        {
            vCount = default(int);
            throw new NotImplementedException();
        }

        // TODO GetScripChgsExceptionUpdate (MasterService.GetScripChgsExceptionUpdate in MasterService.4.svc.cs)
        public string GetScripChgsExceptionUpdate(ScripChgsExceptionParam vScripChgsExceptionParam, string UserAction, string tcOption)
        {
            throw new NotImplementedException();
        }

        // TODO SearchScripChgsException (MasterService.SearchScripChgsException in MasterService.4.svc.cs)
        public clsZipFile SearchScripChgsException(string lcSearchstring, string lcSubString, string tcOption)
        {
            throw new NotImplementedException();
        }
    }
}
