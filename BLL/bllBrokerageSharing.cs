/*
 * Reads and maintains the firm's brokeragesharing rows, each made of a share code, a client, an
 * exchange and a share percentage. The private Shares method builds the one select used by browse,
 * view and print. It always binds :firm, then binds the caller's values in order as :v0, :v1 and
 * so on, so each filter fragment must name its values by position. GetBrokerageSharingUpdate
 * writes single rows through SaveByAction. getNRIFileExpClient reads clientmaster instead.
 */
using System.Collections.Generic;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllBrokerageSharing : bllBase
    {
        public bllBrokerageSharing(modUser user) : base(user)
        {
        }

        /// <summary>
        /// filter is appended right after the firm condition, so it must begin with " and". A null
        /// value is bound as an empty string, which the callers' fragments read as no filter; e.g.
        /// values ("AB", null) bind :v0 = "AB" and :v1 = "".
        /// </summary>
        DataTable Shares(string filter, params string[] values)
        {
            // A null User gives a null firm value here instead of an exception.
            var binds = new List<OracleParameter> { Param(":firm", User?.FirmNumber) };
            for (int i = 0; i < values.Length; i++)
                binds.Add(Param(":v" + i, values[i] ?? ""));
            return GetDataTable("select sharecode, clientcode, exchangecode, shareperc from brokeragesharing where firmnumber = :firm" + filter + " order by 1, 2, 3", binds.ToArray());
        }

        /// <summary>The shares whose sharer or client code holds tcMainstring, on the exchange tcSubstring (all when empty).</summary>
        public clsZipFile GetBrokerageSharingBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            // The empty string from a null tcMainstring makes '%' || '' || '%' match every code,
            // so an empty search lists every share on the chosen exchange.
            DataTable rows = Shares(" and (sharecode ilike '%' || :v0 || '%' or clientcode ilike '%' || :v0 || '%') and (:v1 = '' or exchangecode = :v1)", tcMainstring, tcSubstring);
            // The message is set for an empty result, but the empty table is still zipped and
            // returned.
            p_Error = rows.Rows.Count == 0 ? "No brokerage sharing matches " + tcMainstring : "";
            return ToZipFile(rows);
        }

        public string GetBrokerageSharingUpdate(BrokerageSharingMasterParam vBrokerageSharingMasterParam, string UserAction)
        {
            // A null parameter object becomes an empty one, so the message and the binds below can
            // still be built.
            var b = vBrokerageSharingMasterParam ?? new BrokerageSharingMasterParam();
            string what = "Brokerage sharing " + b.ShareCode + " " + b.ClientCode + " " + b.ExchangeCode;
            // Deletes skip the range check, so a row can be removed whatever its stored
            // percentage. For adds and changes the bounds themselves pass: 100 is accepted and 101
            // is not.
            if (UserActionOf(UserAction) != 'D' && (b.SharePerc < 0 || b.SharePerc > 100))
                return what + ": the share must be from 0 to 100 percent";
            // The update and the delete share this key, so both address a row by firm, sharer,
            // client and exchange.
            const string key = " where firmnumber = :firm and sharecode = :share and clientcode = :client and exchangecode = :exch";
            // Because the insert says on conflict do nothing, adding a row that already exists
            // leaves its stored percentage as it was.
            return SaveByAction(what, UserAction, "insert into brokeragesharing values (:firm, :share, :client, :exch, :perc) on conflict do nothing",
                "update brokeragesharing set shareperc = :perc" + key, "delete from brokeragesharing" + key,
                Param(":firm", User?.FirmNumber), Param(":share", b.ShareCode), Param(":client", b.ClientCode), Param(":exch", b.ExchangeCode), Param(":perc", b.SharePerc));
        }

        public clsZipFile GetBrokerageSharingView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Brokerage Sharing");
            // No filter is passed, so the view pages through every share of the firm.
            return ViewLoad(Shares(""), vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out _);
        }

        /// <summary>The shares on the exchange tcMainstring (all when empty) of sharers from tcStartCode to tcEndCode (open when empty);
        /// tnFileType 2 writes XML, else CSV (tncopies times), as p_OutputType says.</summary>
        public clsZipFile GetDosBrokerageSharing(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, ref string p_OutputType)
        {
            // sharecode >= '' holds for every code, so an empty start leaves the lower end open,
            // while an empty end is tested explicitly; e.g. start "A" and end "" give every sharer
            // from "A" on.
            DataTable rows = Shares(" and (:v0 = '' or exchangecode = :v0) and sharecode >= :v1 and (:v2 = '' or sharecode <= :v2)", tcMainstring, tcStartCode, tcEndCode);
            return PrintFile(rows, tcfilename, tnFileType, "BrokerageSharing", null, out p_OutputType, null, tncopies);
        }

        /// <summary>The NRI clients whose code or name holds tcFilterString, or, with llUCCCategory, whose UCC category is tcFilterString (all when empty).</summary>
        public clsZipFile getNRIFileExpClient(bool llUCCCategory, string tcFilterString)
        {
            // With :ucc true the category, as text, must equal the whole filter. Otherwise "code
            // name" is matched case-insensitively as a substring. An empty filter short-circuits
            // both tests and lists every NRI client.
            return ToZipFile(GetDataTable("select clientcode, clientname, pan, category, branchcode, nroaccount from clientmaster where firmnumber = :firm and isnri and (:filter = ''"
                + " or (case when :ucc then category::text = :filter else (clientcode || ' ' || clientname) ilike '%' || :filter || '%' end)) order by clientcode",
                Param(":firm", User?.FirmNumber), Param(":ucc", llUCCCategory), Param(":filter", tcFilterString ?? "")));
        }
    }
}
