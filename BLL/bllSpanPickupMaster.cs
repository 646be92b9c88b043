/*
 * Maintains the SPAN pick-up table, which gives, per margin charge code, a percentage for each
 * exchange. Lookups search charge codes, list the rows, count exchanges per code, and load one
 * code's rows with the user's rights. ModifySpanData replaces a code's rows by deleting then
 * re-inserting them, so an edit list holds the full set of exchanges for that code.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllSpanPickupMaster : bllBase
    {
        /// <summary>
        /// The left join keeps a pick-up row whose exchange is missing from exchangemaster, with a
        /// null name. The trailing space lets callers append "where" or "order by".
        /// </summary>
        const string Rows = "select p.chargecode, p.exchangecode, e.exchangename, p.percentage from spanpickup p left join exchangemaster e using (exchangecode) ";

        public bllSpanPickupMaster(modUser user) : base(user)
        {
        }

        /// <summary>The margin charge codes whose code or name holds the string.</summary>
        public clsZipFile ChargeCodeSearch(string tcmainstring)
        {
            // The % on both sides make this a case-insensitive substring match on code or name,
            // limited to charge type 'M'. An empty string matches every code.
            return ToZipFile(GetDataTable("select chargecode, chargename from chargemaster where chargetype = 'M' and (chargecode ilike :s or chargename ilike :s) order by 1",
                Param(":s", "%" + tcmainstring + "%")));
        }

        /// <summary>Adds the rows ('A'); changes ('E') the rows of oldChargCode into those given, under their own charge code; deletes ('D') the rows of oldChargCode.</summary>
        public string ModifySpanData(List<SpanPickup> _lstSpanData, string UserOperation, string oldChargCode)
        {
            // A ' ' result is treated as an unknown action and nothing is written.
            char action = UserActionOf(UserOperation);
            if (action == ' ')
                return "Unknown action " + UserOperation;
            // Add deletes nothing. Edit and delete remove the rows of oldChargCode; when that is
            // null they fall back to the first row's charge code. Because an edit deletes first,
            // exchanges left out of the list are dropped.
            int deleted = action == 'A' ? 0 : ExecuteNonQuery("delete from spanpickup where chargecode = :old", Param(":old", oldChargCode ?? _lstSpanData?.FirstOrDefault()?.ChargeCode));
            if (action == 'D')
                return deleted + " SPAN pick-up row(s) deleted";
            int saved = 0;
            // A null list saves nothing. A repeated charge code and exchange pair updates the
            // percentage rather than failing, and the message counts each row affected.
            foreach (SpanPickup row in _lstSpanData ?? new List<SpanPickup>())
                saved += ExecuteNonQuery("insert into spanpickup values (:code, :exchange, :pct) on conflict (chargecode, exchangecode) do update set percentage = :pct",
                    Param(":code", row.ChargeCode), Param(":exchange", row.ExchangeCode), Param(":pct", row.Percentage));
            return saved + " SPAN pick-up row(s) saved";
        }

        public clsZipFile SpanPickupData(int? vRecordnumber, bool AllRecords, out int Count)
        {
            return PagedLoad(GetDataTable(Rows + "order by 1, 2"), vRecordnumber, AllRecords, out Count);
        }

        public clsZipFile SpanPickupExcel(int? vRecordnumber, bool AllRecords, out int Count)
        {
            // The Excel request returns the same rows and count as SpanPickupData.
            return SpanPickupData(vRecordnumber, AllRecords, out Count);
        }

        /// <summary>Each charge code that picks up SPAN margin, with its name and how many exchanges it picks up from.</summary>
        public clsZipFile getSpanPickUpDetails()
        {
            // The count is the number of pick-up rows, one per exchange, for each charge code.
            return ToZipFile(GetDataTable("select p.chargecode, c.chargename, count(*) as exchanges from spanpickup p left join chargemaster c using (chargecode) group by 1, 2 order by 1"));
        }

        public clsZipFile getSpanPickup(string tcChargeCode, out string[] RoleButton)
        {
            RoleButton = RoleButtons("SPAN Pick-up Master");
            return ToZipFile(GetDataTable(Rows + "where p.chargecode = :code order by 2", Param(":code", tcChargeCode)));
        }
    }
}
