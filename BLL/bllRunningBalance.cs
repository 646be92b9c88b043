/*
 * Works out daily debit balances and interest for the firm's clients and returns them as a zip
 * file or as a CSV report. InterestRows runs the single query that both outputs share.
 * getClientListDetails serves a client pick list sorted by a chosen column.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllRunningBalance : bllBase
    {
        public bllRunningBalance(modUser user) : base(user)
        {
        }

        /// <summary>Per client (of tcClientFilter, comma-separated; empty for all), the ledger balance at the close of each day from FromDate
        /// to ToDate: the days in debit, the sum of the daily debit balances and their interest at InterestRate % a year (365 days).</summary>
        DataTable InterestRows(RunningBalanceCriteria c, string clients)
        {
            // Each day of the range is joined to every ledger row dated on or before it, so the
            // summed amount is the balance at that day's close, and only positive (debit) balances
            // count. Example: balances 1000, 0 and 2000 over three days at 10 % give 2 debit days,
            // product 3000 and interest 3000 × 10 / 36500 = 0.82; a client with no debit day is
            // left out by the having clause.
            return GetDataTable("with x as (select l.clientcode, d.day, sum(l.amount) as balance from generate_series(cast(:from as date), cast(:to as date), interval '1 day') d(day) " +
                "join ledger l on l.voucherdate <= d.day where l.firmnumber = :firm and (:clients = '' or l.clientcode = any(string_to_array(:clients, ','))) group by 1, 2) " +
                "select x.clientcode, c.clientname, count(*) filter (where balance > 0) as debitdays, sum(greatest(balance, 0)) as debitproduct, " +
                "round(sum(greatest(balance, 0)) * cast(:rate as numeric) / 36500, 2) as interest from x left join clientmaster c on c.firmnumber = :firm and c.clientcode = x.clientcode " +
                "group by 1, 2 having sum(greatest(balance, 0)) > 0 order by 1",
                Param(":from", c.FromDate.Date), Param(":to", c.ToDate.Date), Param(":firm", User.FirmNumber), Param(":clients", (clients ?? "").Replace(" ", "")), Param(":rate", c.InterestRate));
        }

        public clsZipFile getClientListDetails(string tcMainString, string tcOrderCriteria, int tnAngleselection, int tnMarkettype)
        {
            DataTable rows = ClientPickList(tnAngleselection, tcMainString, "");
            // Sorts only when tcOrderCriteria names an existing column; otherwise, null included,
            // the rows keep the order ClientPickList gave.
            if (rows.Columns.Contains(tcOrderCriteria ?? ""))
                rows.DefaultView.Sort = tcOrderCriteria;
            return ToZipFile(rows.DefaultView.ToTable());
        }

        public clsZipFile getInterestCalculation(RunningBalanceCriteria objRunningBalanceCriteria, string tcClientFilter)
        {
            return ToZipFile(InterestRows(objRunningBalanceCriteria, tcClientFilter));
        }

        public clsZipFile getRunningBalanceDosFile(RunningBalanceCriteria objRunningBalanceCriteria, string tcClientFilter)
        {
            return WriteReportFile(InterestRows(objRunningBalanceCriteria, tcClientFilter), objRunningBalanceCriteria.FileName, "RunningBalance.csv",
                "Client,Name,Debit Days,Debit Product,Interest");
        }
    }
}
