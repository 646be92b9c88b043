using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllTurnoverChargesRefund : bllBase
    {
        public bllTurnoverChargesRefund(modUser user) : base(user)
        {
        }

        // TODO ChequeBounceChargesDetails (MasterService.ChequeBounceChargesDetails in DayToDayService.5.svc.cs)
        public clsZipFile ChequeBounceChargesDetails(getTurnChargesRefund param, out string tcOutputfile, out clsZipFile lozip, out clsZipFile JvOutFile)
        {
            tcOutputfile = default(string);
            lozip = default(clsZipFile);
            JvOutFile = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO GetProductBrokerage (MasterService.getProductFOBrokerage in DayToDayService.5.svc.cs)
        public string GetProductBrokerage(getTurnChargesRefund TurnChargesRefund)
        {
            throw new NotImplementedException();
        }

        // TODO SaveChequeBounceChargesDetails (MasterService.SaveChequeBounceChargesDetails in DayToDayService.5.svc.cs)
        public clsZipFile SaveChequeBounceChargesDetails(getTurnChargesRefund param, string tcChequexmlfile, out clsZipFile JvOutFile)
        {
            JvOutFile = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO bllTurnoverChargesRefundFill (MasterService.getTurnoverChargesDetails in DayToDayService.5.svc.cs)
        public clsZipFile bllTurnoverChargesRefundFill(string tcOption)
        {
            throw new NotImplementedException();
        }

        // TODO getTurnChargesRefund (MasterService.getTurnoChargesRefundDetails in DayToDayService.5.svc.cs)
        public clsZipFile getTurnChargesRefund(getTurnChargesRefund TurnChargesRefund, out string tcOutputfile, out clsZipFile SaveFile, out string jvSaveFileMsg, out string jvFileSave, out string dpFileSave, out string CsvFileName)
        {
            tcOutputfile = default(string);
            SaveFile = default(clsZipFile);
            jvSaveFileMsg = default(string);
            jvFileSave = default(string);
            dpFileSave = default(string);
            CsvFileName = default(string);
            throw new NotImplementedException();
        }
    }
}
