using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllAutoDematModification : bllBase
    {
        public bllAutoDematModification(modUser user) : base(user)
        {
        }

        // TODO DirectClientDetails (MasterService.getDirectClient in DayToDayService.svc.cs)
        public clsZipFile DirectClientDetails(string tcClientCode, string tcDircCode)
        {
            throw new NotImplementedException();
        }

        // TODO DpCodedpIDDepository (MasterService.getDpCodeIDDep in DayToDayService.svc.cs)
        public clsZipFile DpCodedpIDDepository(string tcClientCode, string tcDpCode, string tcDpid)
        {
            throw new NotImplementedException();
        }

        // TODO getAutoDematModiCllist (MasterService.AutoDematCllist in DayToDayService.svc.cs)
        public clsZipFile getAutoDematModiCllist(string tcCashstring, string tcFostring, string CalledFrom, string lcFilter)
        {
            throw new NotImplementedException();
        }

        // TODO getAutoDemattradesforedit (MasterService.GetAutoDematTransModification in DayToDayService.svc.cs)
        public clsZipFile getAutoDemattradesforedit(string tcDematsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcMethod, string tcTrantype, string tcDepository, string tcExcashsettlementfilter, string tchecklockstatus)
        {
            throw new NotImplementedException();
        }

        // TODO getParticularClientDetails (MasterService.getParticularClientDetails in DayToDayService.svc.cs)
        public clsZipFile getParticularClientDetails(int vAngle, string vClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO setClienttradesforModi (MasterService.setClientradesforModi in DayToDayService.svc.cs)
        public string setClienttradesforModi(string lcFileName, string lcDematOptionType, string lcDematTransactionType, DateTime tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            throw new NotImplementedException();
        }
    }
}
