using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllAutoCshBnk : bllBase
    {
        public bllAutoCshBnk(modUser user) : base(user)
        {
        }

        /// <summary>The firm's banks to post receipts to, and the user's buttons on the screen.</summary>
        public clsZipFile getMasterDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Auto Cash Bank");
            return ToZipFile(GetDataTable("select bankcode, bankname from bankmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>The client's name; "Client ... not found" when the firm has none.</summary>
        public string fnClientValidate(String p_str, String p_Error)
        {
            return MissingClient(p_str) ?? Convert.ToString(ExecuteScalar("select clientname from clientmaster where firmnumber = :firm and clientcode = :code",
                Param(":firm", User.FirmNumber), Param(":code", p_str)));
        }

        /// <summary>The client and its bank accounts, each row tagged with the grid row it is for.</summary>
        public clsZipFile getClientDetails(int tnRowHandle, string tcClientCode, ref string p_Error)
        {
            p_Error = MissingClient(tcClientCode) ?? "";
            return ToZipFile(GetDataTable("select :row as rowhandle, c.clientcode, c.clientname, c.branchcode, a.bankcode, a.accountno, a.ifsccode from clientmaster c " +
                "left join clientbankaccount a on a.firmnumber = c.firmnumber and a.clientcode = c.clientcode where c.firmnumber = :firm and c.clientcode = :code order by a.isdefault desc",
                Param(":row", tnRowHandle), Param(":firm", User.FirmNumber), Param(":code", tcClientCode)));
        }

        /// <summary>Receipts posted to the bank (its book) with the cheque, in the cheque number or as the narration.</summary>
        public clsZipFile getChequeDetails(string tcAcCode, string tcCheque, ref string p_Error)
        {
            DataTable rows = GetDataTable("select voucherno, voucherdate, clientcode, -amount as amount, narration from ledger where firmnumber = :firm " +
                "and :bank in (booktypecode, bankcode) and :chq in (chequeno, narration) and amount < 0 order by entryid",
                Param(":firm", User.FirmNumber), Param(":bank", tcAcCode), Param(":chq", tcCheque));
            p_Error = rows.Rows.Count == 0 ? "Cheque " + tcCheque + " not found" : "";
            return ToZipFile(rows);
        }

        /// <summary>The clients of the branch ('' all) whose code, or with tnCorrelate 1 name, holds the filter.</summary>
        public clsZipFile getClientFilter(int tnCorrelate, string tcSeriesBrCode, string tcSearchFilter, ref string p_Error)
        {
            DataTable rows = GetDataTable("select clientcode, clientname, branchcode from clientmaster where firmnumber = :firm and :br in ('', branchcode) " +
                "and case when :c = 1 then clientname else clientcode end ilike '%' || :f || '%' order by 1",
                Param(":firm", User.FirmNumber), Param(":br", tcSeriesBrCode ?? ""), Param(":c", tnCorrelate), Param(":f", tcSearchFilter ?? ""));
            p_Error = rows.Rows.Count == 0 ? "No client found" : "";
            return ToZipFile(rows);
        }

        public String UpdateAutoCashBank(String p_ComionStr, String p_LoginDet, String p_Str, ref String p_msg)
        {
            return new bllService1(User).AutoCashBank(p_ComionStr, p_LoginDet, p_Str, null, null, null, User.FirmNumber, User.FinancialYear, ref p_msg);
        }
    }
}
