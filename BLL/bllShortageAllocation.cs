using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllShortageAllocation : bllBase
    {
        public bllShortageAllocation(modUser user) : base(user)
        {
        }

        // TODO ExportIntMktShort (MasterService.ExportIntMktShort in DayToDayService.5.svc.cs)
        public clsZipFile ExportIntMktShort(string FileName)
        {
            throw new NotImplementedException();
        }

        // TODO GetInternalCode (MasterService.GetInternalCode in DayToDayService.3.svc.cs)
        public clsZipFile GetInternalCode(string InternalCode)
        {
            throw new NotImplementedException();
        }

        // TODO GetShortageXMLFile (MasterService.GetShortageXMLFile in DayToDayService.3.svc.cs)
        public clsZipFile GetShortageXMLFile(string FileName, string FilePath, string FilterCriteria, string tcInternalcode, DateTime tdPayoutdate)
        {
            throw new NotImplementedException();
        }

        // TODO InternalMarketShortage (MasterService.ShortageAllocation in DayToDayService.3.svc.cs)
        public clsZipFile InternalMarketShortage(string SettlementFilter, string Exchange, string BookType, int Settlement, int AllowReduction, string InternalCode, string tcProductfilter, DateTime tdMarketdate, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getInterMktShort (MasterService.getInterMktShort in DayToDayService.5.svc.cs)
        public clsZipFile getInterMktShort(string SettlementFilter, string Exchange, string BookType, int Settlement, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
