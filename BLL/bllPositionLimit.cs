/*
 * Manages F&O position limits by exchange, scrip and expiry. Uploads are stored per load date, and
 * the listing shows for each scrip the limit from its latest load.
 */
using System;
using System.Globalization;
using Model;

namespace BLL
{
    public class bllPositionLimit : bllBase
    {
        public bllPositionLimit(modUser user) : base(user)
        {
        }

        public clsZipFile GetExchange()
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename from exchangemaster order by 1"));
        }

        /// <summary>The exchange's limits for the expiry, as last loaded.</summary>
        public clsZipFile GetPositionLimitlst(string ldExchange, DateTime ldExpirydate)
        {
            // distinct on with trandate desc keeps one row per scrip: the most recent load for
            // that expiry.
            return ToZipFile(GetDataTable("select distinct on (scripcode) scripcode, limitqty, trandate from positionlimit where firmnumber = :firm and exchangecode = :exch and expirydate = :expiry " +
                "order by scripcode, trandate desc", Param(":firm", User?.FirmNumber), Param(":exch", ldExchange), Param(":expiry", ldExpirydate.Date)));
        }

        /// <summary>Loads the limits of the uploaded file for tdTrandate, one a line: exchange|scrip|expiry (dd/MM/yyyy)|limit; a limit already loaded is changed.</summary>
        public string UpdatePosLimit(string tcFileName, DateTime tdTrandate)
        {
            int loaded = 0;
            // Trandate is part of the conflict key, so reloading the same date overwrites limits
            // while another date adds new rows. A date or number that does not parse throws at
            // that line and ends the loop.
            foreach (string[] field in ReadUpload(tcFileName))
                loaded += ExecuteNonQuery("insert into positionlimit values (:firm, :dt, :exch, :expiry, :scrip, :qty) on conflict (firmnumber, trandate, exchangecode, expirydate, scripcode) do update set limitqty = :qty",
                    Param(":firm", User?.FirmNumber), Param(":dt", tdTrandate.Date), Param(":exch", field[0].Trim()), Param(":scrip", field[1].Trim()),
                    Param(":expiry", DateTime.ParseExact(field[2].Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture)), Param(":qty", decimal.Parse(field[3].Trim(), CultureInfo.InvariantCulture)));
            // The count is the total of rows affected by the inserts and updates.
            return loaded + " position limit(s) loaded";
        }
    }
}
