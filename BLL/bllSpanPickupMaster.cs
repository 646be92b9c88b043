using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllSpanPickupMaster : bllBase
    {
        public bllSpanPickupMaster(modUser user) : base(user)
        {
        }

        // TODO ChargeCodeSearch (MasterService.ChargeCodeSearch in MasterService.cs)
        public clsZipFile ChargeCodeSearch(string tcmainstring)
        {
            throw new NotImplementedException();
        }

        // TODO ModifySpanData (MasterService.ModifySpanData in MasterService.cs)
        public string ModifySpanData(List<SpanPickup> _lstSpanData, string UserOperation, string oldChargCode)
        {
            throw new NotImplementedException();
        }

        // TODO SpanPickupData (MasterService.SpanPickup in MasterService.cs)
        public clsZipFile SpanPickupData(int? vRecordnumber, bool AllRecords, out int Count)
        {
            Count = default(int);
            throw new NotImplementedException();
        }

        // TODO SpanPickupExcel (MasterService.SpanPickupExcelSc in MasterService.cs)
        public clsZipFile SpanPickupExcel(int? vRecordnumber, bool AllRecords, out int Count)
        {
            Count = default(int);
            throw new NotImplementedException();
        }

        // TODO getSpanPickUpDetails (MasterService.getSpanPickUpDetails in MasterService.cs)
        public clsZipFile getSpanPickUpDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getSpanPickup (MasterService.getSExchangeDetails in MasterService.cs)
        public clsZipFile getSpanPickup(string tcChargeCode, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
