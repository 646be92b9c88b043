/*
 * Turns each of the firm's cheque books into one row per cheque number and marks each leaf Used or
 * Unused by looking for a cash or bank ledger row with the same bank and cheque number. Both
 * public methods run that same query. One returns the table zipped, and the other prints it to a
 * file.
 */
using System.Data;
using Model;

namespace BLL
{
    public class BLLUsedUnusedCheque : bllBase
    {
        public BLLUsedUnusedCheque(modUser user) : base(user)
        {
        }

        /// <summary>Every leaf of the firm's cheque books, Used (with the bank payment that took it) or Unused.</summary>
        DataTable Leaves()
        {
            // The lateral subquery takes only the earliest ledger row by entryid, so a cheque
            // number posted twice still gives one row per leaf. The amount is negated.
            return GetDataTable(@"SELECT b.bankcode, b.fromchequeno, b.tochequeno, n AS chequeno, CASE WHEN l.entryid IS NULL THEN 'Unused' ELSE 'Used' END AS status,
  l.voucherno, l.voucherdate, -l.amount AS amount
  FROM chequebook b CROSS JOIN generate_series(b.fromchequeno, b.tochequeno) n
  LEFT JOIN LATERAL (SELECT entryid, voucherno, voucherdate, amount FROM ledger WHERE firmnumber = b.firmnumber AND cashbank AND bankcode = b.bankcode AND chequeno = CAST(n AS text)
   ORDER BY entryid LIMIT 1) l ON true
 WHERE b.firmnumber = :firm ORDER BY 1, 2, 4", Param(":firm", User.FirmNumber));
        }

        public clsZipFile getusedunusedchequedetails()
        {
            return ToZipFile(Leaves());
        }

        public clsZipFile getusedunusedDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName)
        {
            string type;
            // An output type of XML, in any case and with spaces trimmed, selects format 2.
            // Anything else, null included, selects 1.
            return PrintFile(Leaves(), ctxtFilename, (p_OutputType ?? "").Trim().ToUpper() == "XML" ? 2 : 1, "UsedUnusedCheque", null, out type, companyName, tnCopies);
        }
    }
}
