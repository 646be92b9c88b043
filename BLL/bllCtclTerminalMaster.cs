/*
 * Keeps the firm's CTCL terminals per exchange, each with a terminal id, client and dealer. The
 * shared Rows query feeds the paged load, the print file and the full listing. Saves go through
 * SaveByAction with insert, update and delete statements keyed on firm, exchange and terminal. A
 * separate update changes only the id and the dealer.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllCtclTerminalMaster : bllBase
    {
        /// <summary>
        /// The left join keeps terminals with no client or an unknown one; their client name is
        /// null.
        /// </summary>
        const string Rows = "select t.exchangecode, t.terminal, t.terminalid, t.clientcode, c.clientname, t.dealercode from ctclterminal t " +
            "left join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode where t.firmnumber = :firm order by 1, 2";

        public bllCtclTerminalMaster(modUser user) : base(user)
        {
        }

        DataTable Terminals()
        {
            return GetDataTable(Rows, Param(":firm", User?.FirmNumber));
        }

        /// <summary>Maps an exchange terminal to its terminal id and dealer.</summary>
        public string CtclTermMappingUpdate(string tcOptionType, string tcExchange, string tcTerminal, string tcTerminalID, string tcDealercode, string lcOptionType)
        {
            // The client code is left as it is; only the terminal id and the dealer change.
            int rows = ExecuteNonQuery("update ctclterminal set terminalid = :tid, dealercode = :dealer where firmnumber = :firm and exchangecode = :exch and terminal = :term",
                Param(":tid", tcTerminalID), Param(":dealer", tcDealercode), Param(":firm", User?.FirmNumber), Param(":exch", tcExchange), Param(":term", tcTerminal));
            // The affected count goes to Outcome with action 'E'. Zero means no terminal matched
            // the exchange and terminal.
            return Outcome("CTCL terminal mapping", 'E', rows);
        }

        public string GetCTCLTerminalOprbll(GetCtclTerminalMaster vCTCLParam, string UserAction)
        {
            // The insert fills columns by position, so its values must follow the table's column
            // order. An existing key inserts nothing.
            return SaveByAction("CTCL terminal", UserAction, "insert into ctclterminal values (:firm, :exch, :term, :tid, :client, :dealer) on conflict do nothing",
                "update ctclterminal set terminalid = :tid, clientcode = :client, dealercode = :dealer where firmnumber = :firm and exchangecode = :exch and terminal = :term",
                "delete from ctclterminal where firmnumber = :firm and exchangecode = :exch and terminal = :term",
                Param(":firm", User?.FirmNumber), Param(":exch", vCTCLParam.ExchangeCode), Param(":term", vCTCLParam.Terminal),
                Param(":tid", vCTCLParam.TerminalId), Param(":client", vCTCLParam.ClientCode), Param(":dealer", vCTCLParam.DealerCode));
        }

        public clsZipFile GetbllCtclTerminalLoad(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            // RoleButtons receives tcOptionType together with CTCL Terminal Master.
            RoleButton = RoleButtons(tcOptionType, "CTCL Terminal Master");
            return PagedLoad(Terminals(), RecordNum, AllRecords, out count);
        }

        public clsZipFile getCTCLDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            // The six captions follow the order of the columns in Rows.
            return PrintFile(Terminals(), tcOutputFileName, 1, "ctclterminal", "Exchange,Terminal,Terminal ID,Client,Client Name,Dealer", out _, tcCompnayName, tnNoOfCopies);
        }

        /// <summary>The firm's clients whose name (angle 1) or code (else) holds str2.</summary>
        public clsZipFile getClientListSearch(int angle, string str2)
        {
            // Only the column name is chosen in code; the search text stays a parameter. An empty
            // or null text matches every client.
            return ToZipFile(GetDataTable("select clientcode, clientname from clientmaster where firmnumber = :firm and " + (angle == 1 ? "clientname" : "clientcode") +
                " ilike '%' || :s || '%' order by 1", Param(":firm", User?.FirmNumber), Param(":s", str2 ?? "")));
        }

        public clsZipFile getClientName(GetCtclTerminalMaster client)
        {
            // A null client yields a null code, which matches no row.
            return ToZipFile(GetDataTable("select clientcode, clientname from clientmaster where firmnumber = :firm and clientcode = :client",
                Param(":firm", User?.FirmNumber), Param(":client", client?.ClientCode)));
        }

        public clsZipFile getWholeCTCLDetailsbll(string tcOptionName, string tcOptionType)
        {
            return ToZipFile(Terminals());
        }
    }
}
