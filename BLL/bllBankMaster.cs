/*
 * Keeps the firm's bank master rows. It offers a paged load with the user's screen buttons, an
 * add, change or delete chosen by the user action, and a search by code or name. One column list
 * drives the select, the insert and the update, so the values in SetBankMaster must follow its
 * order. Every query is limited to the user's firm number.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllBankMaster : bllBase
    {
        /// <summary>
        /// The order matters: SetBankMaster binds its i-th value as :p{i} against the i-th name
        /// here, so a new column needs its value at the same position in the values array.
        /// </summary>
        const string Columns = "bankname,fibsacct,address1,address2,address3,city,pincode,accountnolength,paymentmode,odinbankcode,clientcode,mapping,dualmapping,atombank,atombankcode,commonifsccode,alphaacc,asbabank,rtgsamount";

        public bllBankMaster(modUser user) : base(user)
        {
        }

        /// <summary>The bank master's paged load (the service's GetBankMasterLoad).</summary>
        public clsZipFile GetNotesPrefix(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            // When no option type is given, the buttons come from the rights of the "BankMaster"
            // screen.
            RoleButton = RoleButtons(string.IsNullOrWhiteSpace(tcOptionType) ? "BankMaster" : tcOptionType);
            return PagedLoad(GetDataTable("select bankcode, " + Columns + " from bankmaster where firmnumber = :firm order by bankcode", Param(":firm", User?.FirmNumber)),
                RecordNum, AllRecords, out count);
        }

        /// <summary>Adds, changes or deletes the bank Oowncode; RTGSBankName is its name.</summary>
        public string SetBankMaster(string Oowncode, string Fibsacct, string Address1, string Address2, string Address3, string City, int Pincode, int AccountNoLength, string RTGSBankName, string PaymentMode, string UserAction, string CODINBANKCODE, string CLIENCODE, int NMAPPING, int NDUALMAPPING, int NATOMBANK, string CATOMBANKCODE, string CCOMMONIFSCCODE, string CALPHACC, string CASBABANK, int nrtgsamount)
        {
            // RTGSBankName comes first because the first column is bankname; the other values
            // follow the column list position by position.
            object[] values = { RTGSBankName, Fibsacct, Address1, Address2, Address3, City, Pincode, AccountNoLength, PaymentMode, CODINBANKCODE, CLIENCODE, NMAPPING, NDUALMAPPING, NATOMBANK, CATOMBANKCODE, CCOMMONIFSCCODE, CALPHACC, CASBABANK, nrtgsamount };
            string[] names = Columns.Split(',');
            var binds = new List<OracleParameter> { Param(":firm", User?.FirmNumber), Param(":code", Oowncode) };
            // Each value is bound by position, for example Address1, the third value, becomes :p2
            // and lines up with address1, the third name. One set of binds serves all three
            // statements.
            binds.AddRange(values.Select((value, i) => Param(":p" + i, value)));
            // The insert skips a row that already exists, so it affects 0 rows and the message
            // reads "already exists"; an update or delete that matches no row reads "not found".
            return SaveByAction("Bank " + Oowncode, UserAction,
                "insert into bankmaster (firmnumber, bankcode, " + Columns + ") values (:firm, :code, " + string.Join(", ", names.Select((n, i) => ":p" + i)) + ") on conflict do nothing",
                "update bankmaster set " + string.Join(", ", names.Select((n, i) => n + " = :p" + i)) + " where firmnumber = :firm and bankcode = :code",
                "delete from bankmaster where firmnumber = :firm and bankcode = :code", binds.ToArray());
        }

        public clsZipFile getBankSearch(string lcSearchFilter)
        {
            // The filter is wrapped in '%' and compared with ilike, so it matches anywhere in the
            // code or name, ignoring case; an empty filter returns every bank of the firm.
            return ToZipFile(GetDataTable("select bankcode, bankname, city, commonifsccode from bankmaster where firmnumber = :firm and (bankcode ilike :f or bankname ilike :f) order by bankcode",
                Param(":firm", User?.FirmNumber), Param(":f", "%" + lcSearchFilter + "%")));
        }
    }
}
