/*
 * Upserts bank branches from an uploaded pipe-separated file into rtgsbankmaster, keyed by IFSC
 * code, and reports how many rows were written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllImportBankMICR : bllBase
    {
        public bllImportBankMICR(modUser user) : base(user)
        {
        }

        /// <summary>Adds or updates the MICR file's "ifsc|bank|branch|city|state|address|micr" bank branches.</summary>
        public string GetImportHairCut(string tcFilename)
        {
            // Fields f[1] to f[7] go into the table's columns in order. A repeated IFSC code
            // overwrites every other field, and the count includes both inserted and updated rows.
            int rows = ExecuteNonQuery(@"insert into rtgsbankmaster select f[1], f[2], f[3], f[4], f[5], f[6], f[7] from uploadrows(:f)
 on conflict (ifsccode) do update set bankname = excluded.bankname, branch = excluded.branch, city = excluded.city, state = excluded.state, address = excluded.address, micrcode = excluded.micrcode",
                Param(":f", FileText(tcFilename)));
            return rows + " bank(s) imported";
        }
    }
}
