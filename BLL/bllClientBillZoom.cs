/*
 * Shows a client's bill line by line. It reuses bllClientBill.Bills with per-scrip lines for one
 * settlement range and client, and totals the nets into debit, credit and net figures. It also
 * looks up the start settlement's end date and book type name. The rows are returned, or written
 * to a CSV file when only a download is asked.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    public class bllClientBillZoom : bllBase
    {
        public bllClientBillZoom(modUser user) : base(user)
        {
        }

        /// <summary>tcFirmValue names the firm (else the user's); tlJustdownload writes the lines to a file.</summary>
        public clsZipFile Olebilldisplay(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, int tnIgnoreexchange, bool tlJustdownload, bool tlFullscripname, string tcClientcode, string tcOperationtype, string tcFirmValue, out double BillZoomTotalDr, out double BillZoomTotalCr, out string BillZoomTotalNet, out string BookTypeName, out DateTime SettlementDate)
        {
            // Either flag clears the exchange, which Bills and the settlement lookup both treat as
            // every exchange.
            string exchange = tnEntireexchange == 1 || tnIgnoreexchange == 1 ? "" : tcExchangecode ?? "", bookType = tnEntirebooktype == 1 ? "" : tcBooktypecode ?? "";
            string firm = string.IsNullOrWhiteSpace(tcFirmValue) ? User.FirmNumber : tcFirmValue;
            // byDate 0 with an empty settlement list applies only the settlement range, and an end
            // settlement of 0 removes that range too.
            DataTable rows = new bllClientBill(User).Bills(tnIgnorefirmnumber == 1, exchange, bookType, tnStartsettlement, tnEndSettlement, 0, DateTime.MinValue, DateTime.MaxValue, "",
                tcClientcode, "", "", "", "", "", 0, tnAngleselection, true, "", firm, tlFullscripname);
            // Positive nets are amounts the client owes. For nets 100 and -40, TotalDr is 100,
            // TotalCr is 40 and TotalNet is "60.00". The invariant culture keeps the decimal point
            // independent of the server locale.
            var nets = rows.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["net"])).ToList();
            BillZoomTotalDr = nets.Where(n => n > 0).Sum();
            BillZoomTotalCr = -nets.Where(n => n < 0).Sum();
            BillZoomTotalNet = nets.Sum().ToString("0.00", CultureInfo.InvariantCulture);
            // With a blank exchange or book type, several settlements may share the number, and
            // the earliest end date is taken.
            DataTable setl = GetDataTable(@"select enddate, coalesce(booktypename, booktypecode) from settlementmaster left join booktypemaster using (exchangecode, booktypecode)
 where firmnumber = :firm and :ex in ('', exchangecode) and :bt in ('', booktypecode) and settlementno = :s order by 1 limit 1",
                Param(":firm", firm), Param(":ex", exchange), Param(":bt", bookType), Param(":s", tnStartsettlement));
            // With no settlement row, the date is DateTime.MinValue and the book type name falls
            // back to the code passed in.
            SettlementDate = setl.Rows.Count == 0 ? DateTime.MinValue : (DateTime)setl.Rows[0][0];
            BookTypeName = setl.Rows.Count == 0 ? bookType : (string)setl.Rows[0][1];
            return tlJustdownload ? WriteReportFile(rows, "", "BillZoom_" + SafeFileName(tcClientcode, "client") + ".csv", "") : ToZipFile(rows);
        }
    }
}
