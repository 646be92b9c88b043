/*
 * Lists a firm's clients from RiskFactorRows for a date with a positive ledger balance, and flags
 * chosen clients as defaulters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class BLLDefaulterTag : bllBase
    {
        public BLLDefaulterTag(modUser user) : base(user)
        {
        }

        public clsZipFile getClientdefaulter(DateTime dtTrDate)
        {
            DataTable rows = RiskFactorRows(User?.FirmNumber, "", dtTrDate, 0);
            // Select returns an array, so rows can be removed from the table inside the loop.
            foreach (DataRow row in rows.Select("ledgerbalance <= 0"))
                rows.Rows.Remove(row);
            return ToZipFile(rows);
        }

        public string updateDefTag(List<string> lstDefaulter)
        {
            // A null list joins to "", which splits to no codes and updates nothing; the affected
            // count starts the message.
            return ExecuteNonQuery("update clientmaster set defaulter = true where firmnumber = :firm and clientcode = any(string_to_array(:codes, ','))",
                Param(":firm", User?.FirmNumber), Param(":codes", string.Join(",", lstDefaulter ?? new List<string>()))) + " client(s) tagged as defaulters";
        }
    }
}
