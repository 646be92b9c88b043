using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllAutoPayVoucher : bllBase
    {
        public bllAutoPayVoucher(modUser user) : base(user)
        {
        }

        // TODO AutoPayVoucherDetails (MasterService.AutoPayVoucherDetails in DayToDayService.3.svc.cs)
        public clsZipFile AutoPayVoucherDetails(out string FinUptoDate)
        {
            FinUptoDate = default(string);
            throw new NotImplementedException();
        }

        // TODO payauto (MasterService.payauto in DayToDayService.3.svc.cs)
        public clsZipFile payauto(DateTime tdVoucherdate, DateTime tdEffectivedate, DateTime tdLastdate, int tnDatasessionid, int tnIgnoreamount, string tcSeriescode, string tcBackend, int tnSeriescorrelate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, int tnSettleselect, int tnVoucherno, string tcCqddno, string tcClientcategory, string tcBankcode, int tnIncludefobal, string tcBranchFile, int tnClearbalance, int tnIncludemargin, int tnEntirebank, string tcClientbankcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashsettlementfilter, int tnEntireOperation, string tcOperationcode, int tnIgnoreAdhoc, int tnProducbreakup, out string lcFirstex, out string lcSecondex, int tnIgnoreNriclient, int tnNRILogic, int tnIgnoresebimtf)
        {
            lcFirstex = default(string);
            lcSecondex = default(string);
            throw new NotImplementedException();
        }

        // TODO payautoSave (MasterService.payautoSave in DayToDayService.3.svc.cs)
        public clsZipFile payautoSave(DateTime tdVoucherdate, DateTime tdStartdate, string tcXmlFile, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno, bool tlAutoBankpickup, int tnRtgsgeneratechequeno, string tcCliTransferfile, int tnProducbreakup, int tnPaymentpurpose)
        {
            throw new NotImplementedException();
        }
    }
}
