/*
 * Maintains three of the firm's master tables: approving persons per option provider, cheque
 * return codes, and categories per option type. Each save turns the user's action into an insert,
 * an update or a delete and reports how many rows it touched. The two InsertUpdate methods decode
 * the action themselves, and category saves hand the same three statements to SaveByAction.
 * Statements scoped to a firm take its number from the user given to the constructor.
 */
using Model;

namespace BLL
{
    public class bllCategoryMaster : bllBase
    {
        public bllCategoryMaster(modUser user) : base(user)
        {
        }

        /// <summary>Adds ('A'), changes ('E') or deletes ('D') the firm's approving persons of the option provider.</summary>
        public string InsertUpdateAppPerson(int Noptionprovider, string Cregionhead, string Crmchead, string Cceohead, string Cstockhead, string UserAction)
        {
            // A blank action gets a message back and no statement runs; without this check any
            // other character would fall through to the delete branch.
            char action = UserActionOf(UserAction);
            if (action == ' ')
                return "Unknown action " + UserAction;
            // The insert uses on conflict do nothing, so adding a row that already exists reports
            // 0 rows rather than failing. All six parameters go to every statement, including the
            // delete, which reads only firm and option provider.
            int rows = ExecuteNonQuery(action == 'A' ? "insert into approvingperson values (:firm, :op, :region, :rmc, :ceo, :stock) on conflict do nothing"
                : action == 'E' ? "update approvingperson set regionhead = :region, rmchead = :rmc, ceohead = :ceo, stockhead = :stock where firmnumber = :firm and optionprovider = :op"
                : "delete from approvingperson where firmnumber = :firm and optionprovider = :op",
                Param(":firm", User?.FirmNumber), Param(":op", Noptionprovider), Param(":region", Cregionhead), Param(":rmc", Crmchead), Param(":ceo", Cceohead), Param(":stock", Cstockhead));
            // The word is picked by the action's position in "AED": 'E' is index 1, so an update
            // touching 2 rows returns "2 approving person row(s) changed".
            return rows + " approving person row(s) " + "added changed deleted".Split()["AED".IndexOf(action)];
        }

        /// <summary>Adds ('A'), changes ('E') or deletes ('D') a cheque return code.</summary>
        public string InsertUpdateChqRetMaster(string returncode, string statusI, string statusII, string statusIII, string Finalstatus, int DefaultStatus, string UserAction)
        {
            char action = UserActionOf(UserAction);
            if (action == ' ')
                return "Unknown action " + UserAction;
            // Return codes are keyed by returncode alone, with no firm number, so every firm
            // shares one set.
            int rows = ExecuteNonQuery(action == 'A' ? "insert into chequereturncode values (:code, :s1, :s2, :s3, :final, :def) on conflict do nothing"
                : action == 'E' ? "update chequereturncode set statusi = :s1, statusii = :s2, statusiii = :s3, finalstatus = :final, defaultstatus = :def where returncode = :code"
                : "delete from chequereturncode where returncode = :code",
                Param(":code", returncode), Param(":s1", statusI), Param(":s2", statusII), Param(":s3", statusIII), Param(":final", Finalstatus), Param(":def", DefaultStatus));
            // Deleting a code that is not there returns "0 return code(s) deleted", not an error.
            return rows + " return code(s) " + "added changed deleted".Split()["AED".IndexOf(action)];
        }

        /// <summary>
        /// A null OptionType is stored as the empty string, so categories saved without a type are
        /// grouped under ''.
        /// </summary>
        public string ExProcCategoryMast(CategoryParam vGetProcCategoryParam, string UserAction)
        {
            var o = vGetProcCategoryParam;
            return SaveByAction("Category " + o.CategoryCode, UserAction,
                "insert into categorymaster values (:firm, :opt, :code, :name) on conflict do nothing",
                "update categorymaster set categoryname = :name where firmnumber = :firm and optiontype = :opt and categorycode = :code",
                "delete from categorymaster where firmnumber = :firm and optiontype = :opt and categorycode = :code",
                Param(":firm", User?.FirmNumber), Param(":opt", o.OptionType ?? ""), Param(":code", o.CategoryCode), Param(":name", o.CategoryName));
        }

        /// <summary>
        /// A null Option is also read as '', which matches how ExProcCategoryMast stores categories
        /// that have no type.
        /// </summary>
        public clsZipFile getCategoryDetails(string Option, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Category Master");
            return ToZipFile(GetDataTable("select categorycode, categoryname from categorymaster where firmnumber = :firm and optiontype = :opt order by 1",
                Param(":firm", User?.FirmNumber), Param(":opt", Option ?? "")));
        }
    }
}
