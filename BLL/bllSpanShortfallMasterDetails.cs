using Model;

namespace BLL
{
    public class bllSpanShortfallMasterDetails : bllBase
    {
        public bllSpanShortfallMasterDetails(modUser user) : base(user)
        {
        }

        /// <summary>The charge codes starting with tcChargeCode, with their shortfall percentage where one is set.</summary>
        public clsZipFile Chargecodedet(string tcChargeCode)
        {
            return ToZipFile(GetDataTable("select c.chargecode, c.chargename, s.shortfallpercent from chargemaster c left join spanshortfall s using (chargecode) where c.chargecode ilike :code order by 1",
                Param(":code", tcChargeCode + "%")));
        }

        /// <summary>The shortfall percentage of the charge code (of every code when it is empty); with a record number, only the row at it.</summary>
        public clsZipFile GetDetail(string tcChargeCode, double lnRecNo, string tcCalledFor, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcCalledFor, "SPAN Shortfall Master");
            int count;
            return PagedLoad(GetDataTable("select s.chargecode, c.chargename, s.shortfallpercent from spanshortfall s left join chargemaster c using (chargecode) where :code in ('', s.chargecode) order by 1",
                Param(":code", tcChargeCode ?? "")), (int)lnRecNo, lnRecNo < 1, out count);
        }

        /// <summary>Adds ('A'), changes ('E') or deletes ('D') a charge code's shortfall percentage.</summary>
        public string SetSpanshortper(ShortFallMasterSC _List, string tcUseraction)
        {
            char action = UserActionOf(tcUseraction);
            if (action == ' ')
                return "Unknown action " + tcUseraction;
            int rows = ExecuteNonQuery(action == 'A' ? "insert into spanshortfall values (:code, :pct) on conflict do nothing"
                : action == 'E' ? "update spanshortfall set shortfallpercent = :pct where chargecode = :code" : "delete from spanshortfall where chargecode = :code",
                Param(":code", _List.ChargeCode), Param(":pct", _List.ShortfallPercent));
            return rows + " shortfall percentage(s) " + "added changed deleted".Split()["AED".IndexOf(action)];
        }
    }
}
