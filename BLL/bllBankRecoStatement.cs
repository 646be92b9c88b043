using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllBankRecoStatement : bllBase
    {
        public bllBankRecoStatement(modUser user) : base(user)
        {
        }

        /// <summary>A bank ledger row (clientcode the bank code) still open on :d: not reconciled, or (:made 0) cleared after :d.</summary>
        internal const string Open = "(not l.reconciled or :made = 0 and l.clearancedate > :d)";

        /// <summary>The open rows of the bank (every bank of the firm when blank) dated up to asOf, of the financial year (any when blank), each with its bank's
        /// book balance and the bank balance (book less the open rows).</summary>
        internal DataTable Reco(string bank, DateTime asOf, int recoMade, string year)
        {
            return GetDataTable(@"select * from (select l.clientcode bankcode, l.entryid, l.voucherno, l.voucherdate, l.chequeno, greatest(l.amount, 0) debit, greatest(-l.amount, 0) credit, l.narration,
 " + Open + @" isopen, sum(l.amount) over w bookbalance, sum(l.amount) over w - sum(case when " + Open + @" then l.amount else 0 end) over w bankbalance
 from ledger l where l.firmnumber = :firm and (l.clientcode = :bank or :bank = '' and l.clientcode in (select bankcode from bankmaster where firmnumber = :firm))
 and l.voucherdate <= :d and (:py = '' or l.financialyear = :py) window w as (partition by l.clientcode)) r where isopen order by 1, voucherdate, entryid",
                Param(":firm", User.FirmNumber), Param(":bank", bank ?? ""), Param(":d", asOf.Date), Param(":made", recoMade), Param(":py", year ?? ""));
        }

        /// <summary>The firm's banks with their book balance and open rows of the financial year (any when blank).</summary>
        public clsZipFile getBankRecoClient(string PreFinancialYear)
        {
            return ToZipFile(GetDataTable(@"select b.bankcode, b.bankname, coalesce(sum(l.amount), 0) bookbalance, count(l.entryid) filter (where not l.reconciled) openentries from bankmaster b
 left join ledger l on l.firmnumber = b.firmnumber and l.clientcode = b.bankcode and (:py = '' or l.financialyear = :py) where b.firmnumber = :firm group by 1, 2 order by 1",
                Param(":firm", User.FirmNumber), Param(":py", PreFinancialYear ?? "")));
        }

        public clsZipFile getBankreco(string tcBankcode, DateTime tdOpendate, int tnRecomade, string PreFinancialYear, int tnUsevaluedate)
        {
            return ToZipFile(Reco(tcBankcode ?? "", tdOpendate, tnRecomade, PreFinancialYear));
        }

        public clsZipFile getDosBankreco(string tcBankcode, string tcBankName, DateTime tdOpendate, int tnRecomade, string tcfilename, int tncopies, int tnFileType, string tcFirmname, bool gcSetupDate, bool gcSetupTime, string PreFinancialYear, out string p_OutputType)
        {
            return PrintFile(Reco(tcBankcode ?? "", tdOpendate, tnRecomade, PreFinancialYear), tcfilename, tnFileType, "BankReco", null, out p_OutputType, (tcFirmname + " " + tcBankName).Trim(), tncopies);
        }
    }
}
