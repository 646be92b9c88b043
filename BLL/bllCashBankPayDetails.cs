using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllCashBankPayDetails : bllBase
    {
        public bllCashBankPayDetails(modUser user) : base(user)
        {
        }

        // TODO CashBankProcedure (MasterService.CashBankProcedure in DayToDayService.cs)
        public string CashBankProcedure(CashBankParam vCashBankParam)
        {
            throw new NotImplementedException();
        }

        // TODO JournalProcedure (MasterService.JournalProcedure in DayToDayService.cs)
        public string JournalProcedure(JournalParam vJournalParam)
        {
            throw new NotImplementedException();
        }

        // TODO Personalbalance (MasterService.Personalbalance in DayToDayService.cs)
        public clsZipFile Personalbalance(string vClientCode)
        {
            throw new NotImplementedException();
        }

        // TODO fnVoucherClientValidate (MasterService.fnVoucherClientValidate in DayToDayService.cs)
        public string fnVoucherClientValidate(string p_str, ref string p_msg, out string lcCode, out string AccBankDet, out string GSTDet, bool VouIncFirst, string Mode, int ApplyGST, string ServiceSate)
        {
            lcCode = default(string);
            AccBankDet = default(string);
            GSTDet = default(string);
            throw new NotImplementedException();
        }

        // TODO getCashBankEdit (MasterService.getCashBankEdit in DayToDayService.cs)
        public clsZipFile getCashBankEdit(string vVoucherNO, string Mode, string tcFinyear, out string vCBDetail, out string ContraDetail, out string CheckerMaker, string tcFilter)
        {
            vCBDetail = default(string);
            ContraDetail = default(string);
            CheckerMaker = default(string);
            throw new NotImplementedException();
        }

        // TODO getCashBankPayDetails (MasterService.CashBankPayDetails in DayToDayService.cs)
        public clsZipFile getCashBankPayDetails(string vOpt, string Mode, out string vCBDetail, out bool AllowSplJv, out string BankBalance, out string DefBranch)
        {
            vCBDetail = default(string);
            AllowSplJv = default(bool);
            BankBalance = default(string);
            DefBranch = default(string);
            throw new NotImplementedException();
        }

        // TODO getJournalEdit (MasterService.getJournalEdit in DayToDayService.cs)
        public clsZipFile getJournalEdit(string vVoucherNO, string Mode, string InvoiceNo, string tcFinyear, out string vJVDetail)
        {
            vJVDetail = default(string);
            throw new NotImplementedException();
        }

        // TODO getLastChqNoWithDRCR (MasterService.getLastChqNoWithDRCR in DayToDayService.cs)
        public string getLastChqNoWithDRCR(string AccountCode, string SeriesCode, out long LastChqNo, out string ErrorMsg)
        {
            LastChqNo = default(long);
            ErrorMsg = default(string);
            throw new NotImplementedException();
        }

        // TODO showCash (MasterService.showcash in DayToDayService.cs)
        public double showCash(string tcCashbankcode)
        {
            throw new NotImplementedException();
        }
    }
}
