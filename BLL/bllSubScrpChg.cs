/*
 * Lists a firm's client subscription charges and the charge codes they use, and posts the charges
 * running on a date as one journal voucher in the ledger. GetSubScrpCharge inserts the client
 * debits and the offsetting credit in a single SQL statement, then writes the inserted rows to a
 * report file and returns them.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    /// <summary>Clients' subscription charges (subscriptioncharge, by chargemaster code) and their journal.</summary>
    public class bllSubScrpChg : bllBase
    {
        public bllSubScrpChg(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Rows are ordered by client, then charge code, then start date.
        /// </summary>
        public clsZipFile FillSubscriptionCharges()
        {
            return ToZipFile(GetDataTable("select s.clientcode, c.clientname, s.chargecode, m.chargename, s.amount, s.fromdate, s.todate from subscriptioncharge s " +
                "left join clientmaster c on c.firmnumber = s.firmnumber and c.clientcode = s.clientcode left join chargemaster m on m.chargecode = s.chargecode " +
                "where s.firmnumber = :firm order by 1, 3, 6", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>The charge codes that subscriptions use.</summary>
        public clsZipFile getlookup()
        {
            return ToZipFile(GetDataTable("select m.chargecode, m.chargename from chargemaster m where m.chargecode in (select chargecode from subscriptioncharge where firmnumber = :firm) order by 1",
                Param(":firm", User?.FirmNumber)));
        }

        /// <summary>
        /// Posts the charges running on tdTransactiondate (of the codes in tcChargesfilter, comma-separated, empty for all) as one journal on tdJournaldate,
        /// numbered in the series tcSeriescode: each client debited its charges, tcOffsetaccount credited their total; with tcSpecialjv "Y" the rows carry
        /// tcSpecialbooktypecode and settlement tnSpecialvallan. Returns the journal's rows, also written to tcFilepath (tcOutputfile).
        /// </summary>
        public clsZipFile GetSubScrpCharge(DateTime tdTransactiondate, int tnDatasessionid, string tcFilepath, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, DateTime tdJournaldate, string tcSpecialbooktypecode, int tnSpecialvallan, out string tcOutputfile, string tcChargesfilter)
        {
            // Only a trimmed "Y" in any case sets the special book type and settlement; null or
            // any other value leaves both ledger columns null.
            bool special = (tcSpecialjv ?? "").Trim().ToUpperInvariant() == "Y";
            // A charge counts when the transaction date lies between its from and to dates, and an
            // empty to date means it is still running. The voucher number is the series plus one
            // more than the count of distinct vouchers already starting with it, so SC1 and SC2 in
            // the ledger give SC3. Each client's charges are summed into one row, and the offset
            // account gets the negated total: X with 100 and 50 and Y with 200 give 150, 200 and
            // -350. When no charge runs, having count(*) > 0 drops the offset row and nothing is
            // inserted.
            DataTable journal = GetDataTable(@"with c as (select clientcode, sum(amount) as amount from subscriptioncharge where firmnumber = :firm and :tdate between fromdate and coalesce(todate, :tdate)
    and (:charges = '' or chargecode = any(string_to_array(:charges, ','))) group by clientcode),
v as (select :series || (select count(distinct voucherno) + 1 from ledger where firmnumber = :firm and voucherno like :series || '%') as no),
r as (select clientcode, amount from c union all select :offset, -sum(amount) from c having count(*) > 0)
insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, exchangecode, booktypecode, settlementno, amount, narration)
select :firm, :finyear, v.no, 'JV', :jdate, r.clientcode, :exch, :booktype, :settlement, r.amount, :narration from r, v
returning voucherno, voucherdate, clientcode, amount, narration",
                Param(":firm", User?.FirmNumber), Param(":finyear", User?.FinancialYear), Param(":tdate", tdTransactiondate.Date), Param(":charges", tcChargesfilter ?? ""),
                Param(":series", (tcSeriescode ?? "").Trim()), Param(":offset", tcOffsetaccount), Param(":jdate", tdJournaldate.Date), Param(":exch", tcExchcode),
                Param(":booktype", special ? tcSpecialbooktypecode : null), Param(":settlement", special ? tnSpecialvallan : (int?)null),
                Param(":narration", string.Join(" ", new[] { tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4 }).Trim()));
            // The report writer gets a copy of the inserted rows, so the table returned below is a
            // separate object.
            clsZipFile file = WriteReportFile(journal.Copy(), tcFilepath, "SubscriptionCharges.csv", null);
            // When no file is written, the output name is empty rather than null.
            tcOutputfile = file == null ? "" : file.ZipName;
            return ToZipFile(journal);
        }
    }
}
