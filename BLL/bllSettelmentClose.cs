using Model;

namespace BLL
{
    public class bllSettelmentClose : bllBase
    {
        public bllSettelmentClose(modUser user) : base(user)
        {
        }

        /// <summary>Each exchange and book type with how many settlements it has, its first and last, and the last end date.</summary>
        public clsZipFile getExchangeBookTypeDetails()
        {
            return ToZipFile(GetDataTable("select exchangecode, booktypecode, count(*) as settlements, min(settlementno) as firstsettlement, max(settlementno) as lastsettlement, " +
                "max(enddate) as lastenddate from settlementmaster where firmnumber = :firm group by exchangecode, booktypecode order by exchangecode, booktypecode",
                Param(":firm", User.FirmNumber)));
        }

        /// <summary>The settlements of the exchange and book type ('' all) ending from FromDate to ToDate, also written to tcExportfile (FileName).</summary>
        public clsZipFile getSettlement(SettlementClose o, out string tcExportfile)
        {
            System.Data.DataTable rows = GetDataTable("select exchangecode, booktypecode, settlementno, startdate, enddate, payindate, payoutdate from settlementmaster " +
                "where firmnumber = :firm and exchangecode = :exch and (:book = '' or booktypecode = :book) and enddate between :fromdate and :todate order by settlementno",
                Param(":firm", User.FirmNumber), Param(":exch", o.ExchangeCode ?? ""), Param(":book", o.BookTypeCode ?? ""), Param(":fromdate", o.FromDate.Date), Param(":todate", o.ToDate.Date));
            clsZipFile result = ToZipFile(rows);
            tcExportfile = WriteReportFile(rows, o.FileName, "settlementclose.csv", "")?.ZipName ?? "";
            return result;
        }
    }
}
