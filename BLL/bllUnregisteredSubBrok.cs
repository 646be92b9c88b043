/*
 * Computes brokerage shares for sub-brokers with no non-empty registration number in the firm, and
 * journals them. Shares is the one query behind both the report and the save. The report runs it
 * for the given clients over a date range. The save wraps it in a CTE that builds a negative
 * amount per sub-broker and one balancing positive row for the offset account, then inserts them
 * into the ledger.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllUnregisteredSubBrok : bllBase
    {
        public bllUnregisteredSubBrok(modUser user) : base(user)
        {
        }

        /// <summary>Per client, sub-broker and exchange, the brokerage and the share of sub-brokers with no registration in the firm.</summary>
        const string Shares = "select clientcode, subbrokercode, exchangecode, sum(brokerage) as brokerage, round(sum(brokerage) * sharepercent / 100, 2) as share from trades join subbrokvariation " +
            "using (firmnumber, clientcode) where exchange = exchangecode and firmnumber = :firm and subbrokercode not in (select remissiercode from remissiermaster where firmnumber = :firm and sebiregno > '') and " +
            "clientcode = any(string_to_array(:cl, ',')) and tradedate between :d1 and :d2 and :ex in ('', exchangecode) and (:prod = 0 or productcode = :prod || '') group by 1, 2, 3, " +
            "sharepercent";

        /// <summary>
        /// The pick list is sorted by OrderCriteria through bllFinanceScreen.Sorted before zipping.
        /// </summary>
        public clsZipFile getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria, string tcMainstring, string tcSubstring, string tcBackend) =>
            ToZipFile(bllFinanceScreen.Sorted(ClientPickList(tnAngleselection, tcMainstring, tcSubstring), OrderCriteria));

        /// <summary>
        /// Clientcode is a comma-separated list bound as :cl. The empty exchange and product 0
        /// switch those filters off, so every exchange and product counts.
        /// </summary>
        public clsZipFile getUnregisteredSubBrok(string Clientcode, DateTime ldStartDate, DateTime ldEndDate) => ToZipFile(GetDataTable(Shares + " order by 1, 2, 3", Param(":firm", User.FirmNumber),
            Param(":cl", Clientcode), Param(":d1", ldStartDate.Date), Param(":d2", ldEndDate.Date), Param(":ex", ""), Param(":prod", 0)));

        /// <summary>Journals the shares of the clients the file lists against the offset account.</summary>
        public clsZipFile SaveUnRegisteredSubBrok(DateTime tdStartdate, DateTime tdEndDate, int tnDatasessionid, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcOffsetaccount, out string tcOutputfile, int tnProductcode, string tcProducttype, string tcBackend, string tcXmlFilename, out clsZipFile SaveFile)
        {
            // Each sub-broker gets the negated sum of its shares and the offset account gets the
            // total, so shares of 40 and 60 give -40, -60 and +100. Zero amounts are skipped and
            // entries are dated the end date. Clients come from each uploaded line's first field;
            // the narration lines are joined with spaces and trimmed.
            DataTable rows = GetDataTable("with s as (" + Shares + "), j as (select subbrokercode, -sum(share) as amount from s group by 1 union all select :off, sum(share) from s) insert into ledger " +
                "(firmnumber, voucherno, vouchertype, voucherdate, clientcode, amount, narration, seriescode) select :firm, :tag || (select max(entryid) + 1 from ledger), 'JV', :d2, subbrokercode, " +
                "amount, :nar, :sr from j where amount <> 0 returning voucherno, clientcode, amount", Param(":firm", User.FirmNumber), Param(":cl", string.Join(",", ReadUpload(tcXmlFilename).Select(f => f[0]))),
                Param(":d1", tdStartdate.Date), Param(":d2", tdEndDate.Date), Param(":ex", tcExchcode ?? ""), Param(":prod", tnProductcode), Param(":off", tcOffsetaccount),
                Param(":tag", tcSeriestag ?? ""), Param(":sr", tcSeriescode), Param(":nar", string.Join(" ", tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4).Trim()));
            // SaveFile and tcOutputfile come from the same report file; a null file leaves
            // tcOutputfile null.
            tcOutputfile = (SaveFile = WriteReportFile(rows, "UnregSubBrok.csv", "", null))?.ZipName;
            return ToZipFile(rows);
        }
    }
}
