/*
 * Serves option writer brokerage rates (optionwriterbrokerage) and BSE transaction detail charges
 * (bsetrandetail) for the user's firm. It provides listings, filtered browses, record views, a
 * printable file, single-row saves and a replace-all save of the detail list. Every read goes
 * through Rows, which appends a filter to one of the two base selects and binds the firm plus the
 * numbered values :v0, :v1 and so on. Role buttons are fetched by screen name before each view.
 */
using System.Collections.Generic;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllOptionWriterBrokerage : bllBase
    {
        /// <summary>
        /// Neither base select carries an order, because Rows adds one.
        /// </summary>
        const string Brokerage = "select clientcode, exchangecode, brokerage, minbrokerage from optionwriterbrokerage where firmnumber = :firm";
        const string BseDetails = "select trancode, trandesc, charges, exchangecode, optiontype from bsetrandetail where firmnumber = :firm";

        public bllOptionWriterBrokerage(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The filter must begin with " and", since the base select already has a where clause.
        /// Each value is bound as :v{i} in order, and null becomes '', so filters of the form "(:v0
        /// = '' or ...)" read a missing value as "all". Ordering is by the first three columns:
        /// client, exchange and brokerage, or code, description and charges.
        /// </summary>
        DataTable Rows(string sql, string filter, params string[] values)
        {
            // With no user, a null firm is bound, and "firmnumber = null" matches no row.
            var binds = new List<OracleParameter> { Param(":firm", User?.FirmNumber) };
            for (int i = 0; i < values.Length; i++)
                binds.Add(Param(":v" + i, values[i] ?? ""));
            return GetDataTable(sql + filter + " order by 1, 2, 3", binds.ToArray());
        }

        /// <summary>The rates of the exchange tcMainstring (all when empty) for clients from tcStartCode to tcEndCode (open when empty);
        /// tnFileType 2 writes XML, else CSV, as p_OutputType says.</summary>
        public clsZipFile GetDosOptionWriterBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, ref string p_OutputType)
        {
            // For example, ("NSE", start "A", end "") gives NSE rows for clients from "A" upward
            // with no upper bound. An empty start matches every client, since clientcode >= ''
            // holds for all codes.
            DataTable rows = Rows(Brokerage, " and (:v0 = '' or exchangecode = :v0) and clientcode >= :v1 and (:v2 = '' or clientcode <= :v2)", tcMainstring, tcStartCode, tcEndCode);
            // p_OutputType is filled through PrintFile's out parameter.
            return PrintFile(rows, tcfilename, tnFileType, "OptionWriterBrokerage", null, out p_OutputType, null, tncopies);
        }

        /// <summary>The rates of clients whose code holds tcMainstring, on the exchange tcSubstring (all when empty).</summary>
        public clsZipFile GetOptionWriterBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            // The client code may contain tcMainstring anywhere, and an empty string matches all
            // codes.
            DataTable rows = Rows(Brokerage, " and clientcode ilike '%' || :v0 || '%' and (:v1 = '' or exchangecode = :v1)", tcMainstring, tcSubstring);
            // p_Error is left empty whenever a row is found.
            p_Error = rows.Rows.Count == 0 ? "No option writer brokerage matches " + tcMainstring : "";
            return ToZipFile(rows);
        }

        public string GetOptionWriterBrokerageUpdate(OptionWriterBrokerageParam vOptionWriterBrokerageParam, string UserAction)
        {
            // A null argument is swapped for a new instance so the label and binds can still be
            // built.
            var b = vOptionWriterBrokerageParam ?? new OptionWriterBrokerageParam();
            // Adding an existing client and exchange pair leaves its old rates in place, because
            // of "on conflict do nothing".
            return SaveByAction("Option writer brokerage " + b.ClientCode + " " + b.ExchangeCode, UserAction,
                "insert into optionwriterbrokerage values (:firm, :client, :exch, :brok, :min) on conflict do nothing",
                "update optionwriterbrokerage set brokerage = :brok, minbrokerage = :min where firmnumber = :firm and clientcode = :client and exchangecode = :exch",
                "delete from optionwriterbrokerage where firmnumber = :firm and clientcode = :client and exchangecode = :exch",
                Param(":firm", User?.FirmNumber), Param(":client", b.ClientCode), Param(":exch", b.ExchangeCode), Param(":brok", b.Brokerage), Param(":min", b.MinBrokerage));
        }

        public clsZipFile GetOptionWriterBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Option Writer Brokerage");
            // ViewLoad sets vCount, and its last output is discarded.
            return ViewLoad(Rows(Brokerage, ""), vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out _);
        }

        public clsZipFile getBSETranBasicDtls(out string[] RoleButton)
        {
            RoleButton = RoleButtons("BSE Transaction Details");
            return ToZipFile(Rows(BseDetails, ""));
        }

        /// <summary>The details whose code or description holds tcMainstring, of the exchange tcSubstring and option type tcOptionType (each all when empty).</summary>
        public clsZipFile getBSETranBasicDtlsBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            // :v0 is used twice with the same value, so a code or a description match is enough.
            DataTable rows = Rows(BseDetails, " and (trancode ilike '%' || :v0 || '%' or trandesc ilike '%' || :v0 || '%') and (:v1 = '' or exchangecode = :v1) and (:v2 = '' or optiontype = :v2)",
                tcMainstring, tcSubstring, tcOptionType);
            p_Error = rows.Rows.Count == 0 ? "No BSE transaction detail matches " + tcMainstring : "";
            return ToZipFile(rows);
        }

        /// <summary>Makes the list the exchange's details of the option type: the rows held before are replaced.</summary>
        public string getBSETranBasicDtlsCrud(List<getBSETransDtls> _BSETrnDtls, string tcOptionType, string tcExchange)
        {
            // Every row of this exchange and option type is deleted first. As a result, a null or
            // empty list leaves none.
            ExecuteNonQuery("delete from bsetrandetail where firmnumber = :firm and exchangecode = :exch and optiontype = :type",
                Param(":firm", User?.FirmNumber), Param(":exch", tcExchange), Param(":type", tcOptionType ?? ""));
            // A row that hits a unique conflict is skipped, not updated.
            foreach (getBSETransDtls d in _BSETrnDtls ?? new List<getBSETransDtls>())
                ExecuteNonQuery("insert into bsetrandetail values (:firm, :exch, :type, :code, :desc, :chg) on conflict do nothing",
                    Param(":firm", User?.FirmNumber), Param(":exch", tcExchange), Param(":type", tcOptionType ?? ""), Param(":code", d.TranCode), Param(":desc", d.TranDesc), Param(":chg", d.Charges));
            // The reported count is the list length, not the number of rows actually inserted.
            return (_BSETrnDtls?.Count ?? 0) + " BSE transaction detail(s) saved for " + tcExchange;
        }

        public clsZipFile getBSETranBasicDtlsView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, out string[] RoleButton)
        {
            // This uses the same screen name as getBSETranBasicDtls, so both get the same buttons.
            RoleButton = RoleButtons("BSE Transaction Details");
            return ViewLoad(Rows(BseDetails, ""), vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out _);
        }
    }
}
