/*
 * Lists a firm's special valuation rows and changes or deletes one row at a time, picked by its
 * rowid and the firm number.
 */
using Model;

namespace BLL
{
    /// <summary>Securities valued at a rate and haircut of their own; each row is named by its rowid, which stands for Oracle's ROWID.</summary>
    public class bllDistinctValuation : bllBase
    {
        public bllDistinctValuation(modUser user) : base(user)
        {
        }

        public clsZipFile GetDistinctValuation(out string[] RoleButton)
        {
            RoleButton = RoleButtons("DistinctValuation");
            return ToZipFile(GetDataTable("select d.rowid, d.scripcode, s.scripname, d.valuationrate, d.haircut from distinctvaluation d left join scripmaster s on s.scripcode = d.scripcode " +
                "where d.firmnumber = :firm order by d.scripcode, d.rowid", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>UpdatingString "D" (Delete) deletes the row; otherwise it holds "valuation rate|haircut" for the row.</summary>
        public string UpDelDistinctValuation(string UpdatingString, string ROWID)
        {
            // int.Parse throws on a null or non-numeric id, before any statement runs.
            int rowId = int.Parse(ROWID);
            if (UserActionOf(UpdatingString) == 'D')
                return ExecuteNonQuery("delete from distinctvaluation where rowid = :id and firmnumber = :firm", Param(":id", rowId), Param(":firm", User?.FirmNumber)) == 0 ? "Row " + ROWID + " not found" : "Row " + ROWID + " deleted";
            // The delete needs no values. For an update, "12.5|3" gives rate 12.5 and haircut 3,
            // parsed with the invariant culture so a point is always the decimal mark.
            string[] values = (UpdatingString ?? "").Split('|');
            // A wrong number of parts returns this message without touching the database.
            if (values.Length != 2)
                return "Expected rate|haircut, got " + UpdatingString;
            // Both statements also test the firm, so a row of another firm reports not found.
            return ExecuteNonQuery("update distinctvaluation set valuationrate = :rate, haircut = :haircut where rowid = :id and firmnumber = :firm",
                Param(":rate", decimal.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture)), Param(":haircut", decimal.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture)),
                Param(":id", rowId), Param(":firm", User?.FirmNumber)) == 0 ? "Row " + ROWID + " not found" : "Row " + ROWID + " changed";
        }
    }
}
