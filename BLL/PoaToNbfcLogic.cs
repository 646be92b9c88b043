using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class PoaToNbfcLogic : bllBase
    {
        public PoaToNbfcLogic(modUser user) : base(user)
        {
        }

        // TODO getDPDetAndFirmNum (MasterService.getDPDetAndFirmNum in DayToDayService.4.svc.cs)
        public clsZipFile getDPDetAndFirmNum(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getExchangeOfDate (MasterService.getExchangeOfDate in DayToDayService.4.svc.cs)
        public clsZipFile getExchangeOfDate(DateTime tdTransactiondate)
        {
            throw new NotImplementedException();
        }

        // TODO poaofftobeninstruction (MasterService.poaofftobeninstruction in DayToDayService.4.svc.cs)
        public clsZipFile poaofftobeninstruction(DateTime tdPoadate, string tcDpid, string tcDepository, string tcBackend, DateTime tdExecutiondate, string tcBendpid, string tcBendpcode, string tcSecuritiesfirmno)
        {
            throw new NotImplementedException();
        }

        // TODO poaofftonbfcUpdation (MasterService.poaofftonbfcUpdation in DayToDayService.4.svc.cs)
        public string poaofftonbfcUpdation(string tcFilePOAOffToNBFC, string tcExchCode, string tcBookType, int tnVallan, string tcTransferType, DateTime tdTranDate, string tcBendpid, string tcBendpcode, double tnToBeHold, string tcSecuritiesFirm)
        {
            throw new NotImplementedException();
        }

        // TODO poatonbfcUpdation (MasterService.poatonbfcUpdation in DayToDayService.4.svc.cs)
        public string poatonbfcUpdation(string tcFilePOAtoNBFC, string tcIsNegligible, DateTime tdPoadate, string tcExchCode, string tcBookType, int tnVallan, DateTime tdTranDate, string tcBendpid, string tcBendpcode, double tnToBeHold, string tcSecuritiesFirm, string tcTransferType, string tcReasonForTransfer)
        {
            throw new NotImplementedException();
        }

        // TODO poatonbfcinstruction (MasterService.poatonbfcinstruction in DayToDayService.4.svc.cs)
        public clsZipFile poatonbfcinstruction(DateTime tdPoadate, string tcTransfercritieria, DateTime tdExecutiondate, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnBenapprovedscrips, string tcBendpid, string tcBendpcode, string tcSecuritiesFirmnumber, double tnMarketcap)
        {
            throw new NotImplementedException();
        }
    }
}
