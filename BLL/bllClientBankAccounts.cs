/*
 * Keeps a client's bank accounts by deleting them all and inserting the rows parsed from the grid
 * text, once that text passes its checks. The readers list banks, one client's accounts, or
 * clients with their account count.
 */
using System;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllClientBankAccounts : bllBase
    {
        public bllClientBankAccounts(modUser user) : base(user)
        {
        }

        /// <summary>Replaces the client's accounts with the grid's rows: rows split by '~' or a line break, each bankcode|accountno|ifsccode|accounttype;
        /// the account numbered o.DefaultAccountNo is the default. A row without bank code or account number, or an account number twice, saves nothing.</summary>
        public string UpdateBankDetails(ClientBankDetails o, string strGridRows)
        {
            // Three empty fields are appended to each row, so r[2] and r[3] exist for short rows:
            // "HDFC|123~SBI|456|X1" gives ["HDFC","123","","",""] and ["SBI","456","X1","","",""].
            string[][] rows = (strGridRows ?? "").Split(new[] { '~', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(r => r.Split('|').Select(f => f.Trim()).Concat(new[] { "", "", "" }).ToArray()).ToArray();
            // Duplicate accounts fail here: rows "A|1~B|1" give one distinct number against two
            // rows. An empty grid passes with no rows.
            if (string.IsNullOrWhiteSpace(o.ClientCode) || rows.Any(r => r[0] == "" || r[1] == "") || rows.Select(r => r[1]).Distinct().Count() < rows.Length)
                return "Nothing saved: each row needs a bank code and an account number of its own";
            // The delete runs before the inserts, so an empty grid leaves the client with no
            // accounts.
            ExecuteNonQuery("delete from clientbankaccount where firmnumber = :firm and clientcode = :client", Param(":firm", User?.FirmNumber), Param(":client", o.ClientCode));
            // Empty IFSC and type fields are stored as null; isdefault is set only on rows whose
            // account number equals DefaultAccountNo, so none is default when it matches no row.
            foreach (string[] r in rows)
                ExecuteNonQuery("insert into clientbankaccount (firmnumber, clientcode, bankcode, accountno, ifsccode, accounttype, isdefault) values (:firm, :client, :bank, :acc, :ifsc, :type, :def)",
                    Param(":firm", User?.FirmNumber), Param(":client", o.ClientCode), Param(":bank", r[0]), Param(":acc", r[1]), Param(":ifsc", r[2] == "" ? null : r[2]), Param(":type", r[3] == "" ? null : r[3]), Param(":def", r[1] == o.DefaultAccountNo));
            return rows.Length + " bank account(s) saved for client " + o.ClientCode;
        }

        public clsZipFile getBankNames()
        {
            return ToZipFile(GetDataTable("select bankcode, bankname from bankmaster where firmnumber = :firm order by bankname", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile getClientBankDetails(string strClientCode)
        {
            // The left join keeps accounts whose bank code is missing from bankmaster, with a null
            // bank name.
            return ToZipFile(GetDataTable("select a.bankcode, b.bankname, a.accountno, a.ifsccode, a.accounttype, a.isdefault from clientbankaccount a left join bankmaster b on b.firmnumber = a.firmnumber and b.bankcode = a.bankcode"
                + " where a.firmnumber = :firm and a.clientcode = :client order by a.accountno", Param(":firm", User?.FirmNumber), Param(":client", strClientCode)));
        }

        /// <summary>The firm's clients whose code starts with strClientCode, with their number of accounts: the one at RecordNumber, or all when it is 0.</summary>
        public clsZipFile getClients(int RecordNumber, string strClientCode, out int TotalCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Client Bank Accounts");
            // The trimmed code plus "%" makes a case-insensitive prefix match; an empty code lists
            // every client.
            DataTable clients = GetDataTable("select c.clientcode, c.clientname, (select count(*) from clientbankaccount a where a.firmnumber = c.firmnumber and a.clientcode = c.clientcode) accounts"
                + " from clientmaster c where c.firmnumber = :firm and c.clientcode ilike :client order by c.clientcode", Param(":firm", User?.FirmNumber), Param(":client", (strClientCode ?? "").Trim() + "%"));
            // Any RecordNumber of zero or below asks PagedLoad for all records.
            return PagedLoad(clients, RecordNumber, RecordNumber <= 0, out TotalCount);
        }
    }
}
