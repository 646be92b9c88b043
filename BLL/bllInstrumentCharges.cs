/*
 * Reads and writes the firm's charge rate for each exchange and instrument pair in
 * instrumentcharges, and every query is limited to the current user's firm number. The stored
 * charges are paged with instrument names joined in. Another query offers every exchange paired
 * with every firm instrument as candidate rows. A save hands SaveByAction an insert, an update and
 * a delete statement together with the user action.
 */
using Model;

namespace BLL
{
    public class bllInstrumentCharges : bllBase
    {
        public bllInstrumentCharges(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The left join keeps a charge whose instrument code has no instrumentmaster row, and its
        /// name comes back null; rows are sorted by exchange, then instrument.
        /// </summary>
        public clsZipFile GetIntruCharge(int? vRecordnumber, bool AllRecords, string tcOptionType, out int vCount)
        {
            return PagedLoad(GetDataTable("select c.exchangecode, c.instrumentcode, i.instrumentname, c.chargerate from instrumentcharges c left join instrumentmaster i " +
                "on i.firmnumber = c.firmnumber and i.instrumentcode = c.instrumentcode where c.firmnumber = :firm order by 1, 2", Param(":firm", User?.FirmNumber)),
                vRecordnumber, AllRecords, out vCount);
        }

        /// <summary>Every exchange with every instrument of the firm, the pairs a charge is set for.</summary>
        public clsZipFile LoadExchInstru()
        {
            return ToZipFile(GetDataTable("select e.exchangecode, i.instrumentcode, i.instrumentname from exchangemaster e cross join instrumentmaster i where i.firmnumber = :firm order by 1, 2",
                Param(":firm", User?.FirmNumber)));
        }

        public string SaveInstrumentDetails(modInstruChargesParam modInstruCharge, string UserAction)
        {
            var c = modInstruCharge;
            // The label names the pair, e.g. "Instrument charge NSE ABC"; an insert that collides
            // with an existing key is skipped by on conflict do nothing instead of raising an
            // error.
            return SaveByAction("Instrument charge " + c.ExchangeCode + " " + c.InstrumentCode, UserAction,
                "insert into instrumentcharges values (:firm, :exch, :instr, :rate) on conflict do nothing",
                "update instrumentcharges set chargerate = :rate where firmnumber = :firm and exchangecode = :exch and instrumentcode = :instr",
                "delete from instrumentcharges where firmnumber = :firm and exchangecode = :exch and instrumentcode = :instr",
                Param(":firm", User?.FirmNumber), Param(":exch", c.ExchangeCode), Param(":instr", c.InstrumentCode), Param(":rate", c.ChargeRate));
        }
    }
}
