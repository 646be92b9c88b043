/*
 * Finds the firm's depository instructions on an old execution date, narrowed by depository,
 * exchange, serial and batch ranges, and moves a chosen set to a new execution date. The save
 * takes its instruction ids from the first field of each line of an uploaded file. Both methods
 * split pledge kinds from the rest by the same flag.
 */
using System;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>dpinstruction; pledge ones (P, U) when tnPledgeinstruction is 1.</summary>
    public class bllChExecDate : bllBase
    {
        public bllChExecDate(modUser user) : base(user)
        {
        }

        public clsZipFile GetChangeExecdateDet(string tcDepository, string tcExchangecode, int tnEntireserialno, long tnStartserialno, long tnEndserialno, DateTime tdOldExecutiondate, int tnOnlybentoclient, int tnPledgeinstruction, int tnEntirebatch, long tnStartbatchnumber, long tnEndbatchnumber)
        {
            // An empty depository or exchange matches every row. The kind test compares two
            // booleans, so tnPledgeinstruction 1 keeps only kinds P and U, and any other value
            // keeps only the other kinds. The entire flags set to 1 skip their ranges, and
            // tnOnlybentoclient 0 skips the bentoclient filter.
            return ToZipFile(GetDataTable("select * from dpinstruction where firmnumber = :firm and executiondate = :od and :dep in ('', depository) and :ex in ('', exchangecode) " +
                "and kind in ('P', 'U') = (:pl = 1) and (:es = 1 or serialno between :ss and :se) and (:eb = 1 or batchno between :bs and :be) and (:ben = 0 or bentoclient) order by serialno",
                Param(":firm", User?.FirmNumber), Param(":od", tdOldExecutiondate.Date), Param(":dep", tcDepository ?? ""), Param(":ex", tcExchangecode ?? ""), Param(":pl", tnPledgeinstruction),
                Param(":es", tnEntireserialno), Param(":ss", tnStartserialno), Param(":se", tnEndserialno), Param(":eb", tnEntirebatch), Param(":bs", tnStartbatchnumber), Param(":be", tnEndbatchnumber), Param(":ben", tnOnlybentoclient)));
        }

        /// <summary>Lines: instruction ids.</summary>
        public bool SaveChangeExecDate(DateTime tdNewExecutiondate, string FileName, int tnPledgeinstruction, string tcOptionType, string tcCurrentstatus)
        {
            // Each first field is parsed as an int, so a non-numeric line throws before any row is
            // updated. An empty status matches any status. Returns true when at least one row
            // moved.
            return ExecuteNonQuery("update dpinstruction set executiondate = :nd where firmnumber = :firm and instructionid = any(:ids) and kind in ('P', 'U') = (:pl = 1) and :st in ('', status)",
                Param(":nd", tdNewExecutiondate.Date), Param(":firm", User?.FirmNumber), Param(":ids", ReadUpload(FileName).Select(f => int.Parse(f[0])).ToArray()), Param(":pl", tnPledgeinstruction), Param(":st", tcCurrentstatus ?? "")) > 0;
        }
    }
}
