/*
 * Sets clients' active flag in bulk from an uploaded file, and lists delivery trades with each
 * brokerage rate checked against MaxBrokerage. Delivery feeds both the zipped view of chosen
 * settlements and a printed report of settlements running on a date.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class BLLDelChk : bllBase
    {
        public BLLDelChk(modUser user) : base(user)
        {
        }

        /// <summary>The file's "client|flag" lines: Y, 1 or true makes the client active, anything else inactive.</summary>
        public string SaveActiveflag(string lcFileName)
        {
            // Lines with fewer than two fields are skipped. Each line runs its own update and the
            // counts are summed, so an unknown client adds 0 and a repeated one counts twice. The
            // flag is trimmed and upper-cased, so "y" sets true and "N" false.
            int saved = ReadUpload(lcFileName).Where(f => f.Length > 1).Sum(f => ExecuteNonQuery("update clientmaster set active = :on, modifieddate = current_date where firmnumber = :firm and clientcode = :c",
                Param(":on", new[] { "Y", "1", "TRUE" }.Contains(f[1].Trim().ToUpper())), Param(":firm", User.FirmNumber), Param(":c", f[0].Trim())));
            return saved + " active flag(s) saved";
        }

        /// <summary>The delivery trades of the settlements given (else of those open on the date), their brokerage % checked against the highest allowed.</summary>
        DataTable Delivery(string settlements, DateTime? open)
        {
            // brokperc is brokerage over trade value in percent, and nullif turns a zero value
            // into null instead of a division error. E.g. 100 at 50 is 5000; brokerage 25 is 0.5%,
            // and with a maximum of 0.4 the limit is 20, so it is EXCESS. A maximum of 0 or less
            // marks every trade OK. :any 0 applies the date test, which excludes trades without a
            // settlementmaster row.
            return GetDataTable("select t.exchangecode, t.booktypecode, t.settlementno, t.clientcode, t.scripcode, t.quantity, t.rate, abs(t.quantity * t.rate) tradevalue, t.brokerage, " +
                "round(t.brokerage * 100 / nullif(abs(t.quantity * t.rate), 0), 4) brokperc, case when :max > 0 and t.brokerage > :max * abs(t.quantity * t.rate) / 100 then 'EXCESS' else 'OK' end status " +
                "from trades t left join settlementmaster s using (firmnumber, exchangecode, booktypecode, settlementno) where t.firmnumber = :firm and not t.nodelivery and " + bllTransactionDeletion.SettlementIn +
                " and (:any = 1 or :dt between s.startdate and s.enddate) order by 1, 2, 3, 4, 5",
                Param(":firm", User.FirmNumber), Param(":setl", bllTransactionDeletion.Keys(settlements)), Param(":max", MaxBrokerage()), Param(":any", open.HasValue ? 0 : 1), Param(":dt", (open ?? DateTime.Today).Date));
        }

        public clsZipFile getDeliverybrokeragecheck(string tcSettlementfilter)
        {
            // A null date sets :any to 1, so only the settlement filter applies.
            return ToZipFile(Delivery(tcSettlementfilter, null));
        }

        public clsZipFile DosDelChkFileCreation(string cZipFileName, string calledFor, int tnCopies, string CompName, string tcOutputFilename, DateTime tcTransactionDate)
        {
            string outputType;
            // Passing the transaction date keeps only settlements running on that date; the output
            // type is discarded.
            return PrintFile(Delivery("", tcTransactionDate), tcOutputFilename, 1, "DelBrokCheck", null, out outputType, CompName, tnCopies);
        }
    }
}
