using System.Data;
using Model;

namespace BLL
{
    public class bllCmsBank : bllBase
    {
        public bllCmsBank(modUser user) : base(user)
        {
        }

        public clsZipFile CMSBankData(int? vRecordnumber, bool AllRecords, string tcOptionName, out int Count)
        {
            return PagedLoad(CmsBanks(), vRecordnumber, AllRecords, out Count);
        }

        public string DataModifyOperation(modCMSBank mParams, string UserAction, string tcOptionName)
        {
            return SaveByAction("CMS bank " + mParams.CmsBankCode, UserAction,
                "insert into cmsbank values (:firm, :code, :name, :bank, :acct) on conflict do nothing",
                "update cmsbank set cmsbankname = :name, bankcode = :bank, accountno = :acct where firmnumber = :firm and cmsbankcode = :code",
                "delete from cmsbank where firmnumber = :firm and cmsbankcode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", mParams.CmsBankCode), Param(":name", mParams.CmsBankName), Param(":bank", mParams.BankCode), Param(":acct", mParams.AccountNo));
        }

        public clsZipFile GetCMSBank(int? vRecordnumber, bool AllRecords, string tcOptionName, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionName, "CMS Bank Master");
            return PagedLoad(CmsBanks(), vRecordnumber, AllRecords, out vCount);
        }

        /// <summary>The rows for the client's export: all of them, or the one at vRecordnumber when it is given.</summary>
        public clsZipFile GetCMSBankExcel(int? vRecordnumber, string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "CMS Bank Master");
            return PagedLoad(CmsBanks(), vRecordnumber, vRecordnumber == null, out int count);
        }

        /// <summary>
        /// The CMS bank save of the screen that sends a FullIntroducerMaster. That model (another group's) holds no CMS bank
        /// members in this build, so nothing can be read from it and nothing is saved: the answer says so, by UserAction.
        /// </summary>
        /// <summary>Saves the CMS bank that the master passed names: its code and name, bank code and bank account.</summary>
        public string GetCmsBankDetails(FullIntroducerMaster vExchParam, string UserAction)
        {
            return DataModifyOperation(new modCMSBank { CmsBankCode = vExchParam.IntroducerCode, CmsBankName = vExchParam.IntroducerName, BankCode = vExchParam.BankCode, AccountNo = vExchParam.BankAccount },
                UserAction, "CMS Bank Master");
        }

        public clsZipFile getBankCodeDetails()
        {
            return ToZipFile(GetDataTable("select bankcode, bankname from bankmaster where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        DataTable CmsBanks()
        {
            return GetDataTable("select c.cmsbankcode, c.cmsbankname, c.bankcode, b.bankname, c.accountno from cmsbank c left join bankmaster b on b.firmnumber = c.firmnumber and b.bankcode = c.bankcode " +
                "where c.firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber));
        }
    }
}
