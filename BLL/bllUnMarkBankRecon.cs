using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllUnMarkBankRecon : bllBase
    {
        public bllUnMarkBankRecon(modUser user) : base(user)
        {
        }

        /// <summary>The specification lines (scripcode|specification) of the uploaded scrip master file for the scrips traded in the settlement, with their net quantity.</summary>
        public clsZipFile GetMCXContract(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcScripmasterfile)
        {
            List<string[]> lines = ReadUpload(tcScripmasterfile);
            return ToZipFile(GetDataTable("select f.code as scripcode, f.spec, sum(t.quantity) as quantity from unnest(:codes, :specs) as f(code, spec) join trades t on t.scripcode = f.code " +
                "where t.firmnumber = :firm and t.exchangecode = :ex and :bt in ('', t.booktypecode) and t.settlementno = :st group by 1, 2 order by 1",
                Param(":codes", lines.Select(l => l[0].Trim()).ToArray()), Param(":specs", lines.Select(l => l.Length > 1 ? l[1] : "").ToArray()),
                Param(":firm", User.FirmNumber), Param(":ex", tcExchangecode), Param(":bt", tcBooktypecode ?? ""), Param(":st", tnSettlement)));
        }

        /// <summary>Unreconciles the ledger rows listed (by entryid) and drops their statement lines; the rows unmarked.</summary>
        public clsZipFile UnMarkBankReco(List<UnMarkBankReconData> lstUnMarkBankReco, string OptionName)
        {
            return ToZipFile(GetDataTable("with u as (update ledger set reconciled = false, clearancedate = null where firmnumber = :firm and reconciled and entryid = any(:ids) " +
                "returning entryid, voucherno, clientcode, amount), d as (delete from bankstatement b using u where b.entryid = u.entryid) select * from u order by entryid",
                Param(":firm", User.FirmNumber), Param(":ids", lstUnMarkBankReco.Select(r => r.EntryId).ToArray())));
        }

        /// <summary>Reconciles the bank's unreconciled row of each response line's cheque and amount, cleared on its date. Returns every line with
        /// the voucher it matched; loOutFile the lines that matched none.</summary>
        public clsZipFile getBankResponse(List<UnMarkBankReconData> lstBankResponse, out clsZipFile loOutFile)
        {
            DataTable rows = GetDataTable(@"with r as (select * from unnest(:bank, :chq, :amt, :d) as t(bank, chq, amt, d)),
u as (update ledger l set reconciled = true, clearancedate = r.d from r where l.firmnumber = :firm and l.clientcode = r.bank and l.chequeno = r.chq and l.amount = r.amt and not l.reconciled
 returning l.voucherno, l.clientcode, l.chequeno)
select r.bank, r.chq as chequeno, r.amt as amount, r.d as clearancedate, u.voucherno from r left join u on u.clientcode = r.bank and u.chequeno = r.chq order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":bank", lstBankResponse.Select(r => r.BankCode).ToArray()), Param(":chq", lstBankResponse.Select(r => r.ChequeNo).ToArray()),
                Param(":amt", lstBankResponse.Select(r => r.Amount).ToArray()), Param(":d", lstBankResponse.Select(r => r.ClearanceDate.Date).ToArray()));
            DataTable unmatched = rows.Clone();
            foreach (DataRow row in rows.Select("voucherno is null"))
                unmatched.ImportRow(row);
            loOutFile = WriteExportFile("BankResponse_" + getFileName() + ".csv", unmatched, ",", true);
            return ToZipFile(rows);
        }
    }
}
