/*
 * Serves the terminal-brokerage screens by passing each call to bllNormalBrokerage with rate kind
 * "T" for printing, browsing, saving and viewing. No state is kept between calls.
 */
using Model;

namespace BLL
{
    /// <summary>Terminal brokerage: the 'T' rates, by terminal code, of the brokerage rate table that bllNormalBrokerage keeps.</summary>
    public class bllTerminalBrokerage : bllBase
    {
        public bllTerminalBrokerage(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Expression-bodied, so each access builds a new bllNormalBrokerage bound to this object's
        /// User.
        /// </summary>
        bllNormalBrokerage Rates => new bllNormalBrokerage(User);

        public clsZipFile GetDosTerminalBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, ref string p_OutputType)
        {
            return PrintFile(Rates.Rates("T", "", tcMainstring, "", tcStartCode, tcEndCode), tcfilename, tnFileType, "TerminalBrokerage", null, out p_OutputType, null, tncopies);
        }

        public clsZipFile GetTerminalBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, ref string p_Error)
        {
            return Rates.Browse("T", tcMainstring, tcSubstring, ref p_Error);
        }

        public string GetTerminalBrokerageUpdate(TerminalBrokerageParam vTerminalBrokerageParam, string UserAction)
        {
            // A null parameter becomes a default TerminalBrokerageParam, so the field reads below
            // need no null check.
            var o = vTerminalBrokerageParam ?? new TerminalBrokerageParam();
            return Rates.SaveRate("T", 1, o.TerminalCode, o.ExchangeCode, o.Brokerage, o.MinBrokerage, UserAction);
        }

        public clsZipFile GetTerminalBrokerageView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Terminal Brokerage");
            // The shared view also returns a double through its last out argument, which this
            // screen discards.
            return Rates.View("T", vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out double _);
        }
    }
}
