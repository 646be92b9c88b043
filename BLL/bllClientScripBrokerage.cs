using System.Collections.Generic;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllClientScripBrokerage : bllBase
    {
        public bllClientScripBrokerage(modUser user) : base(user)
        {
        }

        /// <summary>The rates of the option type (:v0), with the filter on :v1, :v2 ... bound to the values.</summary>
        DataTable Rates(string tcOptionType, string filter, params string[] values)
        {
            var binds = new List<OracleParameter> { Param(":firm", User?.FirmNumber), Param(":v0", tcOptionType ?? "") };
            for (int i = 0; i < values.Length; i++)
                binds.Add(Param(":v" + (i + 1), values[i] ?? ""));
            return GetDataTable("select clientcode, scripcode, exchangecode, brokerage, minbrokerage from clientscripbrokerage where firmnumber = :firm and (:v0 = '' or optiontype = :v0)"
                + filter + " order by 1, 2, 3", binds.ToArray());
        }

        /// <summary>The rates of clients whose code holds tcMainstring, for scrips whose code holds tcSubstring, on the exchange lcDeviceNM (all when empty).</summary>
        public clsZipFile GetClientScripBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string lcDeviceNM, ref string p_Error)
        {
            DataTable rows = Rates(tcOptionType, " and clientcode ilike '%' || :v1 || '%' and scripcode ilike '%' || :v2 || '%' and (:v3 = '' or exchangecode = :v3)", tcMainstring, tcSubstring, lcDeviceNM);
            p_Error = rows.Rows.Count == 0 ? "No client scrip brokerage matches " + tcMainstring : "";
            return ToZipFile(rows);
        }

        public string GetClientScripBrokerageUpdate(ClientScripBrokerageParam vClientScripBrokerageParam, string UserAction, string tcOptionType)
        {
            var b = vClientScripBrokerageParam ?? new ClientScripBrokerageParam();
            const string key = " where firmnumber = :firm and optiontype = :type and clientcode = :client and scripcode = :scrip and exchangecode = :exch";
            return SaveByAction("Client scrip brokerage " + b.ClientCode + " " + b.ScripCode + " " + b.ExchangeCode, UserAction,
                "insert into clientscripbrokerage values (:firm, :type, :client, :scrip, :exch, :brok, :min) on conflict do nothing",
                "update clientscripbrokerage set brokerage = :brok, minbrokerage = :min" + key, "delete from clientscripbrokerage" + key,
                Param(":firm", User?.FirmNumber), Param(":type", tcOptionType ?? ""), Param(":client", b.ClientCode), Param(":scrip", b.ScripCode),
                Param(":exch", b.ExchangeCode), Param(":brok", b.Brokerage), Param(":min", b.MinBrokerage));
        }

        /// <summary>The option type's rates on the exchange lcDevice and of the scrip lcScripCode (each all when empty); vMaxBrok is the firm's highest brokerage.</summary>
        public clsZipFile GetClientScripView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcScripCode, string lcDevice, string tcOptionType, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            vMaxBrok = MaxBrokerage();
            RoleButton = RoleButtons(tcOptionType, "Client Scrip Brokerage");
            DataTable rows = Rates(tcOptionType, " and (:v1 = '' or scripcode = :v1) and (:v2 = '' or exchangecode = :v2)", lcScripCode, lcDevice);
            return ViewLoad(rows, vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out _);
        }

        /// <summary>The client's name (tcSearchType C) or else the scrip's, of the code.</summary>
        public clsZipFile GetClientScripnName(string tcSearchType, string tcSearchCode)
        {
            return ToZipFile(GetDataTable((tcSearchType ?? "").ToUpperInvariant().StartsWith("C")
                ? "select clientcode as code, clientname as name from clientmaster where firmnumber = :firm and clientcode = :code"
                : "select scripcode as code, scripname as name from scripmaster where scripcode = :code", Param(":firm", User?.FirmNumber), Param(":code", tcSearchCode ?? "")));
        }

        /// <summary>The rates of the option type (all when empty) from tcStartCode to tcEndCode (open when empty), on the exchange tcMainstring (all when empty);
        /// tnFileType 2 writes XML, else CSV (tncopies times), as p_OutputType says.</summary>
        public clsZipFile GetDosClientScripBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, ref string p_OutputType)
        {
            DataTable rows = Rates(tcOptionType, " and (:v1 = '' or exchangecode = :v1) and clientcode >= :v2 and (:v3 = '' or clientcode <= :v3)", tcMainstring, tcStartCode, tcEndCode);
            return PrintFile(rows, tcfilename, tnFileType, "ClientScripBrokerage", null, out p_OutputType, null, tncopies);
        }

        /// <summary>The rates, with client and scrip names, of clients whose code or name holds lcSearchstring, for scrips whose code or name holds lcSubString.</summary>
        public clsZipFile SearchClientScripBrokerage(string lcSearchstring, string lcSubString)
        {
            return ToZipFile(GetDataTable("select b.clientcode, c.clientname, b.scripcode, s.scripname, b.exchangecode, b.brokerage, b.minbrokerage, b.optiontype from clientscripbrokerage b"
                + " left join clientmaster c on c.firmnumber = b.firmnumber and c.clientcode = b.clientcode left join scripmaster s on s.scripcode = b.scripcode"
                + " where b.firmnumber = :firm and (b.clientcode || ' ' || coalesce(c.clientname, '')) ilike '%' || :client || '%' and (b.scripcode || ' ' || coalesce(s.scripname, '')) ilike '%' || :scrip || '%'"
                + " order by 1, 3", Param(":firm", User?.FirmNumber), Param(":client", lcSearchstring ?? ""), Param(":scrip", lcSubString ?? "")));
        }

        /// <summary>The scrips (companies) whose code or name holds lcSearchstring, on the exchange lcSubString (all when empty).</summary>
        public clsZipFile getClientScripCompany(string lcSearchstring, string lcSubString)
        {
            return ToZipFile(GetDataTable("select scripcode, scripname, exchangecode, isin from scripmaster where (scripcode || ' ' || scripname) ilike '%' || :search || '%'"
                + " and (:exch = '' or exchangecode = :exch) order by scripcode", Param(":search", lcSearchstring ?? ""), Param(":exch", lcSubString ?? "")));
        }
    }
}
