/*
 * Reads and maintains a firm's direct clients in directclientmaster, and looks up the DPs and
 * clients a direct client can point to. Every query is limited to the signed-in user's firm
 * number. The searches turn null search text into an empty string, so the pattern then matches all
 * rows. The list, lookup and print methods return their rows through ToZipFile or PrintFile, while
 * ExProcDirectClientMast hands all three write statements to SaveByAction.
 */
using System.Collections.Generic;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllDirectClientMaster : bllBase
    {
        /// <summary>
        /// The firm filter is already in place, so callers append further conditions with " and"
        /// and end with their own order by.
        /// </summary>
        const string Columns = "select clientcode, clientname, mainclientcode, dpcode, institutional from directclientmaster where firmnumber = :firm";

        public bllDirectClientMaster(modUser user) : base(user)
        {
        }

        public string ExProcDirectClientMast(DirectClientMParam vGetProcsDirectclientParam, string UserAction)
        {
            DirectClientMParam c = vGetProcsDirectclientParam;
            // The insert names no columns, so its values must follow the table's column order:
            // firm, code, name, main client, DP, institutional. With on conflict do nothing,
            // adding an existing code leaves that row as it was. All three statements share one
            // parameter set.
            return SaveByAction("Direct client " + c.ClientCode, UserAction,
                "insert into directclientmaster values (:firm, :code, :name, :main, :dp, :inst) on conflict do nothing",
                "update directclientmaster set clientname = :name, mainclientcode = :main, dpcode = :dp, institutional = :inst where firmnumber = :firm and clientcode = :code",
                "delete from directclientmaster where firmnumber = :firm and clientcode = :code",
                Param(":firm", User.FirmNumber), Param(":code", c.ClientCode), Param(":name", c.ClientName), Param(":main", c.MainClientCode), Param(":dp", c.DpCode), Param(":inst", c.Institutional));
        }

        /// <summary>DPs (dpmaster) whose code, name or DP id holds the string.</summary>
        public clsZipFile GetDiectDPmaster(string DPMainString)
        {
            // concat_ws joins code, name and DP id with spaces, so a search such as "12 Mum" can
            // span two fields; ilike makes the match case-insensitive.
            return ToZipFile(GetDataTable("select dpcode, dpname, dpid from dpmaster where firmnumber = :firm and kind = 'D' and concat_ws(' ', dpcode, dpname, dpid) ilike '%' || :s || '%' order by dpcode",
                Param(":firm", User.FirmNumber), Param(":s", DPMainString ?? "")));
        }

        public clsZipFile GetDirectClientMasterDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Direct Client Master");
            return ToZipFile(GetDataTable(Columns + " order by clientcode", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Print file of the direct clients selected: all (chkEntAcc 1), codes from ctxtAlphaSelFrom to ctxtAlphaSelTo (redAlpha 1), names from ctxtCompNamFrom
        /// to ctxtCompNamTo (redRange 1), or the codes listed comma-separated in UDSstr (redUds 1); ordered by name when chkAlphaSel is 1, else by code.
        /// tnFileType 2 writes XML, else CSV; p_OutputType says which.</summary>
        public clsZipFile GetDosDirectClientMaster(string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int tncopies, int tnFileType, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, string tcFirmname, out string p_OutputType)
        {
            // The list starts with the firm bind and goes to Selection, which returns the
            // condition placed after the firm filter; it becomes an array only after Selection
            // returns.
            var binds = new List<OracleParameter> { Param(":firm", User.FirmNumber) };
            string where = Selection(binds, "clientcode", "clientname", "clientcode", ctxtAlphaSelFrom, ctxtAlphaSelTo, ctxtCompNamFrom, ctxtCompNamTo, UDSstr, redAlpha, redRange, redUds, chkEntAcc);
            DataTable rows = GetDataTable(Columns + " and " + where + (chkAlphaSel == 1 ? " order by clientname" : " order by clientcode"), binds.ToArray());
            // The header names the five columns of Columns in their select order.
            return PrintFile(rows, tcfilename, tnFileType, "DirectClientMaster", "Code,Name,Main Client,DP,Institutional", out p_OutputType, tcFirmname, tncopies);
        }

        /// <summary>Institutional direct clients whose code or name holds the string.</summary>
        public clsZipFile GetInstitutionalClient(string ClientMainString)
        {
            return ToZipFile(GetDataTable(Columns + " and institutional and concat_ws(' ', clientcode, clientname) ilike '%' || :s || '%' order by clientcode",
                Param(":firm", User.FirmNumber), Param(":s", ClientMainString ?? "")));
        }

        /// <summary>Clients (clientmaster) whose code or name holds the string.</summary>
        public clsZipFile GetMainClient(string ClientMainString)
        {
            // Reads clientmaster rather than directclientmaster, so any client of the firm can be
            // chosen as a main client.
            return ToZipFile(GetDataTable("select clientcode, clientname from clientmaster where firmnumber = :firm and concat_ws(' ', clientcode, clientname) ilike '%' || :s || '%' order by clientcode",
                Param(":firm", User.FirmNumber), Param(":s", ClientMainString ?? "")));
        }
    }
}
