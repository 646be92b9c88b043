/*
 * Keeps each firm's variation margin per exchange and scrip in odinvarmargin. One method reads the
 * margins back for paged display, and the other hands SaveByAction an insert, an update and a
 * delete statement to pick from by cCalledFor.
 */
using Model;

namespace BLL
{
    public class bllOdinVarMargin : bllBase
    {
        public bllOdinVarMargin(modUser user) : base(user)
        {
        }

        public clsZipFile OdinMarginDataView(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount)
        {
            // The left join keeps margins whose scrip has no scripmaster row; their scripname
            // comes back null. Rows sort by exchange, then scrip.
            return PagedLoad(GetDataTable("select v.exchangecode, v.scripcode, s.scripname, v.varmargin from odinvarmargin v left join scripmaster s on s.scripcode = v.scripcode " +
                "where v.firmnumber = :firm order by 1, 2", Param(":firm", User?.FirmNumber)), RecordNum, AllRecords, out vcount);
        }

        /// <summary>Adds, changes or deletes the scrip's margin as cCalledFor (a UserAction) asks.</summary>
        public string odinMarginSave(modOdionVarMarginParam Modvarmarginparam, string cCalledFor)
        {
            var m = Modvarmarginparam;
            // If a row already exists for the same key, the insert's on conflict do nothing leaves
            // the stored margin unchanged instead of raising an error.
            return SaveByAction("Variation margin " + m.ExchangeCode + " " + m.ScripCode, cCalledFor,
                "insert into odinvarmargin values (:firm, :exch, :scrip, :margin) on conflict do nothing",
                "update odinvarmargin set varmargin = :margin where firmnumber = :firm and exchangecode = :exch and scripcode = :scrip",
                "delete from odinvarmargin where firmnumber = :firm and exchangecode = :exch and scripcode = :scrip",
                Param(":firm", User?.FirmNumber), Param(":exch", m.ExchangeCode), Param(":scrip", m.ScripCode), Param(":margin", m.VarMargin));
        }
    }
}
