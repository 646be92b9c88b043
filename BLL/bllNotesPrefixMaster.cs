using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllNotesPrefixMaster : bllBase
    {
        public bllNotesPrefixMaster(modUser user) : base(user)
        {
        }

        // TODO GetNotesPrefix (MasterService.GetNotesPrefix in MasterService.svc.cs)
        public clsZipFile GetNotesPrefix(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetSettlementDetails (MasterService.getSettlementDetails in MasterService.svc.cs)
        public clsZipFile GetSettlementDetails(string tcExchangecode, string tcBooktypecode, int tnSettlement)
        {
            throw new NotImplementedException();
        }

        // TODO SetNotesPrefix (MasterService.SetNotesPrefix in MasterService.svc.cs)
        public string SetNotesPrefix(string exchange, string booktype, string groupcode, int settlement, string billprefix, string contprefix, string deliprefix, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getNotesDosFile (MasterService.getNotesDosFile in MasterService.svc.cs)
        public clsZipFile getNotesDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            throw new NotImplementedException();
        }
    }
}
