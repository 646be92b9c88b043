/*
 * Maintains the pledgee master: it adds, changes or deletes a pledgee by code, and lists the
 * master paged or printed.
 */
using Model;

namespace BLL
{
    public class bllPledgeeMaster : bllBase
    {
        /// <summary>
        /// The grid and the print use the same query, so their columns line up with the print
        /// header.
        /// </summary>
        const string Rows = "select pledgeecode, pledgeename, dpid, boid from pledgeemaster order by pledgeecode";

        public bllPledgeeMaster(modUser user) : base(user)
        {
        }

        /// <summary>Adds, changes or deletes (by UserAction) the pledgee.</summary>
        public string GetPledgeeDetails(SCGetPledgeeMaster vPledgeeParam, string UserAction)
        {
            // If the code already exists, the insert does nothing rather than failing. Update and
            // delete match on the pledgee code alone.
            return SaveByAction("Pledgee " + vPledgeeParam.PledgeeCode, UserAction, "insert into pledgeemaster (pledgeecode, pledgeename, dpid, boid) values (:code, :name, :dpid, :boid) on conflict do nothing",
                "update pledgeemaster set pledgeename = :name, dpid = :dpid, boid = :boid where pledgeecode = :code", "delete from pledgeemaster where pledgeecode = :code",
                Param(":code", vPledgeeParam.PledgeeCode), Param(":name", vPledgeeParam.PledgeeName), Param(":dpid", vPledgeeParam.DpId), Param(":boid", vPledgeeParam.BoId));
        }

        public clsZipFile GetPledgeeMaster(int? RecordNum, bool AllRecords, string tcCalledFor, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcCalledFor, "Pledgee Master");
            return PagedLoad(GetDataTable(Rows), RecordNum, AllRecords, out count);
        }

        public clsZipFile getPledgeeDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            string outputType;
            // The header names follow the four columns of Rows in order.
            return PrintFile(GetDataTable(Rows), tcOutputFileName, 1, "PledgeeMaster", "Pledgee Code,Pledgee Name,DP ID,BO ID", out outputType, tcCompnayName, tnNoOfCopies);
        }
    }
}
