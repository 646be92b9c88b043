/*
 * Works out each sub-broker's share of the brokerage in an uploaded file and posts it as journals.
 * Shares sums the file's brokerage per client and exchange and joins it with the firm's sub-broker
 * variations. getSubBrokerage returns those shares with a summary line. UpdateSubBrokPosting adds
 * GST and TDS to each share, posts one journal per sub-broker through bllCashBankPayDetails and
 * writes the rows to a report file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    public class bllSubBrokPosting : bllBase
    {
        const string ExpenseAccount = "SUBBROK";

        public bllSubBrokPosting(modUser user) : base(user)
        {
        }

        /// <summary>Each sub-broker's share (subbrokvariation) of the brokerage in the uploaded file's lines "client|exchange|brokerage"
        /// (brokerage in field Position when given), for the clients of the branch unless tnEntirebranch is 1.</summary>
        DataTable Shares(string fileName, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker, int Position)
        {
            // Lines with the same trimmed client and exchange are added together. The amount is
            // field Position counted from 1, or the third field when Position is 0 or less, parsed
            // with the invariant culture. A non-number in that field makes decimal.Parse throw.
            var brokerage = ReadUpload(fileName).GroupBy(f => f[0].Trim() + "|" + f[1].Trim())
                .ToDictionary(g => g.Key, g => g.Sum(f => decimal.Parse(f[Position > 0 ? Position - 1 : 2], CultureInfo.InvariantCulture)));
            // tnEntirebranch 1 drops the branch filter. A non-zero tnRegisteredsubroker keeps only
            // remissiers whose SEBI registration number is non-empty.
            DataTable rows = GetDataTable("select v.subbrokercode, v.clientcode, v.exchange, v.sharepercent from subbrokvariation v join clientmaster c on c.firmnumber = v.firmnumber " +
                "and c.clientcode = v.clientcode where v.firmnumber = :firm and (:all = 1 or c.branchcode = :branch) and (:reg = 0 or v.subbrokercode in (select remissiercode from remissiermaster where firmnumber = v.firmnumber and sebiregno > ''))", Param(":firm", User.FirmNumber), Param(":all", tnEntirebranch), Param(":branch", tcBranchcode ?? ""), Param(":reg", tnRegisteredsubroker));
            var shares = new DataTable();
            shares.Columns.Add("subbrokercode");
            shares.Columns.Add("brokerage", typeof(decimal));
            shares.Columns.Add("share", typeof(decimal));
            // Variation rows with no brokerage in the file are skipped, so a sub-broker with none
            // gets no row. For clients with 10000 at 20 % and 5000 at 10 %, brokerage is 15000 and
            // share is 2000 + 500 = 2500, rounded to 2 places.
            foreach (var g in rows.Rows.Cast<DataRow>().Where(r => brokerage.ContainsKey(r["clientcode"] + "|" + r["exchange"])).GroupBy(r => (string)r["subbrokercode"]).OrderBy(g => g.Key))
            {
                decimal total = g.Sum(r => brokerage[r["clientcode"] + "|" + r["exchange"]]);
                shares.Rows.Add(g.Key, total, Math.Round(g.Sum(r => brokerage[r["clientcode"] + "|" + r["exchange"]] * (decimal)r["sharepercent"] / 100), 2));
            }
            return shares;
        }

        /// <summary>Posts each sub-broker's share in a journal: the share debited to SUBBROK and GST (18 %: IGST when its account is given,
        /// else CGST and SGST, or UGST, 9 % each) to the GST accounts, the sub-broker credited less TDS, the TDS account credited.
        /// Writes the postings to tcBrokPostingFile.</summary>
        public clsZipFile UpdateSubBrokPosting(string tcSubBrokFile, string tcBrokPostingFile, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker, int Position, int tnUseselectedSeries, double tnTdspercentage, string tcTdsperaccount, DateTime tdStartdate, DateTime tdEnddate, int tnApplygst, string tcCgstAccountcode, string tcSgstAccountcode, string tcIgstAccountcode, string tcUgstAccountcode, int tnUseStoreddata)
        {
            DataTable shares = Shares(tcSubBrokFile, tnEntirebranch, tcBranchcode, tnRegisteredsubroker, Position);
            foreach (string column in new[] { "gst", "tds", "net", "voucher" })
                shares.Columns.Add(column, column == "voucher" ? typeof(string) : typeof(decimal));
            string narration = "Sub-brokerage " + tdStartdate.ToString("dd/MM/yyyy") + " to " + tdEnddate.ToString("dd/MM/yyyy");
            var journal = new bllCashBankPayDetails(User);
            foreach (DataRow row in shares.Rows)
            {
                // Half is 9 % of the share, or 0 without GST. For a share of 2500 with GST and 10
                // % TDS, half is 225 and tds is 250, so the sub-broker's credit is 2500 + 450 -
                // 250 = 2700.
                decimal share = (decimal)row["share"], tds = Math.Round(share * (decimal)tnTdspercentage / 100, 2), half = tnApplygst == 1 ? Math.Round(share * 0.09m, 2) : 0;
                // Each line is account|debit|credit. Debits total share plus twice half, and
                // credits total net plus tds, which is the same amount, so each journal balances.
                var lines = new List<string> { ExpenseAccount + "|" + share + "|0", row["subbrokercode"] + "|0|" + (share + 2 * half - tds) };
                if (half != 0)
                    lines.AddRange(string.IsNullOrEmpty(tcIgstAccountcode) ? new[] { tcCgstAccountcode + "|" + half + "|0", (string.IsNullOrEmpty(tcUgstAccountcode) ? tcSgstAccountcode : tcUgstAccountcode) + "|" + half + "|0" }
                        : new[] { tcIgstAccountcode + "|" + 2 * half + "|0" });
                if (tds != 0)
                    lines.Add(tcTdsperaccount + "|0|" + tds);
                row["gst"] = 2 * half;
                row["tds"] = tds;
                row["net"] = share + 2 * half - tds;
                // Whatever JournalProcedure returns is stored in the voucher column.
                row["voucher"] = journal.JournalProcedure(new JournalParam { VoucherDate = tdEnddate, Narration = narration, Details = string.Join("\n", lines) });
            }
            return WriteReportFile(shares, tcBrokPostingFile, "SubBrokPosting.csv", null);
        }

        public clsZipFile getClientValidate(string tcSubstring)
        {
            return ToZipFile(ClientPickList(0, tcSubstring, ""));
        }

        public clsZipFile getExchBookDetails(DateTime tdStartDate, DateTime tdEndDate, out string[] RoleButton)
        {
            new bllLDClassLibrary(User).CommonRolesDetails("SubBrokPosting", "SubBrokPosting", "SubBrokPosting", out RoleButton);
            // Lists the exchange and book type pairs whose settlements overlap the period at any
            // point.
            return ToZipFile(GetDataTable("select distinct exchangecode, booktypecode from settlementmaster where firmnumber = :firm and startdate <= :edate and enddate >= :sdate order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":sdate", tdStartDate.Date), Param(":edate", tdEndDate.Date)));
        }

        public clsZipFile getSubBrokerage(string FileName, int tnEntirebranch, string tcBranchcode, int tnRegisteredsubroker, int Position, ref string mResult)
        {
            DataTable shares = Shares(FileName, tnEntirebranch, tcBranchcode, tnRegisteredsubroker, Position);
            mResult = shares.Rows.Count + " sub-brokers, share " + shares.Rows.Cast<DataRow>().Sum(r => (decimal)r["share"]).ToString(CultureInfo.InvariantCulture);
            return ToZipFile(shares);
        }
    }
}
