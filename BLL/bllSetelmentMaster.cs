/*
 * Keeps the user's firm's settlement rows, keyed by exchange, book type and settlement number, and
 * reads them back in three shapes: as a grid, as a list with each settlement's holidays, and as a
 * printable report. Saving builds one key parameter set and one where clause, and shares them
 * between the sign-off update and the insert, update and delete statements handed to SaveByAction.
 * Each read method runs its own query filtered by User.FirmNumber. It then passes the DataTable to
 * ToZipFile or PrintFile, or writes it as a text file in the download path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Model.TransactionModel;

namespace BLL
{
    public class bllSetelmentMaster : bllBase
    {
        public bllSetelmentMaster(modUser user) : base(user)
        {
        }

        /// <summary>Adds, changes or deletes the settlement by UserAction; "Control sign off" signs it off.</summary>
        public string ExProcSettleMast(SettelmentParam vGetProcSettleParam, string UserAction)
        {
            SettelmentParam s = vGetProcSettleParam;
            // A null exchange or book type code binds as "" instead of null, because a null bound
            // value never satisfies the = comparisons in the where clause.
            var key = new[] { Param(":firm", User.FirmNumber), Param(":exch", s.ExchangeCode ?? ""), Param(":book", s.BookTypeCode ?? ""), Param(":no", s.SettlementNo) };
            // Prefix of every returned message; for example, exchange "X", book "B" and settlement
            // 12 give "Settlement X/B/12".
            string what = "Settlement " + s.ExchangeCode + "/" + s.BookTypeCode + "/" + s.SettlementNo;
            // Starts with a space so it can be appended directly to the update and delete
            // statements.
            const string where = " where firmnumber = :firm and exchangecode = :exch and booktypecode = :book and settlementno = :no";
            // Any action starting with "Control", in any case, only sets the flag and returns
            // before SaveByAction. A null action counts as "" and falls through. Zero rows updated
            // means no row had the key.
            if ((UserAction ?? "").StartsWith("Control", StringComparison.OrdinalIgnoreCase))
                return ExecuteNonQuery("update settlementmaster set signedoff = true" + where, key) == 0 ? what + " not found" : what + " signed off";
            // The insert ignores a key that already exists. Start and end dates are bound without
            // their time, and a missing payin or payout date is bound as DBNull.
            return SaveByAction(what, UserAction,
                "insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate, payindate, payoutdate) " +
                "values (:firm, :exch, :book, :no, :startdate, :enddate, :payin, :payout) on conflict do nothing",
                "update settlementmaster set startdate = :startdate, enddate = :enddate, payindate = :payin, payoutdate = :payout" + where,
                "delete from settlementmaster" + where,
                key.Concat(new[] { Param(":startdate", s.StartDate.Date), Param(":enddate", s.EndDate.Date),
                    Param(":payin", (object)s.PayinDate ?? DBNull.Value), Param(":payout", (object)s.PayoutDate ?? DBNull.Value) }).ToArray());
        }

        /// <summary>Each settlement of the book type ('' all) with its dates and the exchange's holidays from its start to its payout.</summary>
        public clsZipFile getClearingExchdet(string tcExchange, string tcBooktypecode)
        {
            // The correlated subquery joins the exchange's holidays from startdate to payoutdate,
            // or to enddate when payout is null. Each holiday appears as YYYY-MM-DD, a space and
            // its description, separated by ", " in date order; no holidays gives null. A book
            // type of '' lists every book type.
            return ToZipFile(GetDataTable("select s.booktypecode, s.settlementno, s.startdate, s.enddate, s.payindate, s.payoutdate, " +
                "(select string_agg(to_char(h.holidaydate, 'YYYY-MM-DD') || ' ' || coalesce(h.description, ''), ', ' order by h.holidaydate) from holidaymaster h " +
                "where h.exchangecode = s.exchangecode and h.holidaydate between s.startdate and coalesce(s.payoutdate, s.enddate)) as holidays " +
                "from settlementmaster s where s.firmnumber = :firm and s.exchangecode = :exch and (:book = '' or s.booktypecode = :book) order by s.startdate, s.settlementno",
                Param(":firm", User.FirmNumber), Param(":exch", tcExchange ?? ""), Param(":book", tcBooktypecode ?? "")));
        }

        /// <summary>The settlements as a text report in tncopies copies split by form feeds (XML when tnFileType is 2); null when none.</summary>
        public clsZipFile getDosReportSettelmentMaster(string tcExchange, string tcBooktype, int tnFileType, int tncopies, string tcfilename, out string p_OutputType)
        {
            // The book type must match exactly here, so '' selects only rows whose code is empty.
            DataTable rows = GetDataTable("select settlementno, startdate, enddate, payindate, payoutdate from settlementmaster " +
                "where firmnumber = :firm and exchangecode = :exch and booktypecode = :book order by settlementno",
                Param(":firm", User.FirmNumber), Param(":exch", tcExchange ?? ""), Param(":book", tcBooktype ?? ""));
            // PrintFile sets p_OutputType itself on this path.
            if (tnFileType == 2)
                return PrintFile(rows, tcfilename, 2, "settlementmaster", "", out p_OutputType);
            // The out value is assigned before any return: "" when there are no rows, "TXT"
            // otherwise.
            p_OutputType = rows.Rows.Count == 0 ? "" : "TXT";
            if (rows.Rows.Count == 0)
                return null;
            // Missing payin or payout dates arrive as DBNull and print as blanks.
            Func<object, string> date = d => d is DateTime ? ((DateTime)d).ToString("dd/MM/yyyy") : "";
            var page = new List<string> { "Settlement Master  " + tcExchange + " " + tcBooktype, "Settlement  Start       End         Pay-in      Payout" };
            // The first four columns are padded left-aligned to ten characters, so each printed
            // line lines up under the two header lines.
            page.AddRange(rows.Rows.Cast<DataRow>().Select(r => string.Format("{0,-10}  {1,-10}  {2,-10}  {3,-10}  {4}", r[0], date(r[1]), date(r[2]), date(r[3]), date(r[4]))));
            string fileName = SafeFileName(tcfilename, "settlementmaster.txt");
            // Math.Max makes a copy count of 0 or less still write one copy. Copies are joined by
            // form feeds, so 3 copies contain 2 form feeds, and each copy ends with a newline.
            File.WriteAllText(getDownloadPath(fileName), string.Join("\f", Enumerable.Repeat(string.Join(Environment.NewLine, page) + Environment.NewLine, Math.Max(1, tncopies))));
            // The returned object carries only the file name.
            return new clsZipFile { ZipName = fileName };
        }

        public clsZipFile getSettelmentMasterDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Settlement Master");
            // Unlike the other reads, this one covers every exchange and book type and includes
            // the signedoff flag.
            return ToZipFile(GetDataTable("select exchangecode, booktypecode, settlementno, startdate, enddate, payindate, payoutdate, signedoff from settlementmaster " +
                "where firmnumber = :firm order by exchangecode, booktypecode, settlementno", Param(":firm", User.FirmNumber)));
        }
    }
}
