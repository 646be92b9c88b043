/*
 * Delivery brokerage is stored and handled by bllNormalBrokerage. Each method forwards to it with
 * rate type "D", so browsing, saving, viewing and printing act only on those rates. The screens'
 * option and caller arguments are passed on only where shown.
 */
using Model;

namespace BLL
{
    /// <summary>Delivery brokerage: the 'D' rates of the brokerage rate table that bllNormalBrokerage keeps.</summary>
    public class bllDeliveryBrokerage : bllBase
    {
        public bllDeliveryBrokerage(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Each access makes a new bllNormalBrokerage for the same user, so no state is kept
        /// between calls.
        /// </summary>
        bllNormalBrokerage Rates => new bllNormalBrokerage(User);

        public clsZipFile GetDeliveryBrokerageBrowse(string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            // Only the main and sub strings are passed on; errors come back through p_Error.
            return Rates.Browse("D", tcMainstring, tcSubstring, ref p_Error);
        }

        public string GetDeliveryBrokerageUpdate(DeliveryBrokerageParam vDeliveryBrokerageParam, string UserAction, string lcOptionType)
        {
            // A null parameter object is replaced by an empty one, so its default values are saved
            // rather than a null being dereferenced.
            var o = vDeliveryBrokerageParam ?? new DeliveryBrokerageParam();
            return Rates.SaveRate("D", 1, o.ClientCode, o.ExchangeCode, o.Brokerage, o.MinBrokerage, UserAction);
        }

        public clsZipFile GetDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            // Role buttons are resolved for the "Delivery Brokerage" option before the rates are
            // read.
            RoleButton = RoleButtons(lcOptionType, "Delivery Brokerage");
            return Rates.View("D", vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out vMaxBrok);
        }

        public clsZipFile GetDosDeliveryBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, ref string p_OutputType)
        {
            // tncopies goes last, after the output type.
            return Rates.Print("D", tcMainstring, tcfilename, tnFileType, "DeliveryBrokerage", tcStartCode, tcEndCode, ref p_OutputType, tncopies);
        }
    }
}
