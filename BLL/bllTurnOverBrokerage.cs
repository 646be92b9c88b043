using System.Collections.Generic;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllTurnOverBrokerage : bllBase
    {
        public bllTurnOverBrokerage(modUser user) : base(user)
        {
        }

        /// <summary>The slabs of the option type (:v0), with the filter on :v1, :v2 ... bound to the values.</summary>
        DataTable Slabs(string tcOptionType, string filter, params string[] values)
        {
            var binds = new List<OracleParameter> { Param(":firm", User?.FirmNumber), Param(":v0", tcOptionType ?? "") };
            for (int i = 0; i < values.Length; i++)
                binds.Add(Param(":v" + (i + 1), values[i] ?? ""));
            return GetDataTable("select code, exchangecode, slabfrom, slabto, brokerage from turnoverbrokerage where firmnumber = :firm and optiontype = :v0"
                + filter + " order by 1, 2, 3", binds.ToArray());
        }

        /// <summary>The option type's slabs on the exchange tcMainstring (all when empty) for codes from tcStartCode to tcEndCode (open when empty);
        /// tnFileType 2 writes XML, else CSV, as p_OutputType says.</summary>
        public clsZipFile GetDosTurnOverBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, ref string p_OutputType)
        {
            DataTable rows = Slabs(tcOptionType, " and (:v1 = '' or exchangecode = :v1) and code >= :v2 and (:v3 = '' or code <= :v3)", tcMainstring, tcStartCode, tcEndCode);
            return PrintFile(rows, tcfilename, tnFileType, "TurnOverBrokerage", null, out p_OutputType, null, tncopies);
        }

        /// <summary>The option type's slabs of codes holding tcMainstring, on the exchange tcSubstring (all when empty),
        /// and, when tcOptionSelected is a number, only the slab that turnover falls in.</summary>
        public clsZipFile GetTurnOverBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string tcOptionSelected, ref string p_Error)
        {
            decimal turnover;
            DataTable rows = Slabs(tcOptionType, " and code ilike '%' || :v1 || '%' and (:v2 = '' or exchangecode = :v2) and (:v3 = '' or nullif(:v3, '')::numeric between slabfrom and slabto)",
                tcMainstring, tcSubstring, decimal.TryParse(tcOptionSelected, out turnover) ? tcOptionSelected : "");
            p_Error = rows.Rows.Count == 0 ? "No turnover slab matches " + tcMainstring : "";
            return ToZipFile(rows);
        }

        public string GetTurnOverBrokerageUpdate(TurnOverBrokerageMasterParam vTurnOverBrokerageMasterParam, string UserAction, string tcOptionType)
        {
            var b = vTurnOverBrokerageMasterParam ?? new TurnOverBrokerageMasterParam();
            string what = "Turnover slab " + b.Code + " " + b.ExchangeCode + " from " + b.SlabFrom;
            if (UserActionOf(UserAction) != 'D' && b.SlabTo < b.SlabFrom)
                return what + ": the slab ends before it starts";
            return SaveByAction(what, UserAction,
                "insert into turnoverbrokerage values (:firm, :type, :code, :exch, :sfrom, :sto, :brok) on conflict do nothing",
                "update turnoverbrokerage set slabto = :sto, brokerage = :brok where firmnumber = :firm and optiontype = :type and code = :code and exchangecode = :exch and slabfrom = :sfrom",
                "delete from turnoverbrokerage where firmnumber = :firm and optiontype = :type and code = :code and exchangecode = :exch and slabfrom = :sfrom",
                Param(":firm", User?.FirmNumber), Param(":type", tcOptionType ?? ""), Param(":code", b.Code), Param(":exch", b.ExchangeCode),
                Param(":sfrom", b.SlabFrom), Param(":sto", b.SlabTo), Param(":brok", b.Brokerage));
        }

        /// <summary>The option type's slabs on the exchange lcDevice (all when empty); RoleButton from the option type's screen.</summary>
        public clsZipFile GetTurnoverBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string lcDevice, string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Turnover Brokerage");
            return ViewLoad(Slabs(tcOptionType, " and (:v1 = '' or exchangecode = :v1)", lcDevice), vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out _);
        }
    }
}
