/*
 * Maintains rtgsbankmaster, a directory of bank branches keyed by IFSC code with no firm column.
 * It offers a paged listing, a search, changes through SaveByAction and a printable report. All
 * readers share Select, so the report headings in getRTGSBankDosFile must follow its column order.
 */
using Model;

namespace BLL
{
    public class bllRTGSBankMaster : bllBase
    {
        const string Select = "select ifsccode, bankname, branch, city, state, address, micrcode from rtgsbankmaster";

        public bllRTGSBankMaster(modUser user) : base(user)
        {
        }

        public clsZipFile GetRTGSBankMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            // A blank option type falls back to "RTGSBankMaster" when looking up role buttons.
            RoleButton = RoleButtons(string.IsNullOrWhiteSpace(tcOptionType) ? "RTGSBankMaster" : tcOptionType);
            return PagedLoad(GetDataTable(Select + " order by ifsccode"), RecordNum, AllRecords, out count);
        }

        /// <summary>Adds, changes or deletes the bank branch the IFSC code names.</summary>
        public string SetRTGSBankMaster(string RTGSBankName, string IFSCCode, string Branch, string City, string State, string RTGSBankAddress, string MICRcode, string UserAction)
        {
            // The values are bound in the table's column order. Inserting an IFSC that already
            // exists does nothing.
            return SaveByAction("IFSC " + IFSCCode, UserAction, "insert into rtgsbankmaster values (:ifsc, :name, :branch, :city, :state, :address, :micr) on conflict do nothing",
                "update rtgsbankmaster set bankname = :name, branch = :branch, city = :city, state = :state, address = :address, micrcode = :micr where ifsccode = :ifsc",
                "delete from rtgsbankmaster where ifsccode = :ifsc",
                Param(":ifsc", IFSCCode), Param(":name", RTGSBankName), Param(":branch", Branch), Param(":city", City),
                Param(":state", State), Param(":address", RTGSBankAddress), Param(":micr", MICRcode));
        }

        public clsZipFile getBankSearch(string lcSearchFilter)
        {
            // The filter is wrapped in % for a case-insensitive substring match across four
            // columns. A null or empty filter becomes "%%" and matches every row.
            return ToZipFile(GetDataTable(Select + " where ifsccode ilike :f or bankname ilike :f or branch ilike :f or city ilike :f order by ifsccode", Param(":f", "%" + lcSearchFilter + "%")));
        }

        public clsZipFile getRTGSBankDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            // The headings list the seven Select columns in the same order.
            return PrintFile(GetDataTable(Select + " order by ifsccode"), tcOutputFileName, 1, "RTGSBankMaster", "IFSC Code,Bank Name,Branch,City,State,Address,MICR Code", out _, tcCompnayName, tnNoOfCopies);
        }
    }
}
