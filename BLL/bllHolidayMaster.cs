/*
 * Maintains exchange holidays: a paged listing, add, change and delete keyed on exchange and date,
 * and a print file. The listing and the print file both read through Holidays, so they share
 * columns and order.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllHolidayMaster : bllBase
    {
        public bllHolidayMaster(modUser user) : base(user)
        {
        }

        DataTable Holidays()
        {
            // Holidays are not filtered by firm; they are ordered by date, then exchange.
            return GetDataTable("select exchangecode, holidaydate, description from holidaymaster order by holidaydate, exchangecode");
        }

        public clsZipFile GetHoliday(int? RecordNum, bool AllRecords, string cALLEDfOR, string OptionName, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(OptionName, "Holiday Master");
            return PagedLoad(Holidays(), RecordNum, AllRecords, out count);
        }

        /// <summary>Adds, changes (the description) or deletes the market's holiday on the date; a date the market already has is not added again.</summary>
        public string SetHoliday(DateTime HoliDate, string HoliDesc, string HoliMarket, string UserAction, string OptionName)
        {
            // The insert lists no columns, so its values follow the table's order of exchange,
            // date, description. An update changes only the description of an existing exchange
            // and date.
            return SaveByAction("Holiday of " + HoliMarket + " on " + HoliDate.ToString("dd/MM/yyyy"), UserAction,
                "insert into holidaymaster values (:market, :hdate, :descr) on conflict do nothing",
                "update holidaymaster set description = :descr where exchangecode = :market and holidaydate = :hdate",
                "delete from holidaymaster where exchangecode = :market and holidaydate = :hdate",
                Param(":market", HoliMarket), Param(":hdate", HoliDate.Date), Param(":descr", HoliDesc));
        }

        public clsZipFile getHolidayDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName, string OptionName)
        {
            // The same rows as the listing are passed with file type 1; the output type that comes
            // back is discarded.
            return PrintFile(Holidays(), tcOutputFileName, 1, "holidays", null, out _, tcCompnayName, tnNoOfCopies);
        }
    }
}
