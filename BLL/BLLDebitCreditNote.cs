using System.Data;
using Model;

namespace BLL
{
    public class BLLDebitCreditNote : bllBase
    {
        public BLLDebitCreditNote(modUser user) : base(user)
        {
        }

        /// <summary>Accounts whose code starts with main: the firm's own (setupaccounts) with tcOpType A, else its clients.</summary>
        public clsZipFile getDebitCreditNoteDetails(string tcOpType, string tcMainstring)
        {
            return ToZipFile((tcOpType ?? "").Trim().ToUpper().StartsWith("A") ? Accounts(tcMainstring, false) : ClientPickList(0, tcMainstring, ""));
        }

        /// <summary>Cash and bank accounts (setupaccounts with a bank) whose code starts with main.</summary>
        public clsZipFile getCashBankClient(string tcMainstring)
        {
            return ToZipFile(Accounts(tcMainstring, true));
        }

        DataTable Accounts(string main, bool bank)
        {
            return GetDataTable("select accountcode, accountname, bankcode from setupaccounts where firmnumber = :firm and accountcode ilike :main || '%' and (not :bank or bankcode is not null) order by 1",
                Param(":firm", User?.FirmNumber), Param(":main", main ?? ""), Param(":bank", bank));
        }
    }
}
