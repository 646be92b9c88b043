using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllUltimateStatusDelivery : bllBase
    {
        public bllUltimateStatusDelivery(modUser user) : base(user)
        {
        }

        // TODO getGeneralUltimateStatusDetails (MasterService.getGeneralUltimateStatusDetails in QweryDataService.cs)
        public clsZipFile getGeneralUltimateStatusDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getNetFinalClientList (MasterService.getNetFinalClientList in QweryDataService.cs)
        public clsZipFile getNetFinalClientList(int _Angleselection, string _Ordercriteria, string _MainString, DateTime tdPoadate)
        {
            throw new NotImplementedException();
        }

        // TODO getNetFinalDelivery (MasterService.getNetFinalDelivery in QweryDataService.cs)
        public clsZipFile getNetFinalDelivery(int tnAngleselection, string tcFirmFilter, DateTime tdStartdate, int tnProductgroup, string tcClientfilter, string tcScripfilter, int tnLoginfirm, string _ProductFilter, int tnOnlymismatch, bool IsDashBoad)
        {
            throw new NotImplementedException();
        }

        // TODO getUltimateDosFile (MasterService.getUltimateDosFile in QweryDataService.cs)
        public clsZipFile getUltimateDosFile(string ClientCode, UltimateStatusDeliveryCriteria objUltimateStatusDeliveryCriteria)
        {
            throw new NotImplementedException();
        }
    }
}
