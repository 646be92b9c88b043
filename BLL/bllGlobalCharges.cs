/*
 * Maintains per-client charge rates in globalcharges for the user's firm. It offers a paged list
 * joined to charge names, an insert, update or delete chosen by the user action, the charge master
 * grid, and a grid of every master charge with one client's rate. Role buttons for the screen are
 * returned alongside the list.
 */
using Model;

namespace BLL
{
    public class bllGlobalCharges : bllBase
    {
        public bllGlobalCharges(modUser user) : base(user)
        {
        }

        /// <summary>The charges of lcClientCode (of every client when it is empty), with the charges' names.</summary>
        public clsZipFile GetGlobalChargesDetails(int? RecordNum, bool AllRecords, string lcClientCode, string tcOptionType, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Global Charges");
            // An empty or null client code matches every client. The left join keeps charges
            // missing from the charge master, with a null name. PagedLoad then returns the page
            // asked for and the total count.
            return PagedLoad(GetDataTable("select g.clientcode, g.chargecode, c.chargename, g.rate from globalcharges g left join chargemaster c on c.chargecode = g.chargecode " +
                "where g.firmnumber = :firm and coalesce(:client, '') in ('', g.clientcode) order by 1, 2", Param(":firm", User?.FirmNumber), Param(":client", lcClientCode)),
                RecordNum, AllRecords, out count);
        }

        public string GetGlobalChargesUpdate(getglobalcharges vGlobalParm, string UserAction)
        {
            // SaveByAction picks one of the three statements by UserAction. The insert uses "on
            // conflict do nothing", so an existing charge keeps its rate and only the update
            // statement changes it.
            return SaveByAction("Charge " + vGlobalParm.ChargeCode + " of " + vGlobalParm.ClientCode, UserAction,
                "insert into globalcharges values (:firm, :client, :charge, :rate) on conflict do nothing",
                "update globalcharges set rate = :rate where firmnumber = :firm and clientcode = :client and chargecode = :charge",
                "delete from globalcharges where firmnumber = :firm and clientcode = :client and chargecode = :charge",
                Param(":firm", User?.FirmNumber), Param(":client", vGlobalParm.ClientCode), Param(":charge", vGlobalParm.ChargeCode), Param(":rate", vGlobalParm.Rate));
        }

        public clsZipFile getChargesMasterGrid()
        {
            return ToZipFile(GetDataTable("select chargecode, chargename, chargetype from chargemaster order by 1"));
        }

        /// <summary>Every charge of the charge master with the client's rate (null where it has none).</summary>
        public clsZipFile getChargesUpdateGrid(string lcClientCode)
        {
            // The client and firm conditions are in the join, so every master charge appears, with
            // a null rate where the client has none.
            return ToZipFile(GetDataTable("select c.chargecode, c.chargename, g.rate from chargemaster c left join globalcharges g " +
                "on g.chargecode = c.chargecode and g.firmnumber = :firm and g.clientcode = :client order by 1", Param(":firm", User?.FirmNumber), Param(":client", lcClientCode)));
        }
    }
}
