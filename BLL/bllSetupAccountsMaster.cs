using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllSetupAccountsMaster : bllBase
    {
        public bllSetupAccountsMaster(modUser user) : base(user)
        {
        }

        /// <summary>The firm's setup accounts whose code and name, joined by a space, hold both strings, with their bank's name.</summary>
        DataTable Accounts(string main = "", string sub = "")
        {
            return GetDataTable(@"select a.accountcode, a.accountname, a.bankcode, b.bankname, a.bankaccountno, a.uniqueno
  from setupaccounts a left join bankmaster b using (firmnumber, bankcode)
 where a.firmnumber = :firm and a.accountcode || ' ' || coalesce(a.accountname, '') ilike '%' || :main || '%' and a.accountcode || ' ' || coalesce(a.accountname, '') ilike '%' || :sub || '%'
 order by a.accountcode", Param(":firm", User?.FirmNumber), Param(":main", main ?? ""), Param(":sub", sub ?? ""));
        }

        /// <summary>Print file of the accounts holding lcMainString: XML when tnFileType is 2, else CSV; p_OutputType says which.</summary>
        public clsZipFile GetDosSetupAccountsMaster(string lcMainString, string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            return PrintFile(Accounts(lcMainString), tcfilename, tnFileType, "SetupAccounts", "Account,Name,Bank,Bank Name,Bank Account,Unique No", out p_OutputType, tcFirmname, tncopies);
        }

        /// <summary>Adds, changes or deletes an account; an added account without a UniqueNo takes the firm's next one.</summary>
        public string GetSetupAccountMasterUpdate(SetupAccountsParam vSetupAccountsParam, string UserAction)
        {
            return SaveByAction("Account " + vSetupAccountsParam.AccountCode, UserAction,
                @"insert into setupaccounts select :firm, :code, :name, :bank, :acno, coalesce(:uno, (select coalesce(max(uniqueno), 0) + 1 from setupaccounts where firmnumber = :firm))
    on conflict do nothing",
                "update setupaccounts set accountname = :name, bankcode = :bank, bankaccountno = :acno, uniqueno = coalesce(:uno, uniqueno) where firmnumber = :firm and accountcode = :code",
                "delete from setupaccounts where firmnumber = :firm and accountcode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", vSetupAccountsParam.AccountCode), Param(":name", vSetupAccountsParam.AccountName),
                Param(":bank", vSetupAccountsParam.BankCode), Param(":acno", vSetupAccountsParam.BankAccountNo), Param(":uno", vSetupAccountsParam.UniqueNo));
        }

        public clsZipFile GetSetupAccountsDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Setup Accounts");
            return ToZipFile(Accounts());
        }

        /// <summary>A View of the accounts; CsvFileName names a CSV file of all of them in the download folder.</summary>
        public clsZipFile GetSetupAccountsMaster(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string CsvFileName, out int SearchRecNo)
        {
            DataTable rows = Accounts();
            CsvFileName = WriteReportFile(rows.Copy(), Guid.NewGuid().ToString("N") + ".csv", "", null)?.ZipName;
            return ViewLoad(rows, vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out SearchRecNo);
        }

        /// <summary>The next unique number for a bank account of the firm.</summary>
        public clsZipFile GetSetupBankUniqueNo()
        {
            return ToZipFile(GetDataTable("select coalesce(max(uniqueno), 0) + 1 as uniqueno from setupaccounts where firmnumber = :firm", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile SearchSetupAccountMaster(string lcSearchstring, string lcSubString)
        {
            return ToZipFile(Accounts(lcSearchstring, lcSubString));
        }
    }
}
