/*
 * Runs the accrued and realized report through bllLDClassLibrary and, when asked, drops the rows
 * where the two amounts agree.
 */
using System;
using System.Data;
using System.IO;
using Model;

namespace BLL
{
    public class bllAccuredBrok : bllBase
    {
        public bllAccuredBrok(modUser user) : base(user)
        {
        }

        public clsZipFile getAccruedrealized(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, DateTime tdStartdate, DateTime tdEnddate, string tcDatacriteria, string tcExchangeoperation, int tnDifference, ref string p_Error)
        {
            try
            {
                clsZipFile rows = new bllLDClassLibrary(User).Accruedrealized(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan, tnEndvallan, tdStartdate, tdEnddate, tcDatacriteria, tcExchangeoperation);
                p_Error = "";
                // A null result, or any tnDifference other than 1, is passed back untouched.
                if (rows == null || tnDifference != 1)
                    return rows;
                // The rows are read back from the file named by ZipName, filtered here, and
                // wrapped anew.
                DataTable table = Compressor.DecompExecute<DataTable>(File.ReadAllBytes(getDownloadPath(rows.ZipName)));
                // Select returns a separate array, so rows can be removed while looping over it.
                foreach (DataRow row in table.Select("accrued = realized"))
                    table.Rows.Remove(row);
                return ToZipFile(table);
            }
            catch (Exception ex)
            {
                // Any failure yields null, with its message in p_Error.
                p_Error = ex.Message;
                return null;
            }
        }
    }
}
