using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBankPledgeMaster : bllBase
    {
        public bllBankPledgeMaster(modUser user) : base(user)
        {
        }

        // TODO BankPledgeScripSave (MasterService.BankPledgeScripSave in MasterService.3.svc.cs)
        public string BankPledgeScripSave(string tcXmlFile, string tcPledgeeCode, string tcPledgeeName, int tnExchPledge)
        {
            throw new NotImplementedException();
        }

        // TODO BankPledgeUpdateDelete (MasterService.BankPledgeUpdateDelete in MasterService.3.svc.cs)
        public string BankPledgeUpdateDelete(string tcOptionType, string tcPledgeCode, string tcPledgeName, double tnFunding, string tcAgreementNo, DateTime tdClosureDt, string tcDpCode, string tcDpId, int tnPreference, int tnExchange)
        {
            throw new NotImplementedException();
        }

        // TODO SearchBankPledgeMaster (MasterService.SearchBankPledgeMaster in MasterService.3.svc.cs)
        public clsZipFile SearchBankPledgeMaster(string lcSearchstring, string lcSubString)
        {
            throw new NotImplementedException();
        }

        // TODO getBankPledgeMaster (MasterService.getBankPledgeMaster in MasterService.3.svc.cs)
        public clsZipFile getBankPledgeMaster(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcPledgeCode, out string[] RoleButton)
        {
            vCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getBankPledgeScrip (MasterService.getBankPledgeScrip in MasterService.3.svc.cs)
        public clsZipFile getBankPledgeScrip(string tcPledgeeCode, int tnExchPledge)
        {
            throw new NotImplementedException();
        }

        // TODO getPOAPledgeeScrip (MasterService.getPOAPledgeeScrip in MasterService.3.svc.cs)
        public clsZipFile getPOAPledgeeScrip(string tcDPCode, string tcDPID, int ExchangeMargin, DateTime dApplyDate)
        {
            throw new NotImplementedException();
        }
    }
}
