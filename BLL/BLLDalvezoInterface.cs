/*
 * Reads a firm's ledger vouchers for a date range, either as a zipped table or through
 * bllService1's export, which returns a file name.
 */
using System;
using Model;

namespace BLL
{
    public class BLLDalvezoInterface : bllBase
    {
        public BLLDalvezoInterface(modUser user) : base(user)
        {
        }

        public clsZipFile DalvezoInterface(string tcFirmNumber, DateTime tdStartDate, DateTime tdEndDate)
        {
            return ToZipFile(GetDataTable("select voucherno, voucherdate, vouchertype, clientcode, exchangecode, amount, narration from ledger " +
                "where firmnumber = :firm and voucherdate between :fromdate and :todate order by voucherdate, entryid",
                Param(":firm", string.IsNullOrEmpty(tcFirmNumber) ? User.FirmNumber : tcFirmNumber), Param(":fromdate", tdStartDate.Date), Param(":todate", tdEndDate.Date)));
        }

        public string ExportDalvezoInterface(string tcFirmNumber, DateTime tdStartDate, DateTime tdEndDate)
        {
            string message = "";
            // The service takes one pipe-joined argument, firm|start|end with dates as yyyy-MM-dd;
            // an empty firm falls back to the user's firm.
            string file = new bllService1(User).LD_DalvezoInterface((string.IsNullOrEmpty(tcFirmNumber) ? User.FirmNumber : tcFirmNumber) + "|" + tdStartDate.ToString("yyyy-MM-dd") + "|" +
                tdEndDate.ToString("yyyy-MM-dd"), "", ref message);
            // An empty file name means failure, and the message filled by reference becomes the
            // exception text.
            if (file == "")
                throw new InvalidOperationException(message);
            return file;
        }
    }
}
