/*
 * Serves the carry-forward brokerage screens by passing every call to a bllNormalBrokerage with
 * rate type "C", so these rates share that class's table and logic.
 */
using Model;

namespace BLL
{
    /// <summary>Carry-forward brokerage: the 'C' rates of the brokerage rate table that bllNormalBrokerage keeps.</summary>
    public class bllCarryForwardBrokerage : bllBase
    {
        public bllCarryForwardBrokerage(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Each access builds a new instance for the current user.
        /// </summary>
        bllNormalBrokerage Rates => new bllNormalBrokerage(User);

        public clsZipFile GetCarryForwardBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            return Rates.Browse("C", tcMainstring, tcSubstring, ref p_Error);
        }

        public string GetCarryForwardBrokerageUpdate(CarryForwardBrokerageParam vCarryForwardBrokerageParam, string UserAction)
        {
            // A null parameter becomes an empty one, so SaveRate receives null fields instead of
            // this line throwing.
            var o = vCarryForwardBrokerageParam ?? new CarryForwardBrokerageParam();
            return Rates.SaveRate("C", 1, o.ClientCode, o.ExchangeCode, o.Brokerage, o.MinBrokerage, UserAction);
        }

        public clsZipFile GetCarryForwardBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Carry Forward Brokerage");
            // The double that View also returns is discarded.
            return Rates.View("C", vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out double _);
        }

        public clsZipFile GetDosCarryForwardBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, ref string p_OutputType)
        {
            // The print draws on the "C" rates between the start and end codes.
            return PrintFile(Rates.Rates("C", "", tcMainstring, "", tcStartCode, tcEndCode), tcfilename, tnFileType, "CarryForwardBrokerage", null, out p_OutputType, null, tncopies);
        }
    }
}
